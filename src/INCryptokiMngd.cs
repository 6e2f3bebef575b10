/*
 * Declares the abstract contract a concrete binding implements to drive a native Cryptoki
 * (PKCS#11) library: one method loads the library by path, one releases it, and one method stands
 * for each Cryptoki function. Every method returns the Cryptoki status code as Int32, where the
 * standard uses zero for success. Single values come back through out parameters, and byte or
 * handle results through the collections the caller passes, as Cryptoki returns them through
 * caller buffers. HardwareFeature and Key receive an implementation in their constructors together
 * with session and object handles. Per the standard, C_Initialize precedes every other Cryptoki
 * call and C_Finalize ends use of the library.
 */
using System;


namespace Jaldelio.NCryptoki
{
				/////////////////////////////////////////////////////
				/// Cryptoki V2.20 API object oriented wrapper base
	public abstract class INCryptokiMngd
	{
		/// <summary>
		/// Attach to native implementation of cryptoki
		/// </summary>
		public abstract Int32  Attach2NativeCryptoki(string strCryptokiLib);

		/// <summary>
		/// detach from native implementation of cryptoki
		/// </summary>
		public abstract Int32  Detach();

		///////////////////////////////////////////////////////
		/// Cryptoki API function encapsulation, Section 4.1 General purpose functions
		public abstract Int32  C_Initialize();
		/// <summary>
		/// The pointer is Cryptoki's reserved argument, which the standard requires to be null; no
		/// other Cryptoki function may be used afterwards until C_Initialize runs again.
		/// </summary>
		public abstract Int32  C_Finalize(IntPtr ptr);
		/// <summary>
		/// Library-wide information goes into the supplied CryptokiInfo, because the return value
		/// carries only the status code.
		/// </summary>
		public abstract Int32  C_GetInfo(CryptokiInfo pInfo);
		// slot and token management
		public abstract Int32  C_GetSlotList(bool tokenPresent, System.Collections.Generic.ICollection<Slot> slotList);
		/// <summary>
		/// slotID is one of the IDs reported by C_GetSlotList.
		/// </summary>
		public abstract Int32  C_GetSlotInfo(Int32 slotID, SlotInfo info);
		/// <summary>
		/// Token information needs a token present in the slot; otherwise the standard returns a
		/// token-not-present status.
		/// </summary>
		public abstract Int32  C_GetTokenInfo(Int32 slotID, TokenInfo tinfo);
		/// <summary>
		/// Per the standard this blocks until a slot event unless flags includes CKF_DONT_BLOCK;
		/// the affected slot comes back through slotID.
		/// </summary>
		public abstract Int32  C_WaitForSlotEvent(Int32 flags, out Int32 slotID);
		/// <summary>
		/// Each mechanism code gathered here can then be passed to C_GetMechanismInfo for its key
		/// sizes and flags.
		/// </summary>
		public abstract Int32  C_GetMechanismList(Int32 slotID, System.Collections.Generic.List<Int32> mechList);
		public abstract Int32  C_GetMechanismInfo(Int32 slotID, Int32 type, MechanismInfo mechInfo);
		
		// session management
		public abstract Int32  C_OpenSession(Int32 slotID, Int32 flags , out Int32  phSession);
		public abstract Int32  C_GetSessionInfo(Int32 hSession, SessionInfo info);
		public abstract Int32  C_CloseSession(Int32 hSession);
		/// <summary>
		/// Takes a slot ID, not a session handle, and ends every session the application holds on
		/// that slot; handles of closed sessions must not be reused.
		/// </summary>
		public abstract Int32  C_CloseAllSessions(Int32 slotid);
		/// <summary>
		/// Changes the PIN of whichever user is logged in on the session.
		/// </summary>
		public abstract Int32  C_SetPIN(Int32 hSession, string pOldPIN, string pNewPIN);
		// login and logout
		public abstract Int32  C_InitPIN(Int32 hSession, string pPin);
		// user management
		public abstract Int32  C_Login(Int32 hSession, Int32 userType, string pin);
		/// <summary>
		/// Logging out ends the login state for every session of the application on that token, not
		/// only hSession.
		/// </summary>
		public abstract Int32  C_Logout(Int32 hSession);
		
