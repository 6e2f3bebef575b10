using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

using Jaldelio.NCryptoki;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for RSAPublicKey.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("38DA413D-1474-42fc-8758-8E8FFA93959E")]
    public class RSAPublicKey : PublicKey, IRSAPublicKey
    {
        internal RSAPublicKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the modulus (n) of RSA public key object
        /// </summary>
        public byte[] Modulus { get { return (byte[])this.Attributes[CryptokiRSAPublicKeyAttributes.CKA_MODULUS].AttributeValue; } }
        /// <summary>
        /// Gets the public exponent (e) of RSA public key object
        /// </summary>
        public byte[] PublicExponent { get { return (byte[])this.Attributes[CryptokiRSAPublicKeyAttributes.CKA_PUBLIC_EXPONENT].AttributeValue; } }
    }

    /// <summary>
    /// Summary description for RSAPrivateKey.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("9BA5AD73-2FDD-493e-AE6E-46C2DD924FC2")]
    [ComVisible(true)]
    public class RSAPrivateKey : PrivateKey, IRSAPrivateKey
    {
        internal RSAPrivateKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }

        /// <summary>
        /// Gets or sets the modulus (n) of RSA private key object
        /// </summary>
        public byte[] Modulus { get { return (byte[])this.Attributes[CryptokiRSAPublicKeyAttributes.CKA_MODULUS].AttributeValue; } }
        /// <summary>
        /// Gets or sets the public exponent (e) of RSA private key object
        /// </summary>
        public byte[] PublicExponent { get { return (byte[])this.Attributes[CryptokiRSAPublicKeyAttributes.CKA_PUBLIC_EXPONENT].AttributeValue; } }
        /// <summary>
        /// Gets or sets the private exponent (d) of RSA private key object
        /// </summary>
        public byte[] PrivateExponent { get { return (byte[])this.Attributes[CryptokiRSAPrivateKeyAttributes.CKA_PRIVATE_EXPONENT].AttributeValue; } }
        /// <summary>
        /// Gets or sets the prime 1 (p) of RSA private key object
        /// </summary>
        public byte[] Prime1 { get { return (byte[])this.Attributes[CryptokiRSAPrivateKeyAttributes.CKA_PRIME_1].AttributeValue; } }
        /// <summary>
        /// Gets or sets the prime 2 (q) of RSA private key object
        /// </summary>
        public byte[] Prime2 { get { return (byte[])this.Attributes[CryptokiRSAPrivateKeyAttributes.CKA_PRIME_2].AttributeValue; } }
        /// <summary>
        /// Gets or sets the exponent 1 (d mod (p - 1)) of RSA private key object
        /// </summary>
        public byte[] Exponent1 { get { return (byte[])this.Attributes[CryptokiRSAPrivateKeyAttributes.CKA_EXPONENT_1].AttributeValue; } }
        /// <summary>
        /// Gets or sets the exponent 2 (d mod (q - 1)) of RSA private key object
        /// </summary>
        public byte[] Exponent2 { get { return (byte[])this.Attributes[CryptokiRSAPrivateKeyAttributes.CKA_EXPONENT_2].AttributeValue; } }
        /// <summary>
        /// Gets or sets the coefficient (1 / q mod p) of RSA private key object
        /// </summary>
        public byte[] Coefficient { get { return (byte[])this.Attributes[CryptokiRSAPrivateKeyAttributes.CKA_COEFFICIENT].AttributeValue; } }
    }
}
