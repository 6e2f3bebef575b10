/*
 * Loads a PKCS#11 module, prints its library and slot details, then logs in as user on the first
 * slot that holds a token. It runs an AES round trip, a SHA-1 digest and a random draw there. A
 * failed login or a missing token ends the library with Finalize and returns 1, and wrong
 * arguments return 2 before anything is loaded.
 */
using System;
using System.Text;

namespace Jaldelio.NCryptoki.Example
{
    /// <summary>
    /// Uses NCryptoki on the first token of a PKCS#11 module: Example module-path user-PIN
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example <PKCS#11 module path> <user PIN>");
                return 2;
            }
            Cryptoki cryptoki = new Cryptoki(args[0]);
            cryptoki.Initialize();
            CryptokiInfo info = cryptoki.Info;
            Console.WriteLine("Library:   {0} {1} by {2}, Cryptoki {3}", info.LibDescription, info.LibVersion, info.ManufacturerID, info.Version);
            // ActiveSlots lists only slots with a token present, so slots[0] below is the first
            // slot that holds a token.
            SlotList slots = cryptoki.ActiveSlots;
            foreach (Slot slot in slots)
                Console.WriteLine("Slot {0}: token \"{1}\"", slot.SlotID, slot.Token.Info.Label);
            if (slots.Count == 0)
            {
                Console.Error.WriteLine("No slot holds a token");
                cryptoki.Finalize(IntPtr.Zero);
                return 1;
            }

            Session session = slots[0].Token.OpenSession(Session.CKF_SERIAL_SESSION | Session.CKF_RW_SESSION);
            // Login reports failure as a return code rather than an exception, and GetErrorString
            // turns a nonzero code into its name.
            int rv = session.Login(Session.CKU_USER, args[1]);
            if (rv != 0)
            {
                Console.Error.WriteLine("Login: " + CryptokiException.GetErrorString(rv));
                session.Close();
                cryptoki.Finalize(IntPtr.Zero);
                return 1;
            }

            // Asking for a 32-byte value gives an AES-256 key.
            Key key = session.GenerateKey(Mechanism.AES_KEY_GEN,
                new CryptokiCollection { new ObjectAttribute(ObjectAttribute.CKA_VALUE_LEN, 32) });
            // The 16 random bytes from the token are one AES block, used as the CBC vector; the
            // same cbc object feeds EncryptInit and DecryptInit, so decryption uses the same
            // vector.
            Mechanism cbc = new Mechanism(Mechanism.CKM_AES_CBC_PAD, session.GenerateRandom(16));
            byte[] text = Encoding.UTF8.GetBytes("Hello from NCryptoki");
            session.EncryptInit(cbc, key);
            byte[] encrypted = session.Encrypt(text);
            session.DecryptInit(cbc, key);
            byte[] decrypted = session.Decrypt(encrypted);
            Console.WriteLine("Text:      " + Encoding.UTF8.GetString(text));
            Console.WriteLine("Encrypted: " + Convert.ToHexString(encrypted));
            Console.WriteLine("Decrypted: " + Encoding.UTF8.GetString(decrypted));
            session.DigestInit(Mechanism.SHA1);
            Console.WriteLine("SHA-1:     " + Convert.ToHexString(session.Digest(text)));
            Console.WriteLine("Random:    " + Convert.ToHexString(session.GenerateRandom(8)));

            // Teardown runs in the reverse order of setup: logout, close the session, then
            // finalize the library.
            session.Logout();
            session.Close();
            cryptoki.Finalize(IntPtr.Zero);
            return 0;
        }
    }
}
