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
            // This runs after the base constructor, so this class value replaces any class the
            // base set.
            m_class = CryptokiObject.CKO_DATA;
        }
        /// <summary>
        /// Gets the value of the Data
        /// </summary>
        public byte[] DataValue
        {
            get
            {
                return (byte[])this.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue;
            }
        }
        /// <summary>
        /// Gets the application of the Data
        /// </summary>
        public string Application
        {
            get
            {
                // A null value returns null. A value of any type other than string throws
                // InvalidCastException.
                return (string)this.Attributes[ObjectAttribute.CKA_APPLICATION].AttributeValue;
            }
        }
    }
}
