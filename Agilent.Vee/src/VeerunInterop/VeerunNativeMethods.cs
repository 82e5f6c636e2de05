/*
 * Declares the managed entry points into the native runtime library named by VeeRunDllFileName.
 * .NET code uses them to start and stop that runtime, forward window messages, read and write
 * object properties, and drive debugging, watch windows, intellisense and many dialogs. Every
 * member is a static extern method bound by DllImport to that one library, which the runtime loads
 * and resolves lazily: a missing library or export surfaces as DllNotFoundException or
 * EntryPointNotFoundException on first call, not at startup. Native objects cross the boundary as
 * opaque IntPtr handles that one call returns and later calls take back. Much variable-length text
 * moves through a pair of calls, one reporting a length and the next filling a StringBuilder. With
 * no CharSet given, strings marshal as ANSI and bool as the four-byte Win32 BOOL, so each native
 * export must use those layouts.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Agilent.Vee.Utils;
using Agilent.Vee.ObjectProperties;

namespace Agilent.Vee.VeerunInterop
{
    /// <summary>
    /// SuppressUnmanagedCodeSecurity removes the per-call stack walk for unmanaged-code permission
    /// where code access security applies, so any code that can reach these public members calls
    /// straight into native code without that check. DllImport looks up each export by the exact C#
    /// method name, because none of the declarations sets EntryPoint, so renaming a method here
    /// breaks its binding at its first call. The class is static and holds no state beyond the
    /// private library name constant that every declaration shares.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class VeerunNativeMethods
    {
        //
        // Constants
        //

        // real name of the Veerun Dll
        private const string VeeRunDllFileName = "veerun90.dll";

        //
        // Functions
        //

        [DllImport(VeeRunDllFileName)]
        public static extern void veerunApplyFlavor(int flavor);

        /// <summary>
        /// dispDriverSite passes through as a raw pointer with no conversion. commandLine is copied
        /// into a temporary null-terminated ANSI buffer that the marshaler frees when the call
        /// returns, so native code must copy the text if it keeps it. Characters the system ANSI
        /// code page cannot hold are replaced with best-fit or '?' characters.
        /// defaultSizeOverridden travels as a four-byte BOOL, 1 or 0.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int veerunInitialize(IntPtr dispDriverSite, string commandLine, bool defaultSizeOverridden);

        /// <summary>
        /// Takes no arguments and returns an int whose meaning is defined on the native side;
        /// nothing in this declaration interprets it.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int veerunShutdown();

        /// <summary>
        /// StdCall is written out here, while the other declarations use the default Winapi
        /// convention, which is StdCall on 32-bit Windows, so all of them agree; on 64-bit Windows
        /// there is a single convention and the setting has no effect. The parameters follow the
        /// Win32 window procedure shape, and IntPtr keeps wParam and lParam at pointer width on
        /// both 32-bit and 64-bit processes.
        /// </summary>
        [DllImport(VeeRunDllFileName, CallingConvention = CallingConvention.StdCall)]
        public static extern int dispDriverWndProc(IntPtr hwnd, int message, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Returns a four-byte BOOL, which the marshaler turns into true for any nonzero value, so
        /// a native result of 2 or -1 still reads as true.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool dispDriverIsHwndSet();

        /// <summary>
        /// Message from System.Windows.Forms holds only blittable fields, so the marshaler can pin
        /// the caller's variable and pass its address. Any field the native side changes, such as
        /// Msg or LParam, is visible to the caller after the call. The bool result is a separate
        /// four-byte BOOL return.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool dispDriverPossiblyDivertEvent(ref Message message);

        /// <summary>
        /// Both coordinates come back through out ints written by the native side, next to a BOOL
        /// result; the caller's variables count as assigned after the call whatever the result is.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool dispDriverScreenOrigin(out int x, out int y);

        /// <summary>
        /// A parameterless BOOL query; like the other bool returns here, any nonzero native value
        /// reads as true.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool errorReporterIsInitialized();

        [DllImport(VeeRunDllFileName)]
        public static extern void veerunShowWelcomeBox();

        [DllImport(VeeRunDllFileName)]
        public static extern void veerunShowLogo();

        /// <summary>
        /// Returns an int status, like veerunInitialize and veerunShutdown, that this declaration
        /// leaves uninterpreted.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int veerunPreInit();

        /// <summary>
        /// Takes no arguments, so whatever error it reports must already be held on the native
        /// side; the two neighbouring reporters instead pass a code and two file names.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void veeErrorReporterReportError();

        /// <summary>
        /// The HRESULT crosses as a signed int, so failure codes, whose top bit is set, arrive
        /// negative: 0x80004005 becomes -2147467259. Both file names are copied as temporary ANSI
        /// strings that live only for the duration of the call.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void clrErrorReporterReportError(int hresult, string miniDumpFileName, string mangeCallStackFileName);        

        /// <summary>
        /// UInt32 keeps exception codes with the high bit set positive instead of wrapping them to
        /// negative, so 0xC0000005 stays 3221225477 rather than becoming -1073741819. The two file
        /// names marshal as temporary ANSI copies, as in clrErrorReporterReportError.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void nonVeeErrorReporterReportError(UInt32 exceptionCode, string miniDumpFileName, string mangeCallStackFileName);

        /// <summary>
        /// A call to this function must be exception safe.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool veerunIsESigTermError();

        /// <summary>
        /// Takes the same unsigned 32-bit exception code form as nonVeeErrorReporterReportError, so
        /// a code received there can be passed here without conversion.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool veerunIsSeriousVeeErrorFromUnknown(UInt32 exceptionCode);

        /// <summary>
        /// The message marshals with the default ANSI rules, which give the same byte string as the
        /// explicit LPStr on reportCaution and addCautionInfo further down.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void objectReportCaution(string message);

        [DllImport(VeeRunDllFileName)]
        public static extern void objectAddCautionInfo(string message);

        /// <summary>
        /// This and the following http calls move settings across one scalar at a time; no struct
        /// or handle describes the server.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool httpServerEnabled();

        [DllImport(VeeRunDllFileName)]
        public static extern int httpGetPortNumber();

        /// <summary>
        /// Nothing in this class reports the directory's length first, so the caller chooses the
        /// StringBuilder capacity and passes it as stringBuilderCapacity. The marshaler hands
        /// native code a buffer of that capacity and copies text back up to the first null, so the
        /// int should never exceed the builder's real capacity.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void httpGetDirectory(StringBuilder returnValue,
                                                  int stringBuilderCapacity);

        /// <summary>
        /// Returns the timeout as a double; the setter below takes seconds in the same double form,
        /// so values read here can be written back unchanged.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern double httpGetTimeout();

        /// <summary>
        /// A double passes as a plain eight-byte value, so fractional seconds such as 0.5 reach the
        /// native side unchanged.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void httpSetTimemout(double seconds);

        /// <summary>
        /// The port crosses as a full 32-bit int and nothing here limits it to the 0 to 65535 range
        /// that TCP ports use, so any narrowing happens natively.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void httpStartServer(int portNumber);

        [DllImport(VeeRunDllFileName)]
        public static extern void httpStopServer();

        /// <summary>
        /// Screen or client coordinates cross as two plain ints; nothing here converts between the
        /// two spaces.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void internalDispDbgMenu(int x, int y);


        // from objcmsg.h

        /* access functions (used often) */
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr ocmsgGetSelector(string selectorStr);

        /// <summary>
        /// Takes the selector handle returned by ocmsgGetSelector and returns a receiver handle.
        /// Selector and receiver are then passed together to the ocmsgCallMethod calls below, so
        /// the usual order is: get the selector, find its receiver, then call. Neither handle is
        /// freed through any declaration in this class.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr ocmsgFindCmdTargetReceiverForSelector(IntPtr selector);

        /// <summary>
        /// Like the other ocmsgCallMethod variants, it takes the receiver first and the selector
        /// second; both are IntPtr, so the compiler cannot catch a swapped pair.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void ocmsgCallMethodWithParmsVoidReturningVoid(IntPtr receiver, IntPtr selector);

        /// <summary>
        /// The bool result is read as a four-byte BOOL regardless of which method the selector
        /// names.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool ocmsgCallMethodWithParmsVoidReturningBool(IntPtr receiver, IntPtr selector);

        /// <summary>
        /// For a string return, the marshaler copies the native ANSI text into a managed string and
        /// then frees the native pointer with CoTaskMemFree. The native method must therefore
        /// return memory from CoTaskMemAlloc. The IntPtr-returning calls such as
        /// slnGetRootCarrierFileName avoid this because nothing frees their pointers.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern string ocmsgCallMethodWithParmsVoidReturningString(IntPtr receiver, IntPtr selector);

        /// <summary>
        /// arg1 is copied as a temporary ANSI string that the marshaler frees after the call, so
        /// the receiving method must copy it to keep it.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void ocmsgCallMethodWithParmsStringReturningVoid(IntPtr receiver, IntPtr selector, string arg1);

        /// <summary>
        /// Both arguments follow the same temporary ANSI copy rule, and their order maps directly
        /// to the native parameter order.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void ocmsgCallMethodWithTwoParmsStringReturningVoid(IntPtr receiver, IntPtr selector, string arg1, string arg2);

        /// <summary>
        /// Int16 limits the mode to the -32768 to 32767 range; slnSetCompatMode takes the same
        /// width, so a value read here can be written back without conversion.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern Int16 slnGetCompatMode();

        [DllImport(VeeRunDllFileName)]
        public static extern void slnSetCompatMode(Int16 newCompatMode);

        /// <summary>
        /// The flag crosses as a four-byte BOOL, so true arrives as 1 and false as 0.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void slnSetModified(bool modified);

        /// <summary>
        /// Returned as a raw IntPtr, the pointer is neither converted nor freed by the marshaler;
        /// its memory stays owned by the native side. To read it as ANSI text,
        /// Marshal.PtrToStringAnsi copies it into a managed string.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr slnGetRootCarrierFileName();


        /// <summary>
        /// A parameterless BOOL query; the setter slnSetModified above takes the same four-byte
        /// BOOL form.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool rootCtxIsModified();

        /// <summary>
        /// libType is a plain int selector, and the IntPtr result is an opaque handle that this
        /// class neither frees nor checks.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr rootCtxGetLibrariesOfType(int libType);

        //
        // class veeDeclGlobVars
        //

        [DllImport(VeeRunDllFileName)]
        public static extern int declGlobsNumDeclaredVars();

        /// <summary>
        /// Pairs with declGlobsNumDeclaredVars, whose count bounds the index. The name comes back
        /// as a raw pointer with no marshaler freeing, just like slnGetRootCarrierFileName.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr declGlobsGetDeclaredGlobalSymbolNameAt(int index);



        //
        // class veeMain functions
        //

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr vmainUserProgFile();

        /// <summary>
        /// vmainIsAutoExit, vmainIsAutoStart, vmainIsSecureProgram and vmainIsLoadAndRunPrograms
        /// are parameterless BOOL queries with no setters declared in this class.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool vmainIsAutoExit();

        [DllImport(VeeRunDllFileName)]
        public static extern bool vmainIsAutoStart();

        [DllImport(VeeRunDllFileName)]
        public static extern bool vmainIsSecureProgram();

        [DllImport(VeeRunDllFileName)]
        public static extern bool vmainIsLoadAndRunPrograms();

        /// <summary>
        /// Shares its name stem with vmainIsLoadAndRunPrograms but is a separate export; both take
        /// no arguments and return a four-byte BOOL.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool vmainLoadAndRunPrograms();

        //
        // class veeWindow functions
        //

        [DllImport(VeeRunDllFileName)]
        public static extern bool workspaceInitialized();

        [DllImport(VeeRunDllFileName)]
        public static extern void workspaceOnIdle();

        /// <summary>
        /// fileName is copied as a temporary ANSI string. isLoadFromCommandLine crosses as a BOOL,
        /// so the same file can be requested with either setting of that flag.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool workspaceGetProgram(string fileName, 
                                                      bool isLoadFromCommandLine);

        /// <summary>
        /// Returns a BOOL with no arguments; any prompt or state behind the answer is held
        /// natively.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool workspaceConfirmQuit();

        [DllImport(VeeRunDllFileName)]
        public static extern void workspaceSaveSettings();


        /// <summary>
        /// UInt32 keeps a value with its top bit set positive, so 0x80000000 reads as 2147483648
        /// rather than -2147483648; how the 32 bits divide into fields is decided natively.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern UInt32 workspaceGetGeometryForRunOnly();

        [DllImport(VeeRunDllFileName)]
        public static extern bool workspaceIsVeerunContextMenuPopup();

        /// <summary>
        /// keyCode passes as a plain int and is not checked against any key enumeration on the
        /// managed side.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void processFunctionKeyEvent(int keyCode);

        [DllImport(VeeRunDllFileName)]
        public static extern bool workspaceOpenWindowsExist();

        /// <summary>
        /// Like workspaceGetProgram, the file name is copied as a temporary ANSI string. Paths with
        /// characters outside the ANSI code page reach native code altered.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool workspaceOpenFile(string newFileName);

        [DllImport(VeeRunDllFileName)]
        public static extern bool workspaceAllowDragDropOpenFile();

        [DllImport(VeeRunDllFileName)]
        public static extern void workspacePerformPasteAction();

        /// <summary>
        /// The message is copied as ANSI text, so characters outside the system code page are
        /// replaced before they reach the log.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void veerunWriteErrorEventLog(string pszMessages);

        /// <summary>
        /// The name returns as a managed string, so the marshaler frees the native pointer with
        /// CoTaskMemFree after copying it. aVeeWindow passes through as an opaque handle.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern string workspaceWindowName(IntPtr aVeeWindow);

        [DllImport(VeeRunDllFileName)]
        public static extern void workspaceOpenWindow(IntPtr aVeeWindow);

        [DllImport(VeeRunDllFileName)]
        public static extern void workspaceMoreWindows();

        [DllImport(VeeRunDllFileName)]
        public static extern void workspaceHighlightActiveWindow();

        /// <summary>
        /// workspaceMerge and workspaceMergeLibrary share one signature, a single ANSI path, so
        /// nothing but the export name tells them apart.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void workspaceMerge(string fileName);

        [DllImport(VeeRunDllFileName)]
        public static extern void workspaceMergeLibrary(string fileName);

        [DllImport(VeeRunDllFileName)]
        public static extern bool workspaceAssemblyNamespacesAvailable();

        /// <summary>
        /// The image comes back as a raw IntPtr; the marshaler does not take ownership or release
        /// it, and nothing in this class does so either.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr workspaceLoadManagedImageFromResource(string imageName);

        // veeProperty functions
        [DllImport(VeeRunDllFileName)]
        public static extern void propDebugSizeofVeeProperty(int size);

        /// <summary>
        /// Maps a colour name, copied as ANSI, to an int index; propNameForVeeColorIndex goes the
        /// other way.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propColorIndexForName(string colorName);

        /// <summary>
        /// bufferLen tells native code how many characters the StringBuilder holds, and it should
        /// not exceed the builder's Capacity. propMaxNameLengthStandardColors offers one size that
        /// covers every standard colour name, so a single buffer can serve a whole loop.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propNameForVeeColorIndex(int index, StringBuilder buffer, int bufferLen);

        /// <summary>
        /// Gives the count used to bound the index passed to propGetStdColorInfoAt.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propNumStandardColors();

        [DllImport(VeeRunDllFileName)]
        public static extern int propMaxNameLengthStandardColors();

        [DllImport(VeeRunDllFileName)]
        public static extern int propTrueIndexFirstStandardColor();

        /// <summary>
        /// name is filled up to maxNameLen characters. The three components come back as Int16,
        /// which holds 0 to 255 with room to spare up to 32767. propMaxNameLengthStandardColors
        /// gives a value for maxNameLen that suits every standard colour.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propGetStdColorInfoAt(int index,
                                                       int maxNameLen,
                                                       StringBuilder name,
                                                       out Int16 red,
                                                       out Int16 green,
                                                       out Int16 blue);

        /// <summary>
        /// Returns the same three Int16 components as propGetStdColorInfoAt, but for any colour
        /// index rather than a position in the standard list.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetRgbOfColorIndex(int colorIndex,
                                                         out Int16 r,
                                                         out Int16 g,
                                                         out Int16 b);

        /// <summary>
        /// readOnly and allowResize go in as BOOLs. The chosen font index and the resize choice
        /// come back through out parameters next to the BOOL result, and a caller reads
        /// newFontIndex only after the call returns.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool propShowOldVeeFontDialog(int currFontIndex,
                                                           int defFontIndex,
                                                           out int newFontIndex,
                                                           bool readOnly,
                                                           bool allowResize,
                                                           out bool doResize);

        /// <summary>
        /// Gives the length that sizes the fontname buffer of propFontInfoFromFontIndex for the
        /// same font index.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propFontNameLenFromFontIndex(int newFontIndex);

        /// <summary>
        /// fontNameLen should match the capacity of the fontname StringBuilder, normally from
        /// propFontNameLenFromFontIndex for the same index. Size comes back as Int16, bold and
        /// italic as four-byte BOOLs.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propFontInfoFromFontIndex(int fontIndex,
                                                            StringBuilder fontname,
                                                            int fontNameLen,
                                                            out Int16 size,
                                                            out bool bold,
                                                            out bool italic);

        /// <summary>
        /// Its inputs match, one for one, the outputs of propGetPropertyValueNumberFormatValues:
        /// formatView, showInt, showReal, help link, extra title and multiOffset. The two strings
        /// are marked LPStr explicitly, which matches the default ANSI marshaling used elsewhere in
        /// this class.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool propShowOldVeeNumberFormatDialog(IntPtr formatView,
                                                                   bool showInt,
                                                                   bool showReal,
                                                              [In, MarshalAs(UnmanagedType.LPStr)] string pszHelpLink,
                                                          [In, MarshalAs(UnmanagedType.LPStr)] string extraTitle,
                                                                   int multiOffset,
                                                                   bool readOnly);

        /// <summary>
        /// recView and the help link match the two values that
        /// propGetPropertyValueNumberFormatRecordValues returns.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool propShowOldVeeNumberFormatRecordDialog(IntPtr recView,
                                                                      [In, MarshalAs(UnmanagedType.LPStr)] string helpLink,
                                                                         bool readOnly);

        /// <summary>
        /// xyDisplay and the help link match what propGetPropertyValueXyScalesValues returns, and
        /// readOnly crosses as a BOOL.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool propShowOldVeeXyScalesDialog(IntPtr xyDisplay,
                                                            [In, MarshalAs(UnmanagedType.LPStr)] string helpLink, 
                                                                   bool readOnly);

        /// <summary>
        /// subDir is a single byte, so only values 0 to 255 can be passed; the path is copied as
        /// ANSI text.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool propIsFileNameInInstallPathSubDir(string str, byte subDir);

        /// <summary>
        /// The inputs match the outputs of propGetPropertyValuePictureValues: file name, mode,
        /// available modes, help link and the file-editing flag. mode is marked U1, which matches
        /// byte's natural one-byte size. The new file name is written into newFileName up to
        /// maxNewFilenNameLen characters, and the new mode comes back as a byte.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool propShowOldVeePictureDialog([In] string fileName,
                                                              [In, MarshalAs(UnmanagedType.U1)] byte mode,
                                                              [In] Int16 availModes,
                                                              [In] string helpLink,
                                                              bool bDisableFileEditing,
                                                              StringBuilder newFileName,
                                                              int maxNewFilenNameLen,
                                                              out byte newMode,
                                                              bool readOnly);

        /// <summary>
        /// Returns the number of properties, which bounds the index given to
        /// propertyForVeeCarrierAtIndex. The out int panelDetailFilterBit is written in the same
        /// call.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propNumPropertiesForVeeCarrier(IntPtr realPropertyOwner,
                                                                out int panelDetailFilterBit);

        /// <summary>
        /// A by-value parameter normally marshals in only. [In, Out] makes the marshaler copy
        /// native changes back into the caller's instance, but only when VeeProperty is a class
        /// with sequential or explicit layout; a struct passed by value gets nothing back.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propertyForVeeCarrierAtIndex(IntPtr realPropertyOwner,
                                                               int index,
                                                               [In, Out] VeeProperty property);

        /// <summary>
        /// Works like propNumPropertiesForVeeCarrier but for a property list owner, and pairs with
        /// propertyForVeePropertyListAtIndex.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propNumPropertiesForVeePropertyList(IntPtr realPropertyOwner,
                                                                     out int panelDetailFilterBit);

        /// <summary>
        /// Uses the same [In, Out] copy-back rule as propertyForVeeCarrierAtIndex, so the caller
        /// supplies the instance that native code fills.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propertyForVeePropertyListAtIndex(IntPtr realPropertyOwner,
                                                                    int index,
                                                                    [In, Out] VeeProperty property);

        /// <summary>
        /// The IntPtr returned here is the same type as the receiver argument that the propGet and
        /// propSet calls take with a VeeProperty, so carrier, property and receiver can be chained.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr propPropertyReceiverForProperty(IntPtr carrier,
                                                                    VeeProperty pProperty);

        /// <summary>
        /// VeeProperty is passed without [In, Out], so the default in-only direction applies and no
        /// change made natively comes back.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool propMacro_CAN_VIEW(VeeProperty pProp);

        [DllImport(VeeRunDllFileName)]
        public static extern bool propMacro_CAN_VIEW_MULTI(VeeProperty pProp);

        /// <summary>
        /// The returned length sizes the StringBuilder for propCopyDescription. If it counts
        /// characters without the terminator, 12 needs a buffer of 13 to hold the null as well.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propDescriptionStrlen(VeeProperty pProperty);

        /// <summary>
        /// bufferLen should equal the StringBuilder's capacity; the marshaler copies back only up
        /// to the first null.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propCopyDescription(VeeProperty pProperty,
                                                      StringBuilder stringBuilder,
                                                      int bufferLen);

        /// <summary>
        /// Sizes the buffer for propCopyCategory, in the same way propDescriptionStrlen sizes
        /// propCopyDescription.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propCategoryStrlen(VeeProperty pProperty);

        [DllImport(VeeRunDllFileName)]
        public static extern void propCopyCategory(VeeProperty pProperty,
                                                   StringBuilder stringBuilder,
                                                   int bufferLen);

        /// <summary>
        /// Sizes the buffer for propCopyInternalName, following the same length-then-copy order as
        /// the description and category pairs.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propInternalNameStrlen(VeeProperty pProperty);

        [DllImport(VeeRunDllFileName)]
        public static extern void propCopyInternalName(VeeProperty pProperty,
                                                       StringBuilder stringBuilder,
                                                       int bufferLen);

        /// <summary>
        /// Unlike the description calls, the enum calls also take a receiver, so the set of values
        /// can depend on the object as well as the property.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propEnumNumEnumValues(VeeProperty pProperty, IntPtr receiver);

        /// <summary>
        /// Gives the length for one index, so each enum value can get its own buffer before
        /// propEnumGetEnumValueAtIndex fills it.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propEnumGetEnumValueStrLenAtIndex(VeeProperty pProperty, IntPtr receiver, int index);

        /// <summary>
        /// Fills the text of one enum value and returns its ordinal through an out int, so display
        /// text and stored value arrive together for the same index.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propEnumGetEnumValueAtIndex(VeeProperty pProperty,
                                                              IntPtr receiver,
                                                              int index,
                                                              StringBuilder stringBuilder,
                                                              int bufferLen,
                                                              out int ordinalValue);

        /// <summary>
        /// Browsable and read-only are asked per receiver, so the same VeeProperty can answer
        /// differently for different objects.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool propGetPropertyIsBrowsable(VeeProperty pProperty, 
                                                             IntPtr receiver);

        [DllImport(VeeRunDllFileName)]
        public static extern bool propGetPropertyIsReadOnly(VeeProperty pProperty, IntPtr receiver);

        [DllImport(VeeRunDllFileName)]
        public static extern void propSetCarrierDefaultExtent(IntPtr carrier);

        /// <summary>
        /// Takes the same property and receiver pair as the getters and setters, with no value and
        /// no result.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propRepaintViewAndSetModified(VeeProperty pProperty, IntPtr receiver);

        /// <summary>
        /// Returns an opaque IntPtr with no marshaler ownership; freeId further down takes an
        /// IntPtr of the same shape.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr propGetPropertyValueId(VeeProperty pProperty, 
                                                           IntPtr receiver);

        /// <summary>
        /// Sizes the buffer that propGetPropertyValueStringValue fills for the same property and
        /// receiver.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propGetPropertyValueStringLength(VeeProperty pProperty, IntPtr receiver);

        /// <summary>
        /// bufferLen tells native code how much the StringBuilder holds; text is copied back up to
        /// the first null.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValueStringValue(VeeProperty pProperty,
                                                                  IntPtr receiver,
                                                                  StringBuilder buffer,
                                                                  int bufferLen);

        /// <summary>
        /// The getters take the property first and the receiver second, while the matching setters
        /// below put the value between them.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propGetPropertyValueInt32(VeeProperty pProperty, IntPtr receiver);

        /// <summary>
        /// Int64 is eight bytes on every platform, so the full 64-bit range crosses unchanged.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern Int64 propGetPropertyValueInt64(VeeProperty pProperty, IntPtr receiver);

        /// <summary>
        /// UInt16 limits the value to 0 to 65535.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern UInt16 propGetPropertyValueUInt16(VeeProperty pProperty, IntPtr receiver);

        /// <summary>
        /// Both doubles come back through out parameters in one call, so the two halves of the pair
        /// come from the same native read.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValue2Real64s(VeeProperty pProperty,
                                                               IntPtr receiver,
                                                               out double x,
                                                               out double y);

        /// <summary>
        /// The integer version of propGetPropertyValue2Real64s, with two out ints.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValue2Int32s(VeeProperty pProperty,
                                                              IntPtr receiver,
                                                              out int x,
                                                              out int y);

        [DllImport(VeeRunDllFileName)]
        public static extern double propGetPropertyValueDouble(VeeProperty pProperty, IntPtr receiver);

        [DllImport(VeeRunDllFileName)]
        public static extern bool propGetPropertyValueBoolean(VeeProperty pProperty, 
                                                              IntPtr receiver);

        /// <summary>
        /// Returns both coordinates as 32-bit ints, while propSetPropertyValueSizeLocation takes
        /// them as Int16.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValueSizeLocation(VeeProperty pProperty,
                                                                   IntPtr receiver,
                                                                   out int x,
                                                                   out int y);

        /// <summary>
        /// Returns a colour index of the same int kind that propGetRgbOfColorIndex and
        /// propNameForVeeColorIndex accept.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propGetPropertyValueColorIndex(VeeProperty pProperty,
                                                                IntPtr receiver);

        /// <summary>
        /// The index returned here is the form propFontInfoFromFontIndex and
        /// propShowOldVeeFontDialog take.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propGetPropertyValueFontIndex(VeeProperty pProperty,
                                                               IntPtr receiver);

        /// <summary>
        /// Supplies a default font index of the kind propShowOldVeeFontDialog takes as
        /// defFontIndex.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propGetDefaultPropertyValueFontIndex(VeeProperty pProperty,
                                                                      IntPtr receiver);

        /// <summary>
        /// Returns both lengths in one call, so the two buffers of
        /// propGetPropertyValuePictureValues can be sized before it runs.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValuePictureStrLengths(VeeProperty pProperty,
                                                                        IntPtr receiver,
                                                                        out int fileNameLength,
                                                                        out int helpLinkNameLength);

        /// <summary>
        /// Each StringBuilder goes with its own length argument, fileNameBufferLen and
        /// helpLinkBufferLen. Mode, available modes and the editing flag come back through outs in
        /// the form propShowOldVeePictureDialog takes.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValuePictureValues(VeeProperty pProperty,
                                                                    IntPtr receiver,
                                                                    StringBuilder fileName,
                                                                    int fileNameBufferLen,
                                                                    out byte mode,
                                                                    out Int16 availModes,
                                                                    StringBuilder helpLinkName,
                                                                    int helpLinkBufferLen,
                                                                    out bool bDisableFileEditing);

        /// <summary>
        /// Gives the help link and extra title lengths that size the two StringBuilders of
        /// propGetPropertyValueNumberFormatValues.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValueNumberFormatStringLengths(VeeProperty pProperty,
                                                                                IntPtr receiver,
                                                                                out int helpLinkLen,
                                                                                out int extraTitleLen);

        /// <summary>
        /// formatView comes back as a raw IntPtr and showInt and showReal as BOOLs. Together with
        /// the two strings and multiOffset, they make up the full argument list of
        /// propShowOldVeeNumberFormatDialog.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValueNumberFormatValues(VeeProperty pProperty,
                                                                         IntPtr receiver,
                                                                         out IntPtr formatView,
                                                                         out bool showInt,
                                                                         out bool showReal,
                                                                         StringBuilder helpLinkName,
                                                                         int helpLinkBufferLen,
                                                                         StringBuilder extraTitle,
                                                                         int extraTitleBufferLen,
                                                                         out int multiOffset);

        /// <summary>
        /// The record form has just one string, the help link, so only one length is reported.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValueNumberFormatRecordStringLength(VeeProperty pProperty,
                                                                                     IntPtr receiver,
                                                                                     out int helpLinkLen);

        /// <summary>
        /// recView and the help link are the two values propShowOldVeeNumberFormatRecordDialog
        /// needs.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValueNumberFormatRecordValues(VeeProperty pProperty,
                                                                               IntPtr receiver,
                                                                               out IntPtr recView,
                                                                               StringBuilder helpLinkName,
                                                                               int helpLinkBufferLen);

        /// <summary>
        /// The scales and traces forms follow the same length-then-values order as the number
        /// format record.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValueXyScalesStringLength(VeeProperty pProperty,
                                                                           IntPtr receiver,
                                                                           out int helpLinkLen);

        /// <summary>
        /// The xyDisplay returned here is the handle propShowOldVeeXyScalesDialog and the xyDisplay
        /// calls further down accept.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValueXyScalesValues(VeeProperty pProperty,
                                                                     IntPtr receiver,
                                                                     out IntPtr xyDisplay,
                                                                     StringBuilder helpLinkName,
                                                                     int helpLinkBufferLen);


        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValueXyTracesStringLength(VeeProperty pProperty,
                                                                           IntPtr receiver,
                                                                           out int helpLinkLen);

        /// <summary>
        /// Returns an xyDisplay handle in the same form as the scales call. xyDisplayGetNumOfTraces
        /// and xyDisplayGetTraceAt can then walk that display's traces.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propGetPropertyValueXyTracesValues(VeeProperty pProperty,
                                                                     IntPtr receiver,
                                                                     out IntPtr xyDisplay,
                                                                     StringBuilder helpLinkName,
                                                                     int helpLinkBufferLen);



        /// <summary>
        /// Setters take the property, then the value, then the receiver, unlike the getters.
        /// Because the value type differs from IntPtr, a swapped order fails to compile rather than
        /// passing wrong data.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValueInt32(VeeProperty pProperty, 
                                                            Int32 val,
                                                            IntPtr receiver);


        /// <summary>
        /// The full 64-bit range crosses unchanged, as with the matching getter.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValueInt64(VeeProperty pProperty, 
                                                            Int64 val,
                                                            IntPtr receiver);

        /// <summary>
        /// The value is limited to 0 to 65535 by its type, so callers must narrow wider values
        /// before calling.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValueUInt16(VeeProperty pProperty, 
                                                            UInt16 val,
                                                            IntPtr receiver);

        /// <summary>
        /// x and y are written in one call, mirroring propGetPropertyValue2Int32s.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValue2Int32s(VeeProperty pProperty, 
                                                              Int32 x,
                                                              Int32 y,
                                                              IntPtr receiver);

        /// <summary>
        /// Two doubles in one call, the write side of propGetPropertyValue2Real64s.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValue2Real64s(VeeProperty pProperty, 
                                                               double x,
                                                               double y,
                                                               IntPtr receiver);

        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValueDouble(VeeProperty pProperty, 
                                                             double val,
                                                             IntPtr receiver);

        /// <summary>
        /// The flag crosses as a four-byte BOOL, 1 or 0.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValueBoolean(VeeProperty pProperty, 
                                                              bool val,
                                                              IntPtr receiver);

        /// <summary>
        /// The getter returns 32-bit ints but this takes Int16. An unchecked cast wraps anything
        /// outside -32768 to 32767, so 40000 would arrive as -25536.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValueSizeLocation(VeeProperty pProperty, 
                                                                   Int16 x,
                                                                   Int16 y,
                                                                   IntPtr receiver);

        /// <summary>
        /// The font index uses the same int form that propGetPropertyValueFontIndex returns.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValueFontIndex(VeeProperty pProperty, 
                                                                Int32 val,
                                                                IntPtr receiver);

        /// <summary>
        /// Accepts colour indices of the form returned by propGetPropertyValueColorIndex and
        /// propColorIndexForName.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValueColorIndex(VeeProperty pProperty, 
                                                                 Int32 val,
                                                                 IntPtr receiver);

        /// <summary>
        /// Passes only the property and receiver, with no value argument.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValueNoValue(VeeProperty pProperty, 
                                                              IntPtr receiver);

        /// <summary>
        /// The file name is copied as ANSI, and mode is the single byte used by the picture getter
        /// and dialog.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValuePicture(VeeProperty pProperty, 
                                                              string fileName,
                                                              byte mode,
                                                              IntPtr receiver);

        /// <summary>
        /// Strings use the default ANSI marshaling, so characters outside the system code page do
        /// not survive into the stored value.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void propSetPropertyValueAnsiString(VeeProperty pProperty, 
                                                                 string val,
                                                                 IntPtr receiver);

        /// <summary>
        /// The default colour returns as an int index, the same form as
        /// propGetPropertyValueColorIndex.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int propGetDefaultPropertyValueColorIndex(VeeProperty pProperty,
                                                                       IntPtr receiver);

        //
        // veeViews.cpp functions
        //

        [DllImport(VeeRunDllFileName)]
        public static extern bool isVeeModalBehavior();

        /// <summary>
        /// Passes a raw view handle and returns nothing.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void veeViewsNotifyFocusSetTo(IntPtr parentVeeView);

        /// <summary>
        /// Takes the same parent view handle as veeViewsNotifyFocusSetTo and returns a four-byte
        /// BOOL.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool veeViewsIsModelImported(IntPtr parentVeeView);

        /// <summary>
        /// Both the view and the window handle pass as raw IntPtr values with no checks on the
        /// managed side.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void veeViewsNotifyWndHandleCreated(IntPtr aView, IntPtr handle);

        [DllImport(VeeRunDllFileName)]
        public static extern void veeViewsMakeModelZEA(IntPtr aView);

        /// <summary>
        /// value is marked LPStr, the same as the default ANSI form, and index is a plain int
        /// beside it.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void veeViewsSetStrDotNet(IntPtr aView, [In,MarshalAs(UnmanagedType.LPStr)] string value, int index);

        /// <summary>
        /// Passes only the view handle.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void veeViewsDoFullAcceptDotNet(IntPtr view);

        // find methods

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr getDotNetEventHandlerUF(
                                                            IntPtr idNPort, 
                                                            [In,MarshalAs(UnmanagedType.LPStr)] string pszEventName);

        /// <summary>
        /// The topic is copied as ANSI, and showDotNetHelp below passes its strings the same way.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void showHelp(string helpTopic);


        /// <summary>
        /// CharSet.Ansi is stated here, but it matches the default used by the other string
        /// parameters. Being internal, this entry point is callable only from within its own
        /// assembly. hwnd goes as a raw handle, followed by five ANSI strings in native parameter
        /// order.
        /// </summary>
        [DllImport(VeeRunDllFileName, CharSet = CharSet.Ansi)]
        internal static extern void showDotNetHelp(IntPtr hwnd, string pszAssemblyName, string pszMemberType,
                                              string pszNamespace, string pszClassName, string pszName);

        /// <summary>
        /// In Win32 mouse messages, lParam carries x in its low 16 bits and y in its high 16 bits,
        /// which matches the short child coordinates. The combined value returns at pointer width.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr lParamAddOrigin(short childX, short childY, IntPtr lParam);

        // auto completion

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr createAssemblySymbolTable();

        /// <summary>
        /// Takes the table handle from createAssemblySymbolTable, so the table must be created
        /// before any symbol is added.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void addNamespaceSymbolToAssemblySymbolTable(IntPtr pSymbolTable,
                                                                          string symbolName);

        /// <summary>
        /// pType travels as an opaque pointer with no marshaling, and the symbol name is copied as
        /// ANSI.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void addTypeSymbolToAssemblySymbolTable(IntPtr pSymbolTable,
                                                                     string symbolName,
                                                                     IntPtr pType);

        /// <summary>
        /// The simple name is copied as ANSI; the IntPtr result is opaque and is not released by
        /// the marshaler.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr getReferencedAssemblyBySimpleName(string assemblySimpleName);

        /// <summary>
        /// Removes by name from the same table handle the add calls use, so the name must match the
        /// string used when the symbol was added.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void removeTypeSymbolFromAssemblySymbolTable(IntPtr pSymbolTable,
                                                                     string symbolName);

        /// <summary>
        /// The count comes back through an out int, while displayNamesIntPtr is passed by value, so
        /// the native side can write only through memory that pointer already addresses.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void getReferencedAssemblyDisplayNames(out int numNames,                                                                   IntPtr displayNamesIntPtr);

        /// <summary>
        /// Takes one opaque pointer and returns nothing, so any result goes into memory that the
        /// pointer addresses.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void getInteropAssemblyHelpDir(IntPtr pAssemblyInfo);

        //
        // ocx and gym drivers
        //

        [DllImport(VeeRunDllFileName)]
        public static extern void ConvertVariantToVdcAndCallVeeUserFunction(
                                                                      IntPtr[] args,
                                                                      int numArgs,
                                                                      IntPtr nPortVoidPtr,
                                                                      [In,MarshalAs(UnmanagedType.LPStr)] string eventHandlerNameStr, 
                                                                      IntPtr retValIntPtr,        
                                                                      int[]  isByRefs);

        //
        // class veeDev functions
        //
        // Interface improvement.
        // Only these functions are exposed to the C#.
        // There are other functions in the veeinte.h, but those functions are not exposed.



        [DllImport(VeeRunDllFileName)]
        public static extern void clearError();

        /// <summary>
        /// The explicit LPStr yields the same ANSI bytes as the default used by
        /// objectReportCaution.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void reportCaution(
                                              [In,MarshalAs(UnmanagedType.LPStr)] string str);

        /// <summary>
        /// The error number is an Int16, the type returned by the veeErrorNumberFor calls in the
        /// region below, so their results fit here without conversion.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void reportError(Int16 exceptionNum);

        /// <summary>
        /// Pairs an Int16 error number with one ANSI string; the string is freed by the marshaler
        /// after the call.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void reportErrorWithStr(Int16 exceptionNum, string str1);

        /// <summary>
        /// addCautionInfo and addErrorInfo share one signature, a single LPStr string, so only the
        /// export name separates them.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void addCautionInfo([In,MarshalAs(UnmanagedType.LPStr)] string str);

        [DllImport(VeeRunDllFileName)]
        public static extern void addErrorInfo([In,MarshalAs(UnmanagedType.LPStr)] string str);

        [DllImport(VeeRunDllFileName)]
        public static extern void disableCautionCancel();

        /// <summary>
        /// Returns a managed string, so the native pointer is freed with CoTaskMemFree after
        /// copying.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern string nportVariableName(IntPtr anNPort);

        /// <summary>
        /// addInputToUF and addOutputToUF take the same opaque user-function handle and an ANSI
        /// name.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void addInputToUF(IntPtr aUF, 
                                               string dataInputName);

        [DllImport(VeeRunDllFileName)]
        public static extern void addOutputToUF(IntPtr aUF, 
                                                string dataOutputName);


        /// <summary>
        /// Takes an IntPtr of the same shape that propGetPropertyValueId returns.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void freeId(IntPtr anId);

        /// <summary>
        /// Returns a plain int level with no range enforced on the managed side.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int getDebugLevel();

        /// <summary>
        /// Takes an opaque user-function pointer and returns a four-byte BOOL.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool isUserFunctionExecuting(IntPtr pUserFunc);

        [DllImport(VeeRunDllFileName)]
        public static extern bool veeIsInteractive();

        [DllImport(VeeRunDllFileName)]
        public static extern bool veeIsRunning();

        /// <summary>
        /// Has the same signature as isDotNetEnabled further down, a parameterless BOOL, under a
        /// different export name.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool veeIsDotNetEnabled();

        #region error numbers from veeerror.h to use when report errors from .net
        /// <returns>
        /// #define DOTNET_GET_VEE2_NET_ERROR               3994
        /// </returns>
        [DllImport(VeeRunDllFileName)]
        public static extern Int16 veeErrorNumberForeDotNetGetEvsaTro();

        /// <returns>
        /// #define DOTNET_EVENT_CONNECT_ERROR              3992
        /// </returns>
        [DllImport(VeeRunDllFileName)]
        public static extern Int16 veeErrorNumberForeDotNetEventConnectFailed();

        /// <returns>
        /// #define DOTNET_OPERATOR_BUILDER_ERROR           3980
        /// </returns>
        [DllImport(VeeRunDllFileName)]
        public static extern Int16 veeErrorNumberForeDotNetOpBuilderFailed();

        /// <returns>
        /// #define POLYNOMIAL_REGRESSION_ERROR   349
        /// </returns>
        [DllImport(VeeRunDllFileName)]
        public static extern Int16 veeErrorNumberForPolynomialRegressionFailed();

        /// <returns>
        /// #define EVO_FAILED      352
        /// </returns>
        [DllImport(VeeRunDllFileName)]
        public static extern Int16 veeErrorNumberForEvoFailed();

        #endregion


        //
        // global string variabls used in veeuutil.cpp 
        //

        [DllImport(VeeRunDllFileName)]
        public static extern int VEERUNDLL_QFULLNAMEgetStrlen();

        /// <summary>
        /// maxLen should be the StringBuilder capacity, sized from VEERUNDLL_QFULLNAMEgetStrlen,
        /// with room for the terminator if that length excludes it.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void VEERUNDLL_QFULLNAMEcopy(StringBuilder stringBuilder, int maxLen);


        //
        // global string variabls used in vee.cpp 
        //

        [DllImport(VeeRunDllFileName)]
        public static extern int VEE_PROGRAMS_DIRgetStrlen();

        /// <summary>
        /// Follows the same length-then-copy order with VEE_PROGRAMS_DIRgetStrlen.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void VEE_PROGRAMS_DIRcopy(StringBuilder stringBuilder, int maxLen);

        //
        // Watch Variables Window / Watch Panel Window / Labeled Displays Window / Labeled Controls Window
        // definition: enum NodeValueType
        // {
        //   kUnknown = 0,
        //   kBitField,
        //   kInt,
        //   kFloat,
        //   kBool,
        //   kUint,
        //   kEnum
        // };
        // definition: enum WatchWindowType
        // {
        //   kWatchVariables = 0,
        //   kWatchPanels,
        //   kLabeledDisplays,
        //   kLabeledControls
        // };

        [DllImport(VeeRunDllFileName)]
        public static extern bool WatchWindowValueChangedGetIsValidAndLength(string fullPathToNode,
                                                                             string pathSeparator,
                                                                             string nodeName,
                                                                             string newValue,
                                                                             out int newValueFormattedLength,
                                                                             int windowType);

        /// <summary>
        /// newValueFormattedLength is the length reported by
        /// WatchWindowValueChangedGetIsValidAndLength for the same node and window type, and it
        /// should match the builder's capacity. windowType is a plain int, so a value such as 4
        /// would reach native code with no enum check.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void WatchWindowGetFormattedValue(string fullNodePath,
                                     string pathSeparator,
                                     string nodeName,
                                     StringBuilder newValueFormattedBuilder,
                                     int newValueFormattedLength,
                                     int windowType);

        /// <summary>
        /// Identifies the node by full path, separator and node name, the same triple that
        /// WatchWindowGetFormattedValue uses.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void WatchWindowDeleteNode(string fullNodePath,
                                                        string pathSeparator,
                                                        string nodeName,
                                                        int typeofWatchWindow);

        /// <summary>
        /// Takes only the window type int and clears by that alone.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void WatchWindowDeleteAll(int typeofWatchWindow);

        /// <summary>
        /// isDetailView, isPanelView, isNilView and isPaused are parameterless BOOL queries.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool isDetailView();

        [DllImport(VeeRunDllFileName)]
        public static extern bool isPanelView();

        [DllImport(VeeRunDllFileName)]
        public static extern bool isNilView();

        [DllImport(VeeRunDllFileName)]
        public static extern bool isPaused();

        /// <summary>
        /// Uses the same path, separator and name triple as the other watch window node calls,
        /// followed by the window type.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void WatchWindowLocateDevice(string fullNodePath,
                                            string pathSeparator,
                                            string nodeName,
                                            int typeofWatchWindow);

        [DllImport(VeeRunDllFileName)]
        public static extern void WatchWindowActivateTab(int typeofWatchWindow);

        /// <summary>
        /// The tree node handle passes as an opaque IntPtr. isExpanding is an int rather than a
        /// bool, which matches the four-byte width a BOOL would have.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void WatchWindowUpdateTreeNode(string fullNodePath,
                              string pathSeparator,
                              string nodeName,
                              IntPtr treeNodeGCHandle,
                              int typeofWatchWindow,
                              int recursiveLevel,
                              int isExpanding);

        [DllImport(VeeRunDllFileName)]
        public static extern void WatchWindowSendLeftMouseUpMessageToActiveView();

        /// <summary>
        /// Returns a BOOL for the node identified by the same path triple and window type.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool WatchWindowSetValueLimits(string fullPathToNode,
                  string pathSeparator,
                  string nodeName,
                  int windowType);

        /// <summary>
        /// Both names are copied as ANSI strings and freed after the call.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void WatchVariablesWindowEditvarName(string oldName, string newName);

        [DllImport(VeeRunDllFileName)]
        public static extern void WatchVariablesWindowAddVariable(string varName);

        [DllImport(VeeRunDllFileName)]
        public static extern void WatchWindowHideTab(int typeofWatchWindow);

        /// <summary>
        /// Identifies the node by parent name and node name instead of the full path and separator
        /// used by the other watch calls.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void WatchWindowFindReference(string parentName,
                             string nodeName,
                             int typeofWatchWindow);

        //
        // functions in uieview.cpp
        //
        [DllImport(VeeRunDllFileName)]
        public static extern void VeeViewsListViewSelectLine(IntPtr view);

        // functions in txtview.cpp

        [DllImport(VeeRunDllFileName)]
        public static extern void SelectHostingDevCarrier(IntPtr view);

        /// <summary>
        /// Returns an opaque IntPtr for the view, and the marshaler does not free it.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr VeeGetDefaultTransText(IntPtr aView);

        /// <summary>
        /// All five arguments are ref, so their current values go in and native changes come back,
        /// including a new bitmap pointer in pBmp.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool MiniMapWindowGetBMP(ref IntPtr pBmp, 
                                              ref Int32 apTop,
                                              ref Int32 apLeft,
                                              ref Int32 apHeight,
                                              ref Int32 apWidth);

        /// <summary>
        /// pBmp is passed by ref, so native code can reset the caller's variable while releasing
        /// what it points to.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool ReleaseBMPhandle(ref IntPtr pBmp);

        /// <summary>
        /// The two offsets cross as signed 32-bit ints, so negative values can express scrolling in
        /// either direction.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool ScrollDetailView(Int32 aIntOffX, Int32 aIntOffY);

        /// <summary>
        /// Both strings are copied as ANSI and freed after the call.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool SendMailForMinimap(string fileName, string subjectTitle);

        #region macros and functions for intellisense

        /// <summary>
        /// Returns whether bracket match feature is enabled.
        /// </summary>
        /// <returns>True to enable match bracket.</returns>
        [DllImport(VeeRunDllFileName)]
        public static extern bool isMatchBracketEnabled();

        /// <summary>
        /// Return whether intellisense feature is enabled or not.
        /// </summary>
        /// <returns>True to enable intellisense.</returns>
        [DllImport(VeeRunDllFileName)]
        public static extern bool isFormulaIntellisenseEnabled();

        /// <summary>
        /// Build IntellisenseBuilder.
        /// Caller must free the builder when done.
        /// </summary>
        /// <param name="viewId">A view id.</param>
        /// <param name="expr">Current expression-in-progress.</param>
        /// <returns>A builder.</returns>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr buildIntelliBuilder(IntPtr viewId, 
                                                        [MarshalAs(UnmanagedType.LPStr)] String expr,
                                                        [MarshalAs(UnmanagedType.LPStr)] String previousSentences);

        /// <summary>
        /// buildMemberList, buildInsightInfo and buildEquationList each take the builder from
        /// buildIntelliBuilder and return nothing, so any results stay in the builder's native
        /// state.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void buildMemberList(IntPtr builder);

        [DllImport(VeeRunDllFileName)]
        public static extern void buildInsightInfo(IntPtr builder);

        [DllImport(VeeRunDllFileName)]
        public static extern void buildEquationList(IntPtr builder);

        /// <summary>
        /// item is a String with default ANSI marshaling, the same as the LPStr marking on
        /// buildIntelliBuilder.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void getMemberItemDescription(IntPtr builder, String item);

        /// <summary>
        /// Replaces the builder's expression without creating a new builder.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void setBuilderExpr(IntPtr builder, String expr);

        /// <summary>
        /// After this call the builder pointer is no longer passed to any of the builder calls.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void freeBuilder(IntPtr builder);
        #endregion

        #region .net support for intellisense

        /// <summary>
        /// Internal, so callable only from its own assembly. The assembly and class names are
        /// copied as ANSI, and the builder is the one from buildIntelliBuilder.
        /// </summary>
        [DllImport(VeeRunDllFileName, CharSet = CharSet.Ansi)]
        internal static extern void buildInsightInfoForDotNetConstructor(IntPtr builder, String assemblyName, String className);

        #endregion

        /// <summary>
        /// newValue is marked LPStr, the same as the default ANSI form.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void veeViewNofifyEnumFieldSelectedValueChanged(IntPtr aView, [MarshalAs(UnmanagedType.LPStr)]string newValue);

        /// <summary>
        /// Takes only the view handle.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void veeViewNofifyEnumFieldOnDropDown(IntPtr aView);

        //
        // Object library related functions.
        // The implementation of these functions are not within the veerun dll.
        // But anyway, they are used in .net code, so this is the most convenient place to put them.
        //

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr slnGetActiveWindow();

        /// <summary>
        /// Returns a collection handle and writes a four-byte BOOL through the out parameter.
        /// collectionGetSize and collectionGetItemAtIndex take a handle of the same IntPtr shape.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr ctxGetSelectedObjectCollection(out bool callerFreesList);

        /// <summary>
        /// ctxIsContextCarrier, ctxIsUserObject and ctxIsThreadObject each take one opaque pointer
        /// and return a BOOL.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool ctxIsContextCarrier(IntPtr activeWindow);

        [DllImport(VeeRunDllFileName)]
        public static extern bool ctxIsUserObject(IntPtr nport);

        [DllImport(VeeRunDllFileName)]
        public static extern bool ctxIsThreadObject(IntPtr nport);

        /// <summary>
        /// Returns the parent context as an opaque IntPtr that the ctx calls taking a context can
        /// accept.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr nportGetParentContext(IntPtr nport);

        [DllImport(VeeRunDllFileName)]
        public static extern void ctxWarpOpen(IntPtr context);

        /// <summary>
        /// The carrier returned here is the kind of handle that ctxCarrierCut,
        /// ctxCarrierCopyToClipboard, ctxCarrierClone and the allowed queries take.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr ctxGetContextCarrier(IntPtr context);

        [DllImport(VeeRunDllFileName)]
        public static extern void ctxCarrierCut(IntPtr contextCarrier);

        [DllImport(VeeRunDllFileName)]
        public static extern void ctxCarrierCopyToClipboard(IntPtr contextCarrier);

        [DllImport(VeeRunDllFileName)]
        public static extern void ctxCarrierClone(IntPtr contextCarrier);

        /// <summary>
        /// ctxCarrierNotSecured, ctxCarrierDeleteAllowed and ctxCarrierCloneAllowed are BOOL
        /// queries on the same carrier handle used by cut, copy and clone.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool ctxCarrierNotSecured(IntPtr contextCarrier);

        [DllImport(VeeRunDllFileName)]
        public static extern bool ctxCarrierDeleteAllowed(IntPtr contextCarrier);

        [DllImport(VeeRunDllFileName)]
        public static extern bool ctxCarrierCloneAllowed(IntPtr contextCarrier);

        /// <summary>
        /// Returns the client view handle taken by ctxUnselectAll, ctxDeviceWithIDNumber,
        /// ctxAddSelection and ctxGetListOfSelectableViews.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr ctxContextCarrierGetClientView(IntPtr activeWindow);

        [DllImport(VeeRunDllFileName)]
        public static extern void ctxUnselectAll(IntPtr clientView);

        /// <summary>
        /// The ID crosses as a signed 32-bit int, and the device returns as an opaque IntPtr.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr ctxDeviceWithIDNumber(IntPtr clientView, Int32 idNumber);

        [DllImport(VeeRunDllFileName)]
        public static extern void ctxAddSelection(IntPtr clientView, IntPtr carrier);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr ctxGetListOfSelectableViews(IntPtr clientView);

        /// <summary>
        /// The size bounds the index passed to collectionGetItemAtIndex for the same collection
        /// handle.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern Int32 collectionGetSize(IntPtr pCollection);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr collectionGetItemAtIndex(IntPtr pCollection, Int32 ndx);

        /// <summary>
        /// nportFullName, nportDeviceName, nportTitle and nportId return managed strings, so each
        /// native pointer is freed with CoTaskMemFree after copying.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern string nportFullName(IntPtr nportDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern string nportDeviceName(IntPtr nportDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern string nportTitle(IntPtr nportDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern string nportId(IntPtr nportDevice);

        /// <summary>
        /// Takes an ANSI string, the same type nportId returns, and gives back an opaque device
        /// handle.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr nportGetNPortDeviceFromId(string nportId);

        /// <summary>
        /// Returns a managed string, with the same CoTaskMemFree rule as the nport string calls.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern string ufInputTermList(IntPtr aUF);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr carrierGetModel(IntPtr carrier);

        [DllImport(VeeRunDllFileName)]
        public static extern string nportDescription(IntPtr aNPortDevice);

        /// <summary>
        /// The dialog handle returned here is the first argument to
        /// findDlgFindStartingInContextPeType.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr appGetFindDlg();

        /// <summary>
        /// peType is a plain Int32, the same form appDocumentFromPETYPEstartContext and
        /// findDlgFindStartingInContextPeType take.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void appPrintFromPETYPEstartContext(Int32 peType, IntPtr startContext);

        [DllImport(VeeRunDllFileName)]
        public static extern void appPrintExplorerOnly();

        [DllImport(VeeRunDllFileName)]
        public static extern void appDocumentFromPETYPEstartContext(Int32 peType, IntPtr startContext);

        /// <summary>
        /// The three appCreateDevice calls share a name string and an Int16 createType. Each later
        /// one adds an argument: a configPinout BOOL, then an input name.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void appCreateDevice(string Name, Int16 createType);

        [DllImport(VeeRunDllFileName)]
        public static extern void appCreateDeviceConfigPinout(string Fullname, Int16 createType, bool configPinout);

        [DllImport(VeeRunDllFileName)]
        public static extern void appCreateDeviceConfigPinoutRemoveInputNamed(string Fullname, Int16 createType, bool configPinout, string deleteInputNamed);

        /// <summary>
        /// Takes the find dialog handle from appGetFindDlg, a context handle and an Int32 type, in
        /// that order.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void findDlgFindStartingInContextPeType(IntPtr findDlg, IntPtr context, Int32 peType);

        [DllImport(VeeRunDllFileName)]
        public static extern void findDlgPostCallees(IntPtr context);

        [DllImport(VeeRunDllFileName)]
        public static extern void findDlgPostCalledBy(IntPtr aUF);

        [DllImport(VeeRunDllFileName)]
        public static extern void ctxShowDescription(IntPtr aContext);

        /// <summary>
        /// The delete without a question returns nothing, while deleteContextCarrierWithQuestion
        /// below returns an Int32 and takes a batchDelete BOOL.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void deleteContextCarrierWithoutQuestion(IntPtr aContextCarrier);

        [DllImport(VeeRunDllFileName)]
        public static extern Int32 deleteContextCarrierWithQuestion(IntPtr aContextCarrier, bool batchDelete);

        [DllImport(VeeRunDllFileName)]
        public static extern void nportLocateVeeObject(IntPtr nPortDevice);

        /// <summary>
        /// Returns a managed string, so the native pointer must come from CoTaskMemAlloc.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern string funcConstructPrototype(IntPtr nPortDevice);

        /// <summary>
        /// The breakpoints-enabled flag has a getter and a setter with the same BOOL form.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool dbgGetBreakpointsEnabled();

        [DllImport(VeeRunDllFileName)]
        public static extern void dbgSetBreakpointsEnabled(bool value);

        /// <summary>
        /// Four separate BOOL queries report the run state; nothing here ensures that exactly one
        /// of them is true.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool dbgGetRunStateIsRunning();

        [DllImport(VeeRunDllFileName)]
        public static extern bool dbgGetRunStateIsStopped();

        [DllImport(VeeRunDllFileName)]
        public static extern bool dbgGetRunStateIsPaused();

        [DllImport(VeeRunDllFileName)]
        public static extern bool dbgGetRunStateIsErrored();

        [DllImport(VeeRunDllFileName)]
        public static extern bool dbgGetDebuggingEnabled();

        /// <summary>
        /// dbgRun and the stepping calls take no arguments and return nothing, so any error shows
        /// only through native state such as dbgGetRunStateIsErrored.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void dbgRun();

        [DllImport(VeeRunDllFileName)]
        public static extern void dbgPause();

        [DllImport(VeeRunDllFileName)]
        public static extern void dbgStop();

        [DllImport(VeeRunDllFileName)]
        public static extern void dbgStepIntoFunc();

        [DllImport(VeeRunDllFileName)]
        public static extern void dbgStepOverFunc();

        [DllImport(VeeRunDllFileName)]
        public static extern void dbgStepOutOfFunc();

        /// <summary>
        /// Returns an Int32 of the same width as the int that veerunApplyFlavor takes.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern Int32 appGetVeeFlavor();

        /// <summary>
        /// Sizes the StringBuilder for appGetVersion; stringBuilderCapacity should then equal that
        /// builder's capacity.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern Int32 appGetVersionStrlen();

        [DllImport(VeeRunDllFileName)]
        public static extern void appGetVersion(StringBuilder returnValue,
                                          int stringBuilderCapacity);

        /// <summary>
        /// Sizes the buffer for appGetInstallationDirectory, in the same pairing as the version
        /// calls.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern Int32 appGetInstallationDirectoryStrlen();

        [DllImport(VeeRunDllFileName)]
        public static extern void appGetInstallationDirectory(StringBuilder returnValue,
                                                          int stringBuilderCapacity);

        /// <summary>
        /// Returns the root context as an opaque handle that codeModelContextGetDeviceCollection
        /// accepts.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr codeModelGetRootContext();

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr codeModelContextGetDeviceCollection(IntPtr context);

        /// <summary>
        /// Returns a library handle that libraryGetFunctionCollection and the userFunctionLibrary
        /// calls take.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr libraryGetRootUserFunctionLibrary();

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr libraryGetFunctionCollection(IntPtr aLibrary);

        /// <summary>
        /// The count bounds the index passed to userFunctionLibraryGetDeclaredVarNameAtIndex, whose
        /// result is a raw pointer with no marshaler freeing.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int userFunctionLibraryGetNumberOfDeclaredVars(IntPtr alibrary);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr userFunctionLibraryGetDeclaredVarNameAtIndex(IntPtr aLibrary, int index);

        /// <summary>
        /// Works like the library pair but for a context: a count, then per-index names returned as
        /// raw pointers.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int contextGetNumberOfDeclaredVars(IntPtr alibrary);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr contextGetDeclaredVarNameAtIndex(IntPtr aLibrary, int index);

        /// <summary>
        /// The new name is copied as ANSI text and freed after the call.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void contextRename(IntPtr aContext, string name);

        [DllImport(VeeRunDllFileName)]
        public static extern bool contextIsSecured(IntPtr alibrary);

        /// <summary>
        /// libraryGetName and libraryGetFileName return raw pointers, not strings, so the marshaler
        /// neither copies nor frees them.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr libraryGetName(IntPtr library);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr libraryGetFileName(IntPtr library);

        /// <summary>
        /// isDotNetObject and isExternalCOMObject share one signature: an ANSI variable name, an
        /// opaque pointer and an int scope.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool isDotNetObject(string variableName, IntPtr objectPtr, int scope);

        [DllImport(VeeRunDllFileName)]
        public static extern bool isExternalCOMObject(string variableName, IntPtr objectPtr, int scope);

        [DllImport(VeeRunDllFileName)]
        public static extern bool extUFLibIsSecured(IntPtr extLibrary);

        [DllImport(VeeRunDllFileName)]
        public static extern bool ufIsEventHandler(IntPtr veeObjPtr);

        [DllImport(VeeRunDllFileName)]
        public static extern bool ufIsPrivate(IntPtr veeObjPtr);

        /// <summary>
        /// toPrivate crosses as a BOOL, so the same call can set the flag either way.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void contextToPrivateUF(IntPtr veeObjPtr, bool toPrivate);

        [DllImport(VeeRunDllFileName)]
        public static extern bool contextHasPanelView(IntPtr veeObjPtr);

        /// <summary>
        /// The name returns as a raw IntPtr while the calling name below returns a managed string,
        /// so only the latter is freed by the marshaler.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr compiledFunctionName(IntPtr aCompiledFunction);

        [DllImport(VeeRunDllFileName)]
        public static extern string compiledFunctionCallingNameWithInputParameters(IntPtr aCompiledFunction);

        /// <summary>
        /// Follows the same split as the compiled function pair: a raw pointer name and a marshaled
        /// string calling name.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr remoteFunctionName(IntPtr aRemoteFunction);

        [DllImport(VeeRunDllFileName)]
        public static extern string remoteFunctionCallingNameWithInputParameters(IntPtr aRemoteFunction);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr containerGetName(IntPtr aContainer);

        /// <summary>
        /// The view, references, watch and locate calls below each name a variable by ANSI string.
        /// Library and local forms add a library or context handle.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void viewDeclaredGlobalVariable(string globalName);

        [DllImport(VeeRunDllFileName)]
        public static extern void viewUndeclaredGlobalVariable(string globalName);

        [DllImport(VeeRunDllFileName)]
        public static extern void viewLibraryVariable(string globalName, IntPtr aLib);

        [DllImport(VeeRunDllFileName)]
        public static extern void viewLocalVariable(string globalName, IntPtr aContext);

        [DllImport(VeeRunDllFileName)]
        public static extern void referencesToGlobalVariable(string globalName);

        [DllImport(VeeRunDllFileName)]
        public static extern void referencesToLibraryVariable(string globalName, IntPtr aLib);

        [DllImport(VeeRunDllFileName)]
        public static extern void referencesToLocalVariable(string variableName, IntPtr aContext);

        [DllImport(VeeRunDllFileName)]
        public static extern void addVariableToWatch(string variableName);

        [DllImport(VeeRunDllFileName)]
        public static extern void addLibraryVariableToWatch(string variableName, IntPtr aLib);

        [DllImport(VeeRunDllFileName)]
        public static extern void locateDeclaredGlobalVariable(string globalName);

        [DllImport(VeeRunDllFileName)]
        public static extern void locateUndeclaredGlobalVariable(string globalName);

        [DllImport(VeeRunDllFileName)]
        public static extern void locateLibraryVariable(string globalName, IntPtr aLib);

        [DllImport(VeeRunDllFileName)]
        public static extern void locateLocalVariable(string globalName, IntPtr aContext);

        /// <summary>
        /// Both flags cross as BOOLs and restrict what the later fob calls work on.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void fobInitialize(bool eventOnly, bool userFunctionsOnly);

        /// <summary>
        /// The path and separator are both ANSI strings, so the path can be split by the given
        /// separator.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void fobUpdateFunctionList(string fullPath, string seperator);

        [DllImport(VeeRunDllFileName)]
        public static extern void fobUpdateDescription(string fullPathByKey, string pathSeparator, string keyInFunctionList);

        /// <summary>
        /// Takes a path and separator with an opaque node pointer instead of a key.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void fobAddGrandsonToNodeInCategory(string fullPathByKey, string pathSeparator, IntPtr node);

        /// <summary>
        /// fobCreateDevice and fobCopyToClipboard share a signature ending in the isSetProp BOOL.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void fobCreateDevice(string fullPath, string pathSeparator, string keyInFunctionList, bool isSetProp);

        [DllImport(VeeRunDllFileName)]
        public static extern void fobCopyToClipboard(string fullPath, string pathSeparator, string keyInFunctionList, bool isSetProp);

        [DllImport(VeeRunDllFileName)]
        public static extern void fobGotoDotNetBuilder(string fullPath, string pathSeparator, string typeName);

        [DllImport(VeeRunDllFileName)]
        public static extern void fobHelp(string fullPath, string pathSeparator, string keyInFunctionList);

        [DllImport(VeeRunDllFileName)]
        public static extern void fobF1Help();

        /// <summary>
        /// The callserver and app automation server calls come in register and unregister pairs
        /// with no arguments and no result.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void callserverRegisterAutomationServers();

        [DllImport(VeeRunDllFileName)]
        public static extern void callserverUnregisterAutomationServers();

        /// <summary>
        /// Returns the server mode as an Int32 with no range check on the managed side.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern Int32 callserverGetServerMode();

        [DllImport(VeeRunDllFileName)]
        public static extern void appRegisterAutomationServers();

        [DllImport(VeeRunDllFileName)]
        public static extern void appUnregisterAutomationServers();


        [DllImport(VeeRunDllFileName)]
        public static extern void ColorCoding_GetInfo();

        /// <summary>
        /// Both strings are copied as ANSI, and the BOOL result reports back from the native side.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool ColorCoding_SetInfo(string name, string value);

        /// <summary>
        /// Takes an int colour index of the same kind the other colour calls use.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool ColorCoding_SelectColor(int colorIndex);

        [DllImport(VeeRunDllFileName)]
        public static extern void ColorCoding_Reset();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_RefreshInstrumentManager();

        /// <summary>
        /// The device type is an Int32 passed through unchecked.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_CreateDevice(Int32 devType);

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_OptionDialog();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_AddInstrument();

        [DllImport(VeeRunDllFileName)]
        public static extern  void instrumentManager_DeleteInstrument();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_SaveConfig();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_PrintConfig();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_Properties();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_Help();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_LoadSample();

        /// <summary>
        /// whichFocus is an Int32, followed by two opaque pointers passed through unchanged.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_SelectedNodeChange(Int32 whichFocus, IntPtr param, IntPtr handle);

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_PopulateTreeView();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_ReloadDefaultConfig();

        [DllImport(VeeRunDllFileName)]
        public static extern bool instrumentManager_IsIOModified();

        [DllImport(VeeRunDllFileName)]
        public static extern bool instrumentManager_IsEmbeddedIO();

        /// <summary>
        /// Takes the next and previous values as plain ints and returns an int, so any range rule
        /// is applied natively.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern int instrumentManager_GetValidBoardNumber(int nextValue, int previousValue);

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentManager_LoadTempIOConfig();

        [DllImport(VeeRunDllFileName)]
        public static extern bool instrumentManager_IsVisaDllLoadSuccessful();

        [DllImport(VeeRunDllFileName)]
        public static extern void echoBoxDoDragDrop();

        /// <summary>
        /// The instrumentProperty change calls take no arguments, so no new value travels with
        /// them.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_ShowAdvancedConfigDialog();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_Help();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_VisaAddressTextChanged();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_BusTypeChanged();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_VisaAliasTextChanged();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_NidaqAddressChanged();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_NidaqDriverTypeChanged();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_SiclAddressChanged();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_InstrumentNameChanged();

        /// <summary>
        /// Unlike the other instrumentProperty calls, this one carries a BOOL that tells apart the
        /// instrument configuration case.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_BoardNumberChanged(bool isInstrumentConfig);

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_ShowGatewayListBox();

        [DllImport(VeeRunDllFileName)]
        public static extern void instrumentProperty_DeviceListSelectionChanged();

        [DllImport(VeeRunDllFileName)]
        public static extern void editInterface_InterfaceProperties();

        [DllImport(VeeRunDllFileName)]
        public static extern void editInterface_ChangeBusType();

        [DllImport(VeeRunDllFileName)]
        public static extern void editInterface_SiclAddressChanged();

        [DllImport(VeeRunDllFileName)]
        public static extern void editInterface_Help();

        /// <summary>
        /// Returns the address as a raw IntPtr that the marshaler does not free.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr instrumentManager_GetSelectDeviceAddress();

        /// <summary>
        /// Takes the device as an Int32, which is 32 bits wide on every platform, unlike the IntPtr
        /// device handles elsewhere in this class.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void OutputWindow_LocateDevice(Int32 aNPortDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern void veeCheckLicensing();

        [DllImport(VeeRunDllFileName)]
        public static extern void callStackGetData();

        /// <summary>
        /// Takes one opaque device pointer and returns nothing.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void callStackSelectOneItem(IntPtr device);

        /// <summary>
        /// The line number is a plain int with no range check here.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void findResults_FindObject(int aLine);

        [DllImport(VeeRunDllFileName)]
        public static extern void findResults_ActivateFindDialog();

        [DllImport(VeeRunDllFileName)]
        public static extern void findResults_UnHighlightLastFoundObject();

        [DllImport(VeeRunDllFileName)]
        public static extern void findResults_Help();

        [DllImport(VeeRunDllFileName)]
        public static extern bool profilerGetEnabled();  // underlying call must be re-entrant and non-blocking since it may be called on each eval loop

        /// <summary>
        /// The profiler calls take no handle, so they all act on one native profiler state.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void profilerInitialize();   

        [DllImport(VeeRunDllFileName)]
        public static extern void profilerStart();

        [DllImport(VeeRunDllFileName)]
        public static extern void profilerStop();

        [DllImport(VeeRunDllFileName)]
        public static extern void profilerClearResults();

        [DllImport(VeeRunDllFileName)]
        public static extern void profilerRefresh();

        /// <summary>
        /// The file name is copied as an ANSI string.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void profilerSaveResults(string profilerFileName);

        [DllImport(VeeRunDllFileName)]
        public static extern void profilerHelp();

        [DllImport(VeeRunDllFileName)]
        public static extern void profilerDoubleClickItem(int deviceIndex);

        [DllImport(VeeRunDllFileName)]
        public static extern void profilerColumnSort(int columNum);

        /// <summary>
        /// The two digit counts cross as ints and the three options as four-byte BOOLs, in native
        /// parameter order.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void profilerOptionsChanged(int proDigitsPerTime, int proDigitsTime, bool profilerShowZeroExecution, bool proOverwriteData, bool proCommaDelimited);

        [DllImport(VeeRunDllFileName)]
        public static extern void profilerActiveWindow();

        [DllImport(VeeRunDllFileName)]
        public static extern void profilerCloseWindow();

        [DllImport(VeeRunDllFileName)]
        public static extern void profilerFree();


        /// <summary>
        /// The name is read as a raw pointer but set through xyTraceSetName as an ANSI string, so
        /// reading and writing use different marshaling.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr xyTraceGetName(IntPtr aXyTrace);

        [DllImport(VeeRunDllFileName)]
        public static extern void xyTraceSetName(IntPtr aXyTrace, string name);

        [DllImport(VeeRunDllFileName)]
        public static extern int xyTraceGetIndexOfScale(IntPtr aXyTrace);

        /// <summary>
        /// Setting the scale index also passes the display handle, while the getter needs only the
        /// trace.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void xyTraceSetIndexOfScale(IntPtr aXyTrace, IntPtr aXyDisplay, int scaleIndex);

        [DllImport(VeeRunDllFileName)]
        public static extern int xyTraceGetDefaultColorIndex(IntPtr aXyTrace);

        [DllImport(VeeRunDllFileName)]
        public static extern int xyTraceGetColorIndex(IntPtr aXyTrace);

        /// <summary>
        /// The colour index uses the same int form as xyTraceGetColorIndex and
        /// xyTraceGetDefaultColorIndex.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void xyTraceSetColorIndex(IntPtr aXyTrace, int colorIndex);

        [DllImport(VeeRunDllFileName)]
        public static extern int xyTraceGetLineType(IntPtr aXyTrace);

        [DllImport(VeeRunDllFileName)]
        public static extern void xyTraceSetLineType(IntPtr aXyTrace, int lineType);

        [DllImport(VeeRunDllFileName)]
        public static extern int xyTraceGetPointType(IntPtr aXyTrace);

        [DllImport(VeeRunDllFileName)]
        public static extern void xyTraceSetPointType(IntPtr aXyTrace, int pointType);

        [DllImport(VeeRunDllFileName)]
        public static extern bool xyDisplayGetIsPolar(IntPtr aXyDisplay);

        [DllImport(VeeRunDllFileName)]
        public static extern int xyDisplayGetNumOfScales(IntPtr aXyDisplay);

        [DllImport(VeeRunDllFileName)]
        public static extern int xyDisplayGetNumOfTraces(IntPtr aXyDisplay);

        /// <summary>
        /// The trace count from xyDisplayGetNumOfTraces bounds the index for the same display
        /// handle.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr xyDisplayGetTraceAt(IntPtr aXyDisplay, int index);

        [DllImport(VeeRunDllFileName)]
        public static extern void xyDisplayRefreshBecauseOfTrace(IntPtr aXYDisplay);

        [DllImport(VeeRunDllFileName)]
        public static extern bool servIsDebugMode();

        /// <summary>
        /// The DebuggerInternal calls take one device handle. Most come in get and set pairs over
        /// BOOLs, ints, or strings that return as raw pointers.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool DebuggerInternal_IsContextSecured(IntPtr aNPortDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern bool DebuggerInternal_ToggleBreakpoint(IntPtr aNPortDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern  bool DebuggerInternal_GetActivateBreakpoint(IntPtr aNPortDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern  void DebuggerInternal_SetActivateBreakpoint(IntPtr aNPortDevice, bool aActivateBreakpoint);

        [DllImport(VeeRunDllFileName)]
        public static extern  bool DebuggerInternal_GetGotBreakpointExpression(IntPtr aNPortDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern  void DebuggerInternal_SetGotBreakpointExpression(IntPtr aNPortDevice, bool aGotBreakpointExpression);

        /// <summary>
        /// Returns the expression as a raw pointer, while DebuggerInternal_SetBreakpointExpression
        /// takes an ANSI string.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern  IntPtr DebuggerInternal_GetBreakpointExpression(IntPtr aNPortDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern  void DebuggerInternal_SetBreakpointExpression(IntPtr aNPortDevice, 
                                                       string aBreakpointExpression);

        [DllImport(VeeRunDllFileName)]
        public static extern  int DebuggerInternal_GetHitCountType(IntPtr aNPortDevice);

        /// <summary>
        /// The hit count setters return an int, unlike the other DebuggerInternal setters, which
        /// return nothing.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern  int DebuggerInternal_SetHitCountType(IntPtr aNPortDevice, int aHitCountType);

        [DllImport(VeeRunDllFileName)]
        public static extern  int DebuggerInternal_GetHitCountValue(IntPtr aNPortDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern  int DebuggerInternal_SetHitCountValue(IntPtr aNPortDevice, int aHitCountValue);

        [DllImport(VeeRunDllFileName)]
        public static extern  bool DebuggerInternal_GetGotBreakpointPrintMessage(IntPtr aNPortDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern  void DebuggerInternal_SetGotBreakpointPrintMessage(IntPtr aNPortDevice,
                                                      bool aGotBreakpointPrintMessage);
        /// <summary>
        /// Same split as the breakpoint expression pair: read as a raw pointer, written as an ANSI
        /// string.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern  IntPtr DebuggerInternal_GetBreakpointPrintMessage(IntPtr aNPortDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern  void DebuggerInternal_SetBreakpointPrintMessage(IntPtr aNPortDevice, 
                                                      string aBreakpointPrintMessage);

        [DllImport(VeeRunDllFileName)]
        public static extern  bool DebuggerInternal_GetContinueRun(IntPtr aNPortDevice);

        [DllImport(VeeRunDllFileName)]
        public static extern  void DebuggerInternal_SetContinueRun(IntPtr aNPortDevice, bool aContinueRun);

        /// <summary>
        /// Returns a managed string, so the native pointer is freed with CoTaskMemFree after
        /// copying.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern  string DebuggerInternal_GetBreakpointSymbolValue(IntPtr aNPortDevice,
                                                      string aSymbolName);

        [DllImport(VeeRunDllFileName)]
        public static extern  bool DebuggerInternal_GetIsBreakpointImported(IntPtr aNPortDevice);

        /// <summary>
        /// Passes a BOOL in and returns nothing.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern  void workspaceIsPropertiesSetup(bool aIsPropertiesSetup);
        [DllImport(VeeRunDllFileName)]
        public static extern bool workspaceIsBreakpointsActivated();

        [DllImport(VeeRunDllFileName)]
        public static extern void workspaceSyncBreakpointsActivated();

        [DllImport(VeeRunDllFileName)]
        public static extern void workspaceSyncBreakpointsDeactivated();

        /// <summary>
        /// activeXAutomationAssignDialog and activeXAutomationFreeDialog take the same objcClass
        /// pointer, and both return an IntPtr.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr activeXAutomationFreeDialog(IntPtr objcClass);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr activeXAutomationAssignDialog(IntPtr objcClass, IntPtr controlPtr);

        [DllImport(VeeRunDllFileName)]
        public static extern void activeXAutomationInitItem(IntPtr objcClass);

        [DllImport(VeeRunDllFileName)]
        public static extern void activeXAutomationApplyChange(IntPtr objcClass, IntPtr listHead);

        /// <summary>
        /// listHead is an out parameter, so native code can set it, while listTail is passed by
        /// value, so nothing written to that argument returns.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr activeXConstructList(IntPtr objcClass, IntPtr typeInfo, out IntPtr listHead, IntPtr listTail);

        /// <summary>
        /// clsid comes back as an out string: the marshaler copies the ANSI text and frees the
        /// native pointer with CoTaskMemFree.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr activeXAutomationBrowseDLL(IntPtr objcClass, string fileName, out string clsid);

        [DllImport(VeeRunDllFileName)]
        public static extern void activeXAutomationAddListViewItem(IntPtr objcClass, IntPtr typeInfo);

        [DllImport(VeeRunDllFileName)]
        public static extern string activeXAutomationGetLibClsid(IntPtr objcClass, IntPtr typeInfo);

        /// <summary>
        /// The model returned here is the handle that activeXControlFreeModel, InitItem,
        /// ApplyChange, ConstructList, BrowseDLL and AddListViewItem take.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr activeXControlCreatModel();

        [DllImport(VeeRunDllFileName)]
        public static extern void activeXControlFreeModel(IntPtr actXControlModel);

        [DllImport(VeeRunDllFileName)]
        public static extern void activeXControlInitItem(IntPtr actXControlModel);

        [DllImport(VeeRunDllFileName)]
        public static extern void activeXControlApplyChange(IntPtr actXControlModel, IntPtr listHead);

        /// <summary>
        /// Same shape as activeXConstructList: listHead out, listTail by value.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr activeXControlConstructList(IntPtr actXControlModel, IntPtr typeInfo, out IntPtr listHead, IntPtr listTail);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr activeXControlBrowseDLL(IntPtr actXControlModel, string fileName);

        [DllImport(VeeRunDllFileName)]
        public static extern void activeXControlAddListViewItem(IntPtr actXControlModel, IntPtr typeInfo);

        /// <summary>
        /// Returns a managed string, with CoTaskMemFree applied to the native pointer.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern string activeXControlGetLibClsid(IntPtr typeInfo);

        [DllImport(VeeRunDllFileName)]
        public static extern void activeXControlFreeTypeLibInfo(IntPtr typeInfo);

        //
        // additional functions for activeX controls
        //

        [DllImport(VeeRunDllFileName)]
        public static extern bool isActiveXEnabled();

        /// <summary>
        /// Takes no arguments and returns nothing.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void relayoutActiveXControlMenu();

        [DllImport(VeeRunDllFileName)]
        public static extern bool isDotNetEnabled();

        //
        // dotNetComDialog.cpp
        //

        [DllImport(VeeRunDllFileName)]
        public static extern void dotNetCOMDialogInitialize();

        [DllImport(VeeRunDllFileName)]
        public static extern void tabCOMClicked();

        /// <summary>
        /// Returns a BOOL that initSelectedList can take back as bImportNamespace.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern bool isImportNamespaces();

        [DllImport(VeeRunDllFileName)]
        public static extern void initSelectedList(bool bImportNamespace);

        /// <summary>
        /// addDotNetSelectedList and addCOMSelectedList each take an opaque reference tag pointer.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void addDotNetSelectedList(IntPtr tagReference);

        [DllImport(VeeRunDllFileName)]
        public static extern void addCOMSelectedList(IntPtr tagReference);

        [DllImport(VeeRunDllFileName)]
        public static extern void dotNetReferenceSelectionChanged(IntPtr tagReference);

        [DllImport(VeeRunDllFileName)]
        public static extern void comReferenceSelectionChanged(IntPtr tagReference);

        [DllImport(VeeRunDllFileName)]
        public static extern void dotNetCOMButtonOKClicked();

        /// <summary>
        /// The file name is marked LPStr, the same as the default ANSI form.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void dotNetCOMButtonBrowseClicked(
                                    [MarshalAs(UnmanagedType.LPStr)] string fileName);

        [DllImport(VeeRunDllFileName)]
        public static extern void dotNetCOMReferencesHelp();

        [DllImport(VeeRunDllFileName)]
        public static extern void dotNetCOMDialogFree();

        //
        // default preferences internal
        //

        [DllImport(VeeRunDllFileName)]
        public static extern bool defPrefApplySettings(IntPtr objcClass);

        /// <summary>
        /// defPrefAssignDialog and defPrefFreeDialog mirror the ActiveX assign and free pair: an
        /// objcClass pointer in, an IntPtr out.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr defPrefAssignDialog(IntPtr objcClass, IntPtr controlPtr);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr defPrefFreeDialog(IntPtr objcClass);

        /// <summary>
        /// Every result except defaultColorIndex is an out. colorName is an out LPStr string, which
        /// the marshaler copies and then frees with CoTaskMemFree.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void defPrefShowColorDialog(
                                                          out int selectedColorIndex,
                                                          int defaultColorIndex,
                                                          out int r, 
                                                          out int g, 
                                                          out int b,
                                                          [MarshalAs(UnmanagedType.LPStr)] out string colorName);

        [DllImport(VeeRunDllFileName)]
        public static extern void defPrefShowColorCodingDialog(IntPtr objcClass);

        [DllImport(VeeRunDllFileName)]
        public static extern void defPrefImportColorCoding(IntPtr objcClass);

        [DllImport(VeeRunDllFileName)]
        public static extern void defPrefExportColorCoding(IntPtr objcClass);

        [DllImport(VeeRunDllFileName)]
        public static extern void defPrefSaveConfigSettings(IntPtr objcClass);

        /// <summary>
        /// The colour coding text is copied as LPStr, the same as the default ANSI form.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void defPrefParseColorCoding(
                                                          [MarshalAs(UnmanagedType.LPStr)] string colorCodingStr);


        // fontSettingsStr will end up as: fontIndex, fontSize, fontBold, fontItalic,...
        [DllImport(VeeRunDllFileName)]
        public static extern void defPrefParseFontSettings(
                                                          [MarshalAs(UnmanagedType.LPStr)] string fontSettingsStr);

        [DllImport(VeeRunDllFileName)]
        public static extern void defPrefResetColorFontPage();

        [DllImport(VeeRunDllFileName)]
        public static extern void defPrefRefreshColorFontPage(IntPtr objcClass);

        [DllImport(VeeRunDllFileName)]
        public static extern bool defPrefReadSysConfigSucceed();

        /// <summary>
        /// elementName is an ANSI string, and grayscale is a plain int rather than a BOOL.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void defPrefParsePrintingSettings([MarshalAs(UnmanagedType.LPStr)] string elementName, int grayscale);

        //
        // instrument manager (veegpib) related functions.
        //

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr SCPIXMLDirName();

        /// <summary>
        /// Returns a managed string, so the native pointer must be CoTaskMemAlloc memory.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern string TerminalGetName(IntPtr terminalPtr);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr dotNetNamespaceInitializeDialog(
          IntPtr objcClass, IntPtr controlPtr);

        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr dotNetNamespaceFreeDialog(IntPtr objcClass);

        /// <summary>
        /// name is copied as ANSI, and arrayPtr is passed by value, so any results must go into
        /// memory that it already addresses.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr dotNetNamespaceConstructList(string name, IntPtr arrayPtr);

        /// <summary>
        /// Takes the dialog pointer and the same array pointer that dotNetNamespaceConstructList
        /// filled.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern IntPtr dotNetNamespaceApplyConstructedList(IntPtr objcClass, IntPtr arrayPtr);

        /// <summary>
        /// evoSetModified and evoTerminalChanged both take one view pointer and return nothing.
        /// </summary>
        [DllImport(VeeRunDllFileName)]
        public static extern void evoSetModified(IntPtr evoView);

        [DllImport(VeeRunDllFileName)]
        public static extern void evoTerminalChanged(IntPtr evoView);

    }
}
