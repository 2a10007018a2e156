/*
 * Wraps the ActiveSync remote API in rapi.dll so a desktop program can reach a connected Windows
 * CE device. It connects and disconnects, reads the device's or the local OS version, finds the
 * local rapi.dll and app manager, and reads device registry value names. Rapi keeps one static
 * flag, _isInit, which Init sets from CeRapiInit and DisconnectSync clears. GetOSInfo's device
 * path and the registry key methods call Init(false) before device calls, so the connection is
 * made on first use. IsConnected and Disconnect run that work on a background thread with a
 * two-second limit. RRegistry exposes fixed root keys, and RRegistryKey opens subkeys and lists
 * value names lazily through CeRegEnumValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace System.Rapi
{
    public static class Rapi
    {
        private const short FILE_ATTRIBUTE_NORMAL = 0x80;
        private const short FILE_ATTRIBUTE_DIRECTORY = 0x10;
        private const short FILE_ATTRIBUTE_TEMPORARY = 0x100;
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const short CREATE_NEW = 1;
        private const short CREATE_ALWAYS = 2;
        private const short OPEN_EXISTING = 3;

        // Platform ids of the OS version structure; SystemVersion.Is16Bit relies on this order.
        internal const uint VER_PLATFORM_WIN32s = 0;
        internal const uint VER_PLATFORM_WIN32_WINDOWS = 1;
        internal const uint VER_PLATFORM_WIN32_NT = 2;
        internal const uint VER_PLATFORM_WIN32_CE = 3;

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        private static extern int CeCopyFile(
                string lpFromPathName,
                string lpToPathName,
                bool bFailIfExists);

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        static extern int CeFindFirstFile(string lpFileName,
            ref CE_FIND_DATA lpFindFileData);
        
        /// <summary>
        /// CeRapiGetError reports failures of the RAPI layer itself, while CeGetLastError returns
        /// the device's last error code; GetOSInfo uses the former.
        /// </summary>
        [DllImport("rapi.dll")]
        static extern int CeGetLastError();
        
        [DllImport("rapi.dll")]
        static extern int CeRapiGetError();

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        static extern int CeReadFile(int hFile,
            byte[] lpBuffer,
            int nNumberOfbytesToRead,
            out int lpNumberOfbytesRead,
            int lpOverlapped);

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        static extern int CeWriteFile(
            int hFile,
            byte[] lpBuffer,
            int nNumberOfBytesToWrite,
            out int nNumberOfBytesWritten,
            int lpOverlapped);

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        static extern int CeCreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        static extern int CeCreateDirectory(
            string lpPathName, SECURITY_ATTRIBUTES sa);

        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        static extern int CeRemoveDirectory(string lpPathName);
        
        /// <summary>
        /// CeGetVersionEx and GetVersionEx take the same CEOSVERSIONINFO layout, so GetOSInfo can
        /// fill one struct from either the device or the local machine.
        /// </summary>
        [DllImport("rapi.dll")]
        static extern bool CeGetVersionEx([In, Out] ref CEOSVERSIONINFO ceosver);
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode)]
        static extern bool GetVersionEx([In, Out] ref CEOSVERSIONINFO ceosver);

        [DllImport("rapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int CeGetSystemInfo([Out] out SYSTEM_INFO pSI);

        [DllImport("rapi.dll")]
        private static extern int CeRapiInit();

        [DllImport("rapi.dll")]
        private static extern int CeRapiUninit();

        #region ErrorMessages
        [DllImport("kernel32.dll", PreserveSig = true)]
        private static extern uint FormatMessage(uint dwFlags,
            IntPtr lpSource,
            uint dwMessageId,
            uint dwLanguageId,
            [Out] StringBuilder lpBuffer,
            uint nSize,
            IntPtr Arguments);

        /// <summary>
        /// This overload receives a pointer to a buffer that the call allocates, which is the form
        /// GetErrorMessage uses; the other overload writes into a caller-sized StringBuilder.
        /// </summary>
        [DllImport("Kernel32.dll", SetLastError = true, PreserveSig = true)]
        private static extern uint FormatMessage(uint dwFlags,
            IntPtr lpSource,
            uint dwMessageId,
            uint dwLanguageId,
            ref IntPtr lpBuffer,
            uint nSize,
            IntPtr pArguments);

        [DllImport("kernel32.dll", PreserveSig = true, SetLastError = true)]
        private static extern IntPtr LocalFree(IntPtr hMem);

        /// <summary>
        /// Reads the error recorded by the last P/Invoke declared with SetLastError and turns it
        /// into text; only such imports leave a value for Marshal.GetLastWin32Error to return.
        /// </summary>
        private static string GetLastErrorMessage()
        {
            int lastError = Marshal.GetLastWin32Error();
            return GetErrorMessage(lastError);
        }

        /// <summary>
        /// Returns the system message text for an error code, or null when FormatMessage returns 0
        /// characters. The text is copied into a managed string before LocalFree, since the pointer
        /// is no longer valid once the buffer is released.
        /// </summary>
        internal static string GetErrorMessage(int nLastError)
        {
            IntPtr msgBuffer = IntPtr.Zero;
            // The buffer pointer is passed by ref with nSize 0, so the text comes back in memory
            // allocated by the call rather than in a caller buffer.
            uint ret = FormatMessage(4864, IntPtr.Zero, (uint)nLastError, 0, ref msgBuffer, 0, IntPtr.Zero);
            if (ret == 0)
            {
               Marshal.GetLastWin32Error();
               return null;
            }
            string str = Marshal.PtrToStringAnsi(msgBuffer);
            msgBuffer = LocalFree(msgBuffer);
            return str;
        }
        #endregion

        /// <summary>
        /// True from the time CeRapiInit last returned 0 until DisconnectSync; shared by every
        /// caller in the process and read and written without locking.
        /// </summary>
        private static bool _isInit;

        internal static bool IsInit
        {
            get
            {
                return _isInit;
            }
        }

        /// <summary>
        /// The result is cached. CeRapiInit is called again only while no success has been recorded
        /// since the last disconnect, or when force is true. A return of 0 counts as success.
        /// </summary>
        internal static bool Init(bool force) {
            if (!_isInit || force)
            {
                int iInit = CeRapiInit();
                // For example, if CeRapiInit returns a nonzero code, _isInit stays false and the
                // next Init(false) calls CeRapiInit again.
                _isInit = (iInit == 0);
            }
            return _isInit;
        }

        /// <summary>
        /// Each read builds a new CheckConnect, so a fresh check always starts; any exception
        /// thrown on the calling thread while starting or waiting for it is reported as not
        /// connected.
        /// </summary>
        public static bool IsConnected
        {
            get
            {
                try
                {
                    CheckConnect c = new CheckConnect();
                    return c.IsConnected;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Runs DisconnectSync on a worker thread under the same two-second limit; whether it
        /// finished in time is not reported to the caller.
        /// </summary>
        public static void Disconnect()
        {
            CheckConnect c = new CheckConnect();
            c.Disconnect();
        }

        /// <summary>
        /// Clearing _isInit after CeRapiUninit makes the next Init(false) call CeRapiInit again
        /// instead of returning the cached true.
        /// </summary>
        internal static void DisconnectSync()
        {
            CeRapiUninit();
            _isInit = false;
        }

        /// <summary>
        /// Runs one Init or DisconnectSync call on a background thread and waits at most MaxTime
        /// milliseconds for it, so a blocking device call cannot hold up the caller indefinitely.
        /// _Connect chooses which call is made, and _inCheck stops a second check from starting on
        /// the same instance.
        /// </summary>
        private class CheckConnect
        {
            private System.Threading.ManualResetEvent _waiter = null;
            private bool _inCheck = false;
            private bool _result;
            private System.Threading.Thread _thread;
            private int MaxTime = 2000;
            private bool _Connect = true;

            public CheckConnect()
            {
            }

            /// <summary>
            /// Worker body. _result is cleared first, so a caller that reads it after an abort sees
            /// false. Set releases the waiting caller once the call returns.
            /// </summary>
            private void CheckNow()
            {
                _result = false;
                if (_Connect)
                    _result = Rapi.Init(false);
                else
                    Rapi.DisconnectSync();
                _waiter.Set();
            }

            /// <summary>
            /// Starts the worker and blocks for up to 2000 ms. On timeout the thread is aborted and
            /// the event is left open; on success the event is closed and the worker's result is
            /// returned. A later call on the same instance returns the cached IsInit instead of
            /// starting another thread.
            /// </summary>
            private bool CheckConnected()
            {
                if (_inCheck)
                    return Rapi.IsInit;
                _inCheck = true;
                _waiter = new System.Threading.ManualResetEvent(false);
                _thread = new System.Threading.Thread(CheckNow);
                _thread.IsBackground = true;
                _thread.Start();
                bool result = _waiter.WaitOne(MaxTime, true);
                if (!result)
                    _thread.Abort();
                else
                    _waiter.Close();
                return _result;
            }

            public bool IsConnected
            {
                get
                {
                    // Once a check has begun on this instance, further reads return false without
                    // waiting.
                    if (_inCheck)
                        return false;
                    _Connect = true;
                    return CheckConnected();
                }
            }

            internal void Disconnect()
            {
                if (_inCheck)
                    return;
                _Connect = false;
                CheckConnected();
            }
        }

        /// <summary>
        /// Calls Init only to see whether rapi.dll can be loaded and called. Its result is ignored,
        /// so true means the call did not throw, not that a device is connected. A missing DLL
        /// raises DllNotFoundException, which lands in the catch.
        /// </summary>
        public static bool IsActiveSyncInstalled()
        {
            try
            {
                Rapi.Init(false);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Five 32-bit fields followed by a 128-character inline Unicode string give 20 + 256 = 276
        /// bytes, the size GetOSInfo writes into dwOSVersionInfoSize.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CEOSVERSIONINFO
        {
            public uint dwOSVersionInfoSize;
            public uint dwMajorVersion;
            public uint dwMinorVersion;
            public uint dwBuildNumber;
            public uint dwPlatformId;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
        }
        /// <summary>
        /// Fills one version struct from the local machine when local is true and from the device
        /// otherwise. The local path returns null on failure. The device path throws if Init fails,
        /// or if CeGetVersionEx fails, building the message from CeRapiGetError's code.
        /// </summary>
        public static SystemVersion GetOSInfo(bool local)
        {
            CEOSVERSIONINFO osver = new CEOSVERSIONINFO();
            // The size field must be set before either call, because the API reads it to learn
            // which structure it was given.
            osver.dwOSVersionInfoSize = (uint)Marshal.SizeOf(osver);
            if (local)
            {
                if (!GetVersionEx(ref osver)) return null;

            }
            else
            {
                if (!Rapi.Init(false))
                    throw new Exception("ActiveSync initialization");
                if (!CeGetVersionEx(ref osver))
                {
                    int lastError = CeRapiGetError();
                    string strLastError = Rapi.GetErrorMessage(lastError);
                    throw new Exception(strLastError);
                }
            }
            return new SystemVersion(osver.dwPlatformId, osver.dwMajorVersion, osver.dwMinorVersion, osver.dwBuildNumber, osver.szCSDVersion);
        }

        public static SystemVersion GetOSInfo()
        {
            return Rapi.GetOSInfo(false);
        }

        public static SystemVersion GetLocalOSInfo()
        {
            return Rapi.GetOSInfo(true);
        }
        internal static void ThrowLastException()
        {
            throw new Exception(GetLastErrorMessage());
        }

        /// <summary>
        /// Finds rapi.dll in the local system folder and returns its file version, or null if the
        /// file is absent. Is16Bit selects %windir%\System, and other platforms use
        /// %SystemRoot%\System32. The environment is read through a new ProcessStartInfo's
        /// EnvironmentVariables.
        /// </summary>
        public static Version ActiveSyncVersion()
        {
            ProcessStartInfo pis = new ProcessStartInfo();
            SystemVersion v = GetLocalOSInfo();
            string p = null;
            if (v.Is16Bit)
            {
                p = pis.EnvironmentVariables["windir"];
                p = Path.Combine(p, "System");
            }
            else
            {
                p = pis.EnvironmentVariables["SystemRoot"];
                p = Path.Combine(p, "System32");
            }
            p = Path.Combine(p, "rapi.dll");
            if (!File.Exists(p))
                return null;
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(p);
            if (fileVersionInfo == null)
                return null;
            // Version's string constructor throws unless FileVersion is in
            // major.minor[.build[.revision]] form.
            return new Version(fileVersionInfo.FileVersion);
        }

        /// <summary>
        /// Reads the default value of the CEAppMgr.exe App Paths key, which holds the program's
        /// path. If the key is missing, OpenSubKey returns null and GetValue throws, so the catch
        /// returns null.
        /// </summary>
        private static string AppManagerPath()
        {
            try
            {
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\CEAppMgr.exe"))
                    return k.GetValue("") as string;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Starts the app manager with arg as its command line and returns true once Process.Start
        /// has been called. A missing or empty path, or any exception, gives false.
        /// </summary>
        public static bool RunActiveSync(string arg)
        {
            try
            {
                // The key is opened and closed here only as a test; AppManagerPath opens it again
                // to read the value.
                RegistryKey k = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\CEAppMgr.exe");
                if (k != null)
                    k.Close();
                string p = AppManagerPath();
                if (!string.IsNullOrEmpty(p))
                {
                    // The argument is wrapped in quotes so that spaces are kept; the path is the
                    // file name itself and needs none. A null argument passes an empty command line.
                    Process.Start(p, arg == null ? "" : string.Format(@"""{0}""", arg));
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        private struct SECURITY_ATTRIBUTES
        {
            public long nLength;
            public long lpSecurityDescriptor;
            public long bInheritHandle;
        }

        /// <summary>
        /// Processor architecture codes stored as 16-bit values, so the enum fills the two bytes of
        /// the native field; Unknown is -1.
        /// </summary>
        public enum ProcessorArchitecture : short
        {
            Intel = 0,
            MIPS = 1,
            Alpha = 2,
            PPC = 3,
            SHX = 4,
            ARM = 5,
            IA64 = 6,
            Alpha64 = 7,
            Unknown = -1
        }

        /// <summary>
        /// Processor type codes as returned in dwProcessorType; each member's number is the code
        /// itself.
        /// </summary>
        public enum ProcessorType : int
        {
            PROCESSOR_INTEL_386 = 386,
            PROCESSOR_INTEL_486 = 486,
            PROCESSOR_INTEL_PENTIUM = 586,
            PROCESSOR_INTEL_PENTIUMII = 686,
            PROCESSOR_INTEL_IA64 = 2200,
            PROCESSOR_MIPS_R4000 = 4000,
            PROCESSOR_ALPHA_21064 = 21064,
            PROCESSOR_PPC_403 = 403,
            PROCESSOR_PPC_601 = 601,
            PROCESSOR_PPC_603 = 603,
            PROCESSOR_PPC_604 = 604,
            PROCESSOR_PPC_620 = 620,
            PROCESSOR_HITACHI_SH3 = 10003,
            PROCESSOR_HITACHI_SH3E = 10004,
            PROCESSOR_HITACHI_SH4 = 10005,
            PROCESSOR_MOTOROLA_821 = 821,
            PROCESSOR_SHx_SH3 = 103,
            PROCESSOR_SHx_SH4 = 104,
            PROCESSOR_STRONGARM = 2577,
            PROCESSOR_ARM720 = 1824,
            PROCESSOR_ARM820 = 2080,
            PROCESSOR_ARM920 = 2336,
            PROCESSOR_ARM_7TDMI = 70001
        }

        /// <summary>
        /// Sequential layout of the structure CeGetSystemInfo fills. Pointer and mask fields are
        /// declared as int, so each takes four bytes.
        /// </summary>
        public struct SYSTEM_INFO
        {
            public ProcessorArchitecture wProcessorArchitecture;
            public ushort wReserved;
            public int dwPageSize;
            public int lpMinimumApplicationAddress;
            public int lpMaximumApplicationAddress;
            public int dwActiveProcessorMask;
            public int dwNumberOfProcessors;
            public ProcessorType dwProcessorType;
            public int dwAllocationGranularity;
            public short wProcessorLevel;
            public short wProcessorRevision;
        }

        /// <summary>
        /// Each FILETIME takes 8 bytes, so the three times sit at offsets 4, 12 and 20, the two
        /// size halves at 28 and 32, and the object id at 36. The 260-character name starts at 40.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
        struct CE_FIND_DATA
        {
            [FieldOffset(0)]
            public uint dwFileAttributes;
            [FieldOffset(4)]
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            [FieldOffset(12)]
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            [FieldOffset(20)]
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            [FieldOffset(28)]
            public uint nFileSizeHigh;
            
            /// <summary>
            /// The full file size is nFileSizeHigh * 2^32 + nFileSizeLow.
            /// </summary>
            [FieldOffset(32)]
            public uint nFileSizeLow;

            [FieldOffset(36)]
            public uint dwOID;
            [FieldOffset(40),
                MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string Name;
        }


        /// <summary>
        /// Lists the versions named by the values of the device key. The sequence is lazy, so the
        /// device is reached only when it is enumerated, and a missing key yields an empty
        /// sequence. Each value name is parsed as a Version, so a name that is not a version string
        /// throws during enumeration.
        /// </summary>
        public static IEnumerable<Version> InstalledRuntimeVersions
        {
            get
            {
                RRegistryKey key = RRegistry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETCompactFramework");
                if (key == null)
                    yield break;
                
                foreach (string name in key.ValueNames)
                {
                    yield return new Version(name);
                }
                yield break;
            }
        }
    }

    /// <summary>
    /// Holds the four predefined device root keys as RRegistryKey objects created once in the
    /// static constructor. They are built with isOpen false, so Close and the finalizer never send
    /// CeRegCloseKey for a root.
    /// </summary>
    public class RRegistry
    {
        /// <summary>
        /// Fixed handle values of the predefined roots, passed directly to CeRegOpenKeyEx as parent
        /// handles.
        /// </summary>
        private const uint HKEY_CLASSES_ROOT = 2147483648u;
        private const uint HKEY_CURRENT_USER = 2147483649u;
        private const uint HKEY_LOCAL_MACHINE = 2147483650u;
        private const uint HKEY_USERS = 2147483651u;

        public readonly static RRegistryKey ClassesRoot;
        public readonly static RRegistryKey CurrentUser;
        public readonly static RRegistryKey LocalMachine;
        public readonly static RRegistryKey Users;

        static RRegistry()
        {
            RRegistry.ClassesRoot = new RRegistryKey(HKEY_CLASSES_ROOT);
            RRegistry.CurrentUser = new RRegistryKey(HKEY_CURRENT_USER);
            RRegistry.LocalMachine = new RRegistryKey(HKEY_LOCAL_MACHINE);
            RRegistry.Users = new RRegistryKey(HKEY_USERS);
        }
    }

    /// <summary>
    /// Wraps one device registry handle. Keys returned by OpenSubKey own their handle and close it
    /// on Close or finalization; root keys do not.
    /// </summary>
    public class RRegistryKey
    {
        [DllImport("rapi.dll", CharSet = CharSet.Unicode)]
        static extern int CeRegOpenKeyEx(
          uint HKEY,                  // Handle of an open key
          string lpSubKey,              // Address of subkey name
          int ulOptions,                // Reserved; must be zero.
          uint samDesired,    // Security access mask
          out uint phkResult        // Address of handle of open key
        );

        [DllImport("rapi.dll")]
        static extern int CeRegCloseKey(uint hkey);

        [DllImport("rapi.dll")]
        public static extern int CeRegEnumValue(
          uint hKey, int iIndex,
          [MarshalAs(UnmanagedType.LPWStr)]
          StringBuilder sValueName,
          ref int iValueNameLen,
          int iReservedZero,
          ref int iType,
          byte[] byData,
          ref int iDataLen);


        private const uint HKEY_CLASSES_ROOT = 2147483648u;
        private const uint HKEY_CURRENT_USER = 2147483649u;
        private const uint HKEY_LOCAL_MACHINE = 2147483650u;
        private const uint HKEY_USERS = 2147483651u;

        private const int ERROR_SUCCESS = 0;
        private const int ERROR_NO_MORE_ITEMS = 259;

        private uint _hkey;
        /// <summary>
        /// True only for handles this object must close itself.
        /// </summary>
        private bool _isOpen;

        internal RRegistryKey(uint hkey) : this(hkey, false)
        {}

        internal RRegistryKey(uint hkey, bool isOpen)
        {
            _hkey = hkey;
            _isOpen = isOpen;
        }

        /// <summary>
        /// Releases the device handle of a key returned by OpenSubKey. Root keys, and keys already
        /// closed, are skipped because their _isOpen is false.
        /// </summary>
        ~RRegistryKey()
        {
            this.Close();
        }

        /// <summary>
        /// Opens name under this key with options and access mask 0 and returns a new key that owns
        /// the handle. Any nonzero result, such as a missing key, gives null. Init(false) connects
        /// first if needed.
        /// </summary>
        public RRegistryKey OpenSubKey(string name)
        {
            uint hkResult = 0u;
            Rapi.Init(false);
            int result = CeRegOpenKeyEx(_hkey, name, 0, 0u, out hkResult);
            if (result == ERROR_SUCCESS)
            {
                return new RRegistryKey(hkResult, true);
            }
            return null;
        }

        public void Open()
        {
            // Only makes sure RAPI is initialized; the handle itself is not reopened.
            Rapi.Init(false);
        }

        public void Close()
        {
            // Because _isOpen is cleared after closing, a second Close, or the finalizer after
            // Close, does nothing.
            if (_isOpen)
            {
                CeRegCloseKey(_hkey);
                _isOpen = false;
            }
        }

        /// <summary>
        /// A handle at or above the lowest root value counts as a predefined root; for example,
        /// 2147483650u (local machine) gives true.
        /// </summary>
        private bool IsDefault
        {
            get
            {
                if (_hkey < HKEY_CLASSES_ROOT)
                    return false;
                return true;
            }
        }


        /// <summary>
        /// Counts by enumerating every value name, so it costs one device call per value plus one
        /// more, and it throws on the same errors as ValueNames.
        /// </summary>
        public int ValueCount
        {
            get
            {
                this.Open();
                int count = 0;
                foreach (string s in this.ValueNames)
                {
                    count++;
                }
                return count;
            }
        }

        public IEnumerable<string> ValueNames
        {
            get
            {
                // Names are yielded lazily, with one device call per MoveNext. No data buffer is
                // passed (data null, length 0), so only names are fetched, and type is ignored.
                this.Open();
                int index = 0, result = 0, type = 0;
                byte[] data = null;
                int dataLength = 0;
                StringBuilder name;

                // Values are fetched one index at a time until the device reports
                // ERROR_NO_MORE_ITEMS (259). Any other error code throws with that code's message.
                while (true)
                {
                    // A new buffer is created and nameLength is reset to 256 on every pass, because
                    // the call overwrites nameLength with the length of the returned name.
                    name = new StringBuilder(256);
                    int nameLength = 256;
                    result = CeRegEnumValue(
                        _hkey,
                        index,
                        name,
                        ref nameLength, 0, ref type, data, ref dataLength);
                    if (result == ERROR_NO_MORE_ITEMS)
                    {
                        break;
                    }
                    else if (result != ERROR_SUCCESS)
                    {
                        throw new Exception(Rapi.GetErrorMessage(result));
                    }
                    yield return name.ToString();

                    // index advances only after a successful call; for a key with three values the
                    // calls use indexes 0, 1 and 2, and index 3 returns 259 and ends the loop.
                    index++;
                }
                yield break;
            }
        }
    }
}
