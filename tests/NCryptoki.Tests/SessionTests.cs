/*
 * Tests of the session lifecycle against the shared fixture: read-only and read-write sessions,
 * user and SO login, PIN changes, token initialization, the random generator and the calls the
 * module refuses. Each test opens its own session and closes it at the end. PIN changes run on the
 * separate PinsLabel token, so the main token's user PIN is left as
 * LoginTakesTheUserPinAndLogoutEndsIt expects.
 */
using System;
using Jaldelio.NCryptoki;
using Xunit;

namespace NCryptoki.Tests
{
    /// <summary>
    /// Sessions, login, PINs, token initialisation, random numbers
    /// and the calls that SoftHSM refuses.
    /// </summary>
    [Collection("SoftHSM")]
    public class SessionTests
    {
        /// <summary>
        /// Serial alone opens a read-only session; ReadWrite adds CKF_RW_SESSION.
        /// </summary>
        private const int Serial = Session.CKF_SERIAL_SESSION;
        private const int ReadWrite = Session.CKF_SERIAL_SESSION | Session.CKF_RW_SESSION;
        private readonly SoftHsmFixture m_hsm;

        public SessionTests(SoftHsmFixture hsm)
        {
            m_hsm = hsm;
        }

        [Fact]
        public void SessionsOpenWithTheirStateAndClose()
        {
            Slot slot = m_hsm.Slot();
            Session readOnly = slot.Token.OpenSession(Serial);
            SessionInfo info = readOnly.Info;
            Assert.Equal(SessionInfo.CKS_RO_PUBLIC_SESSION, info.State);
            Assert.Equal(SessionInfo.CKF_SERIAL_SESSION, info.Flags);
            Assert.Equal(slot.SlotID, info.SlotID);
            Assert.Equal(0, info.DeviceError);

            // This overload also takes an application object and a notification callback; before
            // login the state is RW public.
            Session readWrite = slot.Token.OpenSession(ReadWrite, this, (Action)(() => { }));
            Assert.Equal(SessionInfo.CKS_RW_PUBLIC_SESSION, readWrite.Info.State);
            Assert.Equal(ReadWrite, readWrite.Info.Flags);

            Assert.True(readOnly.IsOpen);
            Assert.Equal(0, readOnly.Close());
            Assert.False(readOnly.IsOpen);
            // Closing an already closed session returns SESSION_HANDLE_INVALID instead of
            // throwing.
            Assert.Equal(CryptokiException.CKR_SESSION_HANDLE_INVALID, readOnly.Close());
            Assert.Equal(0, readWrite.Close());
        }

        [Fact]
        public void LoginTakesTheUserPinAndLogoutEndsIt()
        {
            Session session = m_hsm.Slot().Token.OpenSession(Serial);
            // A wrong PIN is reported as a return code and leaves the session logged out.
            Assert.Equal(CryptokiException.CKR_PIN_INCORRECT, session.Login(Session.CKU_USER, "wrong-pin"));
            Assert.False(session.IsLoggedIn);
            Assert.Equal(0, session.Login(Session.CKU_USER, SoftHsmFixture.UserPin));
            Assert.True(session.IsLoggedIn);
            // A user login on a read-only session gives the RO user state.
            Assert.Equal(SessionInfo.CKS_RO_USER_FUNCTIONS, session.Info.State);
            Assert.Equal(0, session.Logout());
            Assert.False(session.IsLoggedIn);
            session.Close();
        }

