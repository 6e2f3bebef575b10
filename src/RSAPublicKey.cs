/*
 * Adds RSA public key fields to PublicKey. Modulus and PublicExponent come back as the raw byte
 * arrays. ModulusBit reads CKA_MODULUS_BITS, which ObjectAttribute decodes little-endian into an
 * Int32, so {0x00,0x08,0,0} gives 2048 and no bytes give 0.
 */
namespace Jaldelio.NCryptoki
{
    [System.Runtime.InteropServices.GuidAttribute("3FCABE49-1999-46b6-9E2C-0E71C2B95CDA")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class RSAPublicKey : PublicKey, IRSAPublicKey
    {
        internal RSAPublicKey( int hSession, int hObject, INCryptokiMngd cryptoki )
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

        public int ModulusBit
        {
            get { return (int)(this.Attributes[ObjectAttribute.CKA_MODULUS_BITS].AttributeValue); }
        }

    }

}