		// object management
		public abstract Int32  C_CreateObject(Int32 hSession, System.Collections.ICollection attrsColl, out Int32 hObject);
		public abstract Int32  C_DestroyObject(Int32 hSession, Int32 hObject);
		public abstract Int32  C_CopyObject(Int32 hSession, Int32 hObject, System.Collections.ICollection attrsColl, out Int32 phObject);
		/// <summary>
		/// Searches follow a fixed order: C_FindObjectsInit with a template, then C_FindObjects
		/// repeatedly, each giving at most wanted handles, until it yields fewer than asked, then
		/// C_FindObjectsFinal; no other search may start on the session in between.
		/// </summary>
		public abstract Int32  C_FindObjectsInit(Int32 hSession, System.Collections.ICollection attrsColl);
		public abstract Int32  C_FindObjects(Int32 hSession, Int32 wanted, System.Collections.Generic.List<Int32> hObjects);
		public abstract Int32  C_FindObjectsFinal(Int32 hSession);
		public abstract Int32  C_GetObjectSize(Int32 hSession, Int32 hObject, out Int32 pSize);
		/// <summary>
		/// Reads values for the attribute types listed in attrsColl; C_SetAttributeValue writes
		/// them, and the token refuses read-only or sensitive attributes.
		/// </summary>
		public abstract Int32  C_GetAttributeValue(Int32 hSession, Int32 hObject, System.Collections.ICollection attrsColl);
		public abstract Int32  C_SetAttributeValue(Int32 hSession, Int32 hObject, System.Collections.ICollection attrsColl);
		
				///////////////////////////////////////////////////////
				///  Cryptoki API function encapsulate, 5.4 Message digesting functions
		public  abstract int C_DigestInit(int hSession, Mechanism mech);
		/// <summary>
		/// Multi-part digesting runs C_DigestInit, any number of C_DigestUpdate calls, then
		/// C_DigestFinal; C_Digest does the whole job in one call after C_DigestInit, and either
		/// final step ends the operation.
		/// </summary>
		public  abstract int C_DigestUpdate(int hSession, System.Collections.Generic.IList<byte> part);
		public  abstract int C_DigestFinal(int hSession, System.Collections.Generic.IList<byte> digest);
		public  abstract int C_Digest(int hSession, System.Collections.Generic.IList<byte> data, System.Collections.Generic.IList<byte> digest);
		
				///////////////////////////////////////////////////////
				///  Cryptoki API function encapsulate, 5.5 Signing and MACing functions 
		public  abstract Int32 C_SignInit(Int32 hSession, Mechanism mech, Int32 hKey);
		/// <summary>
		/// Signing follows the same Init, Update, Final or single-call order, with the key fixed by
		/// hKey at C_SignInit.
		/// </summary>
		public  abstract Int32 C_SignUpdate(Int32 hSession,  System.Collections.Generic.IList<byte> part);
		public  abstract Int32 C_SignFinal(Int32 hSession,  System.Collections.Generic.IList<byte> signature);
		public  abstract Int32 C_Sign(Int32 hSession, System.Collections.Generic.IList<byte> data, System.Collections.Generic.IList<byte> signature);
		

		/// <summary>
		/// Sign-recover has no multi-part form, so C_SignRecover follows C_SignRecoverInit
		/// directly.
		/// </summary>
		public  abstract Int32 C_SignRecoverInit(Int32 hSession, Mechanism mech, Int32 hKey);
		public  abstract Int32 C_SignRecover(Int32 hSession, System.Collections.Generic.IList<byte> data, System.Collections.Generic.IList<byte> signature);

		
				///////////////////////////////////////////////////////
				///  Cryptoki API function encapsulate, 5.6 Verifying signatures and MACs functions 
		public  abstract Int32 C_VerifyInit(Int32 hSession, Mechanism mech, Int32 hKey);
		/// <summary>
		/// A bad signature is reported through the status code of C_VerifyFinal or C_Verify, not
		/// through a separate result.
		/// </summary>
		public  abstract Int32 C_VerifyUpdate(Int32 hSession,  System.Collections.Generic.IList<byte> part);
		public  abstract Int32 C_VerifyFinal(Int32 hSession,  System.Collections.Generic.IList<byte> signature);
		public  abstract Int32 C_Verify(Int32 hSession, System.Collections.Generic.IList<byte> data, System.Collections.Generic.IList<byte> signature);

		public  abstract Int32 C_VerifyRecoverInit(Int32 hSession, Mechanism mech, Int32 hKey);
		public  abstract Int32 C_VerifyRecover(Int32 hSession, System.Collections.Generic.IList<byte> data, System.Collections.Generic.IList<byte> signature);


			///////////////////////////////////////////////////////
			///  Cryptoki API function encapsulate, 5.7 Encryptying functions
		public  abstract Int32 C_EncryptInit(Int32 hSession, Mechanism mech, Int32 hKey);
		/// <summary>
		/// An update may return fewer or more bytes than it took in, since block ciphers hold
		/// partial blocks until C_EncryptFinal.
		/// </summary>
		public  abstract Int32 C_EncryptUpdate(Int32 hSession,  System.Collections.Generic.IList<byte> part, System.Collections.Generic.IList<byte> encrypt);
		public  abstract Int32 C_EncryptFinal(Int32 hSession,  System.Collections.Generic.IList<byte> digest);
		public  abstract Int32 C_Encrypt(Int32 hSession, System.Collections.Generic.IList<byte> data,  System.Collections.Generic.IList<byte> encrypt);

