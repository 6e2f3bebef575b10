using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for CryptokiInfo.
    /// </summary>
    [Guid("C34D5989-B762-4273-B111-845BF7A0E96D")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CryptokiInfo : ICryptokiInfo
    {
        /// <summary>
        /// Only code in this assembly can create an instance, while the public setters allow any
        /// caller to change the fields afterwards.
        /// </summary>
        internal CryptokiInfo()
        {
        }

        /// <summary>
        /// Every field stays null or zero until set, and no setter checks its input.
        /// </summary>
        private string m_version;
        private string m_mfID;
        /// <summary>
        /// Kept as a raw integer with no named bits, so callers must test the flag values
        /// themselves.
        /// </summary>
        private int m_flags;
        private string m_libDesc;
        /// <summary>
        /// Versions are held as strings and are never parsed or compared here.
        /// </summary>
        private string m_libVer;
        /// <summary>
        /// Gets or sets the version number of Client Library
        /// </summary>
        public string Version
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
            }
        }
        /// <summary>
        /// Gets or sets the Manufacturer ID of Client Library
        /// </summary>
        public string ManufacturerID
        {
            get
            {
                return m_mfID;
            }
            set
            {
                m_mfID = value;
            }
        }
        /// <summary>
        /// Gets or sets the Flags bitmask
        /// </summary>
        public int Flags
        {
            get
            {
                return m_flags;
            }
            set
            {
                m_flags = value;
            }
        }
        /// <summary>
        /// Gets or sets the description field of Client Library
        /// </summary>
        public string LibDescription
        {
            get
            {
                return m_libDesc;
            }
            set
            {
                m_libDesc = value;
            }
        }
        /// <summary>
        /// Gets or sets the version number of Client Library
        /// </summary>
        public string LibVersion
        {
            get
            {
                return m_libVer;
            }
            set
            {
                m_libVer = value;
            }
        }
	}
}
