using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for DSAPublicKey.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("5C839D15-BF41-4054-80AC-212AE500BEED")]
    public class DSAPublicKey : PublicKey, IDSAPublicKey
    {
        /// <summary>
        /// Internal, so DSA public key wrappers are created only inside this assembly, from a
        /// session handle and an object handle passed on to the base class. A null attribute value
        /// yields null from each property because casting null to byte[] succeeds. A value of any
        /// other type throws InvalidCastException.
        /// </summary>
        internal DSAPublicKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the prime (p) of DSA public key object
        /// </summary>
        public byte[] Prime { get { return (byte[])this.Attributes[ObjectAttribute.CKA_PRIME].AttributeValue; } }
        /// <summary>
        /// Gets the subprime (q) of DSA public key object
        /// </summary>
        public byte[] SubPrime { get { return (byte[])this.Attributes[ObjectAttribute.CKA_SUBPRIME].AttributeValue; } }
        /// <summary>
        /// Gets the base (g) of DSA public key object
        /// </summary>
        public byte[] Base { get { return (byte[])this.Attributes[ObjectAttribute.CKA_BASE].AttributeValue; } }
        /// <summary>
        /// Gets the public value (y) of DSA public key object
        /// </summary>
        public byte[] KeyValue { get { return (byte[])this.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue; } }
    }

    /// <summary>
    /// Summary description for DSAPrivateKey.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("038D3768-BA40-4c44-9257-2A48C83EAEA2")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class DSAPrivateKey : PrivateKey, IDSAPrivateKey
    {
        /// <summary>
        /// Same construction rules as DSAPublicKey. PKCS #11 withholds CKA_VALUE of a sensitive or
        /// unextractable key, so KeyValue can fail while Prime, SubPrime and Base still read.
        /// </summary>
        internal DSAPrivateKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the prime (p) of DSA private key object
        /// </summary>
        public byte[] Prime { get { return (byte[])this.Attributes[ObjectAttribute.CKA_PRIME].AttributeValue; } }
        /// <summary>
        /// Gets the subprime (q) of DSA private key object
        /// </summary>
        public byte[] SubPrime { get { return (byte[])this.Attributes[ObjectAttribute.CKA_SUBPRIME].AttributeValue; } }
        /// <summary>
        /// Gets the base (g) of DSA private key object
        /// </summary>
        public byte[] Base { get { return (byte[])this.Attributes[ObjectAttribute.CKA_BASE].AttributeValue; } }
        /// <summary>
        /// Gets the private value (x) of DSA private key object
        /// </summary>
        public byte[] KeyValue { get { return (byte[])this.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue; } }
    }
}
