/*
 * Adds the RSA private key components to PrivateKey, each read under its CKA_ code from the
 * inherited Attributes collection. None of these codes has special decoding in ObjectAttribute. So
 * every property returns the stored byte array as it is, or null when no bytes are held. The
 * constructor only forwards to PrivateKey, which sets the object class.
 */
namespace Jaldelio.NCryptoki
{
    [System.Runtime.InteropServices.GuidAttribute("FA4590F4-F0AC-44e3-A487-34A429564827")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class RSAPrivateKey : PrivateKey, IRSAPrivateKey
    {
        internal RSAPrivateKey( int hSession, int hObject, INCryptokiMngd cryptoki )
            : base( hSession, hObject, cryptoki )
        {
        }


        public byte[] Modulus
        {
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_MODULUS].AttributeValue); }
        }

        public byte[] PublicExponent
        {
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_PUBLIC_EXPONENT].AttributeValue); }
        }

        public byte[] PrivateExponent
        {
            // Returned as raw bytes with no numeric conversion; the byte order is whatever the
            // stored array holds.
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_PRIVATE_EXPONENT].AttributeValue); }
        }

        public byte[] Prime1
        {
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_PRIME_1].AttributeValue); }
        }

        public byte[] Prime2
        {
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_PRIME_2].AttributeValue); }
        }

        public byte[] Exponent1
        {
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_EXPONENT_1].AttributeValue); }
        }

        public byte[] Exponent2
        {
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_EXPONENT_2].AttributeValue); }
        }

        public byte[] Coefficient
        {
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_COEFFICIENT].AttributeValue); }
        }

    }

}
