/*
 * Wraps one open Cryptoki session on a slot and forwards each operation to the managed
 * INCryptokiMngd layer, passing the session handle obtained at construction (or, for InitToken,
 * the slot ID). Two error styles are used: methods returning int hand back the library's return
 * code unchanged (0 means success), while methods returning bytes or keys throw CryptokiException
 * on any non-zero code. Byte results are gathered into a List<byte> that the managed call fills,
 * and are then copied to an array. Calls pass through unchanged, so the library's ordering
 * applies: an Init call must come before its single-part call or its Update and Final calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("C7E3B2FC-7541-4a99-ADDF-C167CB40F46F")]
	public class Session:ISession
	{
		/// <summary>
		/// User types for Login: security officer, normal user, or context-specific
		/// re-authentication.
		/// </summary>
		public const int CKU_SO = 0;
		public const int CKU_USER = 1;
		public const int CKU_CONTEXT_SPECIFIC = 2;
		/// <summary>
		/// Session flags for the constructor's flags argument; they combine by OR, for example
		/// CKF_RW_SESSION | CKF_SERIAL_SESSION = 6 opens a read-write serial session.
		/// </summary>
		public const int CKF_RW_SESSION = 2;
		public const int CKF_SERIAL_SESSION = 4;
		
		/// <summary>
		/// Native session handle returned by C_OpenSession; every session-level call in this class
		/// passes it.
		/// </summary>
		private int m_session;
		private INCryptokiMngd m_cryptoki;
		private int m_flags;
		/// <summary>
		/// Kept because InitToken works on the slot, not on the session.
		/// </summary>
		private int m_slotID;
		/// <summary>
		/// False until Close succeeds; nothing else sets it.
		/// </summary>
		private bool m_closed;
		/// <summary>
		/// Object store bound to the same session handle, created once in the constructor.
		/// </summary>
		private CryptokiObjects m_objects;
		
		/// <summary>
		/// Opens the native session immediately; on a non-zero return it throws before any field
		/// except m_cryptoki is set, so no half-built Session reaches the caller.
		/// </summary>
		internal Session(int slotID,int flags,object app, Delegate notify, INCryptokiMngd cryptoki)
		{
			int hSession;
			m_cryptoki = cryptoki;
			int rv = m_cryptoki.C_OpenSession(slotID, flags, out hSession);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			m_objects = new CryptokiObjects(hSession, m_cryptoki);
			m_session = hSession;
			m_flags = flags;
			m_slotID = slotID;
		}
		
		#region ISession Members
		/// <summary>
		/// Asks the library on each read through a fresh SessionInfo, so it reflects the current
		/// login state and can throw CryptokiException.
		/// </summary>
		public bool IsLoggedIn
		{
			get { return this.Info.IsLoggedIn; }
		}
		
		/// <summary>
		/// Tracks only this object's own Close; closing sessions another way, such as
		/// Slot.CloseAllSessions, leaves it true.
		/// </summary>
		public bool IsOpen
		{
			get { return !m_closed; }
		}
		
		public CryptokiObjects Objects
		{
			get { return m_objects; }
		}
		
		/// <summary>
		/// Builds a new snapshot on every read; keep the result if several fields must come from
		/// the same query.
		/// </summary>
		public SessionInfo Info
		{
			get { return new SessionInfo(m_session, m_cryptoki); }
		}
		
		/// <summary>
		/// On failure returns the code and leaves IsOpen true, so Close can be retried.
		/// </summary>
		public int Close()
		{
			int rv = m_cryptoki.C_CloseSession(m_session);
			if (rv != 0) {
				return rv;
			}
			m_closed = true;
			return 0;
		}
		
		public int  SetPIN(string oldPin, string newPin)
		{
			return m_cryptoki.C_SetPIN(m_session, oldPin, newPin);
		}
		
		public int  Login(int userType, string pin)
		{
			return m_cryptoki.C_Login(m_session, userType, pin);
		}
		
		public int  Logout()
		{
			return m_cryptoki.C_Logout(m_session);
		}
		
		/// <summary>
		/// Uses the slot ID rather than the session handle, matching the slot-level scope of
		/// C_InitToken.
		/// </summary>
		public int InitToken(string pin, string label)
		{
			return m_cryptoki.C_InitToken(m_slotID, pin, label);
		}
		
		public int InitPIN(string pin)
		{
			return m_cryptoki.C_InitPIN(m_session, pin);
		}
		
		/// <summary>
		/// Key arguments are dereferenced for their Handle, so a null key throws
		/// NullReferenceException before the library is called.
		/// </summary>
		public int SignInit(Mechanism mech, Key key)
		{
			return m_cryptoki.C_SignInit(m_session, mech, key.Handle);
		}
		
		public int SignUpdate([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			return m_cryptoki.C_SignUpdate(m_session, data);
		}
		
		/// <summary>
		/// Single-part signing after SignInit; any non-zero return becomes CryptokiException, and
		/// the signature is the bytes the managed call appended to output.
		/// </summary>
		public byte[] Sign([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_Sign(m_session, data, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		/// <summary>
		/// Finishes a SignUpdate sequence and returns the signature bytes.
		/// </summary>
		public byte[] SignFinal()
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_SignFinal(m_session, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public int  SignRecoverInit(Mechanism mech, Key key)
		{
			return m_cryptoki.C_SignRecoverInit(m_session, mech, key.Handle);
		}
		
		public byte[] SignRecover([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_SignRecover(m_session, data, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public int EncryptInit(Mechanism mech, Key key)
		{
			return m_cryptoki.C_EncryptInit(m_session, mech, key.Handle);
		}
		
		public byte[] Encrypt([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_Encrypt(m_session, data, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public byte[] EncryptFinal()
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_EncryptFinal(m_session, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public byte[] EncryptUpdate([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_EncryptUpdate(m_session, data, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		/// <summary>
		/// Verification methods return the library code instead of throwing, so a rejected
		/// signature comes back as a non-zero int that callers must check.
		/// </summary>
		public int VerifyInit(Mechanism mech, Key key)
		{
			return m_cryptoki.C_VerifyInit(m_session, mech, key.Handle);
		}
		
		public int VerifyUpdate([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			return m_cryptoki.C_VerifyUpdate(m_session,data);
		}
		
		public int Verify([In, MarshalAs(UnmanagedType.LPArray)]byte[] data,[In, MarshalAs(UnmanagedType.LPArray)]byte[] signature)
		{
			return m_cryptoki.C_Verify(m_session, data, signature);
		}
		
		public int  VerifyFinal([In, MarshalAs(UnmanagedType.LPArray)]byte[] signature)
		{
			return m_cryptoki.C_VerifyFinal(m_session, signature);
		}
		
		public int VerifyRecoverInit(Mechanism mech, Key key)
		{
			return m_cryptoki.C_VerifyRecoverInit(m_session, mech, key.Handle);
		}
		
		public int VerifyRecover([In, MarshalAs(UnmanagedType.LPArray)]byte[] data, [In, MarshalAs(UnmanagedType.LPArray)]byte[] signature)
		{
			return m_cryptoki.C_VerifyRecover(m_session, data, signature);
		}
		
		/// <summary>
		/// Takes no key; Digest, or DigestUpdate followed by DigestFinal, must come after it.
		/// </summary>
		public int  DigestInit(Mechanism mech)
		{
			return m_cryptoki.C_DigestInit(m_session, mech);
		}
		
		public byte[] Digest([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_Digest(m_session, data, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public byte[] DigestFinal()
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_DigestFinal(m_session, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public int DigestUpdate([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			return m_cryptoki.C_DigestUpdate(m_session, data);
		}
		
		public byte[] DigestKey(Key key)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_DigestKey(m_session,key.Handle);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public byte[] DigestEncryptUpdate([In, MarshalAs(UnmanagedType.LPArray)]byte[] data,Key key)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_DigestEncryptUpdate(m_session, data, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public int DecryptInit(Mechanism mech, Key key)
		{
			return m_cryptoki.C_DecryptInit(m_session, mech, key.Handle);
		}
		
		public byte[] Decrypt([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_Decrypt(m_session, data, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public byte[] DecryptFinal()
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_DecryptFinal(m_session, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		/// <summary>
		/// Dual-function updates return the output bytes produced for this chunk; both matching
		/// operations must already have been initialized.
		/// </summary>
		public byte[] DecryptDigestUpdate([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_DecryptDigestUpdate(m_session, data, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public byte[] DecryptVerifyUpdate([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_DecryptVerifyUpdate(m_session, data, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		public byte[] SignEncryptUpdate([In, MarshalAs(UnmanagedType.LPArray)]byte[] data)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_SignEncryptUpdate(m_session, data, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return output.ToArray();
		}
		
		/// <summary>
		/// Returns the wrapped key bytes; the handles of both Key objects are read before the call.
		/// </summary>
		public byte[] WrapKey(Mechanism mech, Key wrappingKey, Key keyToWrap)
		{
			List<byte> output = new List<byte>();
			long rv = m_cryptoki.C_WrapKey(m_session, mech, wrappingKey.Handle, keyToWrap.Handle, output);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			
			return output.ToArray();
		}
		
		/// <summary>
		/// Turns the new native handle into a wrapper via CryptokiObject.ConstructObject; if the
		/// object built is not a Key, the cast throws InvalidCastException.
		/// </summary>
		public Key UnwrapKey(Mechanism mech, Key unwrappingKey, [In, MarshalAs(UnmanagedType.LPArray)]byte[] wrappedKey, CryptokiCollection attList)
		{
			int hKey;
			long rv = m_cryptoki.C_UnwrapKey(m_session, mech, unwrappingKey.Handle, wrappedKey, attList, out hKey);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return (Key)CryptokiObject.ConstructObject(m_session, hKey, m_cryptoki);
			
		}
		
		public Key GenerateKey(Mechanism mech, CryptokiCollection attList)
		{
			int hKey;
			long rv = m_cryptoki.C_GenerateKey(m_session, mech, attList, out hKey);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return (Key)CryptokiObject.ConstructObject(m_session, hKey, m_cryptoki);
		}
		
		/// <summary>
		/// Index 0 holds the public key and index 1 the private key, in the order of the out
		/// parameters.
		/// </summary>
		public Key[] GenerateKeyPair(Mechanism mech, CryptokiCollection attListPub, CryptokiCollection attListPri)
		{
			int hPubKey, hPriKey;
			long rv = m_cryptoki.C_GenerateKeyPair(m_session, mech, attListPub, attListPri, out hPubKey, out hPriKey);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			Key[] keys = new Key[2];
			keys[0] = (Key)CryptokiObject.ConstructObject(m_session, hPubKey, m_cryptoki);
			keys[1] = (Key)CryptokiObject.ConstructObject(m_session, hPriKey, m_cryptoki);
			return keys;
		}
		
		/// <summary>
		/// len sets only the list's starting capacity, not its count; the returned length is
		/// whatever the managed call appended, and a negative len makes the List constructor throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public byte [] GenerateRandom(int len)
		{
			List<byte> bytes = new List<byte>(len);
			long rv = m_cryptoki.C_GenerateRandom(m_session, bytes, len);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return bytes.ToArray();
		}
		
		public int GetFunctionStatus()
		{
			return m_cryptoki.C_GetFunctionStatus(m_session);
		}
		
		/// <summary>
		/// The saved state bytes can later be passed to SetOperationState to resume the operation.
		/// </summary>
		public byte[] GetOperationState()
		{
			List<byte> bytes = new List<byte>();
			long rv = m_cryptoki.C_GetOperationState(m_session, bytes);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
			return bytes.ToArray();
		}
		
		/// <summary>
		/// Returns the code rather than throwing.
		/// </summary>
		public int SeedRandom([In, MarshalAs(UnmanagedType.LPArray)]byte[] seed)
		{
			return m_cryptoki.C_SeedRandom(m_session, seed);
		}
		
		/// <summary>
		/// Both encKey and autKey are dereferenced, so neither may be null here.
		/// </summary>
		public int SetOperationState([In, MarshalAs(UnmanagedType.LPArray)]byte[] data, Key encKey, Key autKey)
		{
			return m_cryptoki.C_SetOperationState(m_session, data, encKey.Handle, autKey.Handle);
		}
		#endregion
	}
}
