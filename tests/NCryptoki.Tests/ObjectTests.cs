/*
 * Tests of object handling through a logged-in fixture session: creating, finding, reading and
 * changing attributes, copying and destroying objects. They also check that Create, Find,
 * GenerateKey and GenerateKeyPair hand back the typed class for each object class and key type:
 * Data, certificates, domain parameters and the key classes. Objects are either created as session
 * objects or made by the fixture's helpers, and each test closes its session at the end. Attribute
 * reads throw CryptokiException when the module refuses them, while Destroy returns the code.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Jaldelio.NCryptoki;
using Xunit;
using PublicKey = Jaldelio.NCryptoki.PublicKey;
using X509Certificate = Jaldelio.NCryptoki.X509Certificate;

namespace NCryptoki.Tests
{
    /// <summary>
    /// Objects, the classes they come back as, and key generation.
    /// </summary>
    [Collection("SoftHSM")]
    public class ObjectTests
    {
        private readonly SoftHsmFixture m_hsm;

        public ObjectTests(SoftHsmFixture hsm)
        {
            m_hsm = hsm;
        }

        /// <summary>
        /// Builds a one-attribute CKA_LABEL template; Find uses it as a search filter and Copy as
        /// the attributes to override on the copy.
        /// </summary>
        private static CryptokiCollection Labelled(string label)
        {
            return new CryptokiCollection { new ObjectAttribute(ObjectAttribute.CKA_LABEL, label) };
        }

        [Fact]
        public void ObjectsAreCreatedFoundChangedCopiedAndDestroyed()
        {
            Session session = m_hsm.UserSession();
            CryptokiObject data = session.Objects.Create(new CryptokiCollection {
                new ObjectAttribute(ObjectAttribute.CKA_CLASS, CryptokiObject.CKO_DATA),
                new ObjectAttribute(ObjectAttribute.CKA_LABEL, "data"),
                new ObjectAttribute(ObjectAttribute.CKA_VALUE, new byte[] { 1, 2, 3 }) });
            // The module fills in attributes the template left out; Size comes back as
            // unavailable.
            Assert.Equal(CryptokiObject.CKO_DATA, data.Class);
            Assert.Equal("DATA", data.ClassName);
            Assert.Equal(-1, data.Size);    // CK_UNAVAILABLE_INFORMATION
            Assert.Equal("data", data.Attributes[ObjectAttribute.CKA_LABEL].AttributeValue);
            // Reading an attribute the object does not have throws with ATTRIBUTE_TYPE_INVALID
            // rather than returning null.
            Assert.Equal(CryptokiException.CKR_ATTRIBUTE_TYPE_INVALID,
                Assert.Throws<CryptokiException>(() => data.Attributes[ObjectAttribute.CKA_MODULUS]).ErrorCode);

            // Assigning through the indexer writes the attribute to the object in the module, so a
            // search finds the new label at once.
            data.Attributes[ObjectAttribute.CKA_LABEL] = new ObjectAttribute(ObjectAttribute.CKA_LABEL, "renamed");
            Assert.Equal(data.Handle, session.Objects.Find(Labelled("renamed")).Handle);
            // Find with no match returns null rather than throwing.
            Assert.Null(session.Objects.Find(Labelled("data")));

            // Ed25519 keys have no classes of their own here: they come back as plain public and private keys
            Key[] ed25519 = session.GenerateKeyPair(new Mechanism(0x1055, null),    // CKM_EC_EDWARDS_KEY_PAIR_GEN
                new CryptokiCollection {
                    new ObjectAttribute(ObjectAttribute.CKA_LABEL, "ed25519"),
                    new ObjectAttribute(ObjectAttribute.CKA_ECDSA_PARAMS, new byte[] { 0x06, 0x03, 0x2B, 0x65, 0x70 }) },
                new CryptokiCollection());
            Assert.Equal(CryptokiObject.CKO_PRIVATE_KEY, Assert.IsType<PrivateKey>(ed25519[1]).Class);
            // Only the public template carried the label, so the search by label finds the public
            // key.
            PublicKey found = Assert.IsType<PublicKey>(session.Objects.Find(Labelled("ed25519")));
            Assert.Equal(CryptokiObject.CKO_PUBLIC_KEY, found.Class);
            Assert.Equal(0x40, found.KeyType);    // CKK_EC_EDWARDS
            // a search that fails part way must still end
            Assert.Throws<ArgumentOutOfRangeException>(() => session.Objects.Find(Labelled("renamed"), -1));
            // If the failed Find had left its search open, starting this search would be refused
            // with the operation still active; success shows the earlier search was ended.
            Assert.Equal(data.Handle, session.Objects.Find(Labelled("renamed")).Handle);

            // Copy makes a new object with its own handle; only the label given in the template
            // changes, and the value is carried over.
            CryptokiObject copy = data.Copy(Labelled("copy"));
            Assert.NotEqual(data.Handle, copy.Handle);
            Assert.Equal(new byte[] { 1, 2, 3 }, copy.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue);
            CryptokiCollection all = new CryptokiCollection {
                new ObjectAttribute(ObjectAttribute.CKA_CLASS, CryptokiObject.CKO_DATA) };
            // data and its copy are the two data objects in this session; the second argument caps
            // how many Find returns, so a cap of 1 yields one.
            Assert.Equal(2, session.Objects.Find(all, 10).Count);
            Assert.Single(session.Objects.Find(all, 1));

            // Destroy returns a code, and a second Destroy on the same handle returns
            // OBJECT_HANDLE_INVALID instead of throwing.
            Assert.Equal(0, session.Objects.Destroy(copy));
            Assert.Null(session.Objects.Find(Labelled("copy")));
            Assert.Equal(CryptokiException.CKR_OBJECT_HANDLE_INVALID, session.Objects.Destroy(copy));

            Key aes = SoftHsmFixture.AesKey(session);
            // Copying a key keeps its concrete class, and encrypting with the copy then decrypting
            // with the original shows they share the key value.
            SecretKey keyCopy = Assert.IsType<SecretKey>(aes.Copy(Labelled("key copy")));
            Assert.Equal(CryptokiObject.CKO_SECRET_KEY, keyCopy.Class);
            Assert.Equal("SECRET_KEY", keyCopy.ClassName);
            Mechanism cbc = new Mechanism(Mechanism.CKM_AES_CBC_PAD, new byte[16]);
            Assert.Equal(0, session.EncryptInit(cbc, keyCopy));
            byte[] cipher = session.Encrypt(new byte[] { 1, 2, 3 });
            Assert.Equal(0, session.DecryptInit(cbc, aes));
            Assert.Equal(new byte[] { 1, 2, 3 }, session.Decrypt(cipher));
            session.Close();
        }

        [Fact]
        public void CreateAndFindHandBackTheClassOfEachObject()
        {
            Session session = m_hsm.UserSession();
            // Only class, application and value are given, so the module supplies the rest: an
            // empty label, a session object (Token false), private and modifiable.
            Data data = Assert.IsType<Data>(session.Objects.Create(new CryptokiCollection {
                new ObjectAttribute(ObjectAttribute.CKA_CLASS, CryptokiObject.CKO_DATA),
                new ObjectAttribute(ObjectAttribute.CKA_APPLICATION, "NCryptoki tests"),
                new ObjectAttribute(ObjectAttribute.CKA_VALUE, new byte[] { 7 }) }));
            Assert.Equal(new byte[] { 7 }, data.DataValue);
            Assert.Equal("NCryptoki tests", data.Application);
            Assert.Equal("", data.Label);
            Assert.False(data.Token);
            Assert.True(data.Private);
            Assert.True(data.Modifiable);

            // A self-signed .NET certificate supplies the DER subject, issuer, serial number and
            // encoding stored in the token object.
            System.Security.Cryptography.X509Certificates.X509Certificate2 dotnet =
                new CertificateRequest("CN=NCryptoki", RSA.Create(1024), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                    .CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1));
            session.Objects.Create(new CryptokiCollection {
                new ObjectAttribute(ObjectAttribute.CKA_CLASS, CryptokiObject.CKO_CERTIFICATE),
                new ObjectAttribute(ObjectAttribute.CKA_CERTIFICATE_TYPE, Certificate.CKC_X_509),
                new ObjectAttribute(ObjectAttribute.CKA_LABEL, "certificate"),
                new ObjectAttribute(ObjectAttribute.CKA_SUBJECT, dotnet.SubjectName.RawData),
                new ObjectAttribute(ObjectAttribute.CKA_ISSUER, dotnet.IssuerName.RawData),
                new ObjectAttribute(ObjectAttribute.CKA_SERIAL_NUMBER, dotnet.GetSerialNumber()),
                new ObjectAttribute(ObjectAttribute.CKA_ID, new byte[] { 0x12 }),
                new ObjectAttribute(ObjectAttribute.CKA_VALUE, dotnet.RawData) });
            // Find returns the X509Certificate subclass because the stored certificate type is
            // X_509, and each attribute reads back byte for byte.
            X509Certificate certificate = Assert.IsType<X509Certificate>(session.Objects.Find(Labelled("certificate")));
            Assert.Equal(CryptokiObject.CKO_CERTIFICATE, certificate.Class);
            Assert.Equal(Certificate.CKC_X_509, certificate.CertificateType);
            Assert.Equal("X_509", certificate.CertificateTypeName);
            Assert.Equal(dotnet.SubjectName.RawData, certificate.Subject);
            Assert.Equal(dotnet.IssuerName.RawData, certificate.Issuer);
            Assert.Equal(dotnet.GetSerialNumber(), certificate.SerialNumber);
            Assert.Equal(new byte[] { 0x12 }, certificate.ID);
            Assert.Equal(dotnet.RawData, certificate.CertificateValue);
            // A certificate type outside the known ones still comes back, but as the base
            // Certificate class.
            Certificate openPgp = Assert.IsType<Certificate>(session.Objects.Create(new CryptokiCollection {
                new ObjectAttribute(ObjectAttribute.CKA_CLASS, CryptokiObject.CKO_CERTIFICATE),
                new ObjectAttribute(ObjectAttribute.CKA_CERTIFICATE_TYPE, unchecked((int)0x80504750)),    // SoftHSM's CKC_OPENPGP
                new ObjectAttribute(ObjectAttribute.CKA_SUBJECT, dotnet.SubjectName.RawData),
                new ObjectAttribute(ObjectAttribute.CKA_VALUE, new byte[] { 0x99 }) }));
            Assert.Equal(CryptokiObject.CKO_CERTIFICATE, openPgp.Class);
            // The type name falls back to "Unknown Class" followed by the code in hex, without a
            // 0x prefix.
            Assert.Equal("Unknown Class (80504750)", openPgp.CertificateTypeName);

            // One 1024-bit DSA key supplies P, Q, G and the values X and Y reused by the domain
            // object and the four keys below.
            DSAParameters dsa = DSA.Create(1024).ExportParameters(true);
            DomainParameters domain = Assert.IsType<DomainParameters>(session.Objects.Create(new CryptokiCollection {
                new ObjectAttribute(ObjectAttribute.CKA_CLASS, CryptokiObject.CKO_DOMAIN_PARAMETERS),
                new ObjectAttribute(ObjectAttribute.CKA_KEY_TYPE, Key.CKK_DSA),
                new ObjectAttribute(ObjectAttribute.CKA_PRIME, dsa.P),
                new ObjectAttribute(ObjectAttribute.CKA_SUBPRIME, dsa.Q),
                new ObjectAttribute(ObjectAttribute.CKA_BASE, dsa.G) }));
            Assert.Equal(Key.CKK_DSA, domain.KeyType);
            // PrimeBits is the bit length of the 1024-bit prime; Local is false because the object
            // was created, not generated by the token.
            Assert.Equal(1024, domain.PrimeBits);
            Assert.Equal(dsa.P, domain.Prime);
            Assert.Equal(dsa.G, domain.Base);
            Assert.False(domain.Local);

            // The same numbers build DSA and DH public and private keys, with no subprime for DH,
            // and each class and key type pair comes back as its own subclass.
            Key[] keys = {
                Create(session, CryptokiObject.CKO_PUBLIC_KEY, Key.CKK_DSA, dsa.P, dsa.Q, dsa.G, dsa.Y),
                Create(session, CryptokiObject.CKO_PRIVATE_KEY, Key.CKK_DSA, dsa.P, dsa.Q, dsa.G, dsa.X),
                Create(session, CryptokiObject.CKO_PUBLIC_KEY, Key.CKK_DH, dsa.P, null, dsa.G, dsa.Y),
                Create(session, CryptokiObject.CKO_PRIVATE_KEY, Key.CKK_DH, dsa.P, null, dsa.G, dsa.X) };
            Assert.Equal(dsa.Q, Assert.IsType<DSAPublicKey>(keys[0]).SubPrime);
            DSAPrivateKey dsaPrivate = Assert.IsType<DSAPrivateKey>(keys[1]);
            Assert.Equal(dsa.G, dsaPrivate.Base);
            // The private value of the created private key cannot be read: the module treats it as
            // sensitive and the read throws.
            Assert.Equal(CryptokiException.CKR_ATTRIBUTE_SENSITIVE,
                Assert.Throws<CryptokiException>(() => dsaPrivate.KeyValue).ErrorCode);
            Assert.Equal(dsa.Y, Assert.IsType<DHPublicKey>(keys[2]).KeyValue);
            Assert.Equal(dsa.P, Assert.IsType<DHPrivateKey>(keys[3]).Prime);
            Assert.Equal("PUBLIC_KEY", keys[0].ClassName);
            Assert.Equal("PRIVATE_KEY", keys[1].ClassName);

            Key key = keys[0];
            Assert.Equal(Key.CKK_DSA, key.KeyType);
            Assert.Equal("DSA", key.KeyTypeName);
            Assert.Equal(-1, key.KeyGenMechanismType);    // CK_UNAVAILABLE_INFORMATION: not made on the token
            Assert.Equal(new byte[] { 0x34 }, key.ID);
            // The start date given to Create reads back as the same string, the end date, never
            // set, as an empty string.
            Assert.Equal("20260101", key.StartDate);
            Assert.Equal("", key.EndDate);
            Assert.True(key.Derive);
            Assert.False(key.Local);
            session.Close();
        }

        /// <summary>
        /// Creates a key object from raw domain numbers and a value, with a fixed ID, start date
        /// and derive flag that the test reads back; the cast holds because public and private key
        /// classes come back as Key subclasses.
        /// </summary>
        private static Key Create(Session session, int objectClass, int keyType, byte[] prime, byte[] subprime, byte[] generator, byte[] value)
        {
            CryptokiCollection template = new CryptokiCollection {
                new ObjectAttribute(ObjectAttribute.CKA_CLASS, objectClass),
                new ObjectAttribute(ObjectAttribute.CKA_KEY_TYPE, keyType),
                new ObjectAttribute(ObjectAttribute.CKA_ID, new byte[] { 0x34 }),
                new ObjectAttribute(ObjectAttribute.CKA_START_DATE, "20260101"),
                new ObjectAttribute(ObjectAttribute.CKA_DERIVE, true),
                new ObjectAttribute(ObjectAttribute.CKA_PRIME, prime),
                new ObjectAttribute(ObjectAttribute.CKA_BASE, generator),
                new ObjectAttribute(ObjectAttribute.CKA_VALUE, value) };
            // DH keys pass null and so get no CKA_SUBPRIME attribute at all.
            if (subprime != null)
                template.Add(new ObjectAttribute(ObjectAttribute.CKA_SUBPRIME, subprime));
            return (Key)session.Objects.Create(template);
        }

        [Fact]
        public void GeneratedKeysComeBackTypedWithTheirMechanism()
        {
            Session session = m_hsm.UserSession();
            SecretKey aes = Assert.IsType<SecretKey>(SoftHsmFixture.AesKey(session));
            Assert.Equal("SECRET_KEY", aes.ClassName);
            Assert.Equal(Key.CKK_AES, aes.KeyType);
            // CKA_VALUE_LEN reads back as a boxed int, 32, and the value itself is 32 bytes.
            Assert.Equal(32, aes.Attributes[ObjectAttribute.CKA_VALUE_LEN].AttributeValue);
            Assert.Equal(32, aes.KeyValue.Length);
            // Generated keys record their generation mechanism and are Local, unlike the created
            // DSA key in the other test.
            Assert.Equal(Mechanism.CKM_AES_KEY_GEN, aes.KeyGenMechanismType);
            Assert.Equal("AES_KEY_GEN", aes.KeyGenMechanismTypeName);
            Assert.True(aes.Local);

            Key[] rsa = SoftHsmFixture.RsaPair(session);
            RSAPublicKey rsaPublic = Assert.IsType<RSAPublicKey>(rsa[0]);
            RSAPrivateKey rsaPrivate = Assert.IsType<RSAPrivateKey>(rsa[1]);
            Assert.Equal(1024, rsaPublic.ModulusBit);
            Assert.Equal(new byte[] { 1, 0, 1 }, rsaPublic.PublicExponent);
            Assert.Equal(rsaPublic.Modulus, rsaPrivate.Modulus);
            Assert.Equal("RSA_PKCS_KEY_PAIR_GEN", rsaPrivate.KeyGenMechanismTypeName);
            // Boolean attributes come back as boxed bool, so they compare with false as an object.
            Assert.Equal(false, rsaPrivate.Attributes[ObjectAttribute.CKA_ALWAYS_AUTHENTICATE].AttributeValue);
            Assert.Equal(false, rsaPrivate.Attributes[ObjectAttribute.CKA_WRAP_WITH_TRUSTED].AttributeValue);

            byte[] p256 = { 0x06, 0x08, 0x2A, 0x86, 0x48, 0xCE, 0x3D, 0x03, 0x01, 0x07 };
            // Only the public template carries the curve parameters, yet both returned keys are EC
            // subclasses that report them.
            Key[] ec = session.GenerateKeyPair(Mechanism.ECDSA_KEY_PAIR_GEN,
                new CryptokiCollection { new ObjectAttribute(ObjectAttribute.CKA_ECDSA_PARAMS, p256) },
                new CryptokiCollection());
            Assert.Equal(p256, Assert.IsType<ECPublicKey>(ec[0]).ECParameters);
            Assert.Equal(p256, Assert.IsType<ECPrivateKey>(ec[1]).ECParameters);
            Assert.Equal("ECDSA_KEY_PAIR_GEN", ec[1].KeyGenMechanismTypeName);

            // With no CKA_VALUE_LEN the module cannot size an AES key, so GenerateKey throws
            // TEMPLATE_INCOMPLETE.
            CryptokiException ex = Assert.Throws<CryptokiException>(() => session.GenerateKey(Mechanism.AES_KEY_GEN, new CryptokiCollection()));
            Assert.Equal(CryptokiException.CKR_TEMPLATE_INCOMPLETE, ex.ErrorCode);
            session.Close();
        }
    }
}
