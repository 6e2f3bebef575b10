using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Jaldelio.NCryptoki;
using Xunit;

namespace NCryptoki.Tests
{
    /// <summary>
    /// One SoftHSM2 configuration with its tokens for the whole run, shared by every test
    /// of the "SoftHSM" collection: C_Initialize runs once a process.
    /// </summary>
    public class SoftHsmFixture : IDisposable
    {
        public const string ModulePath = "/usr/lib/softhsm/libsofthsm2.so";
        public const string Label = "NCryptoki";
        public const string PinsLabel = "NCryptoki PINs";
        public const string SoPin = "so-pin-1234";
        public const string UserPin = "user-1234";

        public readonly Cryptoki Cryptoki;
        private readonly string m_folder;

        [DllImport("libc.so.6")]
        private static extern int setenv(string name, string value, int overwrite);

        public SoftHsmFixture()
        {
            if (!File.Exists(ModulePath))
                throw new InvalidOperationException(ModulePath + " is missing: apt-get install -y softhsm2");
            m_folder = Directory.CreateTempSubdirectory("ncryptoki-").FullName;
            string conf = Path.Combine(m_folder, "softhsm2.conf");
            // Tokens live in the temp folder, so each run starts with none and Dispose removes
            // them all.
            File.WriteAllText(conf, "directories.tokendir = " + Directory.CreateDirectory(Path.Combine(m_folder, "tokens")).FullName
                + "\nobjectstore.backend = file\n");
            // the module reads the native environment, softhsm2-util the one handed to children
            setenv("SOFTHSM2_CONF", conf, 1);
            Environment.SetEnvironmentVariable("SOFTHSM2_CONF", conf);
            foreach (string label in new[] { Label, PinsLabel })
            {
                // Each label gets its own new token, initialised in the next free slot with the
                // same SO and user PINs.
                Process util = Process.Start(new ProcessStartInfo("softhsm2-util")
                {
                    ArgumentList = { "--init-token", "--free", "--label", label, "--so-pin", SoPin, "--pin", UserPin },
                    RedirectStandardOutput = true,
                });
                // Drain the redirected output before waiting, so a full pipe can't keep the
                // utility from exiting.
                util.StandardOutput.ReadToEnd();
                util.WaitForExit();
                if (util.ExitCode != 0)
                    throw new InvalidOperationException("softhsm2-util --init-token failed: " + util.ExitCode);
            }
            // The configuration and tokens must exist before the module is loaded and C_Initialize
            // runs, as that is when it reads SOFTHSM2_CONF.
            Cryptoki = new Cryptoki(ModulePath);
            Assert.Equal(0, Cryptoki.Initialize());
        }

        /// <summary>
        /// The slot of the token made with the label
        /// </summary>
        public Slot Slot(string label = Label)
        {
            // Throws if no token has that label.
            return Cryptoki.Slots.First(slot => slot.Token.Info.Label == label);
        }

        /// <summary>
        /// A read-write session on the main token, logged in as the user, after closing
        /// what an earlier test left open
        /// </summary>
        public Session UserSession()
        {
            Slot slot = Slot();
            // The login state belongs to the token, so a session still open from an earlier test
            // could make this Login fail.
            Assert.Equal(0, slot.CloseAllSessions());
            Session session = slot.Token.OpenSession(Session.CKF_SERIAL_SESSION | Session.CKF_RW_SESSION);
            Assert.Equal(0, session.Login(Session.CKU_USER, UserPin));
            return session;
        }

        /// <summary>
        /// An extractable AES-256 session key
        /// </summary>
        public static Key AesKey(Session session)
        {
            // CKA_VALUE_LEN is in bytes: 32 bytes is 256 bits.
            return session.GenerateKey(Mechanism.AES_KEY_GEN, new CryptokiCollection {
                new ObjectAttribute(ObjectAttribute.CKA_VALUE_LEN, 32),
                new ObjectAttribute(ObjectAttribute.CKA_EXTRACTABLE, true) });
        }

        /// <summary>
        /// An RSA-1024 session key pair: public, private
        /// </summary>
        public static Key[] RsaPair(Session session)
        {
            return session.GenerateKeyPair(Mechanism.RSA_PKCS_KEY_PAIR_GEN,
                new CryptokiCollection {
                    new ObjectAttribute(ObjectAttribute.CKA_MODULUS_BITS, 1024),
                    new ObjectAttribute(ObjectAttribute.CKA_PUBLIC_EXPONENT, new byte[] { 1, 0, 1 }) },
                new CryptokiCollection());
        }

        public void Dispose()
        {
            // Finalize before Detach, and delete the folder last, after the module has stopped
            // using the token files.
            Cryptoki.Finalize(IntPtr.Zero);
            Cryptoki.Detach();
            Directory.Delete(m_folder, true);
        }
    }

    /// <summary>
    /// Test classes join the shared fixture with [Collection("SoftHSM")], which must match this
    /// name.
    /// </summary>
    [CollectionDefinition("SoftHSM")]
    public class SoftHsmCollection : ICollectionFixture<SoftHsmFixture>
    {
    }
}
