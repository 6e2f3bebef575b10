/*
 * Exposes the common storage attributes of a token object by reading each one from its attribute
 * dictionary and casting the value.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("2A1EA96E-1B5D-410c-A779-7A60CA9AB7D2")]
	public class Storage: CryptokiObject, IStorage
	{
		
		internal Storage(int session, int handle, INCryptokiMngd cryptoki):base(session, handle, cryptoki)
		{}
		#region IStorage Members
		
		/// <summary>
		/// These are unboxing casts: a null value throws NullReferenceException, and a value of
		/// another type throws InvalidCastException.
		/// </summary>
		public bool Token
		{
			get { return (bool)this.Attributes[ObjectAttribute.CKA_TOKEN].AttributeValue; }
		}
		
		public string Label
		{
			get { return (string)Attributes[ObjectAttribute.CKA_LABEL].AttributeValue; }
		}
		
		public bool Private
		{
			get { return (bool)this.Attributes[ObjectAttribute.CKA_PRIVATE].AttributeValue; }
		}
		
		public bool Modifiable
		{
			get
			{ return (bool)this.Attributes[ObjectAttribute.CKA_MODIFIABLE].AttributeValue; }
		}
		
		#endregion
	}
}
