/*
 * Supplies the runtime application controller: one eagerly created instance that builds a main
 * form around the display driver surface, starts the native veerun engine with preprocessed
 * command-line arguments, and saves user settings on shutdown. The overridden AppControllerBase
 * hooks share MainForm, m_serviceContainer and m_application. CustomInitApp gives the surface
 * handle to veerunInitialize, and MainFormRuntime forwards WM_ACTIVATE to that same window. When
 * the main form is shown, an instrument manager or default preferences dialog may open modally
 * before base handling goes on.
 */
namespace Agilent.Vee.Ide
{
    using System;
    using System.Windows.Forms;

    using Agilent.Vee.Win32Interop;
    using Agilent.Vee.ObjectModel;
    using Agilent.Vee.VeerunInterop;
    using Agilent.Vee.Ide.Services;
    using Agilent.Vee.Ide.Dialogs;
    using Agilent.Vee.Ide.ToolWindows;
    using System.Diagnostics.CodeAnalysis;

    internal class AppControllerRuntime : AppControllerBase
    {
        /// <summary>
        /// Built by the static initializer; the private constructor keeps this the only instance,
        /// handed out through Instance as the base type.
        /// </summary>
        private static readonly AppControllerRuntime m_instance =
            new AppControllerRuntime();

        /// <summary>
        /// Backing field for MainForm, set in InitMainForm.
        /// </summary>
        private Form m_appForm;

        private AppControllerRuntime()
            : base()
        {
        }

        public static AppControllerBase Instance
        {
            get { return m_instance; }
        }

        public override Form MainForm
        {
            get { return m_appForm; }
            protected set { m_appForm = value; }
        }

        /// <summary>
        /// Base services and main form settings are loaded before veerunInitialize receives the
        /// display surface handle. PreprocessCommandLineArgs takes the window size switches out of
        /// args and returns the command string that is passed on.
        /// </summary>
        protected override void CustomInitApp(DispDriverSite dispDriverSite, string[] args)
        {
            InitializeBaseServices();
            LoadUserSettingsForMainForm();

            bool defaultSizeOverridden;
            string commandString = PreprocessCommandLineArgs(args, out defaultSizeOverridden);
            VeerunNativeMethods.veerunInitialize(dispDriverSite.Handle, commandString, defaultSizeOverridden);
        }

        /// <summary>
        /// Wraps the display driver site in a MainFormRuntime and stores it in MainForm; the flavor
        /// argument is not used here.
        /// </summary>
        protected override Form InitMainForm(DispDriverSite dispDriverSite, int flavor)
        {
            this.MainForm = new MainFormRuntime(dispDriverSite);
            this.MainForm.Icon = Properties.Resources.iconVeeRuntime;
            return this.MainForm;
        }

        protected override IWindowManager InitWindowManager()
        {
            // Reads MainForm, so InitMainForm must have run first or the window manager gets null.
            return new WindowManagerRuntime(this.MainForm);
        }
        
        /// <summary>
        /// The closing event is raised and user settings are saved before base.ShutdownApp, which
        /// runs last.
        /// </summary>
        protected override void ShutdownApp()
        {
            ((IApplicationInternal)m_application).RaiseClosingEvent();

            // Needs an SUserSettings entry in the container that implements IUserSettings, or the
            // cast fails.
            IUserSettings uSettings =
              (IUserSettings)m_serviceContainer.GetService(typeof(SUserSettings));
            uSettings.Save();

            base.ShutdownApp();
        }

        /// <summary>
        /// If both flags are set, only the instrument manager dialog opens. Each dialog is modal,
        /// so base handling runs only after it closes.
        /// </summary>
        protected override void HandleMainFormShown(object sender, EventArgs e)
        {
            if (m_isShowIoConfig)
            {
                InitInstrManagerDialog();
            }
            else if (m_isShowPrefConfig)
            {
                InitDefPrefDialog();
            }

            base.HandleMainFormShown(sender, e);
        }

