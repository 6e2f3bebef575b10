using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for CryptokiException.
    /// </summary>
    [ComVisible(true)]
    public class CryptokiException : ApplicationException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="errcode">Error number</param>
        internal CryptokiException(Int64 errcode) : this((int)errcode)
        {
        }

        /// <summary>
        /// The message embeds the code in decimal, e.g. "CryptokiException - ReturnValue: 160". The
        /// Int64 overload reaches this constructor through an int cast, which keeps only the low 32
        /// bits in the default unchecked context.
        /// </summary>
        internal CryptokiException(int errcode) : base("CryptokiException - ReturnValue: " + errcode)
        {
            m_errcode = errcode;
            // HResult carries the same value as ErrorCode, so COM and interop callers see the
            // PKCS#11 code directly.
            base.HResult = errcode;
        }

        /// <summary>
        /// Returns the exception error code
        /// </summary>
        public int ErrorCode 
        {
            get
            {
                return m_errcode;
            }
        }

        /// <summary>
        /// Return the text of exception error code
        /// </summary>
        /// <returns>The name of exception error code, 
        /// if not found, a friendly message will be get instead</returns>
        public string ErrorString 
        {
            get
            {
                Type exType = this.GetType();
                // GetMembers also returns the public static method GetErrorString. InvokeMember
                // with GetField throws for it, and the catch below skips it, so only the int
                // constants take part in the comparison. Because the reported name comes from the
                // constant's own name, renaming a constant changes the text shown for its code.
                MemberInfo[] members = exType.GetMembers(BindingFlags.Static|BindingFlags.Public);

                string codeName;
                int code;
                foreach(MemberInfo mi in members)
                {
                    try
                    {
                        codeName = mi.Name;
                        code = (int)exType.InvokeMember(codeName, BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField, null, null, null);
                        // The first constant whose value matches wins; no two constants here share
                        // a value. Substring(4) drops the "CKR_" prefix, so 160 gives
                        // "PIN_INCORRECT", 0 gives "OK" and -1879048194 gives
                        // "NCRYPTOKIMNGD_NOT_FOUND".
                        if (m_errcode == code)
                            return codeName.Substring(4);
                    }
                    catch(Exception){}
                }
                // A code with no named constant falls back to the platform's Win32 message text
                // for that number. That text belongs to the operating system, not to PKCS#11.
                string strErr = new System.ComponentModel.Win32Exception(m_errcode).Message;
                // The hex form is used only when the system message is empty. It always has eight
                // digits, so 4 prints as 00000004 and a negative code prints as its
                // two's-complement bits.
                if (strErr.Equals(string.Empty))
                    return "Unknown Error Code: " + string.Format("{0:X08}", m_errcode);
                return strErr;
            }
        }

        /// <summary>
        /// Return the text of exception error code
        /// </summary>
        /// <param name="nErr">Error number get from exception</param>
        /// <returns>
        /// The name of exception error code, 
        /// if not found, a friendly message will be get instead
        /// </returns>
        public static string GetErrorString(int nErr)
        {
            // A throwaway exception is built only to reuse the name lookup in ErrorString; it is
            // never thrown. Any int is accepted, including codes with no constant.
            CryptokiException ex = new CryptokiException(nErr);
            return ex.ErrorString;
        }

        /// <summary>
        /// Set only in the constructor; ErrorCode and ErrorString read nothing else.
        /// </summary>
        private int m_errcode;

        #region Error Code Define
        /// <summary>
        /// NCryptokiMngd error code: CKR_OK
        /// </summary>
        public const int CKR_OK = 0;
        /// <summary>
        /// NCryptokiMngd error code: CKR_CANCEL
        /// </summary>
        public const int CKR_CANCEL = 1;
        /// <summary>
        /// NCryptokiMngd error code: CKR_HOST_MEMORY
        /// </summary>
        public const int CKR_HOST_MEMORY = 2;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SLOT_ID_INVALID
        /// </summary>
        public const int CKR_SLOT_ID_INVALID = 3;
        /// <summary>
        /// NCryptokiMngd error code: CKR_GENERAL_ERROR
        /// </summary>
        public const int CKR_GENERAL_ERROR = 5;
        /// <summary>
        /// NCryptokiMngd error code: CKR_FUNCTION_FAILED
        /// </summary>
        public const int CKR_FUNCTION_FAILED = 6;
        /// <summary>
        /// NCryptokiMngd error code: CKR_ARGUMENTS_BAD
        /// </summary>
        public const int CKR_ARGUMENTS_BAD = 7;
        /// <summary>
        /// NCryptokiMngd error code: CKR_NO_EVENT
        /// </summary>
        public const int CKR_NO_EVENT = 8;
        /// <summary>
        /// NCryptokiMngd error code: CKR_NEED_TO_CREATE_THREADS
        /// </summary>
        public const int CKR_NEED_TO_CREATE_THREADS = 9;
        /// <summary>
        /// NCryptokiMngd error code: CKR_CANT_LOCK
        /// </summary>
        public const int CKR_CANT_LOCK = 0x0000000a;
        /// <summary>
        /// NCryptokiMngd error code: CKR_ATTRIBUTE_READ_ONLY
        /// </summary>
        public const int CKR_ATTRIBUTE_READ_ONLY = 16;
        /// <summary>
        /// NCryptokiMngd error code: CKR_ATTRIBUTE_SENSITIVE
        /// </summary>
        public const int CKR_ATTRIBUTE_SENSITIVE = 17;
        /// <summary>
        /// NCryptokiMngd error code: CKR_ATTRIBUTE_TYPE_INVALID
        /// </summary>
        public const int CKR_ATTRIBUTE_TYPE_INVALID = 18;
        /// <summary>
        /// NCryptokiMngd error code: CKR_ATTRIBUTE_VALUE_INVALID
        /// </summary>
        public const int CKR_ATTRIBUTE_VALUE_INVALID = 19;
        /// <summary>
        /// NCryptokiMngd error code: CKR_DATA_INVALID
        /// </summary>
        public const int CKR_DATA_INVALID = 32;
        /// <summary>
        /// NCryptokiMngd error code: CKR_DATA_LEN_RANGE
        /// </summary>
        public const int CKR_DATA_LEN_RANGE = 33;
        /// <summary>
        /// NCryptokiMngd error code: CKR_DEVICE_ERROR
        /// </summary>
        public const int CKR_DEVICE_ERROR = 48;
        /// <summary>
        /// NCryptokiMngd error code: CKR_DEVICE_MEMORY
        /// </summary>
        public const int CKR_DEVICE_MEMORY = 49;
        /// <summary>
        /// NCryptokiMngd error code: CKR_DEVICE_REMOVED
        /// </summary>
        public const int CKR_DEVICE_REMOVED = 50;
        /// <summary>
        /// NCryptokiMngd error code: CKR_ENCRYPTED_DATA_INVALID
        /// </summary>
        public const int CKR_ENCRYPTED_DATA_INVALID = 64;
        /// <summary>
        /// NCryptokiMngd error code: CKR_ENCRYPTED_DATA_LEN_RANGE
        /// </summary>
        public const int CKR_ENCRYPTED_DATA_LEN_RANGE = 65;
        /// <summary>
        /// NCryptokiMngd error code: CKR_FUNCTION_CANCELED
        /// </summary>
        public const int CKR_FUNCTION_CANCELED = 80;
        /// <summary>
        /// NCryptokiMngd error code: CKR_FUNCTION_NOT_PARALLEL
        /// </summary>
        public const int CKR_FUNCTION_NOT_PARALLEL = 81;
        /// <summary>
        /// NCryptokiMngd error code: CKR_FUNCTION_NOT_SUPPORTED
        /// </summary>
        public const int CKR_FUNCTION_NOT_SUPPORTED = 84;
        /// <summary>
        /// NCryptokiMngd error code: CKR_KEY_HANDLE_INVALID
        /// </summary>
        public const int CKR_KEY_HANDLE_INVALID = 96;
        /// <summary>
        /// NCryptokiMngd error code: CKR_KEY_SIZE_RANGE
        /// </summary>
        public const int CKR_KEY_SIZE_RANGE = 98;
        /// <summary>
        /// NCryptokiMngd error code: CKR_KEY_TYPE_INCONSISTENT
        /// </summary>
        public const int CKR_KEY_TYPE_INCONSISTENT = 99;
        /// <summary>
        /// NCryptokiMngd error code: CKR_KEY_NOT_NEEDED
        /// </summary>
        public const int CKR_KEY_NOT_NEEDED = 100;
        /// <summary>
        /// NCryptokiMngd error code: CKR_KEY_CHANGED
        /// </summary>
        public const int CKR_KEY_CHANGED = 101;
        /// <summary>
        /// NCryptokiMngd error code: CKR_KEY_NEEDED
        /// </summary>
        public const int CKR_KEY_NEEDED = 102;
        /// <summary>
        /// NCryptokiMngd error code: CKR_KEY_INDIGESTIBLE
        /// </summary>
        public const int CKR_KEY_INDIGESTIBLE = 103;
        /// <summary>
        /// NCryptokiMngd error code: CKR_KEY_FUNCTION_NOT_PERMITTED
        /// </summary>
        public const int CKR_KEY_FUNCTION_NOT_PERMITTED = 104;
        /// <summary>
        /// NCryptokiMngd error code: CKR_KEY_NOT_WRAPPABLE
        /// </summary>
        public const int CKR_KEY_NOT_WRAPPABLE = 105;
        /// <summary>
        /// NCryptokiMngd error code: CKR_KEY_UNEXTRACTABLE
        /// </summary>
        public const int CKR_KEY_UNEXTRACTABLE = 106;
        /// <summary>
        /// NCryptokiMngd error code: CKR_MECHANISM_INVALID
        /// </summary>
        public const int CKR_MECHANISM_INVALID = 112;
        /// <summary>
        /// NCryptokiMngd error code: CKR_MECHANISM_PARAM_INVALID
        /// </summary>
        public const int CKR_MECHANISM_PARAM_INVALID = 113;
        /// <summary>
        /// NCryptokiMngd error code: CKR_OBJECT_HANDLE_INVALID
        /// </summary>
        public const int CKR_OBJECT_HANDLE_INVALID = 130;
        /// <summary>
        /// NCryptokiMngd error code: CKR_OPERATION_ACTIVE
        /// </summary>
        public const int CKR_OPERATION_ACTIVE = 144;
        /// <summary>
        /// NCryptokiMngd error code: CKR_OPERATION_NOT_INITIALIZED
        /// </summary>
        public const int CKR_OPERATION_NOT_INITIALIZED = 145;
        /// <summary>
        /// NCryptokiMngd error code: CKR_PIN_INCORRECT
        /// </summary>
        public const int CKR_PIN_INCORRECT = 160;
        /// <summary>
        /// NCryptokiMngd error code: CKR_PIN_INVALID
        /// </summary>
        public const int CKR_PIN_INVALID = 161;
        /// <summary>
        /// NCryptokiMngd error code: CKR_PIN_LEN_RANGE
        /// </summary>
        public const int CKR_PIN_LEN_RANGE = 162;
        /// <summary>
        /// NCryptokiMngd error code: CKR_PIN_EXPIRED
        /// </summary>
        public const int CKR_PIN_EXPIRED = 163;
        /// <summary>
        /// NCryptokiMngd error code: CKR_PIN_LOCKED
        /// </summary>
        public const int CKR_PIN_LOCKED = 164;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SESSION_CLOSED
        /// </summary>
        public const int CKR_SESSION_CLOSED = 176;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SESSION_COUNT
        /// </summary>
        public const int CKR_SESSION_COUNT = 177;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SESSION_HANDLE_INVALID
        /// </summary>
        public const int CKR_SESSION_HANDLE_INVALID = 179;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SESSION_PARALLEL_NOT_SUPPORTED
        /// </summary>
        public const int CKR_SESSION_PARALLEL_NOT_SUPPORTED = 180;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SESSION_READ_ONLY
        /// </summary>
        public const int CKR_SESSION_READ_ONLY = 181;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SESSION_EXISTS
        /// </summary>
        public const int CKR_SESSION_EXISTS = 182;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SESSION_READ_ONLY_EXISTS
        /// </summary>
        public const int CKR_SESSION_READ_ONLY_EXISTS = 183;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SESSION_READ_WRITE_SO_EXISTS
        /// </summary>
        public const int CKR_SESSION_READ_WRITE_SO_EXISTS = 184;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SIGNATURE_INVALID
        /// </summary>
        public const int CKR_SIGNATURE_INVALID = 192;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SIGNATURE_LEN_RANGE
        /// </summary>
        public const int CKR_SIGNATURE_LEN_RANGE = 193;
        /// <summary>
        /// NCryptokiMngd error code: CKR_TEMPLATE_INCOMPLETE
        /// </summary>
        public const int CKR_TEMPLATE_INCOMPLETE = 208;
        /// <summary>
        /// NCryptokiMngd error code: CKR_TEMPLATE_INCONSISTENT
        /// </summary>
        public const int CKR_TEMPLATE_INCONSISTENT = 209;
        /// <summary>
        /// NCryptokiMngd error code: CKR_TOKEN_NOT_PRESENT
        /// </summary>
        public const int CKR_TOKEN_NOT_PRESENT = 224;
        /// <summary>
        /// NCryptokiMngd error code: CKR_TOKEN_NOT_RECOGNIZED
        /// </summary>
        public const int CKR_TOKEN_NOT_RECOGNIZED = 225;
        /// <summary>
        /// NCryptokiMngd error code: CKR_TOKEN_WRITE_PROTECTED
        /// </summary>
        public const int CKR_TOKEN_WRITE_PROTECTED = 226;
        /// <summary>
        /// NCryptokiMngd error code: CKR_UNWRAPPING_KEY_HANDLE_INVALID
        /// </summary>
        public const int CKR_UNWRAPPING_KEY_HANDLE_INVALID = 240;
        /// <summary>
        /// NCryptokiMngd error code: CKR_UNWRAPPING_KEY_SIZE_RANGE
        /// </summary>
        public const int CKR_UNWRAPPING_KEY_SIZE_RANGE = 241;
        /// <summary>
        /// NCryptokiMngd error code: CKR_UNWRAPPING_KEY_TYPE_INCONSISTENT
        /// </summary>
        public const int CKR_UNWRAPPING_KEY_TYPE_INCONSISTENT = 242;
        /// <summary>
        /// NCryptokiMngd error code: CKR_USER_ALREADY_LOGGED_IN
        /// </summary>
        public const int CKR_USER_ALREADY_LOGGED_IN = 256;
        /// <summary>
        /// NCryptokiMngd error code: CKR_USER_NOT_LOGGED_IN
        /// </summary>
        public const int CKR_USER_NOT_LOGGED_IN = 257;
        /// <summary>
        /// NCryptokiMngd error code: CKR_USER_PIN_NOT_INITIALIZED
        /// </summary>
        public const int CKR_USER_PIN_NOT_INITIALIZED = 258;
        /// <summary>
        /// NCryptokiMngd error code: CKR_USER_TYPE_INVALID
        /// </summary>
        public const int CKR_USER_TYPE_INVALID = 259;
        /// <summary>
        /// NCryptokiMngd error code: CKR_USER_ANOTHER_ALREADY_LOGGED_IN
        /// </summary>
        public const int CKR_USER_ANOTHER_ALREADY_LOGGED_IN = 260;
        /// <summary>
        /// NCryptokiMngd error code: CKR_USER_TOO_MANY_TYPES
        /// </summary>
        public const int CKR_USER_TOO_MANY_TYPES = 261;
        /// <summary>
        /// NCryptokiMngd error code: CKR_WRAPPED_KEY_INVALID
        /// </summary>
        public const int CKR_WRAPPED_KEY_INVALID = 272;
        /// <summary>
        /// NCryptokiMngd error code: CKR_WRAPPED_KEY_LEN_RANGE
        /// </summary>
        public const int CKR_WRAPPED_KEY_LEN_RANGE = 274;
        /// <summary>
        /// NCryptokiMngd error code: CKR_WRAPPING_KEY_HANDLE_INVALID
        /// </summary>
        public const int CKR_WRAPPING_KEY_HANDLE_INVALID = 275;
        /// <summary>
        /// NCryptokiMngd error code: CKR_WRAPPING_KEY_SIZE_RANGE
        /// </summary>
        public const int CKR_WRAPPING_KEY_SIZE_RANGE = 276;
        /// <summary>
        /// NCryptokiMngd error code: CKR_WRAPPING_KEY_TYPE_INCONSISTENT
        /// </summary>
        public const int CKR_WRAPPING_KEY_TYPE_INCONSISTENT = 277;
        /// <summary>
        /// NCryptokiMngd error code: CKR_RANDOM_SEED_NOT_SUPPORTED
        /// </summary>
        public const int CKR_RANDOM_SEED_NOT_SUPPORTED = 288;
        /// <summary>
        /// NCryptokiMngd error code: CKR_RANDOM_NO_RNG
        /// </summary>
        public const int CKR_RANDOM_NO_RNG = 289;
        /// <summary>
        /// NCryptokiMngd error code: CKR_BUFFER_TOO_SMALL
        /// </summary>
        public const int CKR_BUFFER_TOO_SMALL = 336;
        /// <summary>
        /// NCryptokiMngd error code: CKR_SAVED_STATE_INVALID
        /// </summary>
        public const int CKR_SAVED_STATE_INVALID = 352;
        /// <summary>
        /// NCryptokiMngd error code: CKR_INFORMATION_SENSITIVE
        /// </summary>
        public const int CKR_INFORMATION_SENSITIVE = 368;
        /// <summary>
        /// NCryptokiMngd error code: CKR_STATE_UNSAVEABLE
        /// </summary>
        public const int CKR_STATE_UNSAVEABLE = 384;
        /// <summary>
        /// NCryptokiMngd error code: CKR_CRYPTOKI_NOT_INITIALIZED
        /// </summary>
        public const int CKR_CRYPTOKI_NOT_INITIALIZED = 400;
        /// <summary>
        /// NCryptokiMngd error code: CKR_CRYPTOKI_ALREADY_INITIALIZED
        /// </summary>
        public const int CKR_CRYPTOKI_ALREADY_INITIALIZED = 401;
        /// <summary>
        /// NCryptokiMngd error code: CKR_MUTEX_BAD
        /// </summary>
        public const int CKR_MUTEX_BAD = 416;
        /// <summary>
        /// NCryptokiMngd error code: CKR_MUTEX_NOT_LOCKED
        /// </summary>
        public const int CKR_MUTEX_NOT_LOCKED = 417;
        /// <summary>
        /// NCryptokiMngd error code: CKR_FUNCTION_REJECTED
        /// </summary>
        public const int CKR_FUNCTION_REJECTED = 512;
        /// <summary>
        /// NCryptokiMngd error code: CKR_VENDOR_DEFINED
        /// </summary>
        public const int CKR_VENDOR_DEFINED = -2147483648;

        #region ReturnValues for NCryptokiMngd.Net
        /// <summary>
        /// NCryptokiMngd error code: CKR_INTERNAL_PKCS11_ERROR
        /// </summary>
        public const int CKR_INTERNAL_PKCS11_ERROR = -1879048193;
        /// <summary>
        /// NCryptokiMngd error code: CKR_NCRYPTOKIMNGD_NOT_FOUND
        /// </summary>
        public const int CKR_NCRYPTOKIMNGD_NOT_FOUND = -1879048194;
        #endregion
        #endregion
    }
}
