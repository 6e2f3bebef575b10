using System;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for ECPublicKey.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("C9F18C70-9D82-4569-871C-0A9E53E5F278")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ECPublicKey : PublicKey, IECPublicKey
    {
        /// <summary>
        /// ECParameters reads CKA_ECDSA_PARAMS, the older PKCS #11 name for CKA_EC_PARAMS, which
        /// holds the DER-encoded curve parameters. ECPoint returns the DER-encoded point Q.
        /// </summary>
        internal ECPublicKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the EC parameter of EC Public object
        /// </summary>
        public byte[] ECParameters { get { return (byte[])this.Attributes[ObjectAttribute.CKA_ECDSA_PARAMS].AttributeValue; } }
        /// <summary>
        /// Gets the EC Point Q of EC Public object
        /// </summary>
        public byte[] ECPoint { get { return (byte[])this.Attributes[ObjectAttribute.CKA_EC_POINT].AttributeValue; } }
    }

    /// <summary>
    /// Summary description for ECPrivateKey.
    /// </summary>
    [System.Runtime.InteropServices.Guid("6E0CAAD9-DFBE-4bab-B694-52C9F5F28584")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ECPrivateKey : PrivateKey, IECPrivateKey
    {
        /// <summary>
        /// Internal, so EC private key wrappers are created only inside this assembly. PKCS #11
        /// withholds CKA_VALUE of a sensitive key, so KeyValue can fail for a key that can still
        /// sign.
        /// </summary>
        internal ECPrivateKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Gets the EC parameter of EC Private object
        /// </summary>
        public byte[] ECParameters { get { return (byte[])this.Attributes[ObjectAttribute.CKA_ECDSA_PARAMS].AttributeValue; } }
        /// <summary>
        /// Gets the KeyValue of EC Private object
        /// </summary>
        public byte[] KeyValue { get { return (byte[])this.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue; } }
    }
}
