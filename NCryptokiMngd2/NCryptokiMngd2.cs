/*
 * Binds the managed Cryptoki interface to a native PKCS#11 module at run time.
 * Attach2NativeCryptoki loads the library and stores the address of each exported C_ function in a
 * name-keyed map, and every wrapper looks its function up by nameof and calls it through an
 * unmanaged function pointer. Managed ints become native-width CK_ULONG through ToULong and come
 * back through ToInt. Mechanisms and attribute templates are copied into NativeMemory by Mech and
 * Template and released by the matching Free right after the call. Variable-length outputs go
 * through Collect, which asks for the length first and then makes the real call. Attach must
 * succeed before any C_ wrapper is called, and Detach empties the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Jaldelio.NCryptoki
{
    /// <summary>
    /// The managed bridge that Cryptoki.Attach loads: each member calls the native
    /// PKCS#11 function of its name and returns the module's CK_RV.
    /// </summary>
    public unsafe class NCryptokiMngd2 : INCryptokiMngd
    {
        #region Native structures
        /// <summary>
        /// Native layouts of the PKCS#11 structures. Every CK_ULONG field is declared as nuint, so
        /// it has the pointer width of the process, and fixed byte arrays hold the blank-padded
        /// text fields at their PKCS#11 lengths.
        /// </summary>
        private struct CK_VERSION
        {
            public byte major;
            public byte minor;
        }

        /// <summary>
        /// Filled by C_GetInfo; the two 32-byte text fields are read back through Text with their
        /// exact lengths.
        /// </summary>
        private struct CK_INFO
        {
            public CK_VERSION cryptokiVersion;
            public fixed byte manufacturerID[32];
            public nuint flags;
            public fixed byte libraryDescription[32];
            public CK_VERSION libraryVersion;
        }

        private struct CK_SLOT_INFO
        {
            public fixed byte slotDescription[64];
            public fixed byte manufacturerID[32];
            public nuint flags;
            public CK_VERSION hardwareVersion;
            public CK_VERSION firmwareVersion;
        }

        /// <summary>
        /// The eleven counters and sizes between serialNumber and hardwareVersion are consecutive
        /// nuint fields, in the order C_GetTokenInfo copies them out.
        /// </summary>
        private struct CK_TOKEN_INFO
        {
            public fixed byte label[32];
            public fixed byte manufacturerID[32];
            public fixed byte model[16];
            public fixed byte serialNumber[16];
            public nuint flags, maxSessionCount, sessionCount, maxRwSessionCount, rwSessionCount, maxPinLen, minPinLen,
                totalPublicMemory, freePublicMemory, totalPrivateMemory, freePrivateMemory;
            public CK_VERSION hardwareVersion;
            public CK_VERSION firmwareVersion;
            public fixed byte utcTime[16];
        }

        private struct CK_SESSION_INFO
        {
            public nuint slotID, state, flags, deviceError;
        }

        private struct CK_MECHANISM_INFO
        {
            public nuint minKeySize, maxKeySize, flags;
        }

        /// <summary>
        /// parameter and parameterLen stay null and zero when the Mechanism has no parameter,
        /// because Mech allocates the struct zeroed.
        /// </summary>
        private struct CK_MECHANISM
        {
            public nuint mechanism;
            public byte* parameter;
            public nuint parameterLen;
        }

        /// <summary>
        /// value null with valueLen zero asks the module only for the length, which is the first of
        /// the two C_GetAttributeValue calls.
        /// </summary>
        private struct CK_ATTRIBUTE
        {
            public nuint type;
            public void* value;
            public nuint valueLen;
        }

        /// <summary>
        /// Shape of a PKCS#11 list call: the items buffer, which may be null, and an in/out count;
        /// returns the module's CK_RV.
        /// </summary>
        private delegate nuint ListCall<T>(T* items, nuint* count) where T : unmanaged;
        #endregion

        /// <summary>
        /// Handle from NativeLibrary.Load, kept so that Detach can free the library.
        /// </summary>
        private IntPtr m_module;
        /// <summary>
        /// Maps each C_ method name to the export address resolved in Attach2NativeCryptoki; Detach
        /// clears it.
        /// </summary>
        private Dictionary<string, IntPtr> m_functions = new Dictionary<string, IntPtr>();

        #region Conversions
        private IntPtr Function(string name)
        {
            // The Dictionary indexer throws KeyNotFoundException for a name that is not in the
            // map, which is the case for every name before Attach or after Detach.
            return m_functions[name];
        }

        private static nuint ToULong(int value)
        {
            // Goes through uint so the 32 bits are reinterpreted rather than sign-extended: -1
            // becomes 0xFFFFFFFF, not 0xFFFFFFFFFFFFFFFF on a 64-bit process.
            return (nuint)(uint)value;
        }

        private static int ToInt(nuint value)
        {
            // Keeps the low 32 bits and reads them as signed, so 0xFFFFFFFF comes back as -1,
            // which matches ToULong going the other way.
            return (int)(uint)value;
        }

        private static byte[] Bytes(IList<byte> list)
        {
            // null stays null, a byte[] is passed on as it is, and any other IList<byte> is copied
            // into a new array so it can be pinned.
            return list == null ? null : list as byte[] ?? list.ToArray();
        }

        private static nuint Len(byte[] bytes)
        {
            // A null buffer counts as zero bytes; paired with fixed on a null array, which yields
            // a null pointer, this sends NULL_PTR with length 0.
            return (nuint)(bytes == null ? 0 : bytes.Length);
        }

        private static byte[] Utf8(string text)
        {
            return text == null ? null : Encoding.UTF8.GetBytes(text);
        }

        private static string Text(byte* text, int length)
        {
            // PKCS#11 pads its text fields with blanks and does not terminate them, so the whole
            // fixed length is decoded and trailing spaces are removed.
            return Encoding.UTF8.GetString(text, length).TrimEnd(' ');
        }

        private static string Version(CK_VERSION version)
        {
            // Major 2 and minor 40 give "2.40"; minor 1 gives "2.1", with no zero padding.
            return version.major + "." + version.minor;
        }

        /// <summary>
        /// True for the attributes that ObjectAttribute keeps as an Int32: the module holds them as CK_ULONG.
        /// </summary>
        private static bool IsULong(int type)
        {
            // The decision comes from ObjectAttribute itself, so the set of integer attribute
            // types is defined there and not in this class.
            return new ObjectAttribute(type, 0).AttributeValue is int;
        }

        /// <summary>
        /// Copies a Mechanism into native memory; Free releases it.
        /// </summary>
        private static CK_MECHANISM* Mech(Mechanism mech)
        {
            // The block is zeroed so that parameter is null and parameterLen is 0 unless a
            // parameter is copied in below; Free depends on that.
            CK_MECHANISM* m = (CK_MECHANISM*)NativeMemory.AllocZeroed((nuint)sizeof(CK_MECHANISM));
            m->mechanism = ToULong(mech.MechanismType);
            if (mech.Parameter != null)
            {
                m->parameterLen = Len(mech.Parameter);
                m->parameter = (byte*)NativeMemory.Alloc(m->parameterLen);
                // The parameter bytes are copied, so the native side never points into a managed
                // array that the GC could move.
                mech.Parameter.CopyTo(new Span<byte>(m->parameter, mech.Parameter.Length));
            }
            return m;
        }

        private static void Free(CK_MECHANISM* mech)
        {
            // Freeing the parameter before the struct is required, since the pointer is read from
            // the struct; NativeMemory.Free on a null pointer does nothing.
            NativeMemory.Free(mech->parameter);
            NativeMemory.Free(mech);
        }

        /// <summary>
        /// Copies a template of ObjectAttribute into native memory, widening the integers to CK_ULONG; Free releases it.
        /// </summary>
        private static CK_ATTRIBUTE* Template(ICollection attrsColl, out nuint count)
        {
            // A null collection gives a zero-length template, and the foreach below walks an empty
            // array instead.
            count = (nuint)(attrsColl == null ? 0 : attrsColl.Count);
            // The zeroed allocation leaves every value null and valueLen 0 for attributes that
            // have no RawValue.
            CK_ATTRIBUTE* template = (CK_ATTRIBUTE*)NativeMemory.AllocZeroed(count, (nuint)sizeof(CK_ATTRIBUTE));
            int i = 0;
            foreach (ObjectAttribute attr in attrsColl ?? new ObjectAttribute[0])
            {
                byte[] value = attr.RawValue;
                // Integer attributes are re-encoded at native width: the value 4 becomes 8 bytes
                // on a 64-bit process instead of the 4 bytes of an Int32, which is the size the
                // module expects for a CK_ULONG.
                if (value != null && IsULong(attr.AttributeType))
                {
                    nuint number = ToULong((int)attr.AttributeValue);
                    value = new ReadOnlySpan<byte>(&number, sizeof(nuint)).ToArray();
                }
                template[i].type = ToULong(attr.AttributeType);
                if (value != null)
                {
                    template[i].valueLen = Len(value);
                    // Each value gets its own native block, which Free(template, count) releases
                    // entry by entry.
                    template[i].value = NativeMemory.Alloc(Len(value));
                    value.CopyTo(new Span<byte>(template[i].value, value.Length));
                }
                i++;
            }
            return template;
        }

        private static void Free(CK_ATTRIBUTE* template, nuint count)
        {
            // Safe for entries with no value, because their pointer stayed null and
            // NativeMemory.Free ignores null.
            for (nuint i = 0; i < count; i++)
                NativeMemory.Free(template[i].value);
            NativeMemory.Free(template);
        }

        /// <summary>
        /// PKCS#11's two calls for a list: the count with a NULL buffer, then the items, each handed to add.
        /// The second call never has a NULL buffer, so that it completes the operation even for no items.
        /// </summary>
        private static int Collect<T>(ListCall<T> call, Action<T> add) where T : unmanaged
        {
            nuint count = 0;
            // Returns the error at once if the length query fails, so the second call is never
            // made.
            nuint rv = call(null, &count);
            if (rv != 0)
                return ToInt(rv);
            // At least one element, because fixed on an empty array yields a null pointer, which
            // would turn the second call into another length query. For example, a count of 0
            // still allocates 1 element and passes a real pointer.
            T[] items = new T[Math.Max((int)count, 1)];
            fixed (T* p = items)
                rv = call(p, &count);
            // Items are handed out only on success and only up to the returned count. For a
            // 256-byte signature, count is 256 after both calls and add runs 256 times.
            for (int i = 0; rv == 0 && i < (int)count; i++)
                add(items[i]);
            return ToInt(rv);
        }

        /// <summary>
        /// The functions of one handle: C_CloseSession, C_Logout, C_FindObjectsFinal, ...
        /// </summary>
        private int Call(string name, int handle)
        {
            // Passes the handle as a CK_ULONG and returns the CK_RV narrowed by ToInt.
            return ToInt(((delegate* unmanaged<nuint, nuint>)Function(name))(ToULong(handle)));
        }

        /// <summary>
        /// The functions that take bytes in: C_DigestUpdate, C_SignUpdate, C_VerifyUpdate, C_VerifyFinal, C_SeedRandom.
        /// </summary>
        private int Input(string name, int hSession, IList<byte> part)
        {
            byte[] data = Bytes(part);
            // A null part pins to a null pointer and Len gives 0.
            fixed (byte* p = data)
                return ToInt(((delegate* unmanaged<nuint, byte*, nuint, nuint>)Function(name))(ToULong(hSession), p, Len(data)));
        }

        /// <summary>
        /// The functions that take bytes in and give bytes out: C_Sign, C_Encrypt, C_EncryptUpdate, ...
        /// </summary>
        private int Output(string name, int hSession, IList<byte> part, IList<byte> output)
        {
            // The address is looked up once, outside the lambda, so the length query and the data
            // call both use the same function.
            IntPtr f = Function(name);
            byte[] data = Bytes(part);
            return Collect<byte>((p, n) =>
            {
                // The input is pinned again inside each of the two calls Collect makes, so the
                // same bytes are sent both times.
                fixed (byte* d = data)
                    return ((delegate* unmanaged<nuint, byte*, nuint, byte*, nuint*, nuint>)f)(ToULong(hSession), d, Len(data), p, n);
            }, output.Add);
        }

        /// <summary>
        /// The functions that give bytes out: C_SignFinal, C_EncryptFinal, C_DecryptFinal, C_DigestFinal, C_GetOperationState.
        /// </summary>
        private int Output(string name, int hSession, IList<byte> output)
        {
            IntPtr f = Function(name);
            return Collect<byte>((p, n) => ((delegate* unmanaged<nuint, byte*, nuint*, nuint>)f)(ToULong(hSession), p, n), output.Add);
        }

        /// <summary>
        /// The functions that start an operation with a key: C_SignInit, C_EncryptInit, ...
        /// </summary>
        private int Init(string name, int hSession, Mechanism mech, int hKey)
        {
            // The mechanism copy lives only for the duration of the call and is freed whatever the
            // call returns.
            CK_MECHANISM* m = Mech(mech);
            nuint rv = ((delegate* unmanaged<nuint, CK_MECHANISM*, nuint, nuint>)Function(name))(ToULong(hSession), m, ToULong(hKey));
            Free(m);
            return ToInt(rv);
        }
        #endregion

        /// <summary>
        /// Loads the native module and resolves its C_ functions
        /// </summary>
        public override int Attach2NativeCryptoki(string strCryptokiLib)
        {
            try
            {
                // Throws if the library cannot be loaded, which the catch turns into
                // CKR_INTERNAL_PKCS11_ERROR.
                m_module = NativeLibrary.Load(strCryptokiLib);
                // Every method of INCryptokiMngd whose name starts with "C_" is resolved.
                // GetExport throws when an export is missing, so a single missing function makes
                // the whole attach fail.
                foreach (System.Reflection.MethodInfo mi in typeof(INCryptokiMngd).GetMethods())
                    if (mi.Name.StartsWith("C_"))
                        m_functions[mi.Name] = NativeLibrary.GetExport(m_module, mi.Name);
            }
            catch (Exception)
            {
                return CryptokiException.CKR_INTERNAL_PKCS11_ERROR;
            }
            return 0;
        }

        /// <summary>
        /// Frees the native module
        /// </summary>
        public override int Detach()
        {
            // The map is cleared first, so a later wrapper call fails with KeyNotFoundException in
            // Function instead of calling into the freed library.
            m_functions.Clear();
            NativeLibrary.Free(m_module);
            m_module = IntPtr.Zero;
            return 0;
        }

        #region General purpose, slot and token management
        public override int C_Initialize()
        {
            // Passes NULL_PTR for pInitArgs, so no CK_C_INITIALIZE_ARGS is given to the module.
            return ToInt(((delegate* unmanaged<void*, nuint>)Function(nameof(C_Initialize)))(null));
        }

        public override int C_Finalize(IntPtr ptr)
        {
            return ToInt(((delegate* unmanaged<IntPtr, nuint>)Function(nameof(C_Finalize)))(ptr));
        }

        public override int C_GetInfo(CryptokiInfo pInfo)
        {
            // The struct is only read when rv is 0, so pInfo keeps its previous values if the call
            // fails.
            CK_INFO info;
            nuint rv = ((delegate* unmanaged<CK_INFO*, nuint>)Function(nameof(C_GetInfo)))(&info);
            if (rv == 0)
            {
                pInfo.Version = Version(info.cryptokiVersion);
                pInfo.ManufacturerID = Text(info.manufacturerID, 32);
                pInfo.Flags = ToInt(info.flags);
                pInfo.LibDescription = Text(info.libraryDescription, 32);
                pInfo.LibVersion = Version(info.libraryVersion);
            }
            return ToInt(rv);
        }

        public override int C_GetSlotList(bool tokenPresent, ICollection<Slot> slotList)
        {
            IntPtr f = Function(nameof(C_GetSlotList));
            // CK_BBOOL is a single byte: 1 asks only for slots with a token present, 0 asks for
            // all slots.
            byte present = (byte)(tokenPresent ? 1 : 0);
            // Each slot ID becomes a Slot bound to this bridge, so later calls on that Slot come
            // back here.
            return Collect<nuint>((p, n) => ((delegate* unmanaged<byte, nuint*, nuint*, nuint>)f)(present, p, n),
                id => slotList.Add(new Slot(ToInt(id), this)));
        }

        public override int C_GetSlotInfo(int slotID, SlotInfo info)
        {
            CK_SLOT_INFO si;
            nuint rv = ((delegate* unmanaged<nuint, CK_SLOT_INFO*, nuint>)Function(nameof(C_GetSlotInfo)))(ToULong(slotID), &si);
            if (rv == 0)
            {
                // The lengths match the fixed arrays of CK_SLOT_INFO: 64 bytes for the description
                // and 32 for the manufacturer.
                info.Description = Text(si.slotDescription, 64);
                info.ManufacturerID = Text(si.manufacturerID, 32);
                info.Flags = ToInt(si.flags);
                info.HardwareVersion = Version(si.hardwareVersion);
                info.FirmwareVersion = Version(si.firmwareVersion);
            }
            return ToInt(rv);
        }

        public override int C_GetTokenInfo(int slotID, TokenInfo tinfo)
        {
            CK_TOKEN_INFO ti;
            nuint rv = ((delegate* unmanaged<nuint, CK_TOKEN_INFO*, nuint>)Function(nameof(C_GetTokenInfo)))(ToULong(slotID), &ti);
            if (rv == 0)
            {
                tinfo.Label = Text(ti.label, 32);
                tinfo.ManufacturerID = Text(ti.manufacturerID, 32);
                tinfo.Model = Text(ti.model, 16);
                tinfo.SerialNumber = Text(ti.serialNumber, 16);
                tinfo.Flags = ToInt(ti.flags);
                // Each counter is narrowed by ToInt, so a CK_ULONG with its low 32 bits all set
                // comes back as -1.
                tinfo.MaxSessionCount = ToInt(ti.maxSessionCount);
                tinfo.SessionCount = ToInt(ti.sessionCount);
                tinfo.MaxRWSessionCount = ToInt(ti.maxRwSessionCount);
                tinfo.RWSessionCount = ToInt(ti.rwSessionCount);
                tinfo.MaxPINLen = ToInt(ti.maxPinLen);
                tinfo.MinPINLen = ToInt(ti.minPinLen);
                tinfo.TotalPublicMemory = ToInt(ti.totalPublicMemory);
                tinfo.FreePublicMemory = ToInt(ti.freePublicMemory);
                tinfo.TotalPrivateMemory = ToInt(ti.totalPrivateMemory);
                tinfo.FreePrivateMemory = ToInt(ti.freePrivateMemory);
                tinfo.HardwareVersion = Version(ti.hardwareVersion);
                tinfo.FirmwareVersion = Version(ti.firmwareVersion);
                // utcTime is decoded as 16 characters of text with trailing blanks trimmed, not
                // parsed as a date.
                tinfo.UTCTime = Text(ti.utcTime, 16);
            }
            return ToInt(rv);
        }

        public override int C_WaitForSlotEvent(int flags, out int slotID)
        {
            nuint slot = 0;
            // The third argument is the reserved pointer and is always null. slotID is written
            // from the out value even when rv reports an error.
            nuint rv = ((delegate* unmanaged<nuint, nuint*, void*, nuint>)Function(nameof(C_WaitForSlotEvent)))(ToULong(flags), &slot, null);
            slotID = ToInt(slot);
            return ToInt(rv);
        }

        public override int C_GetMechanismList(int slotID, List<int> mechList)
        {
            IntPtr f = Function(nameof(C_GetMechanismList));
            return Collect<nuint>((p, n) => ((delegate* unmanaged<nuint, nuint*, nuint*, nuint>)f)(ToULong(slotID), p, n),
                type => mechList.Add(ToInt(type)));
        }

        public override int C_GetMechanismInfo(int slotID, int type, MechanismInfo mechInfo)
        {
            CK_MECHANISM_INFO mi;
            nuint rv = ((delegate* unmanaged<nuint, nuint, CK_MECHANISM_INFO*, nuint>)Function(nameof(C_GetMechanismInfo)))(ToULong(slotID), ToULong(type), &mi);
            if (rv == 0)
            {
                mechInfo.MinKeySize = ToInt(mi.minKeySize);
                mechInfo.MaxKeySize = ToInt(mi.maxKeySize);
                mechInfo.Flags = ToInt(mi.flags);
            }
            return ToInt(rv);
        }

        public override int C_InitToken(int slotID, string pin, string label)
        {
            // label must not be null, since PadRight is called on it. Padding to 32 characters
            // gives at least 32 UTF-8 bytes: "Token" becomes 5 bytes plus 27 spaces, exactly 32.
            byte[] p = Utf8(pin), l = Utf8(label.PadRight(32));
            // Keeps exactly the 32 bytes of the fixed-length PKCS#11 label when non-ASCII
            // characters made the encoding longer; no length is passed for the label.
            Array.Resize(ref l, 32);
            fixed (byte* pp = p, pl = l)
                return ToInt(((delegate* unmanaged<nuint, byte*, nuint, byte*, nuint>)Function(nameof(C_InitToken)))(ToULong(slotID), pp, Len(p), pl));
        }
        #endregion

        #region Session management
        public override int C_OpenSession(int slotID, int flags, out int phSession)
        {
            nuint handle = 0;
            // Passes null for the application pointer and the notify callback, so the module
            // raises no session callbacks here. phSession gets the handle even if rv reports an
            // error.
            nuint rv = ((delegate* unmanaged<nuint, nuint, void*, void*, nuint*, nuint>)Function(nameof(C_OpenSession)))(ToULong(slotID), ToULong(flags), null, null, &handle);
            phSession = ToInt(handle);
            return ToInt(rv);
        }

        public override int C_GetSessionInfo(int hSession, SessionInfo info)
        {
            CK_SESSION_INFO si;
            nuint rv = ((delegate* unmanaged<nuint, CK_SESSION_INFO*, nuint>)Function(nameof(C_GetSessionInfo)))(ToULong(hSession), &si);
            if (rv == 0)
            {
                info.SlotID = ToInt(si.slotID);
                info.State = ToInt(si.state);
                info.Flags = ToInt(si.flags);
                info.DeviceError = ToInt(si.deviceError);
            }
            return ToInt(rv);
        }

        public override int C_CloseSession(int hSession)
        {
            return Call(nameof(C_CloseSession), hSession);
        }

        public override int C_CloseAllSessions(int slotid)
        {
            return Call(nameof(C_CloseAllSessions), slotid);
        }

        public override int C_SetPIN(int hSession, string pOldPIN, string pNewPIN)
        {
            // Either PIN may be null, which gives a null pointer with length 0 through fixed and
            // Len.
            byte[] o = Utf8(pOldPIN), n = Utf8(pNewPIN);
            fixed (byte* po = o, pn = n)
                return ToInt(((delegate* unmanaged<nuint, byte*, nuint, byte*, nuint, nuint>)Function(nameof(C_SetPIN)))(ToULong(hSession), po, Len(o), pn, Len(n)));
        }

        public override int C_InitPIN(int hSession, string pPin)
        {
            byte[] p = Utf8(pPin);
            fixed (byte* pp = p)
                return ToInt(((delegate* unmanaged<nuint, byte*, nuint, nuint>)Function(nameof(C_InitPIN)))(ToULong(hSession), pp, Len(p)));
        }

        public override int C_Login(int hSession, int userType, string pin)
        {
            byte[] p = Utf8(pin);
            // userType is sent as CK_ULONG and the PIN as UTF-8 bytes without a terminator, with
            // its length.
            fixed (byte* pp = p)
                return ToInt(((delegate* unmanaged<nuint, nuint, byte*, nuint, nuint>)Function(nameof(C_Login)))(ToULong(hSession), ToULong(userType), pp, Len(p)));
        }

        public override int C_Logout(int hSession)
        {
            return Call(nameof(C_Logout), hSession);
        }
        #endregion

        #region Object management
        public override int C_CreateObject(int hSession, ICollection attrsColl, out int hObject)
        {
            nuint count, handle = 0;
            // The template is built before the call and freed right after, so the module must not
            // keep pointers into it.
            CK_ATTRIBUTE* t = Template(attrsColl, out count);
            nuint rv = ((delegate* unmanaged<nuint, CK_ATTRIBUTE*, nuint, nuint*, nuint>)Function(nameof(C_CreateObject)))(ToULong(hSession), t, count, &handle);
            Free(t, count);
            // hObject gets the handle even when rv reports an error; it is 0 unless the module
            // wrote it.
            hObject = ToInt(handle);
            return ToInt(rv);
        }

        public override int C_DestroyObject(int hSession, int hObject)
        {
            return ToInt(((delegate* unmanaged<nuint, nuint, nuint>)Function(nameof(C_DestroyObject)))(ToULong(hSession), ToULong(hObject)));
        }

        public override int C_CopyObject(int hSession, int hObject, ICollection attrsColl, out int phObject)
        {
            nuint count, handle = 0;
            CK_ATTRIBUTE* t = Template(attrsColl, out count);
            nuint rv = ((delegate* unmanaged<nuint, nuint, CK_ATTRIBUTE*, nuint, nuint*, nuint>)Function(nameof(C_CopyObject)))(ToULong(hSession), ToULong(hObject), t, count, &handle);
            Free(t, count);
            phObject = ToInt(handle);
            return ToInt(rv);
        }

        public override int C_FindObjectsInit(int hSession, ICollection attrsColl)
        {
            nuint count;
            CK_ATTRIBUTE* t = Template(attrsColl, out count);
            nuint rv = ((delegate* unmanaged<nuint, CK_ATTRIBUTE*, nuint, nuint>)Function(nameof(C_FindObjectsInit)))(ToULong(hSession), t, count);
            Free(t, count);
            return ToInt(rv);
        }

        public override int C_FindObjects(int hSession, int wanted, List<int> hObjects)
        {
            // The buffer holds at most wanted handles. wanted must not be negative, and 0 pins to
            // a null pointer.
            nuint[] found = new nuint[wanted];
            nuint count = 0, rv;
            fixed (nuint* p = found)
                rv = ((delegate* unmanaged<nuint, nuint*, nuint, nuint*, nuint>)Function(nameof(C_FindObjects)))(ToULong(hSession), p, ToULong(wanted), &count);
            // Only the count the module reports is read back, and the handles are appended to
            // hObjects, not put in its place.
            for (int i = 0; rv == 0 && i < (int)count; i++)
                hObjects.Add(ToInt(found[i]));
            return ToInt(rv);
        }

        public override int C_FindObjectsFinal(int hSession)
        {
            return Call(nameof(C_FindObjectsFinal), hSession);
        }

        public override int C_GetObjectSize(int hSession, int hObject, out int pSize)
        {
            nuint size = 0;
            nuint rv = ((delegate* unmanaged<nuint, nuint, nuint*, nuint>)Function(nameof(C_GetObjectSize)))(ToULong(hSession), ToULong(hObject), &size);
            pSize = ToInt(size);
            return ToInt(rv);
        }

        /// <summary>
        /// Asks the lengths, then the values, and stores each in its ObjectAttribute, narrowing CK_ULONG to Int32
        /// </summary>
        public override int C_GetAttributeValue(int hSession, int hObject, ICollection attrsColl)
        {
            var f = (delegate* unmanaged<nuint, nuint, CK_ATTRIBUTE*, nuint, nuint>)Function(nameof(C_GetAttributeValue));
            // Copies the collection into an array so that the two native calls and the write-back
            // use the same order. A null collection throws here.
            ObjectAttribute[] attrs = attrsColl.Cast<ObjectAttribute>().ToArray();
            nuint count = (nuint)attrs.Length;
            CK_ATTRIBUTE* t = (CK_ATTRIBUTE*)NativeMemory.AllocZeroed(count, (nuint)sizeof(CK_ATTRIBUTE));
            for (int i = 0; i < attrs.Length; i++)
                t[i].type = ToULong(attrs[i].AttributeType);
            // First call: every value pointer is null, so the module only fills in each valueLen.
            nuint rv = f(ToULong(hSession), ToULong(hObject), t, count);
            // Each value gets a buffer of the reported length; an attribute of length 0 still gets
            // an Alloc(0) block.
            for (int i = 0; rv == 0 && i < attrs.Length; i++)
                t[i].value = NativeMemory.Alloc(t[i].valueLen);
            if (rv == 0)
                rv = f(ToULong(hSession), ToULong(hObject), t, count);
            // An integer type whose length equals the native width is read as a CK_ULONG and
            // narrowed by ToInt, so an 8-byte value of 3 on a 64-bit process becomes Int32 3. Any
            // other length, for example 3 bytes, becomes a byte[] of that length.
            for (int i = 0; rv == 0 && i < attrs.Length; i++)
                attrs[i].AttributeValue = IsULong(attrs[i].AttributeType) && t[i].valueLen == (nuint)sizeof(nuint)
                    ? (object)ToInt(*(nuint*)t[i].value)
                    : new ReadOnlySpan<byte>(t[i].value, (int)t[i].valueLen).ToArray();
            // Frees every value buffer and the template; the entries that were never allocated are
            // null.
            Free(t, count);
            return ToInt(rv);
        }

        public override int C_SetAttributeValue(int hSession, int hObject, ICollection attrsColl)
        {
            nuint count;
            CK_ATTRIBUTE* t = Template(attrsColl, out count);
            nuint rv = ((delegate* unmanaged<nuint, nuint, CK_ATTRIBUTE*, nuint, nuint>)Function(nameof(C_SetAttributeValue)))(ToULong(hSession), ToULong(hObject), t, count);
            Free(t, count);
            return ToInt(rv);
        }
        #endregion

        #region Digesting, signing, verifying, encrypting and decrypting
        public override int C_DigestInit(int hSession, Mechanism mech)
        {
            CK_MECHANISM* m = Mech(mech);
            // C_DigestInit takes no key handle, so it does not go through Init.
            nuint rv = ((delegate* unmanaged<nuint, CK_MECHANISM*, nuint>)Function(nameof(C_DigestInit)))(ToULong(hSession), m);
            Free(m);
            return ToInt(rv);
        }

        public override int C_DigestUpdate(int hSession, IList<byte> part)
        {
            return Input(nameof(C_DigestUpdate), hSession, part);
        }

        public override int C_DigestFinal(int hSession, IList<byte> digest)
        {
            return Output(nameof(C_DigestFinal), hSession, digest);
        }

        public override int C_Digest(int hSession, IList<byte> data, IList<byte> digest)
        {
            return Output(nameof(C_Digest), hSession, data, digest);
        }

        public override int C_SignInit(int hSession, Mechanism mech, int hKey)
        {
            return Init(nameof(C_SignInit), hSession, mech, hKey);
        }

        public override int C_SignUpdate(int hSession, IList<byte> part)
        {
            return Input(nameof(C_SignUpdate), hSession, part);
        }

        public override int C_SignFinal(int hSession, IList<byte> signature)
        {
            return Output(nameof(C_SignFinal), hSession, signature);
        }

        public override int C_Sign(int hSession, IList<byte> data, IList<byte> signature)
        {
            return Output(nameof(C_Sign), hSession, data, signature);
        }

        public override int C_SignRecoverInit(int hSession, Mechanism mech, int hKey)
        {
            return Init(nameof(C_SignRecoverInit), hSession, mech, hKey);
        }

        public override int C_SignRecover(int hSession, IList<byte> data, IList<byte> signature)
        {
            return Output(nameof(C_SignRecover), hSession, data, signature);
        }

        public override int C_VerifyInit(int hSession, Mechanism mech, int hKey)
        {
            return Init(nameof(C_VerifyInit), hSession, mech, hKey);
        }

        public override int C_VerifyUpdate(int hSession, IList<byte> part)
        {
            return Input(nameof(C_VerifyUpdate), hSession, part);
        }

        public override int C_VerifyFinal(int hSession, IList<byte> signature)
        {
            // C_VerifyFinal only takes bytes in, so it uses Input; the result is the CK_RV alone.
            return Input(nameof(C_VerifyFinal), hSession, signature);
        }

        public override int C_Verify(int hSession, IList<byte> data, IList<byte> signature)
        {
            byte[] d = Bytes(data), s = Bytes(signature);
            // Both buffers are pinned together; a null list for either gives a null pointer with
            // length 0.
            fixed (byte* pd = d, ps = s)
                return ToInt(((delegate* unmanaged<nuint, byte*, nuint, byte*, nuint, nuint>)Function(nameof(C_Verify)))(ToULong(hSession), pd, Len(d), ps, Len(s)));
        }

        public override int C_VerifyRecoverInit(int hSession, Mechanism mech, int hKey)
        {
            return Init(nameof(C_VerifyRecoverInit), hSession, mech, hKey);
        }

        /// <summary>
        /// Recovers the data of signature into data, as far as data holds
        /// </summary>
        public override int C_VerifyRecover(int hSession, IList<byte> data, IList<byte> signature)
        {
            // The output buffer has the current size of data, so data must already hold as many
            // items as the recovered text may need.
            byte[] s = Bytes(signature), recovered = new byte[data.Count];
            nuint length = Len(recovered), rv;
            fixed (byte* ps = s, pr = recovered)
                rv = ((delegate* unmanaged<nuint, byte*, nuint, byte*, nuint*, nuint>)Function(nameof(C_VerifyRecover)))(ToULong(hSession), ps, Len(s), pr, &length);
            // Recovered bytes overwrite data by index instead of being appended. If data holds 128
            // items and the module reports 20, only data[0] to data[19] change.
            for (int i = 0; rv == 0 && i < (int)length; i++)
                data[i] = recovered[i];
            return ToInt(rv);
        }

        public override int C_EncryptInit(int hSession, Mechanism mech, int hKey)
        {
            return Init(nameof(C_EncryptInit), hSession, mech, hKey);
        }

        public override int C_EncryptUpdate(int hSession, IList<byte> part, IList<byte> encrypt)
        {
            return Output(nameof(C_EncryptUpdate), hSession, part, encrypt);
        }

        /// <summary>
        /// The parameter is named digest, but the bytes appended to it are the final output of
        /// C_EncryptFinal.
        /// </summary>
        public override int C_EncryptFinal(int hSession, IList<byte> digest)
        {
            return Output(nameof(C_EncryptFinal), hSession, digest);
        }

        public override int C_Encrypt(int hSession, IList<byte> data, IList<byte> encrypt)
        {
            return Output(nameof(C_Encrypt), hSession, data, encrypt);
        }

        public override int C_DigestEncryptUpdate(int hSession, IList<byte> part, IList<byte> encrypt)
        {
            return Output(nameof(C_DigestEncryptUpdate), hSession, part, encrypt);
        }

        public override int C_SignEncryptUpdate(int hSession, IList<byte> part, IList<byte> encrypt)
        {
            return Output(nameof(C_SignEncryptUpdate), hSession, part, encrypt);
        }

        public override int C_DecryptInit(int hSession, Mechanism mech, int hKey)
        {
            return Init(nameof(C_DecryptInit), hSession, mech, hKey);
        }

        public override int C_DecryptUpdate(int hSession, IList<byte> part, IList<byte> decrypt)
        {
            return Output(nameof(C_DecryptUpdate), hSession, part, decrypt);
        }

        public override int C_DecryptDigestUpdate(int hSession, IList<byte> part, IList<byte> decrypt)
        {
            return Output(nameof(C_DecryptDigestUpdate), hSession, part, decrypt);
        }

        public override int C_DecryptFinal(int hSession, IList<byte> digest)
        {
            return Output(nameof(C_DecryptFinal), hSession, digest);
        }

        public override int C_Decrypt(int hSession, IList<byte> data, IList<byte> decrypt)
        {
            return Output(nameof(C_Decrypt), hSession, data, decrypt);
        }

        public override int C_DecryptVerifyUpdate(int hSession, IList<byte> part, IList<byte> decrypt)
        {
            return Output(nameof(C_DecryptVerifyUpdate), hSession, part, decrypt);
        }
        #endregion

        #region Key management
        public override int C_WrapKey(int hSession, Mechanism mech, int hWrappingKey, int hKey, IList<byte> wrappedKey)
        {
            IntPtr f = Function(nameof(C_WrapKey));
            CK_MECHANISM* m = Mech(mech);
            // The mechanism copy is made once and serves both calls of Collect, so it is freed
            // only after Collect returns.
            int rv = Collect<byte>((p, n) => ((delegate* unmanaged<nuint, CK_MECHANISM*, nuint, nuint, byte*, nuint*, nuint>)f)(ToULong(hSession), m, ToULong(hWrappingKey), ToULong(hKey), p, n), wrappedKey.Add);
            Free(m);
            return rv;
        }

        public override int C_UnwrapKey(int hSession, Mechanism pMechanism, int hUnwrappingKey, IList<byte> pWrappedKey, ICollection attrsColl, out int hKey)
        {
            // The wrapped key is pinned just for the call, and the template and mechanism copies
            // are freed after it in reverse order of their creation.
            byte[] wrapped = Bytes(pWrappedKey);
            nuint count, handle = 0, rv;
            CK_MECHANISM* m = Mech(pMechanism);
            CK_ATTRIBUTE* t = Template(attrsColl, out count);
            fixed (byte* w = wrapped)
                rv = ((delegate* unmanaged<nuint, CK_MECHANISM*, nuint, byte*, nuint, CK_ATTRIBUTE*, nuint, nuint*, nuint>)Function(nameof(C_UnwrapKey)))(ToULong(hSession), m, ToULong(hUnwrappingKey), w, Len(wrapped), t, count, &handle);
            Free(t, count);
            Free(m);
            hKey = ToInt(handle);
            return ToInt(rv);
        }

        public override int C_DigestKey(int hSession, int hKey)
        {
            return ToInt(((delegate* unmanaged<nuint, nuint, nuint>)Function(nameof(C_DigestKey)))(ToULong(hSession), ToULong(hKey)));
        }

        public override int C_DeriveKey(int hSession, Mechanism pMechanism, int hBaseKey, ICollection pTemplate, out int phKey)
        {
            nuint count, handle = 0;
            CK_MECHANISM* m = Mech(pMechanism);
            CK_ATTRIBUTE* t = Template(pTemplate, out count);
            // The base key is passed as a CK_ULONG between the mechanism and the template of the
            // new key.
            nuint rv = ((delegate* unmanaged<nuint, CK_MECHANISM*, nuint, CK_ATTRIBUTE*, nuint, nuint*, nuint>)Function(nameof(C_DeriveKey)))(ToULong(hSession), m, ToULong(hBaseKey), t, count, &handle);
            Free(t, count);
            Free(m);
            phKey = ToInt(handle);
            return ToInt(rv);
        }

        public override int C_GenerateKey(int hSession, Mechanism pMechanism, ICollection pTemplate, out int phKey)
        {
            nuint count, handle = 0;
            CK_MECHANISM* m = Mech(pMechanism);
            CK_ATTRIBUTE* t = Template(pTemplate, out count);
            nuint rv = ((delegate* unmanaged<nuint, CK_MECHANISM*, CK_ATTRIBUTE*, nuint, nuint*, nuint>)Function(nameof(C_GenerateKey)))(ToULong(hSession), m, t, count, &handle);
            Free(t, count);
            Free(m);
            phKey = ToInt(handle);
            return ToInt(rv);
        }

        public override int C_GenerateKeyPair(int hSession, Mechanism pMechanism, ICollection pubKeyAttrsColl, ICollection priKeyAttrsColl, out int phPubKey, out int phPriKey)
        {
            nuint pubCount, priCount, pub = 0, pri = 0;
            CK_MECHANISM* m = Mech(pMechanism);
            // Each template is built with its own count; the public and private templates are
            // freed separately after the call.
            CK_ATTRIBUTE* tPub = Template(pubKeyAttrsColl, out pubCount), tPri = Template(priKeyAttrsColl, out priCount);
            nuint rv = ((delegate* unmanaged<nuint, CK_MECHANISM*, CK_ATTRIBUTE*, nuint, CK_ATTRIBUTE*, nuint, nuint*, nuint*, nuint>)Function(nameof(C_GenerateKeyPair)))(ToULong(hSession), m, tPub, pubCount, tPri, priCount, &pub, &pri);
            Free(tPub, pubCount);
            Free(tPri, priCount);
            Free(m);
            // Both handles are returned even when rv reports an error; each stays 0 unless the
            // module wrote it.
            phPubKey = ToInt(pub);
            phPriKey = ToInt(pri);
            return ToInt(rv);
        }
        #endregion

        #region Parallel functions, random numbers and operation state
        public override int C_CancelFunction(int hSession)
        {
            return Call(nameof(C_CancelFunction), hSession);
        }

        public override int C_GetFunctionStatus(int hSession)
        {
            return Call(nameof(C_GetFunctionStatus), hSession);
        }

        public override int C_GenerateRandom(int hSession, IList<byte> random, int len)
        {
            // Exactly len bytes are requested; a negative len throws here, before the module is
            // called.
            byte[] bytes = new byte[len];
            nuint rv;
            fixed (byte* p = bytes)
                rv = ((delegate* unmanaged<nuint, byte*, nuint, nuint>)Function(nameof(C_GenerateRandom)))(ToULong(hSession), p, ToULong(len));
            // The random bytes are appended to random only on success.
            for (int i = 0; rv == 0 && i < len; i++)
                random.Add(bytes[i]);
            return ToInt(rv);
        }

        public override int C_SeedRandom(int hSession, IList<byte> pSeed)
        {
            return Input(nameof(C_SeedRandom), hSession, pSeed);
        }

        public override int C_GetOperationState(int hSession, IList<byte> pOperationState)
        {
            // Uses Collect, so the module is first asked for the size of the saved state and then
            // for the state itself.
            return Output(nameof(C_GetOperationState), hSession, pOperationState);
        }

        public override int C_SetOperationState(int hSession, IList<byte> pOperationState, int hEncryptionKey, int hAuthenticationKey)
        {
            byte[] state = Bytes(pOperationState);
            // The two key handles are passed as CK_ULONG after the state bytes and their length.
            fixed (byte* p = state)
                return ToInt(((delegate* unmanaged<nuint, byte*, nuint, nuint, nuint, nuint>)Function(nameof(C_SetOperationState)))(ToULong(hSession), p, Len(state), ToULong(hEncryptionKey), ToULong(hAuthenticationKey)));
        }
        #endregion
    }
}
