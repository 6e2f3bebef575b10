/*
 * Wraps token objects that are addressed by a session handle and an object handle. It builds the
 * right subclass for a handle by querying its class attribute and, for certificates and keys, its
 * certificate or key type. CryptokiObject provides the handle, size, class name, copying and an
 * AttributeDictionary that shares its handles and library interface. CryptokiObjects runs
 * searches, creation and destruction within one session. Every handle the library returns here,
 * whether found, created or copied, passes through ConstructObject, so callers receive a typed
 * wrapper; nonzero return codes are thrown as CryptokiException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for CryptokiObject.
    /// </summary>
    [Guid("E57E7B9A-7280-4b14-B8ED-3C98D9F07848")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CryptokiObject : ICryptokiObject
    {
        /// <summary>
        /// Object class: data
        /// </summary>
        public const int CKO_DATA = 0;
        /// <summary>
        /// Object class: certificate
        /// </summary>
        public const int CKO_CERTIFICATE = 1;
        /// <summary>
        /// Object class: public key
        /// </summary>
        public const int CKO_PUBLIC_KEY = 2;
        /// <summary>
        /// Object class: private key
        /// </summary>
        public const int CKO_PRIVATE_KEY = 3;
        /// <summary>
        /// Object class: secret key
        /// </summary>
        public const int CKO_SECRET_KEY = 4;
        /// <summary>
        /// Object class: hardware feature
        /// </summary>
        public const int CKO_HW_FEATURE = 5;
        /// <summary>
        /// Object class: domain parameters
        /// </summary>
        public const int CKO_DOMAIN_PARAMETERS = 6;
        /// <summary>
        /// Object class: mechanism
        /// </summary>
        public const int CKO_MECHANISM = 7;
        /// <summary>
        /// Object class: vendor defined
        /// </summary>
        public const int CKO_VENDOR_DEFINED = -2147483648;

        /// <summary>
        /// Library interface that this object shares with its attribute dictionary and hands on to
        /// any copy it makes.
        /// </summary>
        private INCryptokiMngd m_cryptoki;
        /// <summary>
        /// Built once in the constructor over the same session, handle and library, so subclasses
        /// read their typed properties through it.
        /// </summary>
        private AttributeDictionary m_attributes;
        private int m_hSession = -1;
        private int m_hObject = -1;

        #region Constructors
        /// <summary>
        /// Object class reported by Class and ClassName. The constructor leaves it at 0, so it
        /// holds the real class only after a subclass constructor or the ConstructObject fallback
        /// assigns it.
        /// </summary>
        internal int m_class;
        internal CryptokiObject(int hSession, int hObject, INCryptokiMngd cryptokichild)
        {
            m_cryptoki = cryptokichild;
            m_hSession = hSession;
            m_hObject = hObject;
            m_attributes = new AttributeDictionary(hSession, hObject, m_cryptoki);
        }

        /// <summary>
        /// Reads the class attribute first and dispatches on it. Certificate, private-key and
        /// public-key classes need a second query for their subtype, so building one of those costs
        /// two round-trips.
        /// </summary>
        internal static CryptokiObject ConstructObject(int hSession, int hObject, INCryptokiMngd cryptokichild)
        {
            ObjectAttribute objClass = new ObjectAttribute(ObjectAttribute.CKA_CLASS);
            List<ObjectAttribute> attList = new List<ObjectAttribute>();
            attList.Add(objClass);
            // The library writes the value into objClass itself, which is why AttributeValue is
            // read from that same instance after the call; a nonzero code throws before any
            // wrapper is built.
            long nRet = cryptokichild.C_GetAttributeValue(hSession, hObject, attList);
            if (nRet != 0)
                throw new CryptokiException(nRet);

            // The unboxing cast requires AttributeValue to hold an int; any other boxed type
            // throws InvalidCastException.
            switch ((int)objClass.AttributeValue)
            {
                case CKO_CERTIFICATE:
                    return CryptokiObject.ConstructCertificate(hSession, hObject, cryptokichild);
                case CKO_DATA:
                    return new Data(hSession, hObject, cryptokichild);
                case CKO_PRIVATE_KEY:
                    return CryptokiObject.ConstructPrivateKey(hSession, hObject, cryptokichild);
                case CKO_PUBLIC_KEY:
                    return CryptokiObject.ConstructPublicKey(hSession, hObject, cryptokichild);
                case CKO_SECRET_KEY:
                    return new SecretKey(hSession, hObject, cryptokichild);
                case CKO_DOMAIN_PARAMETERS:
                    return new DomainParameters(hSession, hObject, cryptokichild);
                case CKO_HW_FEATURE:
                    return new HardwareFeature(hSession, hObject, cryptokichild);
                default:
                    // Classes without a dedicated wrapper, such as CKO_MECHANISM (7) or
                    // vendor-defined values, get a plain CryptokiObject. The initializer stores
                    // the class because the constructor leaves m_class at 0, which would otherwise
                    // read back as CKO_DATA; for class 7, ClassName then returns MECHANISM.
                    return new CryptokiObject(hSession, hObject, cryptokichild) { m_class = (int)objClass.AttributeValue };
            }
        }

        /// <summary>
        /// Picks the private-key wrapper by the key-type attribute; an unlisted key type falls back
        /// to the generic PrivateKey wrapper rather than failing.
        /// </summary>
        internal static CryptokiObject ConstructPrivateKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
        {
            ObjectAttribute attKeyType = new ObjectAttribute(ObjectAttribute.CKA_KEY_TYPE);
            List<ObjectAttribute> attList = new List<ObjectAttribute>();
            attList.Add(attKeyType);
            long nRet = cryptokichild.C_GetAttributeValue(hSession, hObject, attList);
            if (nRet != 0)
                throw new CryptokiException(nRet);

            switch ((int)attKeyType.AttributeValue)
            {
                case Key.CKK_RSA:
                    return new RSAPrivateKey(hSession, hObject, cryptokichild);
                case Key.CKK_DSA:
                    return new DSAPrivateKey(hSession, hObject, cryptokichild);
                case Key.CKK_EC:
                    return new ECPrivateKey(hSession, hObject, cryptokichild);
                case Key.CKK_DH:
                    return new DHPrivateKey(hSession, hObject, cryptokichild);
                case Key.CKK_KEA:
                    return new KEAPrivateKey(hSession, hObject, cryptokichild);
                case Key.CKK_X9_42_DH:
                    return new X942DHPrivateKey(hSession, hObject, cryptokichild);
                default:
                    return new PrivateKey(hSession, hObject, cryptokichild);
            }
        }

        /// <summary>
        /// Same pattern as ConstructPrivateKey for public keys, with the same key-type cases and a
        /// generic PublicKey fallback.
        /// </summary>
        internal static CryptokiObject ConstructPublicKey(int hSession, int hObject, INCryptokiMngd cryptokichild)
        {
            ObjectAttribute attKeyType = new ObjectAttribute(ObjectAttribute.CKA_KEY_TYPE);
            List<ObjectAttribute> attList = new List<ObjectAttribute>();
            attList.Add(attKeyType);
            long nRet = cryptokichild.C_GetAttributeValue(hSession, hObject, attList);
            if (nRet != 0)
                throw new CryptokiException(nRet);

            switch ((int)attKeyType.AttributeValue)
            {
                case Key.CKK_RSA:
                    return new RSAPublicKey(hSession, hObject, cryptokichild);
                case Key.CKK_DSA:
                    return new DSAPublicKey(hSession, hObject, cryptokichild);
                case Key.CKK_EC:
                    return new ECPublicKey(hSession, hObject, cryptokichild);
                case Key.CKK_DH:
                    return new DHPublicKey(hSession, hObject, cryptokichild);
                case Key.CKK_KEA:
                    return new KEAPublicKey(hSession, hObject, cryptokichild);
                case Key.CKK_X9_42_DH:
                    return new X942DHPublicKey(hSession, hObject, cryptokichild);
                default:
                    return new PublicKey(hSession, hObject, cryptokichild);
            }
        }


        /// <summary>
        /// Picks the wrapper by certificate type: 0 gives X509Certificate and 1 gives
        /// X509AttributeCertificate. Anything else, such as CKC_WTLS (2), gives the generic
        /// Certificate, which sets its own class to CKO_CERTIFICATE.
        /// </summary>
        internal static CryptokiObject ConstructCertificate(int hSession, int hObject, INCryptokiMngd cryptokichild)
        {
            ObjectAttribute attKeyType = new ObjectAttribute(ObjectAttribute.CKA_CERTIFICATE_TYPE);
            List<ObjectAttribute> attList = new List<ObjectAttribute>();
            attList.Add(attKeyType);
            long nRet = cryptokichild.C_GetAttributeValue(hSession, hObject, attList);
            if (nRet != 0)
                throw new CryptokiException(nRet);

            switch ((int)attKeyType.AttributeValue)
            {
                case Certificate.CKC_X_509:
                    return new X509Certificate(hSession, hObject, cryptokichild);
                case Certificate.CKC_X_509_ATTR_CERT:
                    return new X509AttributeCertificate(hSession, hObject, cryptokichild);
                default:
                    return new Certificate(hSession, hObject, cryptokichild);
            }
        }
        #endregion

        #region Public Properties and Methods
        /// <summary>
        /// Gets the handle of current CryptokiObject
        /// </summary>
        public int Handle
        {
            get
            {
                // Returns the stored handle without asking the library, so it stays the same even
                // after the object is destroyed.
                return m_hObject;
            }
        }

        /// <summary>
        /// Gets the Object Size of current CryptokiObject
        /// </summary>
        public int Size
        {
            get
            {
                int objSize;
                // Not cached: each read asks the library again, so every access can throw.
                long nRet = m_cryptoki.C_GetObjectSize(m_hSession, m_hObject, out objSize);
                if (nRet != 0)
                    throw new CryptokiException(nRet);
                return objSize;
            }
        }

        /// <summary>
        /// Gets the Object class of current CryptokiObject
        /// </summary>
        public int Class
        {
            get
            {
                return this.m_class;
            }
        }

        /// <summary>
        /// Gets the attribute dictionary
        /// </summary>
        public virtual AttributeDictionary Attributes
        {
            get
            {
                return m_attributes;
            }
        }

        /// <summary>
        /// To make a copy of the object with specified attributes.
        /// </summary>
        /// <param name="attList">New attribute values</param>
        /// <returns>The new object</returns>
        public CryptokiObject Copy(CryptokiCollection attList)
        {
            int hNewObject;
            // The library creates the copy in the same session, with attList supplying attribute
            // values for the new object. The new handle is then classified afresh through
            // ConstructObject rather than reusing this object's type.
            long nRet = m_cryptoki.C_CopyObject(m_hSession, m_hObject, attList, out hNewObject);
            if (nRet != 0)
                throw new CryptokiException(nRet);
            return CryptokiObject.ConstructObject(m_hSession, hNewObject, m_cryptoki);
        }

        /// <summary>
        /// Gets the text of object class
        /// </summary>
        public string ClassName
        {
            get
            {
                // Scans the public static members of CryptokiObject, reads each as an int field,
                // and returns the name whose value equals m_class with its four-character prefix
                // removed; for example, CKO_SECRET_KEY gives SECRET_KEY. Every public static
                // member here must be an int constant for the cast to succeed, and the distinct
                // values make the match unique.
                Type classType = typeof(CryptokiObject);
                MemberInfo[] members = classType.GetMembers(BindingFlags.Static | BindingFlags.Public);

                string className;
                int classID;
                foreach (MemberInfo mi in members)
                {
                    className = mi.Name;
                    classID = (int)classType.InvokeMember(className,
                        BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField,
                        null, null, null);
                    if (m_class == classID)
                        return className.Substring(4);
                }
                // With no match, the class is formatted as eight hex digits; for example, 9 gives
                // Unknown Class (00000009).
                return "Unknown Class (" + string.Format("{0:X08}", this.m_class) + ")";
            }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for CryptokiObjects.
    /// </summary>
    [Guid("2EB233FA-E7BA-4a38-82BF-D370A4925AC6")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CryptokiObjects : ICryptokiObjects
    {
        private INCryptokiMngd m_cryptoki;
        /// <summary>
        /// Session in which all searches, creations and destructions run; every object built here
        /// receives it along with its handle.
        /// </summary>
        private int m_hSession;

        #region Constructs
        internal CryptokiObjects(int hSession, INCryptokiMngd cryptokichild)
        {
            m_cryptoki = cryptokichild;
            m_hSession = hSession;
        }
        #endregion

        #region Public Properties and Methods
        /// <summary>
        /// Finds CryptokiObjects matching the specified template
        /// </summary>
        /// <param name="attList">A list of attributes for search</param>
        /// <param name="nMaxCount">Maximum count of CryptokiObjects should return</param>
        /// <returns>Found CryptokiObjects collection</returns>
        public CryptokiCollection Find(CryptokiCollection attList, int nMaxCount)
        {
            // Starts a search on the session. The following C_FindObjects and C_FindObjectsFinal
            // calls must pair with it, since a session carries one active search at a time.
            long nRet = m_cryptoki.C_FindObjectsInit(m_hSession, attList);
            if (nRet != 0)
                throw new CryptokiException(nRet);


            CryptokiCollection objects = new CryptokiCollection();
            try
            {
                // nMaxCount is both the list capacity and the cap passed to the library, so one
                // call returns at most that many handles. A negative value makes the List
                // constructor throw, and the catch still closes the search.
                System.Collections.Generic.List<int> foundList = new System.Collections.Generic.List<int>(nMaxCount);
                nRet = m_cryptoki.C_FindObjects(m_hSession, nMaxCount, foundList);
                if (nRet != 0)
                    throw new CryptokiException(nRet);

                // Each handle costs at least one attribute query to classify; if any of them
                // fails, the exception leaves the loop and the objects already built are
                // discarded.
                foreach (int hObject in foundList)
                    objects.Add(CryptokiObject.ConstructObject(m_hSession, hObject, m_cryptoki));
            }
            catch
            {
                // Ends the search before rethrowing so the session is not left with an active
                // find. Its return code is ignored so that the original exception is the one that
                // propagates.
                m_cryptoki.C_FindObjectsFinal(m_hSession);
                throw;
            }

            // On success the search is closed here instead; a nonzero code from closing throws
            // even though the objects were found.
            nRet = m_cryptoki.C_FindObjectsFinal(m_hSession);
            if (nRet != 0)
                throw new CryptokiException(nRet);

            return objects;
        }

        /// <summary>
        /// Finds the first CryptokiObject matching the specified template
        /// </summary>
        /// <param name="attList">A list of attributes for search</param>
        /// <returns>
        /// Found CryptokiObject with its type object could be confirmed by 
        /// CryptokiObject.Class property member.
        /// </returns>
        public CryptokiObject Find(CryptokiCollection attList)
        {
            // Asks for at most one match and returns null when nothing matches, so callers must
            // check the result before using it.
            CryptokiCollection objects = this.Find(attList, 1); //Only get the first object
            if (objects.Count > 0)
                return (CryptokiObject)objects[0];
            return null;
        }

        /// <summary>
        /// Creates a CryptokiObject instance
        /// </summary>
        /// <param name="attList">A list containing attribute-value pair of New CryptokiObject</param>
        /// <returns>
        /// New CryptokiObject with its type object could be confirmed by 
        /// CryptokiObject.Class property member.
        /// </returns>
        public CryptokiObject Create(CryptokiCollection attList)
        {
            int hObject;
            // Creates the object from the attribute list and wraps the new handle according to its
            // reported class.
            long nRet = m_cryptoki.C_CreateObject(m_hSession, attList, out hObject);
            if (nRet != 0)
                throw new CryptokiException(nRet);
            return CryptokiObject.ConstructObject(m_hSession, hObject, m_cryptoki);
        }

        /// <summary>
        /// Destroys a CryptokiObject instance
        /// </summary>
        /// <param name="obj">CryptokiObject instance to be destroyed</param>
        /// <returns>If success, a NCKM2_RV value, 0 for CKR_OK, otherwise error code.</returns>
        public int Destroy(CryptokiObject obj)
        {
            // Returns the library's code instead of throwing, unlike the other members here. The
            // passed wrapper is not altered and keeps its old handle, and a null obj throws
            // NullReferenceException before the library is called.
            return m_cryptoki.C_DestroyObject(m_hSession, obj.Handle);
        }
        #endregion

	}
}
