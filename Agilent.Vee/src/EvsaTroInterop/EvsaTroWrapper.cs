/*
 * Lazily creates one process-wide wrapper that hosts an EvsaTro object in a separate AppDomain and
 * hands that object to callers. GetEvsaTroObject is the entry point: on first use
 * InitializeEvsaTroObject creates the domain and uses GetAppBaseDir for its base folder, a freshly
 * recreated Cache folder. It then creates a VeeResolver and an EvsaTro inside the domain and gives
 * EvsaTro the shared image lists. ReleaseEvsaTroObject, which Dispose also reaches, drops the
 * handles, unloads the domain and deletes the Cache folder. The static bitmap lists are not
 * cleared on release, so a later domain reuses them.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Security.Permissions;
using System.Collections;
using System.Windows.Forms;
using System.Security.Policy;
using Agilent.Vee.Utils;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Win32Interop;

namespace Agilent.Vee.EvsaTroInterop
{
	/// <summary>
	/// Process-wide singleton. It owns one separate AppDomain hosting EvsaTro, the app base folder,
	/// and image lists that are reused across domains.
	/// </summary>
	public class EvsaTroWrapper : System.IDisposable
	{
		/// <summary>
		/// Set on every Dispose call, including the finalizer path, so a second Dispose(true) does
		/// not release again.
		/// </summary>
		private bool m_disposed = false;
		/// <summary>
		/// Filled once, on the first successful domain creation, and kept for the life of the
		/// process; the order of the Add calls fixes each image's position in the list.
		/// </summary>
		static ArrayList s_bitmaps;
		static ArrayList s_toolBarBitmaps;
		private static EvsaTroWrapper s_evsaTroWrapper = null;
		/// <summary>
		/// Null means the next GetAppBaseDir call rebuilds the Cache folder; GetEvsaTroObject and
		/// ReleaseEvsaTroObject reset it to null.
		/// </summary>
		private String m_appBaseDir = null;
		private EvsaTro m_evsaTroHandle = null;
		/// <summary>
		/// Non-null means the domain and EvsaTro already exist; GetEvsaTroObject uses this to
		/// choose between creating and reusing.
		/// </summary>
		private AppDomain m_appDomainHandle = null;
		
	
		#region Constructors and Destructors

        /// <summary>
        /// Private, so the only instance comes from g_evsaTroWrapper.
        /// </summary>
        private EvsaTroWrapper()
        {
        }

		public void Dispose()
		{
			// The finalizer is suppressed only after the release in Dispose(true) has run.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// Free the instance variables of this object.
		private void Dispose(bool disposing)
		{
			// From the finalizer, disposing is false, so no domain is unloaded and only the flag
			// is set.
			if (disposing && !m_disposed)
			{
				// Release runs only when at least one of the three handles is still held.
				if (m_appDomainHandle != null || m_evsaTroHandle != null || m_appBaseDir != null)
				{
					ReleaseEvsaTroObject();
				}
			}
			m_disposed = true;
		}
		~EvsaTroWrapper()
		{
			Dispose(false);
		}
		#endregion
		

		#region Public Static Properties

        /// <summary>
        /// Creates the instance on first read and returns the same one afterwards.
        /// </summary>
        public static EvsaTroWrapper g_evsaTroWrapper 
		{
            get
            {
                if (s_evsaTroWrapper == null)
                {
                    s_evsaTroWrapper = new EvsaTroWrapper();
                }
                return s_evsaTroWrapper;
            }
         }
        #endregion


        #region Public Static Methods
        /// <summary>
        /// Creates a VeeResolver inside the given domain from its assembly file, passing the
        /// Managed2Vee assembly path and the running program's name without extension; the
        /// unwrapped instance is not kept.
        /// </summary>
        public static void IntializeVeeResolver(AppDomain appDomain)
        {
            VeeResolver veeResolver = new VeeResolver();
            Assembly veeResolverAssembly = veeResolver.GetType().Assembly;
            Managed2Vee managed2Vee = new Managed2Vee();
            // Find the location of hte currently executing libraryCollection assembly
            string filepath = managed2Vee.GetType().Assembly.Location;
            if (filepath.StartsWith("file:///"))
            {
                filepath = filepath.Substring(8);
            }
            else if (filepath.StartsWith("file://"))
            {
                filepath = filepath.Substring(7);
            }

            // parameters to the EvsaTro constructor
            Object[] parameters = new Object[2];
            parameters[0] = filepath;
            // The native name is read in two steps, length first, then a copy into a builder of
            // that capacity. For example "C:\progs\test.vee" gives "test".
            int numberOfChars = VeerunNativeMethods.VEERUNDLL_QFULLNAMEgetStrlen();
            StringBuilder args = new StringBuilder(numberOfChars);
            VeerunNativeMethods.VEERUNDLL_QFULLNAMEcopy(args, numberOfChars);
            String programName = args.ToString();
            parameters[1] = Path.GetFileNameWithoutExtension(programName);

            appDomain.CreateInstanceFromAndUnwrap(veeResolverAssembly.Location,
                                                       "Agilent.Vee.Utils.VeeResolver",
                                                       true, 	// ignorecase
                                                       BindingFlags.Default,
                                                       null, 	// null default binder
                                                       parameters,
                                                       null, 	// no cultureinfo
                                                       null, 	// no activation attributes
                                                       null);  // no security attributes
        }
		#endregion	


		#region Public Instance Methods

		public EvsaTro GetEvsaTroObject()
		{
			EvsaTro evsaTroObject = null;
			try
			{

				// No domain yet means this is the first request, or the first since a release.
				if (m_appDomainHandle == null)
				{
					evsaTroObject = InitializeEvsaTroObject();
				}
				else
				{
					evsaTroObject = m_evsaTroHandle;
				}
			}
			catch (Exception exception)
			{
				// The first failure is logged only as caution information, and only when the debug
				// level is above zero.
				if (VeerunNativeMethods.getDebugLevel() > 0)
				{
					string info = exception.GetType().FullName;
					VeerunNativeMethods.addCautionInfo(info);
					info = exception.Message;
					VeerunNativeMethods.addCautionInfo(info);
				}
                if (m_appBaseDir != null)
                {
                    // Clearing the base folder makes the retry rebuild the Cache folder through
                    // GetAppBaseDir.
                    m_appBaseDir = null;
                }
				try
				{
					// Second and last attempt; if it also throws, the failure is reported as
					// errors and null is returned.
					evsaTroObject = InitializeEvsaTroObject();
				}
				catch (Exception exception1)
				{
					VeerunNativeMethods.addErrorInfo("There may be a problem with your VEE installation.");
					String info = exception1.GetType().FullName;
					VeerunNativeMethods.addErrorInfo(info);
					info = exception1.Message;
					VeerunNativeMethods.addErrorInfo(info);
					short error = VeerunNativeMethods.veeErrorNumberForeDotNetGetEvsaTro();
					VeerunNativeMethods.reportError(error);
				}  
			}
			// Null when both attempts failed.
			return evsaTroObject;	
		}

		/// <summary>
		/// Shows the unhandled exception's full text in an error message box; attached only to the
		/// domain being unloaded.
		/// </summary>
		private static void NotifyUnhandledException(object sender, UnhandledExceptionEventArgs args)
		{
			Exception unhandledException = (Exception)args.ExceptionObject;
			string info = "An unhandled exception has occurred when unloading .NET assemblies." +
				"\n\nYour VEE program file is safe and has already been saved." +
				"\n\nIf Just-in-time (JIT) debugging is enabled, the exception will be caught by JIT." +
				"\n\nPlease check the .NET assemblies with the following information:\n\n";
			info += unhandledException.ToString();
			System.Windows.Forms.MessageBox.Show(info, "Agilent VEE", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Callers must hold permission to control application domains.
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.Demand, ControlAppDomain = true)]
		public void ReleaseEvsaTroObject()
		{
			if (m_evsaTroHandle != null)
			{
				m_evsaTroHandle = null;
			}
			if (m_appDomainHandle != null)
			{
				AppDomain appDomain = m_appDomainHandle;
				// Subscribed before Unload so exceptions raised in that domain during unloading
				// reach the message box.
				appDomain.UnhandledException += new UnhandledExceptionEventHandler(NotifyUnhandledException);
				AppDomain.Unload(appDomain);
				m_appDomainHandle = null;
			}
			if (m_appBaseDir != null)
			{
				m_appBaseDir = null;
			}

			//  remove assembly bitmaps file and vee components cahe file
			string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			int numberOfChars = VeerunNativeMethods.VEE_PROGRAMS_DIRgetStrlen();
			StringBuilder args = new StringBuilder(numberOfChars);
			VeerunNativeMethods.VEE_PROGRAMS_DIRcopy(args, numberOfChars);
			String veeProgramDir = args.ToString();
			String baseDir = Path.Combine(personal, veeProgramDir);
			String cache = Path.Combine(baseDir, "Cache");
			try
			{
				if (Directory.Exists(cache))
				{
					Directory.Delete(cache, true);
				}
			}
			catch (Exception)
			{
				// While doing this close VEE will already remove this folder therefore, the Delete could throw a IO exception
			}
		}

        /// <summary>
        /// With false, returns the current value without creating anything, so the result can be
        /// null.
        /// </summary>
        public String GetAppBaseDir(bool createAppBaseDir)
        {
            if (createAppBaseDir)
            {
                return GetAppBaseDir();
            }
            return m_appBaseDir;
        }

		public String GetAppBaseDir()
		{
			if (m_appBaseDir == null)
			{
				String personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				int numberOfChars = VeerunNativeMethods.VEE_PROGRAMS_DIRgetStrlen();
				StringBuilder args = new StringBuilder(numberOfChars);
				VeerunNativeMethods.VEE_PROGRAMS_DIRcopy(args, numberOfChars);
				String veeProgramDir = args.ToString() ;
				String baseDir = Path.Combine(personal, veeProgramDir);
				String cache = Path.Combine(baseDir, "Cache");
				
				//delete stale cache folder
				try
				{
					if (Directory.Exists(cache))
					{
						Directory.Delete(cache, true);
					}
					
				}
				catch (Exception)
				{
					// while doing this close VEE will already remove this folder therefore, the Delete could throw a IO exception
				}

				try
				{
					Directory.CreateDirectory(cache);
				}
				catch (Exception ex)
				{
					// Creation failure is reported only at a debug level above zero, and the path
					// is cached anyway.
					if (VeerunNativeMethods.getDebugLevel() > 0)
					{
						string info = ex.GetType().FullName;
						VeerunNativeMethods.addCautionInfo(info);
						info = ex.Message;
						VeerunNativeMethods.addCautionInfo(info);
						VeerunNativeMethods.reportCaution("Could not create Application Base Directory.");
					}
				}
				m_appBaseDir = cache;
			}
			return m_appBaseDir;
		}

        /// <summary>
        /// An existing directory is stored with a trailing backslash, and an existing file is
        /// replaced by its folder; for example "C:\data\prog.vee" gives "C:\data\". Any other
        /// input, including null, leaves the value null.
        /// </summary>
        public void SetAppBaseDir(string appBaseDir)
        {
            if (m_appBaseDir != null)
            {
                m_appBaseDir = null;
            }
            if (appBaseDir != null)
            {
                if (Directory.Exists(appBaseDir))
                {
                    // make sure it ends with a trailing slash
                    if ((appBaseDir.Length > 0) && (!appBaseDir.EndsWith("\\")))
                    {
                        appBaseDir = appBaseDir + "\\";
                    }
                    if (appBaseDir.Length == 0)
                    {
                        appBaseDir = Environment.CurrentDirectory;
                    }
                    m_appBaseDir = appBaseDir;
                }
                else if (File.Exists(appBaseDir))
                {
                    String path = Path.GetDirectoryName(Path.GetFullPath(appBaseDir));
                    // make sure it ends with a trailing slash
                    if ((path.Length > 0) && (!path.EndsWith("\\")))
                    {
                        path = path + "\\";
                    }

                    if (path.Length == 0)
                    {
                        path = Environment.CurrentDirectory;
                    }
                    m_appBaseDir = path;
                }
                else
                {
                    m_appBaseDir = null;
                }
            }
            else
            {
                m_appBaseDir = null;
            }
        }
		
		/// <summary>
		/// Returns null without doing anything when a domain already exists.
		/// </summary>
		private EvsaTro InitializeEvsaTroObject()
		{
			AppDomain appDomain = null;
			EvsaTro evsaTroObject = null;
			if (m_appDomainHandle == null)
			{
                // The domain's base path comes from GetAppBaseDir, and the final false turns off
                // shadow copying.
                appDomain = AppDomain.CreateDomain("VEE .NET AppDomain", null, GetAppBaseDir(), null, false);
                // The resolver must exist in the new domain before EvsaTro is created there.
                IntializeVeeResolver(appDomain);
				// Created with the current native thread id and passed as EvsaTro's first
				// constructor argument.
				Managed2Vee managed2Vee = new Managed2Vee(Win32NativeMethods.GetCurrentThreadId());
                // Find the location of hte currently executing libraryCollection assembly
                string filepath = managed2Vee.GetType().Assembly.Location;
                if (filepath.StartsWith("file:///"))
                {
                    filepath = filepath.Substring(8);
                }
                else if (filepath.StartsWith("file://"))
                {
                    filepath = filepath.Substring(7);
                }

                // parameters to the EvsaTro constructor
                Object[] parameters = new Object[2];
                // The order must match EvsaTro's constructor: the Managed2Vee instance, then the
                // assembly path.
                parameters[0] = managed2Vee;
                parameters[1] = filepath;

                // Loads type "EvsaTro" from assembly "evsatro" in the new domain, ignoring case.
                // Arguments follow the parameters array order.
                evsaTroObject = (EvsaTro)appDomain.CreateInstanceAndUnwrap("evsatro",
                                                                            "EvsaTro",
                                                                            true,	// ignorecase
                                                                            BindingFlags.Default,
                                                                            null,	// null default binder
                                                                            parameters,
                                                                            null,	// no cultureinfo
                                                                            null,	// no activation attributes
                                                                            null);	// no security attributes
				// Handles are stored only after EvsaTro has been created in the domain.
				m_appDomainHandle = appDomain;
				m_evsaTroHandle = evsaTroObject;
                // "bmpPEMethod" is added twice, at two positions, so the list has 23 entries.
                if (s_bitmaps == null)
                {
                    s_bitmaps = new ArrayList();
                    s_bitmaps.Add(GetBitmapByName("bmpInterface"));
                    s_bitmaps.Add(GetBitmapByName("bmpMain"));
                    s_bitmaps.Add(GetBitmapByName("bmpStruct"));
                    s_bitmaps.Add(GetBitmapByName("bmpEnum"));
                    s_bitmaps.Add(GetBitmapByName("bmpPEMethod"));
                    s_bitmaps.Add(GetBitmapByName("bmpSmethod"));
                    s_bitmaps.Add(GetBitmapByName("bmpField"));
                    s_bitmaps.Add(GetBitmapByName("bmpSfield"));
                    s_bitmaps.Add(GetBitmapByName("bmpViewProperties"));
                    s_bitmaps.Add(GetBitmapByName("bmpOlesprop"));
                    s_bitmaps.Add(GetBitmapByName("bmpConst"));
                    s_bitmaps.Add(GetBitmapByName("bmpAssembly"));
                    s_bitmaps.Add(GetBitmapByName("bmpNamespace"));
                    s_bitmaps.Add(GetBitmapByName("bmpEventHandler"));
                    s_bitmaps.Add(GetBitmapByName("bmpPEMethod"));
                    s_bitmaps.Add(GetBitmapByName("bmpGlobalVariable"));
                    s_bitmaps.Add(GetBitmapByName("bmpContextVariable"));
                    s_bitmaps.Add(GetBitmapByName("bmpInstrManager"));
                    s_bitmaps.Add(GetBitmapByName("bmpKeyword"));
                    s_bitmaps.Add(GetBitmapByName("IMInstrument"));
                    s_bitmaps.Add(GetBitmapByName("bmpUO"));
                    s_bitmaps.Add(GetBitmapByName("bmpTerminal"));
                    s_bitmaps.Add(GetBitmapByName("bmpFunction"));
                }
                // Every EvsaTro created in the process receives this same list instance.
                evsaTroObject.RawImages = s_bitmaps;

                if (s_toolBarBitmaps == null)
                {
					s_toolBarBitmaps = new ArrayList();
                    s_toolBarBitmaps.Add(GetBitmapByName("bmpFileNew"));
                    s_toolBarBitmaps.Add(GetBitmapByName("bmpLess"));
                    s_toolBarBitmaps.Add(GetBitmapByName("bmpMore"));
                    s_toolBarBitmaps.Add(GetBitmapByName("bmpEditFind"));
                }
                evsaTroObject.RawToolBarImages = s_toolBarBitmaps;
			}
			return evsaTroObject;
		}
   
		/// <summary>
		/// Loads a native bitmap handle by resource name and returns its content encoded as BMP
		/// bytes through a memory stream.
		/// </summary>
		private static byte[] GetBitmapByName(String imageName)
		{
			
			IntPtr hBitmap = VeerunNativeMethods.workspaceLoadManagedImageFromResource(imageName);

			MemoryStream ms = new MemoryStream();
			System.Drawing.Image.FromHbitmap(hBitmap).Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
			return ms.GetBuffer();
		}

		#endregion

    }
}
