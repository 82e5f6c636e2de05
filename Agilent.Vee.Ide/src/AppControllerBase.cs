using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Agilent.Vee.Ide
{
	/// <summary>This is the controller that is run from Program.Main.  It holds the message pump, main form, and things like services.</summary>
	public abstract class AppControllerBase : IMessageFilter
	{
		public abstract Form MainForm { get; protected set; }
		
		protected IServiceContainer m_serviceContainer;
		protected Agilent.Vee.Ide.Services.IdeApplication m_application;
		protected int m_flavor;
		protected bool m_isShowIoConfig;
		protected bool m_isShowPrefConfig;
		protected bool m_prevModifiedStatus = true; // save the modified status to reduce the title bar redraw.
		private Agilent.Vee.Ide.Services.IdleProcessor m_idleProcessorService;

		/// <summary>AppController Constructor</summary>
		protected AppControllerBase()
		{
			// Services are registered in the shared ServiceManager singleton, so other components
			// reach them without a reference to this controller.
			this.m_serviceContainer = Agilent.Vee.Services.ServiceManager.Instance;
		}

		public static ServerModeInfo ServerModeInfo
		{
			get { return (ServerModeInfo)VeerunNativeMethods.callserverGetServerMode(); }
		}

		/// <summary>This is the main method appcontroller called from Program.Main().</summary>
		/// <param name="flavor">an entry in the Flavor enumeration</param>
		/// <param name="args">the command line args from the environment</param>
		public int Run(int flavor, string[] args)
		{
			int exitCode = 0;

			// allow dispatch cross-thread runloop to stop us too.
			Control.CheckForIllegalCrossThreadCalls = false;

			// flavor is the entry point from here.
			m_flavor = flavor;
			VeerunNativeMethods.veerunApplyFlavor(flavor);

			// Registration switches only register or unregister the automation servers, or
			// relaunch elevated to do so; the process then exits with 0 without building any UI or
			// calling veerunShutdown.
			if (RegisterServer())
			{
				return 0;
			}

			try
			{
				InitializeApp(args);
				AddInManager.Instance.VeeStartupComplete();

				// In background server mode no message loop is started here, so Run goes straight
				// to shutdown once initialization completes.
				if (ServerModeInfo != ServerModeInfo.Background)
				{
					// main form was setup in InitializeApp.
					Application.Run(MainForm);
				}
			}
			catch (Exception ex)
			{
				HandleException(ex, false);
			}
			finally
			{
				// Shutdown runs even after a startup failure, and the native runtime's return
				// value becomes the process exit code.
				AddInManager.Instance.VeeBeginShutDown();
				exitCode = VeerunNativeMethods.veerunShutdown();
			}
			return exitCode;
		}

		/// <summary>Load user settings for Main Form.</summary>
		protected void LoadUserSettingsForMainForm()
		{
			IUserSettings us = (IUserSettings)m_serviceContainer.GetService(typeof(SUserSettings));
			Rectangle defBounds = new Rectangle(20, 20, 950, 750);

			// get default app window position
			FormWindowState aws = us.Read<FormWindowState>(UserSettingSection.PropertiesSetting, "AppWindowState", FormWindowState.Normal);
			// A maximized or minimized window would report its maximized or minimized bounds, so
			// for those states the last restored bounds are used instead, letting the window come
			// back to its normal size later.
			if (aws == FormWindowState.Normal)
			{
				MainForm.Bounds = us.Read(UserSettingSection.PropertiesSetting, "AppWindowBounds", defBounds);
			}
			else
			{
				MainForm.Bounds = us.Read(UserSettingSection.PropertiesSetting, "AppWindowRestoredBounds", defBounds);
			}

			// check if the app window is in a monitor
			bool isAppBoundsInMonitor = false;
			Screen[] monitors = Screen.AllScreens;
			// The whole window must fit inside a single monitor; a window that straddles two
			// monitors, or sits on one that is no longer attached, fails this test and is reset to
			// the default bounds.
			foreach (Screen sc in monitors)
			{
				if (sc.Bounds.Contains(this.MainForm.Bounds))
				{
					isAppBoundsInMonitor = true;
					break;
				}
			}

			// reset to default values if the app window position is out of the monitor
			if (!isAppBoundsInMonitor)
			{
				MainForm.Bounds = defBounds;
			}

			// A saved minimized state is never reapplied, so the window opens Normal instead; only
			// the -iconic switch starts it minimized.
			if (aws != FormWindowState.Minimized)
			{
				this.MainForm.WindowState = aws;
			}
		}

		#region virtual methods OVERRIDE ME
		// custom init intended for any of the flavord of init_panel
		protected virtual void CustomInitApp(DispDriverSite dispDriverSite, string[] args)
		{
			throw new InvalidOperationException("I'm abstract AppControllerBase, how'd you get here?");
		}

		// intended to be overridden for custom form.
		protected virtual Form InitMainForm(DispDriverSite dispDriverSite, int flavor)
		{
			throw new InvalidOperationException("I'm abstract AppControllerBase, how'd you get here?");
		}

		// factory method for tool windows.
		protected virtual IWindowManager InitWindowManager()
		{
			throw new InvalidOperationException("I'm abstract AppControllerBase, how'd you get here?");
		}

		// intended to add services for settings and model switching stuffs.
		protected virtual void InitializeBaseServices()
		{
			// Registration order matters: the application service depends on the services
			// registered before it, and user settings read m_flavor, so Run must set the flavor
			// before this runs.
			IWindowManager iwm = InitWindowManager();
			m_serviceContainer.AddService(typeof(SWindowManager), iwm);

			// idle processing
			m_idleProcessorService = new Agilent.Vee.Ide.Services.IdleProcessor();
			m_serviceContainer.AddService(typeof(SIdleProcessor), m_idleProcessorService);

			// App Service has a dependency on the compositeselection service so do this after
			// Debugger Service has a dependency on the app Service so do this after.
			m_application = new Agilent.Vee.Ide.Services.IdeApplication();
			m_serviceContainer.AddService(typeof(SApplication), m_application);
			m_application.SolutionOpened += new EventHandler<SolutionEventArgs>(this.HandleApplicationSolutionOpened);
			((Agilent.Vee.Ide.Services.IApplicationInternal)m_application).SolutionNameChangedEvent += new EventHandler(this.HandleSolutionNameChangedEvent);

			// IUserSettings service.
			IUserSettings iUserSettings = new Agilent.Vee.Ide.Services.UserSettings(m_flavor);
			m_serviceContainer.AddService(typeof(SUserSettings), iUserSettings);

			// IColorCodingSettings service.
			IColorCodingSettings iExeSettings = new Agilent.Vee.Ide.Services.ColorCodingSetting();
			m_serviceContainer.AddService(typeof(SColorCodingSettings), iExeSettings);
			
			// IEvoManager service
			IEvoManager iEvoManager = new Agilent.Vee.Services.EvoManager();
			m_serviceContainer.AddService(typeof(SEvoManager), iEvoManager);
		}

		protected virtual void ShutdownApp()
		{
			// Removing the IWindowManager early from the serviceProvider causes most all DocPanes to dispose early.
			// This causes a quicker and safer code path below when UnloadAddins checks whether all windows are closed.
			Agilent.Vee.Services.ServiceManager.Instance.RemoveService(typeof(SWindowManager));

			// SInstrumentManagerInternal is removed unconditionally, but the evo manager is
			// removed only after GetService shows it is registered.
			Agilent.Vee.Services.ServiceManager.Instance.RemoveService(typeof(Agilent.Vee.Ide.Services.SInstrumentManagerInternal));

			// remove evo Manager service
			Agilent.Vee.ObjectModel.IEvoManager iEvoManager = Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SEvoManager)) as Agilent.Vee.ObjectModel.IEvoManager;
			if (iEvoManager != null)
			{
				Agilent.Vee.Services.ServiceManager.Instance.RemoveService(typeof(SEvoManager));
			}

			// Add-ins are told that shutdown has begun before they are unloaded, so an add-in can
			// finish its work while its windows and services are still reachable.
			AddInManager.Instance.VeeBeginShutDown();
			AddInManager.Instance.UnloadAddins();
		}		
		#endregion virtual methods OVERRIDE ME

		// This also reconstructs arguments, could be separated easily.
		#region private or protected static methods
		/// <summary>Handle VEE's command line switches.</summary>
		/// <param name="args">the raw command line.</param>
		/// <param name="defaultSizeOverridden">set when a switch changed the default window size or state.</param>
		protected string PreprocessCommandLineArgs(string[] args, out bool defaultSizeOverridden)
		{
			StringBuilder optString = new StringBuilder();
			defaultSizeOverridden = false;
			// Switches that set window size or state are consumed here and never reach the
			// returned string; every other argument is passed on, separated by spaces and with a
			// trailing space.
			for (int i = 0; i < args.Length; i++)
			{
				string arg = args[i];
				switch (arg.ToLowerInvariant())
				{
					case "-iconic":
						MainForm.WindowState = FormWindowState.Minimized;
						defaultSizeOverridden = true;
						break;

					case "-maximize":
						this.MainForm.WindowState = FormWindowState.Maximized;
						defaultSizeOverridden = true;
						break;

					// A -geometry given as the last argument has no value and is silently ignored.
					case "-geometry":
						// Unix geometry parsing not quite like DotNet so we have ParseGeometryArg method.
						if (++i < args.Length)
						{
							string geometrySpec = args[i];
							// This overwrites any flag set by an earlier -iconic or -maximize, so
							// if the geometry has no size part the result can be false.
							defaultSizeOverridden = ParseGeometryArg(geometrySpec.ToLowerInvariant());
						}
						break;
					default:
						// -ioconfig and -prefconfig are matched case-sensitively, unlike the
						// switches above, and are still passed through in the returned string.
						if (arg.Equals(@"-ioconfig"))
						{
							m_isShowIoConfig = true;
						}
						if (arg.Equals(@"-prefconfig"))
						{
							m_isShowPrefConfig = true;
						}
						// Any argument containing a backslash, which usually marks a file path, is
						// wrapped in double quotes so that embedded spaces survive when the string
						// is split again.
						if (arg.Contains(@"\"))
						{
							optString.Append("\"");
						}
						optString.Append(arg);
						if (arg.Contains(@"\"))
						{
							optString.Append("\"");
						}
						optString.Append(" ");
						break;
				} // end switch
			}
			return optString.ToString();
		}

		/// <summary>Parse geometry and apply to MainForm.</summary>
		/// <param name="geometrySpec">custom text X11.18.5</param>
		protected bool ParseGeometryArg(string geometrySpec)
		{
			// for Winforms there is no -geometry parser.
			// I will reset the window size and position to what was specified.

			// BUG400440  This would return 1024x768 for blank string.
			// So check for plus or minus position.
			// Assume theres no plus or minus in the width height chunk.
			bool isDefaultSizeOverridden = false;

			try
			{
				char[] plusOrMinus = new char[] { '+', '-' };
				string widthHeight = geometrySpec;
				// The first '+' or '-' ends the size part; for example "800x600+10-20" gives a
				// size of "800x600" and a position of "+10-20".
				int trailPos = geometrySpec.IndexOfAny(plusOrMinus);
				if (trailPos >= 0)
				{
					widthHeight = geometrySpec.Substring(0, trailPos);
				}

				// This could be reduced... but the int to short coercion is easy to miss.
				if (!string.IsNullOrEmpty(widthHeight))
				{
					// SizeConverter expects "width,height", so "800x600" becomes "800,600";
					// setting an explicit size also leaves the maximized or minimized state.
					widthHeight = widthHeight.Replace("x", ",");
					System.Drawing.SizeConverter sc = new SizeConverter();
					this.MainForm.Size = (System.Drawing.Size)sc.ConvertFromInvariantString(widthHeight);

					this.MainForm.WindowState = FormWindowState.Normal;
					isDefaultSizeOverridden = true;
				}

				// then trailing position.
				// "+44+44" or "+44-44" or "-4-4"
				// cant get any farther than this lastIndexOf
				if (trailPos >= 0)
				{
					string positionSpec = geometrySpec.Substring(trailPos);
					string trailSecond = null;
					// The last sign marks the start of the Y value only when it is past index 1;
					// for "+10-20" it is at index 3, giving X "+10" and Y "-20", while "+10" alone
					// sets X only.
					trailPos = positionSpec.LastIndexOfAny(plusOrMinus);
					if (trailPos > 1)
					{
						trailSecond = positionSpec.Substring(trailPos);
						positionSpec = positionSpec.Substring(0, trailPos);
					}
					int primary = int.Parse(positionSpec);
					// m_mainForm.Right = primary; only places the right edge from -3 for a -0-0
					if (primary < 0)
					{
						// A negative 0 from SparkVee.
						primary = (SystemInformation.PrimaryMonitorSize.Width + primary) - this.MainForm.Width;
					}
					this.MainForm.Left = primary;

					if (!string.IsNullOrEmpty(trailSecond))
					{
						int secondary = int.Parse(trailSecond);
						// m_mainForm.Bottom = secondarys only places the bottom edge from -3 for a -0-0
						if (secondary < 0)
						{
							// A negative 0 from SparkVee.
							secondary = (SystemInformation.PrimaryMonitorSize.Height + secondary) - this.MainForm.Height;
						}
						this.MainForm.Top = secondary;
					}
				}

				MainForm.Refresh();
			}
			catch (Exception ex)
			{
				// A malformed geometry is reported to stderr and to the General output pane if one
				// exists, and startup carries on; changes made before the failure are kept.
				string unformat = Agilent.Vee.Ide.Properties.Resources.CmdLineParsing_InvalidGeometrySpecExFmt2;
				string full = string.Format(unformat, geometrySpec, ex.Message);
				// Write to console, and to the General Output.
				Console.Error.WriteLine("ERROR: " + full);
				IOutputWindow iow = (IOutputWindow)m_serviceContainer.GetService(typeof(SOutputWindow));
				if (iow != null)
				{
					iow.GetPane("General").WriteLine(full);
				}
				// continue
			}

			return isDefaultSizeOverridden;
		}
		#endregion private or protected static methods

		// InitApp was not protected only because derived used a different name.
		// And Shutdown app overridden in derived as proper override.
		#region core private InitializeApp and derivative helpers
		private void InitializeApp(string[] args)
		{
			// preInit - call into native verun methods to deserialize the program model
			int res = VeerunNativeMethods.veerunPreInit();
			// A negative result from the native pre-init aborts startup; Run catches the
			// exception, reports it and still shuts the runtime down.
			if (res < 0)
			{
				throw new Exception("VEERUN DLL initialization failure");
			}

			DispDriverSite dispDriverSite = new DispDriverSite();

			// The main form has to exist before the flavor-specific init runs, because
			// command-line handling there changes MainForm.
			MainForm = InitMainForm(dispDriverSite, m_flavor);
			MainForm.Shown += this.HandleMainFormShown;
			MainForm.FormClosing += this.HandleMainFormClosing;

			CustomInitApp(dispDriverSite, args);

			// subscribe additional events.
			Application.ThreadException += this.HandleApplicationThreadException;
			Application.Idle += this.HandleApplicationIdle;

			// jump in and filter out messages here.
			Application.AddMessageFilter(this);
		}

		bool IMessageFilter.PreFilterMessage(ref System.Windows.Forms.Message m)
		{
			// Every queued message first goes to the native display driver; returning true
			// consumes the message so Windows Forms never dispatches it.
			return VeerunNativeMethods.dispDriverPossiblyDivertEvent(ref m);
		}

		private static bool IsRunningByAdministrator()
		{
			WindowsIdentity identity = WindowsIdentity.GetCurrent();
			WindowsPrincipal principal = new WindowsPrincipal(identity);

			return principal.IsInRole(WindowsBuiltInRole.Administrator);
		}

		private static void RestartByPromotingPrivilege(string arguments)
		{   // Ask user for elevating privilege
			string warning = Agilent.Vee.Ide.Properties.Resources.CallableServer_PrivilegeWarning;
			DialogResult r = MessageBox.Show(warning, "Agilent VEE", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			if (r == DialogResult.Yes)
			{
				// start a new instance of application on behalf of CLR admin(Vista feature)
				// spcified user, password, and domain are required only for operating systems earlier than Windows Vista
				ProcessStartInfo psi = new ProcessStartInfo();
				psi.UseShellExecute = true;
				psi.WorkingDirectory = Environment.CurrentDirectory;
				psi.FileName = Application.ExecutablePath; // The Application that will be started.
				psi.Arguments = arguments;
				// The "runas" verb asks for elevation and needs UseShellExecute; if the user
				// declines, Process.Start throws Win32Exception, which is ignored, and nothing is
				// registered.
				psi.Verb = "runas"; // The operation to perform (if running under Vista).
				try
				{
					Process.Start(psi);
				}
				catch (Win32Exception)
				{
					// when running under older operating systems or the user press cancel button on the dialog	
				}
			}
		}

		private bool RegisterServer()
		{
			// Returning true makes Run exit at once, so any exception during registration also
			// ends the process rather than opening the IDE.
			bool needsRestart = false;
			// convert to lower case to do case-insensitive string comparison
			string cmdLine = System.Environment.CommandLine.ToLowerInvariant();

			try
			{
				if (cmdLine.Contains("-regserver") || cmdLine.Contains("/regserver"))
				{
					needsRestart = true;
					if (IsRunningByAdministrator())
					{
						// Only the Classic and RunOnly flavors register automation servers; other
						// flavors accept the switch but register nothing.
						if (m_flavor == Agilent.Vee.VeerunInterop.Flavor.VeeClassic ||
							 m_flavor == Agilent.Vee.VeerunInterop.Flavor.VeeRunOnly)
						{
							Agilent.Vee.VeerunInterop.VeerunNativeMethods.callserverRegisterAutomationServers();
						}
					}
					else
					{
						RestartByPromotingPrivilege("/regserver");
					}
				}
				if (cmdLine.Contains("-unregserver") || cmdLine.Contains("/unregserver"))
				{
					needsRestart = true;
					if (IsRunningByAdministrator())
					{
						if (m_flavor == Agilent.Vee.VeerunInterop.Flavor.VeeClassic ||
							m_flavor == Agilent.Vee.VeerunInterop.Flavor.VeeRunOnly)
						{
							Agilent.Vee.VeerunInterop.VeerunNativeMethods.callserverUnregisterAutomationServers();
						}
					}
					else
					{
						RestartByPromotingPrivilege("/unregserver");
					}
				}
			}
			catch
			{
				needsRestart = true;
			}

			return needsRestart;
		}
		#endregion core private InitializeApp and derivative helpers

		#region ProcessSetup notification helpers: VeeReadyMainform
		private void HandleException(Exception ex, bool isThreadException)
		{
			// Exceptions raised on the UI thread go to the error reporter once the native reporter
			// is up; everything else is logged to the event log and, outside batch mode, written
			// to a minidump and shown in a dialog.
			if (isThreadException && VeerunNativeMethods.errorReporterIsInitialized())
			{
				ExceptionManager.ErrorReport(ex);
				return;
			}

			string productName = Agilent.Vee.VeerunInterop.ProductInfo.GetFullProductName(m_flavor);
			VeerunNativeMethods.veerunWriteErrorEventLog(ex.ToString());
			if (m_application == null || !m_application.BatchMode)
			{
				WriteMiniDumpWrapper.CreateMiniDumpFile();
				DateTime d = DateTime.Now;
				string date = d.ToString(@"yyMMdd");		// even with @ string escape colon never escaped.
				string time = d.ToString(@"HHmm") + "xx";
				string caption = string.Format(Agilent.Vee.Ide.Properties.Resources.UnhandledExDialogTitle_Fmt1, productName);
				string message = string.Format(Agilent.Vee.Ide.Properties.Resources.UnhandledExDialogBody_Fmt4, productName, date, time, ex.ToString());
				// The dialog is shown only while a message loop is running, so startup failures
				// before Application.Run are only logged and dumped.
				if (Application.MessageLoop)
				{
					MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		#endregion ProcessSetup notification helpers: VeeReadyMainform


		/** <summary>call this method to get the image resource 
		 * it returns a bitmap from resources file. This bitmap will have transparency defined as magenta color.</summary>
		 * <param name="name"> resource name for the bitmap.</param>
		 * <returns> return the standard image</returns>
		 * **/
		public static System.Drawing.Bitmap GetBitmapResourceByName(string name)
		{
			Bitmap bitmap = null;
			try
			{
				bitmap = (Bitmap)Agilent.Vee.Ide.Properties.Resources.ResourceManager.GetObject(name, Agilent.Vee.Ide.Properties.Resources.Culture);
				// to control whether or not do the MakeTransparent.
				if (bitmap != null)
				{
					// Magenta pixels become transparent on the cached bitmap object itself.
					bitmap.MakeTransparent(Color.Magenta);
				}
			}
			catch (MissingManifestResourceException)
			{
				// the app might not have a bitmap resource etc.
			}
			return bitmap;
		}


		/// <summary>gets an image resource with an option for setting transparency as magenta color.</summary>
		/// <param name="name">Resource name for the bitmap.</param>
		/// <param name="setTransparent">To control if we need to have transparency on the loaded image.</param>
		/// <returns> returns the standard image that was loaded from the resource.</returns>
		public static System.Drawing.Bitmap GetBitmapResourceByName(string name, bool setTransparent)
		{
			Bitmap resourceBmp = (System.Drawing.Bitmap)
				Agilent.Vee.Ide.Properties.Resources.ResourceManager.GetObject(name, Agilent.Vee.Ide.Properties.Resources.Culture);

			if (null == resourceBmp)
			{
				return null;
			}

			// The round trip to unmanaged memory below is freed at once and leaves resourceBmp
			// untouched; the bitmap is returned as loaded, with transparency applied if requested.
			if (setTransparent) resourceBmp.MakeTransparent(Color.Magenta);

			// convert byte[] to IntPtr
			try
			{
				MemoryStream stream = new MemoryStream();
				resourceBmp.Save(stream, ImageFormat.Bmp);
				byte[] bytes = stream.ToArray();
				int Size = Marshal.SizeOf(bytes[0]) * bytes.Length;
				IntPtr pointer = Marshal.AllocHGlobal(Size);
				Marshal.Copy(bytes, 0, pointer, Size);
				Marshal.FreeHGlobal(pointer);
			}

			catch (MissingManifestResourceException) { /* VEEPro may have no bitmap resource.*/ }
			return resourceBmp;
		}

		#region App event handlers
		protected virtual void HandleMainFormShown(object sender, EventArgs e)
		{
			try
			{
				// A secure program closes the main window as soon as it is shown, and none of the
				// load or run steps below take place.
				if (VeerunNativeMethods.vmainIsSecureProgram())
				{
					MainForm.Close();
					return;
				}

				bool ldPgmSucceeded = false;
				IDebugger dbg = (IDebugger)m_serviceContainer.GetService(typeof(SDebugger));
				string file = Marshal.PtrToStringAnsi(VeerunNativeMethods.vmainUserProgFile());
				if (!string.IsNullOrEmpty(file))
				{
					ldPgmSucceeded = VeerunNativeMethods.workspaceGetProgram(file, true);
				}
				else if (ServerModeInfo == ServerModeInfo.None && !VeerunNativeMethods.vmainIsAutoExit())
				{
					// showing the welcomebox intuitively implies a blank workspace.
					VeerunNativeMethods.veerunShowWelcomeBox();
				}

				if (VeerunNativeMethods.vmainIsAutoExit())
				{
					// Everet used m_mainForm.Close() to work around veevme not stopping until all instruments were closed.
					dbg.RunStateChanged += (s, ea) =>
					{
						if (ea.NewState == Agilent.Vee.ObjectModel.RunState.Stopped)
						{  // don't close in RunStates RunBroke or RunPreempted.
							MainForm.Close();
						}
					};
				}

				/* Needed a control flow barrier for autorun*/
				if (VeerunNativeMethods.vmainIsAutoStart())
				{
					if (ldPgmSucceeded)
					{
						// But immediately run would also be Information Worthy.
						dbg.BreakpointsEnabled = false;

						// size the window regardless
						ushort clientWidth; ushort clientHeight;
						uint defWxH = VeerunNativeMethods.workspaceGetGeometryForRunOnly();
						// The native call packs the client size into one value, width in the low
						// 16 bits and height in the high 16; for example 0x02580320 gives 800x600,
						// and 0 keeps the current size.
						if (defWxH != 0)
						{
							clientWidth = (ushort)(defWxH & 0xffff);
							clientHeight = (ushort)((defWxH & 0xffff0000) >> 16);
							this.MainForm.ClientSize = new System.Drawing.Size(clientWidth, clientHeight);
						}

						// Dev. Notes: This Run works because we are calling from wnd_proc in ProcessSetup, not from the cmdline args parser.
						dbg.Run();
					}
					else
					{
						// Auto-start with a program that failed to load closes the application
						// instead of leaving an empty workspace.
						MainForm.Close();
					}
				}

				// LoadAndRunPrograms For VeeMe.
				if (VeerunNativeMethods.vmainIsLoadAndRunPrograms())
				{
					// Self Managed special case stuff for "autoexit" from VEEPro.  
					dbg.BreakpointsEnabled = false;
					VeerunNativeMethods.vmainLoadAndRunPrograms();
					MainForm.Close();
				}

				// server (callable automation) mode, regardless of foreground or background
				if (ServerModeInfo != ServerModeInfo.None)
				{
					// In server mode the window is hidden after loading so that only the
					// automation client drives it.
					this.MainForm.Hide();
					return;
				}
			}
			catch (Exception ex)
			{
				ExceptionManager.ErrorReport(ex);
			}
		}

		protected virtual void HandleMainFormClosing(object sender, FormClosingEventArgs e)
		{
			// Bug 343367 - DIRTY PROGRAM PROMPT WILL NOT COME UP WHEN CLOSING MAIN WINDOW BY VEEOle.Quit() 
			// Workaround, force the Modified property to false (avoid dirty dialog), because workspaceConfirmQuit
			// will prevent VISA handle freeing.  Need to augment workspaceConfirmQuit use.
			if (VeerunNativeMethods.vmainIsAutoExit() || ServerModeInfo != ServerModeInfo.None)
			{
				// For auto-exit and server runs the program is marked unmodified so that the quit
				// confirmation does not show a save prompt.
				Agilent.Vee.Ide.Services.IdeApplication ap = (Agilent.Vee.Ide.Services.IdeApplication)m_serviceContainer.GetService(typeof(SApplication));
				if (ap != null && ap.Solution != null)
				{
					(ap.Solution as Agilent.Vee.Ide.Services.Solution).Modified = false;
				}
			}

			// If the workspace refuses to quit, closing is cancelled and no shutdown takes place;
			// an exception during shutdown is reported but does not cancel the close.
			e.Cancel = !VeerunNativeMethods.workspaceConfirmQuit();
			if (!e.Cancel)
			{
				try
				{
					ShutdownApp();
				}
				catch (Exception ex)
				{
					ExceptionManager.ErrorReport(ex);
				}
			}
		}

		protected virtual void HandleSolutionNameChangedEvent(object sender, EventArgs e)
		{
			UpdateMainFormTitleText(false);
		}

		/// <summary>This is a spot to call Application.DoIdle() etc.</summary>
		/// <param name="sender">null</param>
		/// <param name="e">empty</param>
		protected virtual void HandleApplicationIdle(object sender, EventArgs e)
		{
			// The idle handler passes true, while event-driven updates pass false;
			// m_prevModifiedStatus is used by derived classes to avoid redrawing the title when
			// nothing changed.
			UpdateMainFormTitleText(true);

			// Application
			this.m_idleProcessorService.DoIdleProcessing();

			// This for subwin IDs/wallpaper.  Called very frequently;
			VeerunNativeMethods.workspaceOnIdle();
		}

		// BUG469227 In case of error dialog, when change back to AppRunState (RunIdle) form doesn't get activated
		protected virtual void HandleRunStateChanged(object sender, RunStateChangedEventArgs e)
		{
			UpdateMainFormTitleText(false);
		}

		protected virtual void HandleApplicationSolutionOpened(object sender, SolutionEventArgs e)
		{
			UpdateMainFormTitleText(false);
		}

		// strategically needed as factory default process message loop respondent.
		protected virtual void HandleApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			HandleException(e.Exception, true);
		}
		#endregion App event handlers

		#region need abstract methods to resolve like others
		abstract protected void UpdateMainFormTitleText(bool idleUpdate);
		#endregion
	}
}
