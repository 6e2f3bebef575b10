/*
 * xUnit tests that run AES, RSA, SHA-1 and key wrapping through a logged-in session from the
 * shared SoftHSM fixture. They check the results by length, against .NET's SHA-1, or by getting
 * the original data back. Each test opens its own user session, makes keys through the fixture's
 * helpers and closes the session at the end, and the Init calls are checked for a 0 return before
 * their data calls.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Jaldelio.NCryptoki;
using Xunit;

namespace NCryptoki.Tests
{
    /// <summary>
    /// Encryption, signatures, digests and key wrapping.
    /// </summary>
    [Collection("SoftHSM")]
    public class CryptoTests
    {
        /// <summary>
        /// 44 UTF-8 bytes, not a multiple of 16, so CBC_PAD has to add padding.
        /// </summary>
        private static readonly byte[] Text = Encoding.UTF8.GetBytes("NCryptoki over SoftHSM2: the text comes back");
        /// <summary>
        /// The ASCII string is exactly 16 bytes, one AES block, used as a fixed vector so separate
        /// encryptions of Text give equal ciphertexts.
        /// </summary>
        private static readonly Mechanism Cbc = new Mechanism(Mechanism.CKM_AES_CBC_PAD, Encoding.ASCII.GetBytes("initial vector16"));
        private readonly SoftHsmFixture m_hsm;

        public CryptoTests(SoftHsmFixture hsm)
        {
            m_hsm = hsm;
        }

        [Fact]
        public void EncryptedTextDecryptsBack()
        {
            Session session = m_hsm.UserSession();
            Key aes = SoftHsmFixture.AesKey(session);
            Assert.Equal(0, session.EncryptInit(Cbc, aes));
            byte[] cipher = session.Encrypt(Text);
            // 44 bytes padded up to the next 16-byte boundary give 48 bytes.
            Assert.Equal(48, cipher.Length);

            Assert.Equal(0, session.EncryptInit(Cbc, aes));
            // Feeding 5 bytes, then the other 39, then EncryptFinal must give the same bytes as
            // the one-shot Encrypt under the same key and vector.
            byte[] parts = session.EncryptUpdate(Text.Take(5).ToArray())
                .Concat(session.EncryptUpdate(Text.Skip(5).ToArray()))
                .Concat(session.EncryptFinal()).ToArray();
            Assert.Equal(cipher, parts);

            Assert.Equal(0, session.DecryptInit(Cbc, aes));
            Assert.Equal(Text, session.Decrypt(cipher));
            // Plain CBC without padding; DecryptFinal with nothing fed returns no bytes and ends
            // the operation, so the Decrypt that follows throws OPERATION_NOT_INITIALIZED.
            Assert.Equal(0, session.DecryptInit(new Mechanism(Mechanism.CKM_AES_CBC, Cbc.Parameter), aes));
            Assert.Empty(session.DecryptFinal());
            Assert.Equal(CryptokiException.CKR_OPERATION_NOT_INITIALIZED,
                Assert.Throws<CryptokiException>(() => session.Decrypt(cipher)).ErrorCode);

            Key[] rsa = SoftHsmFixture.RsaPair(session);
            Assert.Equal(0, session.EncryptInit(Mechanism.RSA_PKCS, rsa[0]));
            cipher = session.Encrypt(Text);
            // PKCS#1 RSA output is as long as the modulus: 128 bytes for the fixture's 1024-bit
            // pair, with rsa[0] public and rsa[1] private.
            Assert.Equal(128, cipher.Length);
            Assert.Equal(0, session.DecryptInit(Mechanism.RSA_PKCS, rsa[1]));
            Assert.Equal(Text, session.Decrypt(cipher));
            session.Close();
        }

        [Fact]
        public void SignaturesVerifyAndAChangedMessageDoesNot()
        {
            Session session = m_hsm.UserSession();
            Key[] rsa = SoftHsmFixture.RsaPair(session);
            Assert.Equal(0, session.SignInit(Mechanism.SHA1_RSA_PKCS, rsa[1]));
            byte[] signature = session.Sign(Text);
            Assert.Equal(128, signature.Length);

            // PKCS#1 v1.5 signing is deterministic, so the multi-part signature over the same
            // bytes equals the one-shot one.
            Assert.Equal(0, session.SignInit(Mechanism.SHA1_RSA_PKCS, rsa[1]));
            Assert.Equal(0, session.SignUpdate(Text.Take(5).ToArray()));
            Assert.Equal(0, session.SignUpdate(Text.Skip(5).ToArray()));
            Assert.Equal(signature, session.SignFinal());

            Assert.Equal(0, session.VerifyInit(Mechanism.SHA1_RSA_PKCS, rsa[0]));
            Assert.Equal(0, session.Verify(Text, signature));
            Assert.Equal(0, session.VerifyInit(Mechanism.SHA1_RSA_PKCS, rsa[0]));
            Assert.Equal(0, session.VerifyUpdate(Text.Take(5).ToArray()));
            Assert.Equal(0, session.VerifyUpdate(Text.Skip(5).ToArray()));
            Assert.Equal(0, session.VerifyFinal(signature));

            byte[] changed = (byte[])Text.Clone();
            // Flipping one bit of the first byte is enough, and Verify reports SIGNATURE_INVALID
            // as a return code rather than throwing.
            changed[0] ^= 1;
            Assert.Equal(0, session.VerifyInit(Mechanism.SHA1_RSA_PKCS, rsa[0]));
            Assert.Equal(CryptokiException.CKR_SIGNATURE_INVALID, session.Verify(changed, signature));
            session.Close();
        }

        [Fact]
        public void DigestsEqualDotNetSha1()
        {
            Session session = m_hsm.UserSession();
            Assert.Equal(0, session.DigestInit(Mechanism.SHA1));
            Assert.Equal(SHA1.HashData(Text), session.Digest(Text));

            byte[] secret = { 5, 6, 7, 8, 9, 10, 11, 12 };
            Key key = (Key)session.Objects.Create(new CryptokiCollection {
                new ObjectAttribute(ObjectAttribute.CKA_CLASS, CryptokiObject.CKO_SECRET_KEY),
                new ObjectAttribute(ObjectAttribute.CKA_KEY_TYPE, Key.CKK_GENERIC_SECRET),
                new ObjectAttribute(ObjectAttribute.CKA_VALUE, secret) });
            Assert.Equal(0, session.DigestInit(Mechanism.SHA1));
            Assert.Equal(0, session.DigestUpdate(Text));
            // DigestKey adds the key's value to the running digest and returns nothing, so the
            // final hash is SHA-1 over Text followed by the 8 secret bytes.
            Assert.Empty(session.DigestKey(key));
            Assert.Equal(SHA1.HashData(Text.Concat(secret).ToArray()), session.DigestFinal());
            session.Close();
        }

        [Fact]
        public void AnUnwrappedKeyDecryptsWhatTheWrappedOneEncrypted()
        {
            Session session = m_hsm.UserSession();
            Key aes = SoftHsmFixture.AesKey(session);
            Key[] rsa = SoftHsmFixture.RsaPair(session);
            Assert.Equal(0, session.EncryptInit(Cbc, aes));
            byte[] cipher = session.Encrypt(Text);

            byte[] wrapped = session.WrapKey(Mechanism.RSA_PKCS, rsa[0], aes);
            Assert.Equal(128, wrapped.Length);
            // The template supplies the class, type and decrypt permission, which the 128 wrapped
            // bytes do not carry.
            Key unwrapped = session.UnwrapKey(Mechanism.RSA_PKCS, rsa[1], wrapped, new CryptokiCollection {
                new ObjectAttribute(ObjectAttribute.CKA_CLASS, CryptokiObject.CKO_SECRET_KEY),
                new ObjectAttribute(ObjectAttribute.CKA_KEY_TYPE, Key.CKK_AES),
                new ObjectAttribute(ObjectAttribute.CKA_DECRYPT, true) });
            Assert.IsType<SecretKey>(unwrapped);
            // Unwrapping creates a new object with its own handle, and decrypting the earlier
            // ciphertext with it shows it holds the same key value.
            Assert.NotEqual(aes.Handle, unwrapped.Handle);
            Assert.Equal(0, session.DecryptInit(Cbc, unwrapped));
            Assert.Equal(Text, session.Decrypt(cipher));
            session.Close();
        }
    }
}
