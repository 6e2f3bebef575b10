/*
 * Gives a public key's subject and usage flags as typed properties, each read under its CKA_ code
 * from the inherited Attributes collection. Encrypt, Verify, VerifyRecover and Wrap are decoded by
 * ObjectAttribute as booleans from the first stored byte. Subject is returned as raw bytes or
 * null.
 */
namespace Jaldelio.NCryptoki
{
    [System.Runtime.InteropServices.GuidAttribute("BF7B60FE-8DF4-4039-80A1-23454A942C67")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class PublicKey : Key, IPublicKey
    {
        internal PublicKey( int hSession, int hObject, INCryptokiMngd cryptoki )
            : base( hSession, hObject, cryptoki )
        {
            // the object class is set directly instead of being read
            // back from the token through CKA_CLASS
            this.m_class = CKO_PUBLIC_KEY;
        }

        public byte[] Subject
        {
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_SUBJECT].AttributeValue); }
        }

        public bool Encrypt
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_ENCRYPT].AttributeValue); }
        }

        public bool Verify
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_VERIFY].AttributeValue); }
        }

        public bool VerifyRecover
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_VERIFY_RECOVER].AttributeValue); }
        }

        public bool Wrap
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_WRAP].AttributeValue); }
        }
    }
}
