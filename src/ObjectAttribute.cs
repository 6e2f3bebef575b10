/*
 * Wraps one Cryptoki attribute as a type code plus raw bytes, and defines the CKA_ and CKH_ code
 * constants. The AttributeValue setter turns a CLR value into bytes according to the value's own
 * runtime type: integers become little-endian bytes, booleans one byte and strings UTF-8. The
 * getter decodes those bytes according to the attribute type code. So the code must be right when
 * reading but plays no part when writing. Set assigns both at once, and AttributeName maps a code
 * back to its constant name by reflecting over the CKA_ constants of this class.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Text;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Defines functionality for the ObjectAttribute object. An ObjectAttribute
    /// can represent any attribute of a Cryptoki object (like CKA_SENSITIVE or 
    /// CKA_MODIFIABLE, or object specific attributes like CKA_ID or CKA_CLASS).
    /// The AttributeValue data type returned depends on the type of the CKA:
    /// boolean attributes are returned as bool, integer attributes as Int32,
    /// text attributes as string and all others as a byte array (i.e. byte[]).
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("FE73230F-9283-4d44-B0F6-2DAF374EF5EC")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class ObjectAttribute : IObjectAttribute
    {
        /* object attribute types */
        public const Int32 CKF_ARRAY_ATTRIBUTE = 0x40000000;

        // hardware feature types
        public const Int32 CKH_MONOTONIC_COUNTER = 0x01;
        public const Int32 CKH_CLOCK = 0x02;
        public const Int32 CKH_VENDOR_DEFINED = unchecked((int)0x80000000);

        /// <summary>
        /// CKA_CLASS is 0, so an attribute built with the default constructor is read as a class
        /// attribute.
        /// </summary>
        public const Int32 CKA_CLASS = 0x00;
        public const Int32 CKA_TOKEN = 0x01;
        public const Int32 CKA_PRIVATE = 0x02;
        public const Int32 CKA_LABEL = 0x03;
        public const Int32 CKA_APPLICATION = 0x10;
        public const Int32 CKA_VALUE = 0x11;
        public const Int32 CKA_OBJECT_ID = 0x12;
        public const Int32 CKA_CERTIFICATE_TYPE = 0x80;
        public const Int32 CKA_ISSUER = 0x81;
        public const Int32 CKA_SERIAL_NUMBER = 0x82;
        public const Int32 CKA_AC_ISSUER = 0x83;
        public const Int32 CKA_OWNER = 0x84;
        public const Int32 CKA_ATTR_TYPES = 0x85;     
        public const Int32 CKA_TRUSTED = 0x86;
        public const Int32 CKA_CERTIFICATE_CATEGORY = 0x87;
        public const Int32 CKA_JAVA_MIDP_SECURITY_DOMAIN = 0x88;
        public const Int32 CKA_URL = 0x89;
	    public const Int32 CKA_HASH_OF_SUBJECT_PUBLIC_KEY = 0x8a;
	    public const Int32 CKA_HASH_OF_ISSUER_PUBLIC_KEY = 0x8b;
        public const Int32 CKA_CHECK_VALUE = 0x90;
        public const Int32 CKA_KEY_TYPE = 0x100;
        public const Int32 CKA_SUBJECT = 0x101;   	
        public const Int32 CKA_ID = 0x102;
        public const Int32 CKA_SENSITIVE = 0x103;
        public const Int32 CKA_ENCRYPT = 0x104;
        public const Int32 CKA_DECRYPT = 0x105;
        public const Int32 CKA_WRAP = 0x106;
        public const Int32 CKA_UNWRAP = 0x107;
        public const Int32 CKA_SIGN = 0x108;
        public const Int32 CKA_SIGN_RECOVER = 0x109;
        public const Int32 CKA_VERIFY = 0x10a;
        public const Int32 CKA_VERIFY_RECOVER = 0x10b;
        public const Int32 CKA_DERIVE = 0x10c;
        public const Int32 CKA_START_DATE = 0x110;
        public const Int32 CKA_END_DATE = 0x111;
        public const Int32 CKA_MODULUS = 0x120;
        public const Int32 CKA_MODULUS_BITS = 0x121;
        public const Int32 CKA_PUBLIC_EXPONENT = 0x122;
        public const Int32 CKA_PRIVATE_EXPONENT = 0x123;
        public const Int32 CKA_PRIME_1 = 0x124;
        public const Int32 CKA_PRIME_2 = 0x125;
        public const Int32 CKA_EXPONENT_1 = 0x126;
        public const Int32 CKA_EXPONENT_2 = 0x127;
        public const Int32 CKA_COEFFICIENT = 0x128;
	    public const Int32 CKA_PRIME = 0x130;
        public const Int32 CKA_SUBPRIME = 0x131;
        public const Int32 CKA_BASE = 0x132;
	    public const Int32 CKA_PRIME_BITS = 0x133;
        public const Int32 CKA_SUBPRIME_BITS = 0x134;
	    /// <summary>
	    /// Alias with the same value 0x134 as CKA_SUBPRIME_BITS, so AttributeName returns whichever
	    /// of the two names reflection lists first.
	    /// </summary>
	    public const Int32 CKA_SUB_PRIME_BITS = CKA_SUBPRIME_BITS;
        public const Int32 CKA_VALUE_BITS = 0x160;
        public const Int32 CKA_VALUE_LEN = 0x161;
	    public const Int32 CKA_EXTRACTABLE = 0x162;
	    public const Int32 CKA_LOCAL = 0x163;
	    public const Int32 CKA_NEVER_EXTRACTABLE = 0x164;
	    public const Int32 CKA_ALWAYS_SENSITIVE = 0x165;
	    public const Int32 CKA_KEY_GEN_MECHANISM = 0x166;
        public const Int32 CKA_MODIFIABLE = 0x170;
        public const Int32 CKA_ECDSA_PARAMS = 0x180;
        public const Int32 CKA_EC_POINT = 0x181;
        public const Int32 CKA_SECONDARY_AUTH = 0x200;
        public const Int32 CKA_AUTH_PIN_FLAGS = 0x201;
        public const Int32 CKA_ALWAYS_AUTHENTICATE = 0x202;
        public const Int32 CKA_WRAP_WITH_TRUSTED = 0x210;
        /// <summary>
        /// ORs the array-attribute bit into the base code, giving 0x40000211; AttributeName still
        /// finds it because it compares the full value.
        /// </summary>
        public const Int32 CKA_WRAP_TEMPLATE = ( CKF_ARRAY_ATTRIBUTE | 0x211 );
        public const Int32 CKA_UNWRAP_TEMPLATE = ( CKF_ARRAY_ATTRIBUTE | 0x212 );
        public const Int32 CKA_HW_FEATURE_TYPE = 0x300;
        public const Int32 CKA_RESET_ON_INIT = 0x301;
        public const Int32 CKA_HAS_RESET = 0x302;
        public const Int32 CKA_PIXEL_X = 0x400;
        public const Int32 CKA_PIXEL_Y = 0x401;
        public const Int32 CKA_RESOLUTION = 0x402;
        public const Int32 CKA_CHAR_ROWS = 0x403;
        public const Int32 CKA_CHAR_COLUMNS = 0x404;
        public const Int32 CKA_COLOR = 0x405;
        public const Int32 CKA_BITS_PER_PIXEL = 0x406;
        public const Int32 CKA_CHAR_SETS = 0x480;
        public const Int32 CKA_ENCODING_METHODS = 0x481;
        public const Int32 CKA_MIME_TYPES = 0x482;
        public const Int32 CKA_MECHANISM_TYPE = 0x500;
        public const Int32 CKA_REQUIRED_CMS_ATTRIBUTES = 0x501;
        public const Int32 CKA_DEFAULT_CMS_ATTRIBUTES = 0x502;
        public const Int32 CKA_SUPPORTED_CMS_ATTRIBUTES = 0x503;
        /// <summary>
        /// Only the top bit is set, so as an Int32 it is negative and needs unchecked; it shares
        /// its value with CKH_VENDOR_DEFINED, which AttributeName never returns because it scans
        /// only CKA_ names.
        /// </summary>
        public const Int32 CKA_VENDOR_DEFINED = unchecked((int)0x80000000);

        // private
        private byte[] _rawValue = null;
        /// <summary>
        /// Type code that selects how the getter decodes _rawValue; the setter never looks at it.
        /// </summary>
        private int _attributeType;


        /// <summary>
        /// Default constructor
        /// </summary>
        public ObjectAttribute()
        {
            // Type 0 is CKA_CLASS, so with no bytes AttributeValue returns Int32 0.
            _attributeType = 0;
            _rawValue = null;
        }

        /// <summary>
        /// Construct an ObjectAttribute that has not yet been
        /// assigned a value.
        /// </summary>
        /// <param name="type">Attribute type</param>
        public ObjectAttribute( int type )
        {
            // No bytes yet, so AttributeValue returns the empty default for this type (false, 0,
            // empty string or null) until a value is set.
            _attributeType = type;
            _rawValue = null;
        }

        /// <summary>
        /// Construct an ObjectAttribute with the type and its value
        /// </summary>
        /// <param name="type">NCryptoki.ObjectAttribute.CKA_*</param>
        /// <param name="value">The new Attribute value</param>
        public ObjectAttribute(Int32 type, object value)
        {
            // Goes through Set, so the value is encoded by the same rules as the AttributeValue
            // setter.
            this.Set( type, value );
        }

        /// <summary>
        /// Set the type and value of this ObjectAttribute. (Preferable to using AttributeType and AttributeValue properties
        /// setting both values at one time (especially in time sensitive situations).
        /// </summary>
        /// <param name="type">NCryptoki.ObjectAttribute.CKA_*</param>
        /// <param name="value">The new ObjectAttribute value</param>
        public void Set( Int32 type, object value )
        {
            // Type and value are independent: the setter below encodes by the value's CLR type,
            // not by this code.
            _attributeType = type;
            this.AttributeValue = value;
        }


        /* Properties */

        /// <summary>
        /// Gets/Sets the underlying ObjectAttribute value.
        /// </summary>
        public object AttributeValue
        {
            get
            {
                // Decoding is chosen by the type code alone; any code not listed below falls to
                // the raw-byte default.
                switch (this._attributeType)
                {
                    // return value as Bool, ask for first byte == 0x01
                    case ObjectAttribute.CKA_ENCRYPT:
                    case ObjectAttribute.CKA_TOKEN:
                    case ObjectAttribute.CKA_PRIVATE:
                    case ObjectAttribute.CKA_SENSITIVE:
                    case ObjectAttribute.CKA_DECRYPT:
                    case ObjectAttribute.CKA_WRAP:
                    case ObjectAttribute.CKA_UNWRAP:
                    case ObjectAttribute.CKA_SIGN:
                    case ObjectAttribute.CKA_SIGN_RECOVER:
                    case ObjectAttribute.CKA_VERIFY:
                    case ObjectAttribute.CKA_VERIFY_RECOVER:
                    case ObjectAttribute.CKA_DERIVE:
                    case ObjectAttribute.CKA_EXTRACTABLE:
                    case ObjectAttribute.CKA_LOCAL:
                    case ObjectAttribute.CKA_NEVER_EXTRACTABLE:
                    case ObjectAttribute.CKA_ALWAYS_SENSITIVE:
                    case ObjectAttribute.CKA_MODIFIABLE:
                    case ObjectAttribute.CKA_RESET_ON_INIT:
                    case ObjectAttribute.CKA_HAS_RESET:
                    case ObjectAttribute.CKA_SECONDARY_AUTH:
                    case ObjectAttribute.CKA_TRUSTED:
                    case ObjectAttribute.CKA_ALWAYS_AUTHENTICATE:
                    case ObjectAttribute.CKA_WRAP_WITH_TRUSTED:
                        // Boolean attributes look only at the first byte, so an Int32 1 stored as
                        // {0x01,0,0,0} also reads as true; no bytes read as false.
                        if( _rawValue != null )
                            return _rawValue[0] != 0;
                        return false;    // NULL Attribute
                
                    // return value as I32, need full 4 bytes
                    case ObjectAttribute.CKA_CLASS:
                    case ObjectAttribute.CKA_CERTIFICATE_TYPE:
                    case ObjectAttribute.CKA_KEY_TYPE:
                    case ObjectAttribute.CKA_MODULUS_BITS:
                    case ObjectAttribute.CKA_AUTH_PIN_FLAGS:
                    case ObjectAttribute.CKA_HW_FEATURE_TYPE:
                    case ObjectAttribute.CKA_VALUE_BITS:
                    case ObjectAttribute.CKA_VALUE_LEN:
                    case ObjectAttribute.CKA_KEY_GEN_MECHANISM:
                    case ObjectAttribute.CKA_PRIME_BITS:
                        // Integer attributes with no bytes read as 0.
                        if( _rawValue == null )
                            return 0;    // NULL Attribute
                        // Assembles four bytes little-endian: {0x00,0x08,0x00,0x00} gives
                        // 0x00000800 = 2048, the layout the Int32 and UInt32 setter branches
                        // write.
                        return (Int32)(_rawValue[0] + ((_rawValue[1] << 8) & 0xFF00) + ((_rawValue[2] << 16) & 0xFF0000) + ((_rawValue[3] << 24) & 0xFF000000));
                    
                    // return value as UTF-8 converted string
                    case ObjectAttribute.CKA_LABEL:
                    case ObjectAttribute.CKA_APPLICATION:
                        // Bytes are decoded as UTF-8 as they stand; no bytes give an empty string.
                        if( _rawValue != null )
                            return Encoding.UTF8.GetString(_rawValue);
                        return string.Empty;    // NULL Attribute

                    // return date value as UTF-8 converted string
                    case ObjectAttribute.CKA_START_DATE:
                    case ObjectAttribute.CKA_END_DATE:
                        // Dates use the same UTF-8 text decoding as labels and are returned as a
                        // string, not parsed into a date.
                        if (_rawValue != null)
                            return Encoding.UTF8.GetString(_rawValue);
                        return string.Empty;    // NULL Attribute
                    
                    default:
                        // Every other code, such as CKA_VALUE, CKA_MODULUS or CKA_ID, returns the
                        // stored array itself, or null.
                        return _rawValue;
                }
            }

            set
            {
                // Each branch tests the value's runtime type in turn and the first match wins; the
                // resulting byte layout does not depend on _attributeType.
                if( ( value is UInt32 ) || ( value is uint ))
                {
                    // Unsigned values are split into four bytes, lowest first: 2048 becomes
                    // {0x00,0x08,0x00,0x00}.
                    byte[] l_raw = new byte[4];
                    l_raw[0] = (byte)(((UInt32)(value) & 0x000000FF));
                    l_raw[1] = (byte)(((UInt32)(value) & 0x0000FF00) >> 8);
                    l_raw[2] = (byte)(((UInt32)(value) & 0x00FF0000) >> 16);
                    l_raw[3] = (byte)(((UInt32)(value) & 0xFF000000) >> 24);
                    _rawValue = l_raw;
                    return;
                }

                if (value is Int32)
                {
                    // Signed values use the same little-endian layout; masking with 0xFF000000
                    // widens to long, so for -1 byte 3 is still 0xFF and the result is
                    // {0xFF,0xFF,0xFF,0xFF}.
                    byte[] l_raw = new byte[4];
                    l_raw[0] = (byte)(((Int32)(value) & 0x000000FF));
                    l_raw[1] = (byte)(((Int32)(value) & 0x0000FF00) >> 8);
                    l_raw[2] = (byte)(((Int32)(value) & 0x00FF0000) >> 16);
                    l_raw[3] = (byte)(((Int32)(value) & 0xFF000000) >> 24);
                    _rawValue = l_raw;
                    return;
                }

                if (value is Int16)
                {
                    // Short values fill only the low two bytes; the top two are zero so the buffer
                    // still has the four bytes the integer getter reads.
                    byte[] l_raw = new byte[4];
                    l_raw[0] = (byte)(((short)(value) & 0x000000FF));
                    l_raw[1] = (byte)(((short)(value) & 0x0000FF00) >> 8);
                    l_raw[2] = 0;
                    l_raw[3] = 0;
                    _rawValue = l_raw;
                    return;
                }

                if( value is byte )
                {
                    // A single byte is padded to four, e.g. 5 becomes {0x05,0,0,0}, which reads
                    // back as Int32 5 or, under a boolean type code, as true.
                    byte[] l_raw = new byte[4];
                    l_raw[0] = (byte)value;
                    l_raw[1] = 0;
                    l_raw[2] = 0;
                    l_raw[3] = 0;
                    _rawValue = l_raw;
                    return;
                }

                if( value is bool )
                {
                    // Booleans take one byte, 0x01 or 0x00, matching the boolean getter's
                    // first-byte test.
                    byte[] l_raw = new byte[1];
                    if ((bool)value)                    
                        l_raw[0] = 0x01;
                    else
                        l_raw[0] = 0x00;
                    _rawValue = l_raw;
                    return;
                }

                if( value is string )
                {
                    // Strings are stored as UTF-8 bytes, the encoding the label and date getters
                    // decode.
                    _rawValue = Encoding.UTF8.GetBytes((string)value);
                    return;
                }

                if( value is byte[] )
                {
                    // The caller's array is kept by reference, so later changes to it change this
                    // attribute.
                    _rawValue = (byte[])value;
                    return;
                }

                if( value is List<byte> )
                {
                    // ToArray copies the list, so later changes to the list do not reach the
                    // attribute.
                    _rawValue = ((List<byte>)value).ToArray();
                    return;
                }

                if( value == null )
                {
                    // Null clears the bytes, so the getter falls back to the empty value for the
                    // type code.
                    _rawValue = null;
                    return;
                }

                // Any other type, such as long or a string array, is rejected with a
                // CryptokiException.
                throw new CryptokiException( -2 );
            }
        }


        public byte[] RawValue
        {
            get 
            {
                // Returns the internal array without copying and without any decoding by type
                // code.
                return _rawValue;
            }
        }

        public int AttributeType
        {
            get { return _attributeType; }
            // Changing the type leaves the bytes untouched and only changes how AttributeValue
            // decodes them.
            set { _attributeType = value; }
        }

        /// <summary>
        /// Returns a string value with the given type name.
        /// </summary>
        public string AttributeName
        {
            get 
            {
                Type t = typeof( ObjectAttribute );
                // Public static members include the const fields; only CKA_ names are compared
                // below, so CKF_ and CKH_ constants are skipped.
                MemberInfo[] l = t.GetMembers(BindingFlags.Public | BindingFlags.Static);
                foreach( MemberInfo mi in l )
                {
                    if( !mi.Name.StartsWith( "CKA_" ) )
                        continue;
                    string propName = mi.Name.Replace( "CKM_", string.Empty );
                    // Reads the constant's value by name; every CKA_ constant here is Int32, so
                    // the unboxing cast holds.
                    Int32 propValue = (Int32)t.InvokeMember(
                        propName, 
                        BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField, 
                        null, 
                        null,
                        new Object[] { } );
                    // The first match wins: 0x102 returns "ID", while an unknown code such as
                    // 0x999 falls through to "(Undefined Type 0x999)".
                    if( propValue == _attributeType )
                    {
                        // return the name without the CKA_
                        return propName.Substring( 4 );
                    }
                }
                // couldn't find it
                return "(Undefined Type 0x" + string.Format( "{0:X}", _attributeType ) + ")";
            }
        }
    }
}
