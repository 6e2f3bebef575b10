/*
 * Represents a Cryptoki key object and lists the CKK_ key type codes. Each property reads one
 * attribute through the inherited Attributes lookup and casts its value. The two name properties
 * turn numeric codes back into readable names by scanning public static fields with reflection and
 * comparing values.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("E57237C7-E478-42ba-BC70-A8120AC82549")]
	public class Key : Storage, IKey
	{
		public const Int32 CKK_RSA = 0x00000000;
		public const Int32 CKK_DSA = 0x00000001;
		public const Int32 CKK_DH = 0x00000002;
		public const Int32 CKK_ECDSA = 0x00000003;
		/// <summary>
		/// CKK_EC shares value 3 with CKK_ECDSA, as CKK_CAST128 shares 0x18 with CKK_CAST5, so
		/// KeyTypeName may report either name for those values.
		/// </summary>
		public const Int32 CKK_EC = 0x00000003;
		public const Int32 CKK_X9_42_DH = 0x00000004;
		public const Int32 CKK_KEA = 0x00000005;
		public const Int32 CKK_GENERIC_SECRET = 0x00000010;
		public const Int32 CKK_RC2 = 0x00000011;
		public const Int32 CKK_RC4 = 0x00000012;
		public const Int32 CKK_DES = 0x00000013;
		public const Int32 CKK_DES2 = 0x00000014;
		public const Int32 CKK_DES3 = 0x00000015;
		public const Int32 CKK_CAST = 0x00000016;
		public const Int32 CKK_CAST3 = 0x00000017;
		public const Int32 CKK_CAST5 = 0x00000018;
		public const Int32 CKK_CAST128 = 0x00000018;
		public const Int32 CKK_RC5 = 0x00000019;
		public const Int32 CKK_IDEA = 0x0000001A;
		public const Int32 CKK_SKIPJACK = 0x0000001B;
		public const Int32 CKK_BATON = 0x0000001C;
		public const Int32 CKK_JUNIPER = 0x0000001D;
		public const Int32 CKK_CDMF = 0x0000001E;
		public const Int32 CKK_AES = 0x0000001F;
		public const Int32 CKK_BLOWFISH = 0x00000020;
		public const Int32 CKK_TWOFISH = 0x00000021;
		/// <summary>
		/// 0x80000000 does not fit a positive Int32, so unchecked keeps the bit pattern and the
		/// constant is -2147483648; key types read as Int32 compare against that value.
		/// </summary>
		public const Int32 CKK_VENDOR_DEFINED = unchecked((Int32) (0x80000000));
		

		internal Key(Int32 s, Int32 h, INCryptokiMngd imng):base(s, h, imng)
		{
		}

		public  int  KeyType
		{
			// The unboxing cast needs the stored attribute value to be an int.
			get { return  (int)this.Attributes[ObjectAttribute.CKA_KEY_TYPE].AttributeValue; }
		}

		public  string  KeyTypeName
		{
			get 
			{
				 Type tp = typeof(Key);
				// Only public static members declared on Key are listed, which here are the CKK_
				// constants, and each is read as an Int32 field value.
				MemberInfo [] mif = tp.GetMembers(BindingFlags.Static|BindingFlags.Public);
				int ikeytype = this.KeyType;
			
				// The first constant whose value matches wins; GetMembers does not guarantee
				// member order, so a shared value such as 3 may yield ECDSA or EC.
				foreach(MemberInfo mifCur in mif)
				{
					string strName = mifCur.Name;
					int ikTp = (int)tp.InvokeMember(strName,  BindingFlags.Public|BindingFlags.Static|BindingFlags.GetField, 
						null, null,  null);
					// Substring(4) removes the CKK_ prefix: key type 0x1F matches CKK_AES and
					// returns AES.
					if (ikeytype == ikTp)
						return strName.Substring(4);
				}
				// An unknown code yields text instead of an exception, e.g. 0x22 gives Undefined
				// KeyType value:0x00000022! Query Token Information!!
				return "Undefined KeyType value:"+string.Format("0x{0:x8}",ikeytype)+"! Query Token Information!!";
			}
		}

		public  int  KeyGenMechanismType
		{
			get { return  (int)this.Attributes[ObjectAttribute.CKA_KEY_GEN_MECHANISM].AttributeValue; }
		}

		public  string  KeyGenMechanismTypeName
		{
			get 
			{
				Type tp = typeof(Mechanism);
				MemberInfo [] mif = tp.GetMembers(BindingFlags.Static|BindingFlags.Public);
				int mechType = this.KeyGenMechanismType;
			
				foreach(MemberInfo mifCur in mif)
				{
					// Only names with the CKM_ prefix are read as fields, so other public static
					// members of Mechanism never reach InvokeMember.
					if (!mifCur.Name.StartsWith("CKM_"))
						continue;
					string strName = mifCur.Name;
					int iMechTp = (int)tp.InvokeMember(strName,  BindingFlags.Public|BindingFlags.Static|BindingFlags.GetField, 
						null, null,  null);
					// Matching works as in KeyTypeName, with Substring(4) removing the CKM_
					// prefix.
					if (mechType == iMechTp)
						return strName.Substring(4);
				}
				return "Undefined Mechanism Type value:"+string.Format("0x{0:x8}", mechType)+"! Query Token Information!!";
			}
		}

		/// <summary>
		/// Key identifier for key
		/// </summary>
		public  byte [] ID
		{
			get { return  (byte [])this.Attributes[ObjectAttribute.CKA_ID].AttributeValue; }
		}

		/// <summary>
		/// Start date for key
		/// </summary>
		public  string  StartDate
		{
			// The date attributes are cast to string, so the stored value must already be a
			// string.
			get { return  (string)this.Attributes[ObjectAttribute.CKA_START_DATE].AttributeValue; }
		}

		/// <summary>
		// End date for key
		/// </summary>
		public  string  EndDate
		{
			get { return  (string)this.Attributes[ObjectAttribute.CKA_END_DATE].AttributeValue; }

		}

		/// <summary>
		// CK_TRUE if key supports key derivation (i.e., if other keys can be derived from this one (default CK_FALSE))
		/// </summary>
		public  bool  Derive
		{
			get { return  (bool)this.Attributes[ObjectAttribute.CKA_DERIVE].AttributeValue; }
		}

		/// <summary>
		/// local, if bLocal=true the generateMechanism did generate this key ,duing its lifteime
		/// </summary>
		public  bool  Local
		{
			get { return  (bool)this.Attributes[ObjectAttribute.CKA_LOCAL].AttributeValue; }
		}

	}
}