		/// <summary>
		/// Dual-function updates drive two active operations on one session, so both, for example a
		/// digest and an encryption, must be initialised first.
		/// </summary>
		public  abstract Int32 C_DigestEncryptUpdate(Int32 hSession,  System.Collections.Generic.IList<byte> part,  System.Collections.Generic.IList<byte> encrypt);
		public  abstract Int32 C_SignEncryptUpdate(Int32 hSession,  System.Collections.Generic.IList<byte> part,  System.Collections.Generic.IList<byte> encrypt);

				///////////////////////////////////////////////////////
				///  Cryptoki API function encapsulate, 5.8 Decryptying functions
		public  abstract Int32 C_DecryptInit(Int32 hSession, Mechanism mech, Int32 hKey);
		public  abstract Int32 C_DecryptUpdate(Int32 hSession,  System.Collections.Generic.IList<byte> part,  System.Collections.Generic.IList<byte> decrypt);
		/// <summary>
		/// Like the encryption dual updates, these need both the decryption and the digest or
		/// verification operation started beforehand.
		/// </summary>
		public  abstract Int32 C_DecryptDigestUpdate(Int32 hSession,  System.Collections.Generic.IList<byte> part,  System.Collections.Generic.IList<byte> decrypt);
		public  abstract Int32 C_DecryptFinal(Int32 hSession,  System.Collections.Generic.IList<byte> digest);
		public  abstract Int32 C_Decrypt(Int32 hSession, System.Collections.Generic.IList<byte> data,  System.Collections.Generic.IList<byte> decrypt);
		public  abstract Int32 C_DecryptVerifyUpdate(Int32 hSession,  System.Collections.Generic.IList<byte> part,  System.Collections.Generic.IList<byte> decrypt);
				///////////////////////////////////////////////////////
				///  Cryptoki API function encapsulate, Section 5.10, key management
		public  abstract Int32 C_WrapKey(Int32 hSession, Mechanism mech, Int32 hWrappingKey, Int32 hKey, System.Collections.Generic.IList<byte> wrappedKey);
		/// <summary>
		/// Unwrapping creates a new key object from the wrapped bytes and the attribute template,
		/// returning its handle through hKey.
		/// </summary>
		public  abstract Int32 C_UnwrapKey(Int32 hSession, Mechanism pMechanism, Int32 hUnwrappingKey, System.Collections.Generic.IList<byte> pWrappedKey, 
			System.Collections.ICollection attrsColl, out Int32 hKey);
		/// <summary>
		/// Feeds a secret key's value into a digest already started by C_DigestInit, without
		/// exposing the key.
		/// </summary>
		public  abstract Int32 C_DigestKey(Int32 hSession, Int32 hKey);
		public  abstract Int32 C_DeriveKey(Int32 hSession, Mechanism pMechanism, Int32 hBaseKey, System.Collections.ICollection pTemplate, out Int32 phKey);
		//  key and key-pair generation
		public  abstract Int32 C_GenerateKey(Int32 hSession, Mechanism pMechanism, System.Collections.ICollection pTemplate, out Int32 phKey);
		/// <summary>
		/// Public and private templates stay separate, and both new handles come back through the
		/// out parameters.
		/// </summary>
		public  abstract Int32 C_GenerateKeyPair(Int32 hSession, Mechanism pMechanism, System.Collections.ICollection pubKeyAttrsColl, 
			System.Collections.ICollection priKeyAttrsColl, out Int32 phPubKey, out Int32 phPriKey);
		
				///////////////////////////////////////////////////////
				///  Cryptoki API function encapsulate, 5.12 Parallel function management
		public  abstract  Int32 C_CancelFunction(Int32 hSession);
		/// <summary>
		/// In the standard these legacy calls only report that the function is not parallel.
		/// </summary>
		public  abstract  Int32 C_GetFunctionStatus(Int32 hSession);

				///////////////////////////////////////////////////////
				///  Cryptoki API function encapsulate, token initialization, random numbers and operation state
		public  abstract  Int32 C_InitToken(Int32 slotID, string pin, string label);
		/// <summary>
		/// len gives the number of random bytes requested.
		/// </summary>
		public  abstract  Int32 C_GenerateRandom(Int32 hSession,   System.Collections.Generic.IList<byte> random, Int32 len);
		public  abstract  Int32 C_SeedRandom(Int32 hSession, System.Collections.Generic.IList<byte> pSeed);
		public  abstract  Int32 C_GetOperationState(Int32 hSession, System.Collections.Generic.IList<byte> pOperationState);
		/// <summary>
		/// The key handles supply keys the saved state needs but does not contain, and are zero
		/// when none is needed.
		/// </summary>
		public  abstract  Int32 C_SetOperationState(Int32 hSession,  System.Collections.Generic.IList<byte> pOperationState, Int32 hEncryptionKey, Int32 hAuthenticationKey);

	}

}
