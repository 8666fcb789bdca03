/*
 * Loads an MSSCCI source-control provider library at run time and calls its exported Scc functions
 * through delegates resolved by name. Initialize must run first: it clears any earlier state,
 * loads the library and stores the provider context that every later call passes back. GetProjPath
 * has the provider fill the shared buffers lpUser, lpProjName, lpLocalPath and lpAuxProjPath, and
 * OpenProject hands those same buffers back to open the project that the per-file methods then
 * work on. Every call except GetVersion goes through SccCall, which resolves the export, turns the
 * return code into a bool and logs codes other than SCC_OK. The provider reports back through two
 * delegates that live as long as the wrapper: TextOut forwards messages to eLogEvent, and PopList
 * fills nFileList with fileStatus records during PopulateList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace SCCSourceControl
{
    /// <summary>
    /// One entry of the provider's status list: a file's full local path and its SCC_STATUS bits.
    /// </summary>
    public class fileStatus
    {
        /// <summary>
        /// Kept as the provider passed it; nFileList keys its entries by the lower-cased form of
        /// this path, so the original case survives only here.
        /// </summary>
        public string lpFileName;
        public int nStatus;

        public fileStatus(string lpFileName, int nStatus)
        {
            this.lpFileName = lpFileName;
            this.nStatus = nStatus;
        }
    }

    /// <summary>
    /// MSSCCI client. Initialize loads a provider DLL by path and every other method calls one of
    /// its Scc functions (cdecl, ANSI strings) on the project that GetProjPath and OpenProject set.
    /// Provider messages and failing return codes go to eLogEvent, state changes to eSCCstatus.
    /// </summary>
    public class msscciWrapper
    {
        public delegate void aEventHandler(string stext);
        public delegate void bEventHandler(string status, string path);
        /// <summary>
        /// Receives provider messages from TextOut, the SCCRTN name of any non-OK return code, and
        /// exception messages.
        /// </summary>
        public event aEventHandler eLogEvent;
        /// <summary>
        /// Receives one of the words LOADPASS, LOADFAIL, INITPASS, INITFAIL, OPENPASS, OPENFAIL or
        /// CLOSEPROJ, with the library path or the local project path that it concerns.
        /// </summary>
        public event bEventHandler eSCCstatus;

        /// <summary>
        /// The values count up from 0 in declared order (GET is 0, OPTIONS is 10) and reach the
        /// provider as those numbers, so entries must not be reordered or inserted.
        /// </summary>
        public enum SCCCOMMAND
        {
            SCC_COMMAND_GET,
            SCC_COMMAND_CHECKOUT,
            SCC_COMMAND_CHECKIN,
            SCC_COMMAND_UNCHECKOUT,
            SCC_COMMAND_ADD,
            SCC_COMMAND_REMOVE,
            SCC_COMMAND_DIFF,
            SCC_COMMAND_HISTORY,
            SCC_COMMAND_RENAME,
            SCC_COMMAND_PROPERTIES,
            SCC_COMMAND_OPTIONS
        }

        /// <summary>
        /// SccCall casts the raw return value to this enum only to log its name, so a code not
        /// listed here is logged as its bare number. Negative values are errors; SccCall treats
        /// every value of 0 or more as success except 2.
        /// </summary>
        private enum SCCRTN
        {
            SCC_OK = 0,
            SCC_I_ADV_SUPPORT = 1,
            SCC_I_OPERATIONCANCELED = 2,
            SCC_I_PROJECTCREATED = 3,
            SCC_E_INITIALIZEFAILED = -1,
            SCC_E_UNKNOWNPROJECT = -2,
            SCC_E_COULDNOTCREATEPROJECT = -3,
            SCC_E_NOTCHECKEDOUT = -4,
            SCC_E_ALREADYCHECKEDOUT = -5,
            SCC_E_FILEISLOCKED = -6,
            SCC_E_FILEOUTEXCLUSIVE = -7,
            SCC_E_ACCESSFAILURE = -8,
            SCC_E_CHECKINCONFLICT = -9,
            SCC_E_FILEALREADYEXISTS = -10,
            SCC_E_FILENOTCONTROLLED = -11,
            SCC_E_FILEISCHECKEDOUT = -12,
            SCC_E_NOSPECIFIEDVERSION = -13,
            SCC_E_OPNOTSUPPORTED = -14,
            SCC_E_NONSPECIFICERROR = -15,
            SCC_E_OPNOTPERFORMED = -16,
            SCC_E_INVALIDFILEPATH = -24,
            SCC_E_PROJNOTOPEN = -25,
            SCC_E_FILENOTEXIST = -28
        }

        /// <summary>
        /// Name, label and user buffers get one extra byte for the terminating NUL, so lpUser and
        /// lpSccName are 32 bytes and lpProjName is 301.
        /// </summary>
        private const int SCC_NAME_LEN = 31;
        private const int SCC_AUXLABEL_LEN = 31;
        private const int SCC_USER_LEN = 31;
        private const int SCC_PRJPATH_LEN = 300;
        private const int SCC_AUXPATH_LEN = 300;
        private const int _MAX_PATH = 260;
        /// <summary>
        /// Passed to SccOpenProject only when the last GetProjPath reported a new project.
        /// </summary>
        private const int SCC_OP_CREATEIFNEW = 0x1;
        /// <summary>
        /// GetALL passes both flags together, 0x1 | 0x2 = 0x3.
        /// </summary>
        private const int SCC_GET_ALL = 0x1;
        private const int SCC_GET_RECURSIVE = 0x2;

        /// <summary>
        /// The provider writes into these buffers in place during GetProjPath, and OpenProject
        /// sends them back, so their contents link the two calls. They hold NUL-terminated ANSI
        /// text, read through ConvertByteArrayToString.
        /// </summary>
        public byte[] lpUser = new byte[SCC_USER_LEN + 1];
        public byte[] lpProjName = new byte[SCC_PRJPATH_LEN + 1];
        public byte[] lpLocalPath = new byte[_MAX_PATH];
        public byte[] lpAuxProjPath = new byte[SCC_AUXPATH_LEN + 1];
        /// <summary>
        /// Set by the result of OpenProject and cleared by CloseProject; Uninitialize reads it to
        /// decide whether a project must be closed first.
        /// </summary>
        public bool openpass;
        public List<string> nDirList = new List<string>();
        /// <summary>
        /// Maps a lower-cased path to its fileStatus. Each PopulateList clears it and PopList
        /// refills it, so when a path is reported twice in any case the later entry wins.
        /// </summary>
        public Hashtable nFileList = new Hashtable();

        /// <summary>
        /// Proc resolves exports from this handle, so no Scc call can succeed while it is zero.
        /// </summary>
        private IntPtr hModule = IntPtr.Zero;
        /// <summary>
        /// SccInitialize writes the provider's context here through a ref argument, and every later
        /// Scc call takes it as its first argument.
        /// </summary>
        private IntPtr pContext = IntPtr.Zero;
        /// <summary>
        /// The pbNew answer of the last GetProjPath. OpenProject turns it into SCC_OP_CREATEIFNEW.
        /// </summary>
        private bool bNewProject;
        // The provider keeps these callbacks, so they stay referenced as long as the wrapper.
        private readonly TextOutProc lpTextOutProc;
        private readonly PopListFunc pfnPopulate;

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

        [DllImport("kernel32")]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Marshalled to the provider as a cdecl function pointer that takes an ANSI string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int TextOutProc(string lpMessage, int dwMessageType);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate bool PopListFunc(IntPtr pvCallerData, bool bAddKeep, int nStatus, string lpFileName);

        /// <summary>
        /// lpSccName and lpAuxPathLabel are [Out] buffers that the provider writes into. The ref
        /// ints receive its capability bits and its comment lengths.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccInitializeProc(ref IntPtr ppContext, IntPtr hWnd, string lpCallerName, [Out] byte[] lpSccName, ref int lpSccCaps, [Out] byte[] lpAuxPathLabel, ref int pnCheckoutCommentLen, ref int pnCommentLen);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccContextProc(IntPtr pContext);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccGetVersionProc();

        /// <summary>
        /// All four buffers are [In, Out]: what they already hold goes to the provider, and its
        /// edits come back. pbNew is passed in and read back as well.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccGetProjPathProc(IntPtr pContext, IntPtr hWnd, [In, Out] byte[] lpUser, [In, Out] byte[] lpProjName, [In, Out] byte[] lpLocalPath, [In, Out] byte[] lpAuxProjPath, bool bAllowChangePath, ref bool pbNew);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccOpenProjectProc(IntPtr pContext, IntPtr hWnd, byte[] lpUser, byte[] lpProjName, byte[] lpLocalProjPath, [In, Out] byte[] lpAuxProjPath, string lpComment, TextOutProc lpTextOutProc, int dwFlags);

        /// <summary>
        /// lpStatus receives one status word for each name in lpFileNames.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccQueryInfoProc(IntPtr pContext, int nFiles, string[] lpFileNames, [Out] int[] lpStatus);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccPopulateListProc(IntPtr pContext, SCCCOMMAND nCommand, int nFiles, string[] lpFileNames, PopListFunc pfnPopulate, IntPtr pvCallerData, [In, Out] int[] lpStatus, int fOptions);

        // SccGet, SccUncheckout and SccHistory
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccFilesProc(IntPtr pContext, IntPtr hWnd, int nFiles, string[] lpFileNames, int fOptions, IntPtr pvOptions);

        // SccCheckout and SccCheckin
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccCommentProc(IntPtr pContext, IntPtr hWnd, int nFiles, string[] lpFileNames, string lpComment, int fOptions, IntPtr pvOptions);

        /// <summary>
        /// pfOptions holds one option word per file name, unlike the single fOptions of
        /// SccFilesProc.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccAddProc(IntPtr pContext, IntPtr hWnd, int nFiles, string[] lpFileNames, string lpComment, int[] pfOptions, IntPtr pvOptions);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccPropertiesProc(IntPtr pContext, IntPtr hWnd, string lpFileName);

        /// <summary>
        /// nFiles may be 0 with an empty name array; RunScc uses this when it gets an empty name.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccRunSccProc(IntPtr pContext, IntPtr hWnd, int nFiles, string[] lpFileNames);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccGetCommandOptionsProc(IntPtr pContext, IntPtr hWnd, SCCCOMMAND iCommand, ref IntPtr ppvOptions);

        /// <summary>
        /// Both delegates are bound to this instance, so the provider's callbacks reach this
        /// object's eLogEvent and nFileList.
        /// </summary>
        public msscciWrapper()
        {
            lpTextOutProc = new TextOutProc(TextOut);
            pfnPopulate = new PopListFunc(PopList);
        }

        /// <summary>
        /// Loads the provider DLL at lpDllPath and initialises it, raising LOADPASS or LOADFAIL, then
        /// INITPASS or INITFAIL, with the path.
        /// </summary>
        public bool Initialize(string lpDllPath)
        {
            try
            {
                // Starting with Uninitialize means a second Initialize closes any open project and
                // unloads the previous library before loading the new one; on a fresh wrapper it
                // does nothing.
                Uninitialize();
                hModule = LoadLibrary(lpDllPath);
                // A zero handle raises LOADFAIL here and then INITFAIL below, in that order, and
                // returns false.
                if (hModule == IntPtr.Zero)
                {
                    eLogEvent?.Invoke("LoadLibrary failed : " + lpDllPath);
                    eSCCstatus?.Invoke("LOADFAIL", lpDllPath);
                }
                else
                {
                    eSCCstatus?.Invoke("LOADPASS", lpDllPath);
                    // The provider writes its name and its auxiliary path label into these
                    // buffers; their sizes include the NUL.
                    byte[] lpSccName = new byte[SCC_NAME_LEN + 1];
                    byte[] lpAuxPathLabel = new byte[SCC_AUXLABEL_LEN + 1];
                    int nSccCaps = 0, nCheckoutCommentLen = 0, nCommentLen = 0;
                    // pContext goes by ref, so the provider's context lands in the field that all
                    // later calls use. A failing or cancelled SccInitialize falls through to
                    // INITFAIL while the library stays loaded until the next Uninitialize.
                    if (SccCall<SccInitializeProc>("SccInitialize", f => f(ref pContext, IntPtr.Zero, "SCCSourceControl", lpSccName, ref nSccCaps, lpAuxPathLabel, ref nCheckoutCommentLen, ref nCommentLen)))
                    {
                        eLogEvent?.Invoke("Provider : " + ConvertByteArrayToString(lpSccName));
                        eSCCstatus?.Invoke("INITPASS", lpDllPath);
                        return true;
                    }
                }
            }
            catch (Exception x)
            {
                // Any exception raised in this method is logged with its inner exception and then
                // ends in INITFAIL and false.
                eLogEvent("Error : " + x.Message + x.InnerException);
            }
            eSCCstatus?.Invoke("INITFAIL", lpDllPath);
            return false;
        }

        /// <summary>
        /// Closes an open project, uninitialises the provider and unloads its DLL.
        /// </summary>
        public void Uninitialize()
        {
            // The order is required: the project is closed and SccUninitialize is called while the
            // library is still loaded, because Proc resolves both from hModule. Only after that is
            // the library freed.
            if (openpass)
                CloseProject();
            if (pContext != IntPtr.Zero)
                SccCall<SccContextProc>("SccUninitialize", f => f(pContext));
            // The handles are zeroed even when the calls fail, so Uninitialize can run again and
            // Initialize can start over.
            pContext = IntPtr.Zero;
            if (hModule != IntPtr.Zero)
                FreeLibrary(hModule);
            hModule = IntPtr.Zero;
        }

        /// <summary>
        /// The text up to the first NUL of an ANSI buffer.
        /// </summary>
        public string ConvertByteArrayToString(byte[] lpBuffer)
        {
            // Without any NUL the whole buffer is decoded; with one, only the bytes before it,
            // e.g. {0x61, 0x62, 0, 0x63} gives "ab". Encoding.Default is the system ANSI code page
            // on .NET Framework but UTF-8 on .NET Core.
            int nLength = Array.IndexOf(lpBuffer, (byte)0);
            return Encoding.Default.GetString(lpBuffer, 0, nLength < 0 ? lpBuffer.Length : nLength);
        }

        public int GetVersion()
        {
            try
            {
                // Does not go through SccCall, because the int returned is the version itself and
                // not an SCCRTN code. Any failure gives 0.
                return Proc<SccGetVersionProc>("SccGetVersion")();
            }
            catch (Exception x)
            {
                eLogEvent("Error : " + x.Message + x.InnerException);
                return 0;
            }
        }

        /// <summary>
        /// Asks the provider for user, project and local path, filling lpUser, lpProjName and
        /// lpLocalPath; false when the provider fails or the user cancels.
        /// </summary>
        public bool GetProjPath(IntPtr hWnd, bool bAllowChangePath, bool bNew)
        {
            // The buffers are filled in place. bNew goes in as the caller's value and comes back
            // as the provider's answer, and it is stored in bNewProject even when the call fails.
            bool bPass = SccCall<SccGetProjPathProc>("SccGetProjPath", f => f(pContext, hWnd, lpUser, lpProjName, lpLocalPath, lpAuxProjPath, bAllowChangePath, ref bNew));
            bNewProject = bNew;
            return bPass;
        }

        public bool OpenProject(IntPtr hWnd)
        {
            // Sends the buffers filled by GetProjPath, an empty comment, the TextOut callback for
            // provider messages, and the create flag. openpass takes the result, so a failed open
            // also clears it.
            openpass = SccCall<SccOpenProjectProc>("SccOpenProject", f => f(pContext, hWnd, lpUser, lpProjName, lpLocalPath, lpAuxProjPath, "", lpTextOutProc, bNewProject ? SCC_OP_CREATEIFNEW : 0));
            eSCCstatus?.Invoke(openpass ? "OPENPASS" : "OPENFAIL", ConvertByteArrayToString(lpLocalPath));
            return openpass;
        }

        public void CloseProject()
        {
            // openpass is cleared and CLOSEPROJ is raised whatever SccCloseProject returns.
            SccCall<SccContextProc>("SccCloseProject", f => f(pContext));
            openpass = false;
            eSCCstatus?.Invoke("CLOSEPROJ", ConvertByteArrayToString(lpLocalPath));
        }

        /// <summary>
        /// The provider's status bits of one file.
        /// </summary>
        public int QueryInfo(IntPtr hWnd, string lpFileName)
        {
            // If the call fails or throws, the 0 that the array was created with is returned,
            // which can't be told apart from a real status of 0.
            int[] lpStatus = new int[1];
            SccCall<SccQueryInfoProc>("SccQueryInfo", f => f(pContext, 1, new string[] { lpFileName }, lpStatus));
            return lpStatus[0];
        }

        /// <summary>
        /// Rebuilds nFileList from the provider's callbacks for lpFileName, a folder when fOptions
        /// holds SCC_PL_DIR (1).
        /// </summary>
        public bool PopulateList(IntPtr hWnd, string lpFileName, int fOptions, SCCCOMMAND nCommand)
        {
            // Cleared before the call, so afterwards nFileList holds only what the provider
            // reported in this call with bAddKeep true.
            nFileList.Clear();
            // pvCallerData is zero because PopList writes straight to this instance's nFileList.
            // The one-element status array is discarded after the call.
            return SccCall<SccPopulateListProc>("SccPopulateList", f => f(pContext, nCommand, 1, new string[] { lpFileName }, pfnPopulate, IntPtr.Zero, new int[1], fOptions));
        }

        /// <summary>
        /// CheckOut, CheckIn, UnCheckOut, GetFile, AddFile and ShowHistory each wrap one name in a
        /// one-element array with a count of 1 and pass an empty comment and zero options, so each
        /// returns SccCall's result.
        /// </summary>
        public bool CheckOut(IntPtr hWnd, string lpFileName)
        {
            return SccCall<SccCommentProc>("SccCheckout", f => f(pContext, hWnd, 1, new string[] { lpFileName }, "", 0, IntPtr.Zero));
        }

        public bool CheckIn(IntPtr hWnd, string lpFileName)
        {
            return SccCall<SccCommentProc>("SccCheckin", f => f(pContext, hWnd, 1, new string[] { lpFileName }, "", 0, IntPtr.Zero));
        }

        public bool UnCheckOut(IntPtr hWnd, string lpFileName)
        {
            return SccCall<SccFilesProc>("SccUncheckout", f => f(pContext, hWnd, 1, new string[] { lpFileName }, 0, IntPtr.Zero));
        }

        public bool GetFile(IntPtr hWnd, string lpFileName)
        {
            return SccCall<SccFilesProc>("SccGet", f => f(pContext, hWnd, 1, new string[] { lpFileName }, 0, IntPtr.Zero));
        }

        /// <summary>
        /// Gets every database file under the folder lpFolder.
        /// </summary>
        public bool GetALL(IntPtr hWnd, string lpFolder)
        {
            return SccCall<SccFilesProc>("SccGet", f => f(pContext, hWnd, 1, new string[] { lpFolder }, SCC_GET_ALL | SCC_GET_RECURSIVE, IntPtr.Zero));
        }

        public bool AddFile(IntPtr hWnd, string lpFileName)
        {
            // new int[1] gives the single file its option word of 0.
            return SccCall<SccAddProc>("SccAdd", f => f(pContext, hWnd, 1, new string[] { lpFileName }, "", new int[1], IntPtr.Zero));
        }

        public bool ShowHistory(IntPtr hWnd, string lpFileName)
        {
            return SccCall<SccFilesProc>("SccHistory", f => f(pContext, hWnd, 1, new string[] { lpFileName }, 0, IntPtr.Zero));
        }

        public bool ShowProperties(IntPtr hWnd, string lpFileName)
        {
            return SccCall<SccPropertiesProc>("SccProperties", f => f(pContext, hWnd, lpFileName));
        }

        /// <summary>
        /// Runs the provider's client on lpFileName, or on no file when it is empty.
        /// </summary>
        public bool RunScc(IntPtr hWnd, string lpFileName)
        {
            // An empty string gives a count of 0 and an empty array. Any other value, null
            // included, gives a one-element array.
            string[] lpFileNames = lpFileName == "" ? new string[0] : new string[] { lpFileName };
            return SccCall<SccRunSccProc>("SccRunScc", f => f(pContext, hWnd, lpFileNames.Length, lpFileNames));
        }

        public bool GetCommandOptions(IntPtr hWnd)
        {
            // The provider writes its options pointer into pvOptions, but the method returns only
            // whether the call succeeded.
            IntPtr pvOptions = IntPtr.Zero;
            return SccCall<SccGetCommandOptionsProc>("SccGetCommandOptions", f => f(pContext, hWnd, SCCCOMMAND.SCC_COMMAND_OPTIONS, ref pvOptions));
        }

        private T Proc<T>(string lpProcName) where T : class
        {
            // GetProcAddress returns zero for an export the library lacks, and
            // GetDelegateForFunctionPointer throws ArgumentNullException on a zero pointer.
            // SccCall catches that and logs it.
            return Marshal.GetDelegateForFunctionPointer(GetProcAddress(hModule, lpProcName), typeof(T)) as T;
        }

        /// <summary>
        /// Calls the provider function lpProcName and logs any return code but SCC_OK by its name.
        /// True when the function succeeded and was not cancelled.
        /// </summary>
        private bool SccCall<T>(string lpProcName, Func<T, int> call) where T : class
        {
            try
            {
                int nResult = call(Proc<T>(lpProcName));
                // The cast only names the code for the log, e.g. -4 logs as "SccCheckin :
                // SCC_E_NOTCHECKEDOUT", while an unlisted -99 logs as "-99".
                if (nResult != (int)SCCRTN.SCC_OK)
                    eLogEvent?.Invoke(lpProcName + " : " + (SCCRTN)nResult);
                // Worked cases: 0 gives true without a log line; 1 and 3 are logged but still give
                // true; 2 is logged and gives false; every negative code is logged and gives
                // false.
                return nResult >= 0 && nResult != (int)SCCRTN.SCC_I_OPERATIONCANCELED;
            }
            catch (Exception x)
            {
                // A missing export, a marshalling error or an exception thrown by the provider all
                // end here as false.
                eLogEvent("Error : " + x.Message + x.InnerException);
                return false;
            }
        }

        private int TextOut(string lpMessage, int dwMessageType)
        {
            // Forwards each provider message to eLogEvent unchanged and always answers 0.
            eLogEvent?.Invoke(lpMessage);
            return 0;
        }

        private bool PopList(IntPtr pvCallerData, bool bAddKeep, int nStatus, string lpFileName)
        {
            // Reports with bAddKeep false are not stored. Lower-casing the key makes paths that
            // differ only in case share one entry.
            if (bAddKeep)
                nFileList[lpFileName.ToLower()] = new fileStatus(lpFileName, nStatus);
            return true;
        }
    }
}
