using System;
using System.Collections.Generic;
using System.Reflection;


namespace Jaldelio.NCryptoki
{
   /* MechanismInfo provides information about a particular mechanism
   */
    [System.Runtime.InteropServices.GuidAttribute("FDA5299B-0203-48de-8848-FF7B448D5111")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class MechanismInfo : IMechanismInfo
    {
        // Flags: bit flags that provide capabilities of the mechanism
        // (Those bits not explicitly defined in this standard are reserved
        // for future versions of this standard; for now, they MUST be zero.
        // If no bits are set, the mechanism may not be used to in that capacity.
        //
        // Capabilities and their meanings are:
        // (Tokens This is a flag that specifies whether or not the mechanism
        // is performed by the token--as opposed to in
        // software on the host. A mechanism is consid-
        // ered to be “performed by the token” if and only
        // if all of the mechanism’s functionality is per-
        // formed by the token. Functionality partially
        // performed by the host and partially performed
        // by the token is considered to be performed by
        // the host)
        // CKF_ENCRYPT (True if the mechanism can be used with C_EncryptInit)
        // CKF_DECRYPT (True if the mechanism can be used with C_DecryptInit)
        // CKF_DIGEST (True if the mechanism can be used with C_DigestInit)
        // CKF_SIGN (True if the mechanism can be used with C_SignInit)
        // CKF_SIGN_RECOVER (True if the mechanism can be used with C_SignRecoverInit)
        // CKF_VERIFY (True if the mechanism can be used with C_VerifyInit)
        // CKF_VERIFY_RECOVER (True if the mechanism can be used with C_VerifyRecoverInit)
        // CKF_GENERATE (True if the mechanism can be used with C_GenerateKey)
        // CKF_GENERATE_KEY_PAIR (True if the mechanism can be used with C_GenerateKeyPair)
        // CKF_WRAP (True if the mechanism can be used with C_WrapKey)
        // CKF_UNWRAP (True if the mechanism can be used with C_UnwrapKey)
        // CKF_DERIVE (True if the mechanism can be used with C_DeriveKey)
        // CKF_EXTENSION (True if there is an extension to the flags; false if no extensions.
        //                MUST be false for this version)

        public const Int32 CKF_HW              = 0x00000001;
        /// <summary>
        /// Flags is a bit mask of these values; test with (Flags &amp; CKF_SIGN) != 0. E.g. Flags
        /// 0x00000900 means CKF_ENCRYPT and CKF_SIGN.
        /// </summary>
        public const Int32 CKF_ENCRYPT         = 0x00000100;
        public const Int32 CKF_DECRYPT         = 0x00000200;
        public const Int32 CKF_DIGEST          = 0x00000400;
        public const Int32 CKF_SIGN            = 0x00000800;
        public const Int32 CKF_SIGN_RECOVER    = 0x00001000;
        public const Int32 CKF_VERIFY          = 0x00002000;
        public const Int32 CKF_VERIFY_RECOVER  = 0x00004000;
        public const Int32 CKF_GENERATE        = 0x00008000;
        public const Int32 CKF_GENERATE_KEY_PAIR = 0x00010000;
        public const Int32 CKF_WRAP            = 0x00020000;
        public const Int32 CKF_UNWRAP          = 0x00040000;
        public const Int32 CKF_DERIVE          = 0x00080000;
        /// <summary>
        /// Unchecked because 0x80000000 exceeds Int32.MaxValue; the constant is negative.
        /// </summary>
        public const Int32 CKF_EXTENSION       = unchecked((Int32)0x80000000);


        /* private data members */

        int _mechType;
        int _minKeySize;
        public Int32 _maxKeySize;
        public Int32 _flags;

        /* constructors */
        
        internal MechanismInfo( int slotID, int mechanismType, INCryptokiMngd cryptokiPkg )
        {
            _mechType = mechanismType;
            // Any non-zero return code throws, so a constructed MechanismInfo always follows a
            // zero return from C_GetMechanismInfo for this slot and type.
            long retCode = cryptokiPkg.C_GetMechanismInfo( slotID, _mechType, this );
            if( retCode != 0L )
                throw new CryptokiException( retCode );
        }


        /* properties */


        public Int32 MechanismType
        {
            get { return _mechType; }
            // Changing MechanismType after the object is in a MechanismList does not re-key it;
            // the dictionary stays keyed by the old type.
            set { _mechType = value; }
        }

        public Int32 MinKeySize
        {
            get { return _minKeySize; }
            set { _minKeySize = value; }
        }
        public Int32 MaxKeySize
        {
            get { return _maxKeySize; }
            set { _maxKeySize = value; }
        }
        public Int32 Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }
        public string MechanismName
        {
            get
            {
                // loop through all the CKM names in the static class Mechanism
                // and return the one equal to _mechType...
                Type t = typeof( Mechanism );
                MemberInfo[] l = t.GetMembers(BindingFlags.Public | BindingFlags.Static);
                foreach( MemberInfo mi in l )
                {
                    if( mi.Name.StartsWith( "CKM_" ) )
                    {
                        // this is a CKM static prop, let's get it and compare the value
                        // with _mechType to see if it matches, if it does -- return
                        // its name
                        string propName = mi.Name.Replace( "CKM_", string.Empty ).Replace( "SHA_1", "SHA1" );
                        if( t.GetProperty( propName, BindingFlags.Public | BindingFlags.Static ) == null )
                            continue;
                        Mechanism mech = (Mechanism)t.InvokeMember(
                            propName, 
                            BindingFlags.Public | BindingFlags.Static | BindingFlags.GetProperty, 
                            null, 
                            null,
                            new Object[] { } );

                        // Returns the property name, not the CKM_ name, so SHA_1 appears as SHA1.
                        if( _mechType == mech.MechanismType )
                            return propName;
                    }
                }
                // couldn't find it
                return "(Undefined Type 0x" + string.Format( "{0:X}", _mechType ) + ")";
            }
        }
    }


    /* MechanismList hold all of the MechanismInfo objects
     */
    [System.Runtime.InteropServices.GuidAttribute("39D57137-6F2E-433e-9278-811C0165691C")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class MechanismList : IEnumerable<MechanismInfo>, IMechanismList
    {
        Dictionary<int, MechanismInfo> _mechanisms;

        /* constructors */

        internal MechanismList()
        {
            _mechanisms = new Dictionary<int, MechanismInfo>();
        }


        /* methods */

        public MechanismInfo FindMechanism( int type )
        {
            // An absent type throws KeyNotFoundException; call Contains first when it may be
            // missing.
            return _mechanisms[type];
        }

        internal void AddMechanism( MechanismInfo mechInfo )
        {
            // Keyed by MechanismType; adding a second entry with the same type throws
            // ArgumentException.
            _mechanisms.Add(mechInfo.MechanismType, mechInfo);
        }
        public bool Contains(int type)
        {
            return _mechanisms.ContainsKey(type);
        }

        /* properties */

        public int Count 
        {
            get { return _mechanisms.Count; }
        }

        IEnumerator<MechanismInfo> IEnumerable<MechanismInfo>.GetEnumerator()
        {
            // Enumeration follows the dictionary's order, which is not guaranteed to be insertion
            // order; both enumerators share it.
            return _mechanisms.Values.GetEnumerator();
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return _mechanisms.Values.GetEnumerator();
        }
    }

}
