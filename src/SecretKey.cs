/*
 * Exposes a secret key's Encrypt flag, decoded as a boolean from the first stored byte, and its
 * CKA_VALUE bytes, returned unconverted or as null. The constructor fixes the object class to
 * CKO_SECRET_KEY rather than reading it back.
 */
namespace Jaldelio.NCryptoki
{
    [System.Runtime.InteropServices.GuidAttribute("33509F04-B327-40d8-80DF-151930C33770")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class SecretKey : Key, ISecretKey
    {
        internal SecretKey( int hSession, int hObject, INCryptokiMngd cryptoki )
            : base( hSession, hObject, cryptoki )
        {
            this.m_class = CKO_SECRET_KEY;
        }


        public bool Encrypt
        {
            get { return (bool)(this.Attributes[ObjectAttribute.CKA_ENCRYPT].AttributeValue); }
        }

        public byte[] KeyValue
        {
            get { return (byte[])(this.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue); }
        }
    }
}
