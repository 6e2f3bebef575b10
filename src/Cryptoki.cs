using System;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// Summary description for Cryptoki.
    /// </summary>
    [Guid("7EC26C78-4297-43e0-BDBC-5477362D8C53")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Cryptoki : ICryptoki
    {
        /// <summary>
        /// Constant value for Function Bit
        /// </summary>
        public const int CKF_DONT_BLOCK = 0x00000001;

        private INCryptokiMngd m_cryptoki;
        private string m_cryptokilib;
        private CryptokiInfo m_pCryptokiInfo;

        #region Constructs
        /// <summary>
        /// Default constructor
        /// </summary>
        public Cryptoki()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cryptokilib">
        /// The shared library name of the client library
        /// </param>
        /// <remarks>
        /// Throw a CryptokiException exception if there is any error.
        /// </remarks>
        public Cryptoki(string cryptokilib)
        {
            // Unlike Attach, this constructor turns a nonzero code into a CryptokiException.
            int nRet = this.Attach(cryptokilib);
            if (nRet != 0)
                throw new CryptokiException(nRet);
        }
        #endregion

        #region Public Properties and Methods

        /// <summary>
        /// To attach to specified client library with .net interface
        /// </summary>
        /// <param name="cryptokilib">
        /// The shared library name of the client library
        /// </param>
        /// <returns>0 for success, otherwise refer to exception error code</returns>
        public int Attach(string cryptokilib)
        {
            Assembly asm;
            try
            {
                // A bare file name is resolved against the current directory, so the bridge
                // assembly is found here only when it sits there. Otherwise the lookup by assembly
                // name below is tried.
                asm = Assembly.LoadFrom("NCryptokiMngd2.0.dll");
            }
            catch (FileNotFoundException)
            {
                try
                {
                    asm = Assembly.LoadWithPartialName
                        ("NCryptokiMngd2.0");
                }
                catch (FileNotFoundException)
                {
                    return CryptokiException.CKR_NCRYPTOKIMNGD_NOT_FOUND;
                }
                // The partial-name lookup can report a missing assembly by returning null as well
                // as by throwing, so both cases map to CKR_NCRYPTOKIMNGD_NOT_FOUND.
                if (asm == null)
                    return CryptokiException.CKR_NCRYPTOKIMNGD_NOT_FOUND;
            }
            m_cryptoki = (INCryptokiMngd)asm.CreateInstance
                ("Jaldelio.NCryptoki.NCryptokiMngd2");
            // The library name is stored even when the native attach fails; the return code is the
            // caller's only sign of that.
            m_cryptokilib = cryptokilib;
            return m_cryptoki.Attach2NativeCryptoki(cryptokilib);
        }

        /// <summary>
        /// Detach the native NCryptoki.dll of current instance
        /// </summary>
        /// <returns>0 for success, otherwise refer to exception error code</returns>
        public int Detach()
        {
            // Needs a prior Attach; after the default constructor m_cryptoki is null.
            return m_cryptoki.Detach();
        }

        /// <summary>
        /// Gets general information about Cryptoki
        /// </summary>
        public CryptokiInfo Info
        {
            get
            {
                // Info is fetched once and then cached. A failed call throws and leaves the cache
                // empty, so the next access retries.
                if (m_pCryptokiInfo == null)
                {
                    CryptokiInfo info = new CryptokiInfo();
                    int nRet = m_cryptoki.C_GetInfo(info);
                    if (nRet != 0)
                        throw new CryptokiException(nRet);
                    m_pCryptokiInfo = info;
                }

                return m_pCryptokiInfo;
            }
        }
        
        /// <summary>
        /// Gets the list of all slots in the system
        /// </summary>
        public SlotList Slots
        {
            get
            {
                System.Collections.Generic.List<Slot> slotList =
                    new System.Collections.Generic.List<Slot>();
                // false lists every slot, with or without a token. A new SlotList is built on each
                // access.
                int nRet = m_cryptoki.C_GetSlotList(false, slotList);
                if (nRet != 0)
                    throw new CryptokiException(nRet);
                return new SlotList(slotList);
            }
        }

        /// <summary>
        /// Gets the list of all active slots in the system
        /// </summary>
        public SlotList ActiveSlots
        {
            get
            {
                System.Collections.Generic.List<Slot> slotList =
                    new System.Collections.Generic.List<Slot>();
                // true lists only slots that currently hold a token.
                int nRet = m_cryptoki.C_GetSlotList(true, slotList);
                if (nRet != 0)
                    throw new CryptokiException(nRet);
                return new SlotList(slotList);
            }
        }

        /// <summary>
        /// To initialize the host application
        /// </summary>
        /// <returns>0 for success, otherwise refer to exception error code</returns>
        public int Initialize()
        {
            // Errors are returned, not thrown, so callers must check the code themselves.
            int nRet = m_cryptoki.C_Initialize();
            if (nRet != 0)
                return nRet;
            return 0;
        }

        /// <summary>
        /// To unitialize the host application
        /// </summary>
        /// <param name="ptr">The parameter is reserved and ignored, leave it NULL</param>
        /// <returns>0 for success, otherwise refer to exception error code</returns>
        public int Finalize(IntPtr ptr)
        {
            // Call once for each successful Initialize, after all sessions are closed; ptr is
            // passed through unchanged.
            return m_cryptoki.C_Finalize(ptr);
        }
        
        /// <summary>
        /// Wait upon a Slot event occurs
        /// </summary>
        /// <param name="flags">
        /// The bit flags could be set as Cryptoki.CKF_DONT_BLOCK
        /// or 0 and reserved for future use.
        /// </param>
        /// <returns>Returned the occurred slot object</returns>
        public Slot WaitForSlotEvent(int flags)
        {
            int slotID;
            // With CKF_DONT_BLOCK and no pending event, PKCS#11 returns CKR_NO_EVENT, which
            // surfaces here as a CryptokiException with ErrorCode 8.
            int nRet = m_cryptoki.C_WaitForSlotEvent(flags, out slotID);
            if (nRet != 0)
                throw new CryptokiException(nRet);

            // The full slot list is read again on each event to map the ID to a Slot object.
            return this.Slots.GetSlot(slotID);
        }
        #endregion

        #region Registry And Unregistry
        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
        }
        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
        }
        #endregion

    }
}
