using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for Data.
    /// </summary>
    [System.Runtime.InteropServices.Guid("A7B423E0-CC09-4e99-820A-33FCFD19AD4A")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Data : Storage, IData
    {
        internal Data(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
            m_class = CryptokiObject.CKO_DATA;
        }
        /// <summary>
        /// Gets the value of the Data
        /// </summary>
        public byte[] DataValue
        {
            get
            {
                return (byte[])this.Attributes[17].AttributeValue;
            }
        }
        /// <summary>
        /// Gets the application of the Data
        /// </summary>
        public string Application
        {
            get
            {
                return (string)this.Attributes[16].AttributeValue;
            }
        }
    }

    /// <summary>
    /// Summary description for KEAPublicKey.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class KEAPublicKey : PublicKey, IKeaPublicKey
    {
        internal KEAPublicKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the prime (p) of KEA public key object
        /// </summary>
        public byte[] Prime { get { return (byte[])this.Attributes[CryptokiKEAPublicKeyAttributes.CKA_PRIME].AttributeValue; } }
        /// <summary>
        /// Gets the subprime (q) of KEA public key object
        /// </summary>
        public byte[] SubPrime { get { return (byte[])this.Attributes[CryptokiKEAPublicKeyAttributes.CKA_SUBPRIME].AttributeValue; } }
        /// <summary>
        /// Gets the base (g) of KEA public key object
        /// </summary>
        public byte[] Base { get { return (byte[])this.Attributes[CryptokiKEAPublicKeyAttributes.CKA_BASE].AttributeValue; } }
        /// <summary>
        /// Gets the public value (y) of KEA public key object
        /// </summary>
        public byte[] KeyValue { get { return (byte[])this.Attributes[CryptokiObjectAttributes.CKA_VALUE].AttributeValue; } }
    }

    /// <summary>
    /// Summary description for KEAPrivateKey.
    /// </summary>
    [System.Runtime.InteropServices.Guid("58096295-2E0E-4590-9CD2-7FC9C501C226")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class KEAPrivateKey : PrivateKey, IKeaPrivateKey
    {
        internal KEAPrivateKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the prime (p) of KEA private key object
        /// </summary>
        public byte[] Prime { get { return (byte[])this.Attributes[CryptokiKEAPrivateKeyAttributes.CKA_PRIME].AttributeValue; } }
        /// <summary>
        /// Gets the subprime (q) of KEA private key object
        /// </summary>
        public byte[] SubPrime { get { return (byte[])this.Attributes[CryptokiKEAPrivateKeyAttributes.CKA_SUBPRIME].AttributeValue; } }
        /// <summary>
        /// Gets the base (g) of KEA private key object
        /// </summary>
        public byte[] Base { get { return (byte[])this.Attributes[CryptokiKEAPrivateKeyAttributes.CKA_BASE].AttributeValue; } }
        /// <summary>
        /// Gets the public value (y) of KEA private key object
        /// </summary>
        public byte[] KeyValue { get { return (byte[])this.Attributes[CryptokiObjectAttributes.CKA_VALUE].AttributeValue; } }
    }

    /// <summary>
    /// Summary description for X942DHPublicKey.
    /// </summary>
    [System.Runtime.InteropServices.Guid("01148C57-680B-4d66-83BD-FAA406993A2F")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class X942DHPublicKey : PublicKey, IX942DiffieHellmanPublicKey
    {
        internal X942DHPublicKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the prime (p) of X9.42 DH public key object
        /// </summary>
        public byte[] Prime { get { return (byte[])this.Attributes[CryptokiX9_42DHPublicKeyAttributes.CKA_PRIME].AttributeValue; } }
        /// <summary>
        /// Gets the subprime (q) of X9.42 DH public key object
        /// </summary>
        public byte[] SubPrime { get { return (byte[])this.Attributes[CryptokiX9_42DHPublicKeyAttributes.CKA_SUBPRIME].AttributeValue; } }
        /// <summary>
        /// Gets the base (g) of X9.42 DH public key object
        /// </summary>
        public byte[] Base { get { return (byte[])this.Attributes[CryptokiX9_42DHPublicKeyAttributes.CKA_BASE].AttributeValue; } }
        /// <summary>
        /// Gets the public value (y) of X9.42 DH public key object
        /// </summary>
        public byte[] KeyValue { get { return (byte[])this.Attributes[CryptokiObjectAttributes.CKA_VALUE].AttributeValue; } }
    }

    /// <summary>
    /// Summary description for X942DHPrivateKey.
    /// </summary>
    [System.Runtime.InteropServices.Guid("19EDFFF9-CFCA-499d-9957-C92F7A937A83")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class X942DHPrivateKey : PrivateKey, IX942DiffieHellmanPrivateKey
    {
        internal X942DHPrivateKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the prime (p) of X9.42 DH private key object
        /// </summary>
        public byte[] Prime { get { return (byte[])this.Attributes[CryptokiX9_42DHPrivateKeyAttributes.CKA_PRIME].AttributeValue; } }
        /// <summary>
        /// Gets the subprime (q) of X9.42 DH private key object
        /// </summary>
        public byte[] SubPrime { get { return (byte[])this.Attributes[CryptokiX9_42DHPrivateKeyAttributes.CKA_SUBPRIME].AttributeValue; } }
        /// <summary>
        /// Gets the base (g) of X9.42 DH private key object
        /// </summary>
        public byte[] Base { get { return (byte[])this.Attributes[CryptokiX9_42DHPrivateKeyAttributes.CKA_BASE].AttributeValue; } }
        /// <summary>
        /// Gets the public value (y) of X9.42 DH private key object
        /// </summary>
        public byte[] KeyValue { get { return (byte[])this.Attributes[CryptokiObjectAttributes.CKA_VALUE].AttributeValue; } }
    }
}
