/*
 * Adds the issuer, subject and ID fields of an X.509 certificate object, each read as raw bytes
 * from its attributes.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace Jaldelio.NCryptoki
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	[Guid("614DDD0B-D46B-435b-8910-EC7225D4B927")]
	public class X509Certificate: Certificate, IX509Certificate
	{
		internal X509Certificate(int session, int handle, INCryptokiMngd cryptoki):base(session, handle, cryptoki)
		{}
		
		#region IX509Certificate Members
		
		/// <summary>
		/// Each getter casts the attribute value to byte[]; a null value is returned as null rather
		/// than as an empty array.
		/// </summary>
		public byte[] Issuer
		{
			get { return (byte[])Attributes[ObjectAttribute.CKA_ISSUER].AttributeValue ; }
		}
		
		public byte[] Subject
		{
			get { return (byte[])Attributes[ObjectAttribute.CKA_SUBJECT].AttributeValue ; }
		}
		
		public byte[] ID
		{
			get { return (byte[])Attributes[ObjectAttribute.CKA_ID].AttributeValue ; }
		}
		
		#endregion
	}
}
