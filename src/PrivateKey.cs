/*
 * Exposes a private key's attributes as read-only typed properties. Each one looks up its CKA_
 * code in the inherited Attributes collection and casts the decoded
 * ObjectAttribute.AttributeValue. These casts depend on ObjectAttribute's decoding. Every boolean
 * property here uses a code from the getter's boolean list, and Subject falls to its raw-byte
 * default.
 */
namespace Jaldelio.NCryptoki
{
    [System.Runtime.InteropServices.GuidAttribute("4F5F70E7-C8F8-43c5-B404-E2454A96F68F")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class PrivateKey : Key, IPrivateKey
    {
        internal PrivateKey( int hSession, int hObject, INCryptokiMngd cryptoki )
            : base( hSession, hObject, cryptoki )
        {
            // the object class is set directly instead of being read
            // back from the token through CKA_CLASS
            this.m_class = CKO_PRIVATE_KEY;
        }

        public byte[] Subject
        {
            // CKA_SUBJECT has no dedicated decoding, so this returns the stored bytes as they are,
            // or null.
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_SUBJECT].AttributeValue); }
        }


        public bool Sensitive
        {
            // With no bytes held, the boolean getter yields false, so a missing value and a false
            // flag look the same here.
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_SENSITIVE].AttributeValue); }
        }

        public bool Decrypt
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_DECRYPT].AttributeValue); }
        }

        public bool Sign
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_SIGN].AttributeValue); }
        }

        public bool SignRecover
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_SIGN_RECOVER].AttributeValue); }
        }

        public bool Unwrap
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_UNWRAP].AttributeValue); }
        }

        public bool Extractable
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_EXTRACTABLE].AttributeValue); }
        }

        public bool AlwaysSensitive
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_ALWAYS_SENSITIVE].AttributeValue); }
        }

        public bool NeverExtractable
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_NEVER_EXTRACTABLE].AttributeValue); }
        }
    }
}