        /// <summary>
        /// Leaves the title alone when there is no solution, when an idle update finds the modified
        /// flag unchanged, or in any server mode. Otherwise only a default or untitled title is
        /// replaced by the full product name for m_flavor.
        /// </summary>
        protected override void UpdateMainFormTitleText(bool idleUpdate)
        {
            if (m_application == null || m_application.Solution == null)
                return;
            if (idleUpdate && m_application.Solution.Modified == m_prevModifiedStatus)
                return;
            if (AppControllerBase.ServerModeInfo != ServerModeInfo.None)
                return;
            // Since this code may or may not be running on the same thread as the
            // veerun combo ui, we can't retrieve the whole title as stored by veerl.
            if (this.MainForm.Text == Properties.Resources.WindowManagerRuntime_DefaultTitle || 
                this.MainForm.Text == Properties.Resources.MainForm_UntitledSolution)
            {
                this.MainForm.Text = ProductInfo.GetFullProductName(m_flavor);
            }
        }

        /// <summary>
        /// Static because it uses no instance state; the dialog opens modally, centred on its
        /// parent.
        /// </summary>
        private static void InitDefPrefDialog()
        {
            Form prefDialog = new DefaultPreferencesDialog(true);
            prefDialog.StartPosition = FormStartPosition.CenterParent;

            prefDialog.ShowDialog();
        }

        /// <summary>
        /// The internal instrument manager service is registered before the runtime presenter is
        /// created and asked for its dialog.
        /// </summary>
        private void InitInstrManagerDialog()
        {
            InitInstrManagerServices();

            InstrumentManagerPresenter instrMgrPresenter =
                InstrumentManagerPresenter.InitializeRunTimeInstrumentManagerPresenter();
            Form instrManagerDialog = instrMgrPresenter.CreateRuntimeInstrumentManagerDialog();
            instrManagerDialog.StartPosition = FormStartPosition.CenterParent;

            instrManagerDialog.ShowDialog();
        }

        /// <summary>
        /// Adds a new InstrumentManagerInternal under SInstrumentManagerInternal on each call.
        /// </summary>
        private void InitInstrManagerServices()
        {
            IInstrumentManagerInternal instrMgrInt = new InstrumentManagerInternal();
            m_serviceContainer.AddService(typeof (SInstrumentManagerInternal), instrMgrInt);
        }
    }

    /// <summary>
    /// Application's main form for VEE Run Time
    /// </summary>
    public class MainFormRuntime : Form
    {
        /// <summary>
        /// Handle of the display driver surface, read once at construction; zero turns off
        /// forwarding in WndProc.
        /// </summary>
        private IntPtr _dispDriverHwnd;

        private System.ComponentModel.IContainer components;

        public MainFormRuntime()
            : this(null)
        {
        }

        /// <summary>
        /// The surface is docked to fill the form before InitializeComponent sets the 851 by 501
        /// client size and the default title.
        /// </summary>
        public MainFormRuntime(DispDriverSite dispDriverSite)
        {
            _dispDriverHwnd = dispDriverSite.Handle;

            dispDriverSite.Dock = DockStyle.Fill;
            this.Controls.Add(dispDriverSite);
            InitializeComponent();
        }

        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands"), 
        SuppressMessage("Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase")]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // With no handle yet, in designer mode, or without a surface handle, every message
            // takes the default path.
            if (!IsHandleCreated || DesignMode || _dispDriverHwnd == IntPtr.Zero)
            {
                base.WndProc(ref m);
            }
            else
            {
                switch (m.Msg)
                {
                    case Win32NativeConstants.WM_ACTIVATE:
                        // send the WM_ACTIVATE message to Dispdriver for handling. Otherwise, the keyboard shortcuts used for VEE menu commands
                        // will not be taken effect if Dispdriver never gets the keyboard focus.
                        Win32NativeMethods.SendMessage(_dispDriverHwnd, m);
                        // WM_ACTIVATE is not passed on to base.WndProc as well, so the form gets
                        // no default handling for it.
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Name and Text use the same resource string that UpdateMainFormTitleText compares against
        /// before replacing the title.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MainFormRuntime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(851, 501);
            this.Name = Properties.Resources.WindowManagerRuntime_DefaultTitle;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = Properties.Resources.WindowManagerRuntime_DefaultTitle;
            this.ResumeLayout(false);
        }
    }
}
