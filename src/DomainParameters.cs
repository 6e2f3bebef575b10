using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for DomainParameters.
    /// </summary>
    [Guid("810F9A18-56F0-42d0-A074-3B487ECCDDDE")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class DomainParameters : CryptokiObject, IDomainParameters
    {
        internal DomainParameters(int hSession, int hObject, INCryptokiMngd cryptokichild)
            : base(hSession, hObject, cryptokichild)
        {
            // CKO_DOMAIN_PARAMETERS is inherited from CryptokiObject. It is set after the base
            // constructor, so it replaces any class the base assigned.
            m_class = CKO_DOMAIN_PARAMETERS;
        }

        /// <summary>
        /// Gets the Local of DomainParameters
        /// </summary>
        public bool Local//If True, then the domain parameter set was generated on the token
        {
            get
            {
                // Unboxing to bool throws NullReferenceException when the value is null and
                // InvalidCastException when it holds another type.
                return (bool)this.Attributes[ObjectAttribute.CKA_LOCAL].AttributeValue;
            }
        }
        /// <summary>
        /// Gets the KeyType of DomainParameters
        /// </summary>
        public int KeyType//type of key  
        {
            get
            {
                // The value must be a boxed Int32; a boxed uint or long throws
                // InvalidCastException.
                return (int)this.Attributes[ObjectAttribute.CKA_KEY_TYPE].AttributeValue;
            }
        }
        /// <summary>
        /// Gets the Prime of DomainParameters
        /// </summary>
        public byte[] Prime//prime p
        {
            get
            {
                return (byte[])this.Attributes[ObjectAttribute.CKA_PRIME].AttributeValue;
            }
        }
        /// <summary>
        /// Gets the Base of DomainParameters
        /// </summary>
        public byte[] Base//base g
        {
            get
            {
                return (byte[])this.Attributes[ObjectAttribute.CKA_BASE].AttributeValue;
            }
        }
        /// <summary>
        /// Gets the PrimeBits of DomainParameters
        /// </summary>
        public int PrimeBits//length p if Prime was not present
        {
            get
            {
                return (int)this.Attributes[ObjectAttribute.CKA_PRIME_BITS].AttributeValue;
            }
        }
    }
}
