/*
 * Tests of library-level calls against the shared SoftHSM fixture: loading the module, Initialize
 * and Finalize, library, slot, token and mechanism information, slot events and error codes. Calls
 * that return an int report module errors as that code, while properties and calls that return
 * data throw CryptokiException with ErrorCode set. One test finalizes the fixture's library and
 * initializes it again, leaving the module initialized.
 */
using System;
using System.Linq;
using Jaldelio.NCryptoki;
using Xunit;

namespace NCryptoki.Tests
{
    /// <summary>
    /// The module, its slots, tokens and mechanisms, events and errors.
    /// </summary>
    [Collection("SoftHSM")]
    public class ModuleTests
    {
        private readonly SoftHsmFixture m_hsm;

        public ModuleTests(SoftHsmFixture hsm)
        {
            m_hsm = hsm;
        }

        [Fact]
        public void AttachReachesTheModuleAndAPathThatLoadsNothingFails()
        {
            // A Cryptoki made without a path loads nothing until Attach, which returns 0 once the
            // module is reached; Detach releases it.
            Cryptoki cryptoki = new Cryptoki();
            Assert.Equal(0, cryptoki.Attach(SoftHsmFixture.ModulePath));
            Assert.Equal("SoftHSM", cryptoki.Info.ManufacturerID);
            Assert.Equal(0, cryptoki.Detach());

            // A path with no library throws at construction, with the wrapper's
            // INTERNAL_PKCS11_ERROR code rather than one from a module.
            CryptokiException ex = Assert.Throws<CryptokiException>(() => new Cryptoki("/nonexistent/libpkcs11.so"));
            Assert.Equal(CryptokiException.CKR_INTERNAL_PKCS11_ERROR, ex.ErrorCode);
        }

        [Fact]
        public void InitializeAndFinalizeAnswerAsTheModuleDoes()
        {
            Cryptoki cryptoki = m_hsm.Cryptoki;
            // other loads the same module, and the checks below show that both objects share one
            // initialization state: finalizing through cryptoki leaves other unusable until
            // Initialize runs again.
            Cryptoki other = new Cryptoki(SoftHsmFixture.ModulePath);
            // The fixture has already initialized the module, so this returns ALREADY_INITIALIZED
            // instead of throwing.
            Assert.Equal(CryptokiException.CKR_CRYPTOKI_ALREADY_INITIALIZED, cryptoki.Initialize());
            Assert.Equal(0, cryptoki.Finalize(IntPtr.Zero));
            Assert.Equal(CryptokiException.CKR_CRYPTOKI_NOT_INITIALIZED, cryptoki.Finalize(IntPtr.Zero));
            Assert.Equal(CryptokiException.CKR_CRYPTOKI_NOT_INITIALIZED, Assert.Throws<CryptokiException>(() => other.Info).ErrorCode);
            // Initializing again restores the state the fixture set up, which the other tests rely
            // on.
            Assert.Equal(0, cryptoki.Initialize());
            Assert.Equal("SoftHSM", other.Info.ManufacturerID);
        }

        [Fact]
        public void InfoIsWhatTheModuleReports()
        {
            CryptokiInfo info = m_hsm.Cryptoki.Info;
            Assert.Equal("2.40", info.Version);
            Assert.Equal("SoftHSM", info.ManufacturerID);
            Assert.Equal(0, info.Flags);
            Assert.Equal("Implementation of PKCS11", info.LibDescription);
            Assert.Equal("2.6", info.LibVersion);
        }

        [Fact]
        public void SlotListsHoldEveryTokenSlot()
        {
            SlotList slots = m_hsm.Cryptoki.Slots;
            Assert.Equal(3, slots.Count);
            Assert.Equal(3, m_hsm.Cryptoki.ActiveSlots.Count);
            // An ordinal sort puts the empty label first; that is the slot whose token has no
            // label.
            Assert.Equal(new[] { "", SoftHsmFixture.Label, SoftHsmFixture.PinsLabel },
                slots.Select(slot => slot.Token.Info.Label).OrderBy(label => label, StringComparer.Ordinal));
            // GetSlot looks up by slot ID and returns the same Slot object held in the list; an ID
            // that matches no slot gives null.
            Assert.Same(slots[1], slots.GetSlot(slots[1].SlotID));
            Assert.Null(slots.GetSlot(-5));
        }

        [Fact]
        public void SlotInfoDescribesTheSlotAndCloseAllSessionsClosesThem()
        {
            Slot slot = m_hsm.Slot();
            SlotInfo info = slot.Info;
            Assert.Equal(string.Format("SoftHSM slot ID 0x{0:x}", slot.SlotID), info.Description);
            Assert.Equal("SoftHSM project", info.ManufacturerID);
            // Flags is exactly CKF_TOKEN_PRESENT, which is why the removable and hardware checks
            // are false.
            Assert.Equal(SlotInfo.CKF_TOKEN_PRESENT, info.Flags);
            Assert.True(info.IsTokenPresent);
            Assert.False(info.IsRemovableDevice);
            Assert.False(info.IsHardwareSlot);
            Assert.Equal("2.6", info.HardwareVersion);
            Assert.Equal("2.6", info.FirmwareVersion);

            Session session = slot.Token.OpenSession(Session.CKF_SERIAL_SESSION);
            // CloseAllSessions closes every session on the slot, so the handle held by session is
            // no longer valid and reading its Info throws.
            Assert.Equal(0, slot.CloseAllSessions());
            Assert.Equal(CryptokiException.CKR_SESSION_HANDLE_INVALID,
                Assert.Throws<CryptokiException>(() => session.Info).ErrorCode);
        }

