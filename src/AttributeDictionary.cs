/*
 * Exposes one token object's attributes through an integer-keyed indexer. Each read or write is a
 * single-attribute round-trip through the library interface in m_cryptoki, addressed by the stored
 * session and object handles, and any nonzero return code is thrown as CryptokiException.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

using Jaldelio.NCryptoki;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for AttributeDictionary.
    /// </summary>
    [Guid("398DFA0C-CFA0-4d4d-88EE-9866D2C2DAC9")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class AttributeDictionary : IAttributeDictionary
    {
        /// <summary>
        /// Stays null and both handles stay -1 until the three-argument constructor assigns them,
        /// so the indexer needs an instance built that way.
        /// </summary>
        private INCryptokiMngd m_cryptoki;
        private int m_hSession = -1;
        private int m_hObject = -1;

        internal AttributeDictionary()
        {
        }
        internal AttributeDictionary(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : this()
        {
            m_cryptoki = cryptokichild;
            m_hObject = hObject;
            m_hSession = hSession;
        }

        /// <summary>
        /// Gets or sets the object attribute
        /// </summary>
        public ObjectAttribute this[int type]
        {
            get
            {
                // The getter sends a one-item list holding a new ObjectAttribute and returns that
                // same instance, so the value comes from the library filling it in place. Nothing
                // is cached; each read queries the library again.
                ObjectAttribute attribute = new ObjectAttribute(type);
                List<ObjectAttribute> attList = new List<ObjectAttribute>();
                attList.Add(attribute);
                int nRet = m_cryptoki.C_GetAttributeValue(m_hSession, m_hObject, attList);
                if (nRet != 0)
                    throw new CryptokiException(nRet);
                return attribute;
            }
            set
            {
                List<ObjectAttribute> attList = new List<ObjectAttribute>();
                attList.Add(value);
                long nRet = m_cryptoki.C_SetAttributeValue(m_hSession, m_hObject, attList);
                if (nRet != 0)
                    throw new CryptokiException(nRet);
            }
        }
    }
}
