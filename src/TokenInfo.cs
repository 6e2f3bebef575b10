/*
 * Holds one snapshot of a token's description, flags, session and PIN limits, memory figures,
 * versions and clock string. The constructor and LoadProperties fill every field by passing this
 * object to C_GetTokenInfo, which writes through the public setters; Token.Info calls
 * LoadProperties again on later reads, so the same instance is updated in place. Any exception
 * from that call is replaced by CryptokiException with CKR_GENERAL_ERROR, and a non-zero return is
 * thrown with its own code.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("44CA90CA-7BB5-41d8-A6ED-1D5661A2630B")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class TokenInfo: ITokenInfo
	{
		/// <summary>
		/// Bit masks for Flags, which callers test with a bitwise AND; for example Flags = 0x40C
		/// means login required (0x4), user PIN initialized (0x8) and token initialized (0x400),
		/// and (Flags &amp; CKF_USER_PIN_LOCKED) != 0 tells whether the user PIN is locked.
		/// </summary>
		public const int CKF_RNG                        = 0x00000001; 
		public const int CKF_WRITE_PROTECTED            = 0x00000002;
		public const int CKF_LOGIN_REQUIRED             = 0x00000004; 
		public const int CKF_USER_PIN_INITIALIZED       = 0x00000008;
		public const int CKF_RESTORE_KEY_NOT_NEEDED     = 0x00000020; 
		public const int CKF_CLOCK_ON_TOKEN             = 0x00000040; 
		public const int CKF_PROTECTED_AUTHENTICATION_PATH = 0x00000100; 
		public const int CKF_DUAL_CRYPTO_OPERATIONS     = 0x00000200; 
		public const int CKF_TOKEN_INITIALIZED          = 0x00000400;
		public const int CKF_SECONDARY_AUTHENTICATION   = 0x00000800; 
		/// <summary>
		/// These PIN state bits sit in the upper 16 bits, apart from the capability bits above.
		/// </summary>
		public const int CKF_USER_PIN_COUNT_LOW         = 0x00010000; 
		public const int CKF_USER_PIN_FINAL_TRY         = 0x00020000; 
		public const int CKF_USER_PIN_LOCKED            = 0x00040000; 
		public const int CKF_USER_PIN_TO_BE_CHANGED     = 0x00080000; 
		public const int CKF_SO_PIN_COUNT_LOW           = 0x00100000; 
		public const int CKF_SO_PIN_FINAL_TRY           = 0x00200000; 
		public const int CKF_SO_PIN_LOCKED              = 0x00400000; 
		public const int CKF_SO_PIN_TO_BE_CHANGED       = 0x00800000; 
		
		/// <summary>
		/// Kept so that LoadProperties can repeat the query for the same slot.
		/// </summary>
		INCryptokiMngd m_cryptoki;
		int m_slotID;
		string m_label;
		string m_manufacturerID;
		string m_model;
		string m_serialNumber;
		int m_flags;
		int m_maxSessionCount;
		int m_sessionCount;
		int m_maxRwSessionCount;
		int m_rwSessionCount;
		int m_maxPinLen;
		int m_minPinLen;
		int m_totalPublicMemory;
		int m_freePublicMemory;
		int m_totalPrivateMemory;
		int m_freePrivateMemory;
		string m_hardwareVersion;
		string m_firmwareVersion;
		string m_utcTime;
		
		internal TokenInfo(int slotID, INCryptokiMngd cryptoki)
		{
			m_slotID = slotID;
			m_cryptoki = cryptoki;
			LoadProperties();
		}
		
		#region ITokenInfo Members
		public string Label
		{
			get { return m_label; }
			set { m_label = value; }
		}
		
		public string ManufacturerID
		{
			get { return m_manufacturerID; }
			set { m_manufacturerID = value; }
		}
		
		public string Model
		{
			get { return m_model; }
			set { m_model = value; }
		}
		
		public string SerialNumber
		{
			get { return m_serialNumber; }
			set { m_serialNumber = value; }
		}
		
		public int Flags
		{
			get { return m_flags; }
			set { m_flags = value; }
		}
		
		/// <summary>
		/// Session counts as reported by the token at the last load; they are not updated locally
		/// as sessions open or close.
		/// </summary>
		public int MaxSessionCount
		{
			get { return m_maxSessionCount; }
			set { m_maxSessionCount = value; }
		}
		
		public int SessionCount
		{
			get { return m_sessionCount; }
			set { m_sessionCount = value; }
		}
		
		public int MaxRWSessionCount
		{
			get { return m_maxRwSessionCount; }
			set { m_maxRwSessionCount = value; }
		}
		
		public int RWSessionCount
		{
			get { return m_rwSessionCount; }
			set { m_rwSessionCount = value; }
		}
		
		/// <summary>
		/// PIN length limits as reported; this class does not check PINs against them.
		/// </summary>
		public int MaxPINLen
		{
			get { return m_maxPinLen; }
			set { m_maxPinLen = value; }
		}
		
		public int MinPINLen
		{
			get { return m_minPinLen; }
			set { m_minPinLen = value; }
		}
		
		public int TotalPublicMemory
		{
			get { return m_totalPublicMemory; }
			set { m_totalPublicMemory = value; }
		}
		
		public int FreePublicMemory
		{
			get { return m_freePublicMemory; }
			set { m_freePublicMemory = value; }
		}
		
		public int TotalPrivateMemory
		{
			get { return m_totalPrivateMemory; }
			set { m_totalPrivateMemory = value; }
		}
		
		public int FreePrivateMemory
		{
			get { return m_freePrivateMemory; }
			set { m_freePrivateMemory = value; }
		}
		
		public string HardwareVersion
		{
			get { return m_hardwareVersion; }
			set { m_hardwareVersion = value; }
		}
		
		public string FirmwareVersion
		{
			get { return m_firmwareVersion; }
			set { m_firmwareVersion = value; }
		}
		
		public string UTCTime
		{
			get { return m_utcTime; }
			set { m_utcTime = value; }
		}
		#endregion
		
		/// <summary>
		/// The catch turns any exception into CKR_GENERAL_ERROR, so the original exception type and
		/// message are lost.
		/// </summary>
		internal void LoadProperties()
		{
			long rv;
			try {
				rv = m_cryptoki.C_GetTokenInfo(m_slotID, this);
			} catch(Exception) {
				throw new CryptokiException(CryptokiException.CKR_GENERAL_ERROR);
			}
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
		}
	}
}
