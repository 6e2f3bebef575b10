using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// Session interface.
	/// </summary>
	[GuidAttribute("6D1CADE4-2543-4d0c-A385-9BE7CFFE8AC7")]
	public interface ISession
	{
		/// <summary>
		/// Closes a session.
		/// </summary>
		/// <returns></returns>
		int Close();

		/// <summary>
		/// Decrypt
		/// </summary>
		/// <param name="data">encrypted data</param>
		/// <returns>decrypted data</returns>
		byte[] Decrypt([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1)
		] byte[] data);

		/// <summary>
		/// Decrypts the specified data and continues with a digest operation. 
		/// </summary>
		/// <param name="data">Data to be decrypted</param>
		/// <returns>Decrypted data</returns>
		byte[] DecryptDigestUpdate([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Finishes a multiple-part decryption.
		/// </summary>
		/// <returns>Recovered clear text data</returns>
		byte[] DecryptFinal();

		/// <summary>
		/// Initializes a decryption operation.
		/// </summary>
		/// <param name="mech">Contains mechanism type and parameter used in decryption</param>
		/// <param name="key">A handle of the key to use for the decryption operation</param>
		/// <returns></returns>
		int DecryptInit(Mechanism mech, Key key);

		/// <summary>
		/// Decrypts the specified data and continues a multiple-part verification operation. 
		/// </summary>
		/// <param name="data">Data to be decrypted and verified</param>
		/// <returns>Recovered clear text data</returns>
		byte[] DecryptVerifyUpdate([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Performs one-step digesting.
		/// </summary>
		/// <param name="data">Data to be digested</param>
		/// <returns>Digest data</returns>
		byte[] Digest([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Digests and encrypts the specified data .
		/// </summary>
		/// <param name="data">Data to be encrypted and digested</param>
		/// <param name="key">Key</param>
		/// <returns>Encrypted data</returns>
		byte[] DigestEncryptUpdate([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data, Key key);

		/// <summary>
		/// Continues a multiple-part digest operation.
		/// </summary>
		/// <returns>Digested data</returns>
		byte[] DigestFinal();

		/// <summary>
		/// Initializes a message-digesting operation.
		/// </summary>
		/// <param name="mech">Contains mechanism type and parameter used in digesting</param>
		/// <returns></returns>
		int DigestInit(Mechanism mech);
		
		/// <summary>
		/// Digests a secret key.
		/// </summary>
		/// <param name="key">Secret Key</param>
		/// <returns>Digested Secret Key</returns>
		byte[] DigestKey(Key key);

		/// <summary>
		/// Continues a multiple-part digest operation.
		/// </summary>
		/// <param name="data">Data to be digested</param>
		/// <returns></returns>
		int DigestUpdate([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Performs one-step encryption.
		/// </summary>
		/// <param name="data">Data to be Encrypted</param>
		/// <returns>Encrypted data</returns>
		byte[] Encrypt([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Finishes a multiple-part encryption operation.
		/// </summary>
		/// <returns>Encrypted data</returns>
		byte[] EncryptFinal();

		/// <summary>
		/// Initializes a encryption operation.
		/// </summary>
		/// <param name="mech">Contains mechanism type and parameter used in encryption</param>
		/// <param name="key">Encryption Key</param>
		/// <returns></returns>
		int EncryptInit(Mechanism mech, Key key);
		
		/// <summary>
		/// Continues a multiple-part encryption operation.
		/// </summary>
		/// <param name="data">Data to be encrypted</param>
		/// <returns>Encrypted data</returns>
		byte[] EncryptUpdate([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Generates a secret key.
		/// </summary>
		/// <param name="mech">Contains mechanism type and parameter used for key generation </param>
		/// <param name="attList">Contains a CryptokiCollection of new key's attributes</param>
		/// <returns>A new instance of Key object</returns>
		Key GenerateKey(Mechanism mech, CryptokiCollection attList);

		/// <summary>
		/// Generates a public-key/private-key pair.
		/// </summary>
		/// <param name="mech">Contains mechanism type and parameter used for key generation </param>
		/// <param name="attListPub">Contains a CryptokiCollection of new public key's attributes</param>
		/// <param name="attListPri">Contains a CryptokiCollection of new private key's attributes</param>
		/// <returns>Array of Keys containing the generated public and private keys</returns>
		Key[] GenerateKeyPair(Mechanism mech, CryptokiCollection attListPub, CryptokiCollection attListPri);

		/// <summary>
		/// Generates a specified number of random bits.
		/// </summary>
		/// <param name="len">The length of data in bytes which should be generated</param>
		/// <returns>Random number created</returns>
		byte[] GenerateRandom(int len);

		/// <summary>
		/// Obtains an update on the status of a function running in parallel.
		/// </summary>
		/// <returns></returns>
		int GetFunctionStatus();

		/// <summary>
		/// Gets the state information about cryptographic operation in active session 
		/// (digest, encryption, or signature operations).
		/// </summary>
		/// <returns></returns>
		byte[] GetOperationState();

		/// <summary>
		/// SessionInfo
		/// </summary>
		SessionInfo Info
		{
			// Info reports the session state, so check it between calls. An operation begun with
			// an Init method stays active until its Final call or its one-step call, such as
			// Encrypt or Sign, ends it. Starting another Init of the same kind in the meantime
			// fails.
			get;
		}

		/// <summary>
		/// Returns true if already is logged in the session.
		/// </summary>
		Boolean IsLoggedIn
		{
			// In Cryptoki a login covers every session the application holds on the token, so this
			// can change through another session's Login or Logout.
			get;
		}

		/// <summary>
		/// Checks if a session already opened.
		/// </summary>
		Boolean IsOpen
		{
			// A session also ends when its slot's CloseAllSessions runs or the token is removed,
			// so check this before reusing it.
			get;
		}

		/// <summary>
		/// Logins the session with specified user type and pin.
		/// </summary>
		/// <param name="userType"></param>
		/// <param name="pin"></param>
		/// <returns></returns>
		int Login(int userType, String pin);

		/// <summary>
		/// Logs out from a session.
		/// </summary>
		/// <returns></returns>
		int Logout();

		/// <summary>
		/// Initializes token.
		/// </summary>
		/// <param name="pin">Security Officer Pin</param>
		/// <param name="label">Label of InitializedToken</param>
		/// <returns></returns>
		int InitToken(String pin, String label);

		/// <summary>
		/// Initializes the normal user's Pin with the supplied Pin. 
		/// </summary>
		/// <param name="pin"></param>
		/// <returns></returns>
		int InitPIN(String pin);

		/// <summary>
		/// Objects contains a collection of Object generated using the session.
		/// </summary>
		CryptokiObjects Objects
		{
			// Objects created with Token false last only as long as the session and are gone after
			// Close. Private objects are visible only while logged in, so the contents can differ
			// before and after Login.
			get;
		}

		/// <summary>
		/// Seeds the random number generator.
		/// </summary>
		/// <param name="seed">Seed of random number generator</param>
		/// <returns></returns>
		int SeedRandom([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] seed);

		/// <summary>
		/// Restores the cryptographic operation state of a session.
		/// </summary>
		/// <param name="data">Previous operation state</param>
		/// <param name="encKey">Encryption key</param>
		/// <param name="autKey">Authenticaton Key</param>
		/// <returns></returns>
		int SetOperationState([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data, Key encKey, Key autKey);

		/// <summary>
		/// Modifies the PIN of the session's logged in user.
		/// </summary>
		/// <param name="oldPin">Existing PIN of user</param>
		/// <param name="newPin">Newly created pin</param>
		/// <returns></returns>
		int SetPIN(String oldPin, String newPin);

		/// <summary>
		/// Signs data in a single part operation.
		/// </summary>
		/// <param name="data">data to be signed</param>
		/// <returns>Signed data</returns>
		byte[] Sign([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Signs and encrypts data in a multiple part operation.
		/// </summary>
		/// <param name="data">data to be signed and encrypted</param>
		/// <returns>Signed and encrypted data</returns>
		byte[] SignEncryptUpdate([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Finishes a multiple part signature operation, returning the signature.
		/// </summary>
		/// <returns>Signature of data</returns>
		byte[] SignFinal();

		/// <summary>
		/// Initializes a signature operation, where the signature is an appendix to the data.
		/// </summary>
		/// <param name="mech">Contains mechanism type and parameter used in signing</param>
		/// <param name="key">Signing key</param>
		/// <returns></returns>
		int SignInit(Mechanism mech, Key key);

		/// <summary>
		/// Signs data in a single operation, where data can be recovered from the signature.
		/// </summary>
		/// <param name="data">Data to be signed</param>
		/// <returns>Signature Data</returns>
		byte[] SignRecover([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Initializes a signature operation, where data can be recovered from the signature.
		/// </summary>
		/// <param name="mech">Contains mechanism type and parameter used in signing</param>
		/// <param name="key">Signing key</param>
		/// <returns></returns>
		int SignRecoverInit(Mechanism mech, Key key);

		/// <summary>
		/// Continues a signature operation.
		/// </summary>
		/// <param name="data">data to be included in signature</param>
		/// <returns></returns>
		int SignUpdate([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Unwraps (decrypts) the specified encrypted key and produces a Key object.
		/// </summary>
		/// <param name="mech">Unwrapping mechanism</param>
		/// <param name="unwrappingKey">Unwrapping key</param>
		/// <param name="wrappedKey">Key to be decrypted</param>
		/// <param name="attList">Attribute template for unwrapped key</param>
		/// <returns></returns>
		Key UnwrapKey(Mechanism mech, Key unwrappingKey, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] wrappedKey, CryptokiCollection attList);

		/// <summary>
		/// Verifies a signature in a single-part operation.
		/// </summary>
		/// <param name="data">signed data</param>
		/// <param name="signature">signature to be verified</param>
		/// <returns></returns>
		int Verify([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] signature);

		/// <summary>
		/// Finishes a multiple-part signature verification operation, checking the signature.
		/// </summary>
		/// <param name="signature">Signature to be verified</param>
		/// <returns></returns>
		int VerifyFinal([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] signature);

		/// <summary>
		/// Initializes a signature verification operation, where the signature is an appendix to the data.
		/// </summary>
		/// <param name="mech">Contains mechanism type and parameter used in verification</param>
		/// <param name="key">Public key used in verification</param>
		/// <returns></returns>
		int VerifyInit(Mechanism mech, Key key);

		/// <summary>
		/// Verifies a signature in a single-part operation, where the data is recovered from the signature.
		/// </summary>
		/// <param name="data">signed data</param>
		/// <param name="signature">signature to be verified</param>
		/// <returns></returns>
		int VerifyRecover([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] signature);

		/// <summary>
		/// Initializes a signature verification operation, where the data is recovered from the signature.
		/// </summary>
		/// <param name="mech">Contains mechanism type and parameter used in verification</param>
		/// <param name="key">Public key used in verification</param>
		/// <returns></returns>
		int VerifyRecoverInit(Mechanism mech, Key key);

		/// <summary>
		/// Continues a multiple-part signature verification operation, 
		/// hashing the specified data as part of the signed data.
		/// </summary>
		/// <param name="data">part of the data to be included in the signature</param>
		/// <returns></returns>
		int VerifyUpdate([In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] data);

		/// <summary>
		/// Wraps (encrypts) the specified private or secret key.
		/// </summary>
		/// <param name="mech">mechanism used for wrapping</param>
		/// <param name="wrappingKey">public key used for wrapping</param>
		/// <param name="keyToWrap">private or secret key to be wrapped</param>
		/// <returns>Encrypted key data</returns>
		byte[] WrapKey(Mechanism mech, Key wrappingKey, Key keyToWrap);
	}
}
