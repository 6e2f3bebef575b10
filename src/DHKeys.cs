using System;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for DHPublicKey.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("47F47D79-B1DE-4c57-838B-23DAB3F4F460")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class DHPublicKey : PublicKey, IDHPublicKey
    {
        /// <summary>
        /// Internal, so DH public key wrappers are created only inside this assembly, from a
        /// session handle and an object handle passed on to the base class. Each property casts the
        /// attribute value: a null value gives null, and any type other than byte[] throws
        /// InvalidCastException.
        /// </summary>
        internal DHPublicKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the prime (p) of DH public key object
        /// </summary>
        public byte[] Prime { get { return (byte[])this.Attributes[ObjectAttribute.CKA_PRIME].AttributeValue; } }
        /// <summary>
        /// Gets the base (g) of DH public key object
        /// </summary>
        public byte[] Base { get { return (byte[])this.Attributes[ObjectAttribute.CKA_BASE].AttributeValue; } }
        /// <summary>
        /// Gets the public value (y) of DH public key object
        /// </summary>
        public byte[] KeyValue { get { return (byte[])this.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue; } }
    }

    /// <summary>
    /// Summary description for DHPrivateKey.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("E3E48A94-11E2-4d7e-BCCB-AD70424B3B41")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class DHPrivateKey : PrivateKey, IDHPrivateKey
    {
        /// <summary>
        /// Same construction rules as DHPublicKey. ValueBits unboxes with (int), which works only
        /// for a boxed Int32; a boxed uint or long throws InvalidCastException, and a null value
        /// throws NullReferenceException. For a sensitive key PKCS #11 withholds CKA_VALUE, so
        /// KeyValue can fail while Prime and Base still read.
        /// </summary>
        internal DHPrivateKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the prime (p) of DH private key object
        /// </summary>
        public byte[] Prime { get { return (byte[])this.Attributes[ObjectAttribute.CKA_PRIME].AttributeValue; } }
        /// <summary>
        /// Gets the base (g) of DH private key object
        /// </summary>
        public byte[] Base { get { return (byte[])this.Attributes[ObjectAttribute.CKA_BASE].AttributeValue; } }
        /// <summary>
        /// Gets the private value (x) of DH private key object
        /// </summary>
        public byte[] KeyValue { get { return (byte[])this.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue; } }
        /// <summary>
        /// Gets the length in bits of the private value (x) of DH private key object
        /// </summary>
        public int ValueBits { get { return (int)this.Attributes[ObjectAttribute.CKA_VALUE_BITS].AttributeValue; } }
    }
}
