using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for Certificate.
    /// </summary>
    [Guid("5ED9E858-07EE-44cc-9500-71FA9EA73B54")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Certificate : Storage, ICertificate
    {
        /// <summary>
        /// X.509 public key certification
        /// </summary>
        public const int CKC_X_509 = 0x00000000;

        /// <summary>
        /// X.509 attribute certificate
        /// </summary>
        public const int CKC_X_509_ATTR_CERT = 0x00000001;

        /// <summary>
        /// WTLS public key certification
        /// </summary>
        public const int CKC_WTLS = 0x00000002;        

        /// <summary>
        /// Vendor defined
        /// </summary>
        public const int CKC_VENDOR_DEFINED = unchecked((int)0x80000000);

        /// <summary>
        /// Sets the class code that Class and ClassName report. ConstructCertificate also builds
        /// this type for every certificate type without a subclass, such as CKC_WTLS.
        /// </summary>
        internal Certificate(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
            m_class = CryptokiObject.CKO_CERTIFICATE;
        }
        /// <summary>
        /// Gets the certificate type of Certificate
        /// </summary>
        public int CertificateType
        {
            get
            {
                // Read through the attribute dictionary on each access; the cast needs the stored
                // value to be a boxed int.
                return (int)this.Attributes[ObjectAttribute.CKA_CERTIFICATE_TYPE].AttributeValue;
            }
        }
        /// <summary>
        /// Gets the serial number of Certificate
        /// </summary>
        public byte[] SerialNumber
        {
            get
            {
                return (byte[])this.Attributes[ObjectAttribute.CKA_SERIAL_NUMBER].AttributeValue;
            }
        }
        /// <summary>
        /// Gets the BER-encoding of the certificate
        /// </summary>
        public byte[] CertificateValue
        {
            get
            {
                return (byte[])this.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue;
            }
        }
        /// <summary>
        /// Gets the text string of CertificateType
        /// </summary>
        public string CertificateTypeName
        {
            get
            {
                Type certificateType = typeof(Certificate);
                // Every public static member declared here is an int constant. A public static
                // property or method added here would make the GetField InvokeMember below throw.
                MemberInfo[] members = certificateType.GetMembers(BindingFlags.Static | BindingFlags.Public);

                string certificateTypeName;
                int certificateTypeID;
                int classID = this.CertificateType;
                foreach (MemberInfo mi in members)
                {
                    certificateTypeName = mi.Name;
                    certificateTypeID = (int)certificateType.InvokeMember(certificateTypeName,
                        BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField,
                        null, null, null);
                    // Substring(4) drops the "CKC_" prefix, so CKC_X_509 yields "X_509" and
                    // 0x80000000 yields "VENDOR_DEFINED".
                    if (classID == certificateTypeID)
                        return certificateTypeName.Substring(4);
                }
                // A type with no named constant, such as 3, gives "Unknown Class (00000003)".
                return "Unknown Class (" + String.Format("{0:X08}", classID) + ")";
            }
        }
    }

    /// <summary>
    /// Summary description for Clock.
    /// </summary>
    [Guid("A91F28D3-E485-406c-A773-357069EE2416")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Clock : HardwareFeature, IClock
    {
        internal Clock(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
        }
        /// <summary>
        /// Get the Clock value of clock object
        /// </summary>
        public byte[] ClockValue { get { return (byte[])this.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue; } }
    }
}