        [Fact]
        public void InitPinAndSetPinGiveTheUserANewPin()
        {
            Session session = m_hsm.Slot(SoftHsmFixture.PinsLabel).Token.OpenSession(ReadWrite);
            Assert.Equal(0, session.Login(Session.CKU_SO, SoftHsmFixture.SoPin));
            Assert.Equal(SessionInfo.CKS_RW_SO_FUNCTIONS, session.Info.State);
            // InitPIN, run here as SO, replaces the user PIN, so after logout the old UserPin is
            // refused.
            Assert.Equal(0, session.InitPIN("init-pin-5678"));
            Assert.Equal(0, session.Logout());

            Assert.Equal(CryptokiException.CKR_PIN_INCORRECT, session.Login(Session.CKU_USER, SoftHsmFixture.UserPin));
            Assert.Equal(0, session.Login(Session.CKU_USER, "init-pin-5678"));
            // SetPIN, run while logged in as user, takes the current PIN and the new one;
            // afterwards only the new PIN works.
            Assert.Equal(0, session.SetPIN("init-pin-5678", "set-pin-9012"));
            Assert.Equal(0, session.Logout());

            Assert.Equal(CryptokiException.CKR_PIN_INCORRECT, session.Login(Session.CKU_USER, "init-pin-5678"));
            Assert.Equal(0, session.Login(Session.CKU_USER, "set-pin-9012"));
            session.Close();
        }

        [Fact]
        public void InitTokenReachesTheSlotThatHasASession()
        {
            Session session = m_hsm.Slot(SoftHsmFixture.PinsLabel).Token.OpenSession(Serial);
            // With a session open on the slot the module refuses with SESSION_EXISTS, so the token
            // keeps its label and PINs.
            Assert.Equal(CryptokiException.CKR_SESSION_EXISTS, session.InitToken(SoftHsmFixture.SoPin, "relabelled"));
            session.Close();
        }

        [Fact]
        public void GenerateRandomGivesTheLengthAskedAndSeedRandomIsTaken()
        {
            Session session = m_hsm.Slot().Token.OpenSession(Serial);
            byte[] first = session.GenerateRandom(33);
            Assert.Equal(33, first.Length);
            // Two 33-byte draws must differ.
            Assert.NotEqual(first, session.GenerateRandom(33));
            Assert.Equal(0, session.SeedRandom(new byte[] { 1, 2, 3, 4 }));
            session.Close();
        }

        [Fact]
        public void SignAndVerifyWithRecoveryAreNotSupported()
        {
            Session session = m_hsm.UserSession();
            Key[] rsa = SoftHsmFixture.RsaPair(session);
            Assert.Equal(CryptokiException.CKR_FUNCTION_NOT_SUPPORTED, session.SignRecoverInit(Mechanism.RSA_PKCS, rsa[1]));
            Assert.Equal(CryptokiException.CKR_FUNCTION_NOT_SUPPORTED, session.VerifyRecoverInit(Mechanism.RSA_PKCS, rsa[0]));
            session.Close();
        }

        [Fact]
        public void DualFunctionUpdatesThrowNotSupported()
        {
            Session session = m_hsm.Slot().Token.OpenSession(Serial);
            byte[] block = new byte[16];
            // Each lambda wraps one dual-function update, so a single loop can check that every
            // one throws FUNCTION_NOT_SUPPORTED.
            Func<object>[] calls = {
                () => session.DigestEncryptUpdate(block, null),
                () => session.DecryptDigestUpdate(block),
                () => session.SignEncryptUpdate(block),
                () => session.DecryptVerifyUpdate(block) };
            foreach (Func<object> call in calls)
                Assert.Equal(CryptokiException.CKR_FUNCTION_NOT_SUPPORTED, Assert.Throws<CryptokiException>(call).ErrorCode);
            session.Close();
        }

        [Fact]
        public void OperationStateAndFunctionStatusAnswerAsSoftHsmDoes()
        {
            Session session = m_hsm.UserSession();
            Key key = SoftHsmFixture.AesKey(session);
            // GetOperationState returns data, so its refusal is thrown; SetOperationState returns
            // an int and gives the same refusal as a code.
            Assert.Equal(CryptokiException.CKR_FUNCTION_NOT_SUPPORTED,
                Assert.Throws<CryptokiException>(() => session.GetOperationState()).ErrorCode);
            Assert.Equal(CryptokiException.CKR_FUNCTION_NOT_SUPPORTED, session.SetOperationState(new byte[8], key, key));
            // GetFunctionStatus answers FUNCTION_NOT_PARALLEL as a return code.
            Assert.Equal(CryptokiException.CKR_FUNCTION_NOT_PARALLEL, session.GetFunctionStatus());
            session.Close();
        }
    }
}
