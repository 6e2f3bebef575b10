using System.Text;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for X509Certificate.
    /// </summary>
    public class X509Certificate : Certificate, IX509Certificate
    {
        internal X509Certificate(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
            m_class = CryptokiCertificateTypes.CKC_X_509;
        }
        /// <summary>
        /// Gets the subject of X509Certificate
        /// </summary>
        public string Subject
        {
            get
            {
                return System.Text.Encoding.Default.GetString
                    ((byte[])this.Attributes[CryptokiCertificateTypes.CKA_SUBJECT].AttributeValue);
            }
        }
        /// <summary>
        /// Gets the issuer of X509Certificate
        /// </summary>
        public string Issuer
        {
            get
            {
                return System.Text.Encoding.Default.GetString
                    ((byte[])this.Attributes[CryptokiCertificateTypes.CKA_ISSUER].AttributeValue);
            }
        }
    }

    /// <summary>
    /// Summary description for X509AttributeCertificate.
    /// </summary>
    public class X509AttributeCertificate : Certificate, IX509AttributeCertificate
    {
        internal X509AttributeCertificate(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
            m_class = CryptokiCertificateTypes.CKC_X_509_ATTR_CERT;
        }
        /// <summary>
        /// Gets the owner of X509AttributeCertificate
        /// </summary>
        public object Owner
        {
            get
            {
                return this.Attributes[CryptokiCertificateTypes.CKA_OWNER].AttributeValue;
            }
        }
        /// <summary>
        /// Gets the attribute types of X509AttributeCertificate
        /// </summary>
        public object AttributeTypes
        {
            get
            {
                return this.Attributes[CryptokiCertificateTypes.CKA_AC_TYPES].AttributeValue;
            }
        }
    }
}
