/*
 * Adds the attribute-certificate fields issuer, owner and attribute types, each read as raw bytes
 * from the object's attributes.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("CA222290-243D-4ccf-9159-C33EC237068F")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class X509AttributeCertificate: Certificate, IX509AttributeCertificate
	{
		internal X509AttributeCertificate(int session, int handle, INCryptokiMngd cryptoki):base(session, handle, cryptoki)
		{}
		
		#region IX509AttributeCertificate Members
		/// <summary>
		/// Casting to byte[] returns null for a null value and throws InvalidCastException for a
		/// value of any other type.
		/// </summary>
		public byte[] ACIssuer
		{
			get { return (byte[])Attributes[ObjectAttribute.CKA_AC_ISSUER].AttributeValue; }
		}
		
		public byte[] Owner
		{
			get { return (byte[])Attributes[ObjectAttribute.CKA_OWNER].AttributeValue; }
		}
		
		public byte[] AttributeTypes
		{
			get { return (byte[])Attributes[ObjectAttribute.CKA_ATTR_TYPES].AttributeValue; }
		}

		#endregion
	}
}