        [Fact]
        public void TokenInfoIsWhatSoftHsmUtilMade()
        {
            TokenInfo info = m_hsm.Slot().Token.Info;
            Assert.Equal(SoftHsmFixture.Label, info.Label);
            Assert.Equal("SoftHSM project", info.ManufacturerID);
            Assert.Equal("SoftHSM v2", info.Model);
            Assert.Matches("^[0-9a-f]{16}$", info.SerialNumber);
            int made = TokenInfo.CKF_RNG | TokenInfo.CKF_LOGIN_REQUIRED | TokenInfo.CKF_USER_PIN_INITIALIZED
                | TokenInfo.CKF_RESTORE_KEY_NOT_NEEDED | TokenInfo.CKF_TOKEN_INITIALIZED;
            // Masking with made checks only that these five flags are set, and still lets the
            // token report others.
            Assert.Equal(made, info.Flags & made);
            // CK_EFFECTIVELY_INFINITE and CK_UNAVAILABLE_INFORMATION
            Assert.Equal(0, info.MaxSessionCount);
            Assert.Equal(-1, info.SessionCount);
            Assert.Equal(0, info.MaxRWSessionCount);
            Assert.Equal(-1, info.RWSessionCount);
            Assert.Equal(4, info.MinPINLen);
            Assert.Equal(255, info.MaxPINLen);
            Assert.Equal(-1, info.TotalPublicMemory);
            Assert.Equal(-1, info.FreePrivateMemory);
            Assert.Equal("2.6", info.HardwareVersion);
            Assert.Equal("2.6", info.FirmwareVersion);
            // The token clock comes back as a 16-digit string.
            Assert.Matches("^[0-9]{16}$", info.UTCTime);
        }

        [Fact]
        public void MechanismListNamesWhatTheTokenDoes()
        {
            MechanismList mechanisms = m_hsm.Slot().Token.MechanismList;
            // Enumerating the list as MechanismInfo yields exactly Count entries.
            Assert.Equal(mechanisms.Count, mechanisms.Cast<MechanismInfo>().Count());
            Assert.True(mechanisms.Contains(Mechanism.CKM_AES_CBC_PAD));
            Assert.False(mechanisms.Contains(Mechanism.CKM_IDEA_CBC));

            MechanismInfo rsa = mechanisms.FindMechanism(Mechanism.CKM_RSA_PKCS_KEY_PAIR_GEN);
            Assert.Equal(512, rsa.MinKeySize);
            Assert.Equal(16384, rsa.MaxKeySize);
            Assert.Equal(MechanismInfo.CKF_GENERATE_KEY_PAIR, rsa.Flags);
            // MechanismName is the mechanism's name without the CKM_ prefix; CKM_SHA_1 comes back
            // as "SHA1", without its underscore.
            Assert.Equal("RSA_PKCS_KEY_PAIR_GEN", rsa.MechanismName);
            Assert.Equal("SHA1_RSA_PKCS", mechanisms.FindMechanism(Mechanism.CKM_SHA1_RSA_PKCS).MechanismName);
            Assert.Equal("AES_KEY_GEN", mechanisms.FindMechanism(Mechanism.CKM_AES_KEY_GEN).MechanismName);
            Assert.Equal("SHA1", mechanisms.FindMechanism(Mechanism.CKM_SHA_1).MechanismName);
            // A mechanism the name table does not know gets "(Undefined Type 0x...)" with its code
            // in hex.
            Assert.Equal("(Undefined Type 0x250)", mechanisms.FindMechanism(Mechanism.CKM_SHA256).MechanismName);
        }

        [Fact]
        public void WaitForSlotEventWithoutBlockingThrowsNoEvent()
        {
            CryptokiException ex = Assert.Throws<CryptokiException>(
                () => m_hsm.Cryptoki.WaitForSlotEvent(Cryptoki.CKF_DONT_BLOCK));
            Assert.Equal(CryptokiException.CKR_NO_EVENT, ex.ErrorCode);
        }

        [Fact]
        public void ErrorsCarryTheModuleCodeAndItsName()
        {
            // GetErrorString maps a numeric return code to its name, without the CKR_ prefix.
            Assert.Equal("PIN_INCORRECT", CryptokiException.GetErrorString(160));
            // Flags of 0 leave out CKF_SERIAL_SESSION, which the module refuses; the exception
            // carries both the code and its name.
            CryptokiException ex = Assert.Throws<CryptokiException>(() => m_hsm.Slot().Token.OpenSession(0));
            Assert.Equal(CryptokiException.CKR_SESSION_PARALLEL_NOT_SUPPORTED, ex.ErrorCode);
            Assert.Equal("SESSION_PARALLEL_NOT_SUPPORTED", ex.ErrorString);
        }
    }
}
