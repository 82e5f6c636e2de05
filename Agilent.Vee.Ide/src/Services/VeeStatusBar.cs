/*
 * Keeps the main window's status bar current from several sources. The constructor builds the
 * panels, adds them to the bar in display order, and subscribes to idle, run-state and web-server
 * events. Every message passes through WriteStatus to ShowMessage, which styles it. Two Windows
 * Forms timers share the message panel: one puts the ready text back after a timed message, and
 * the other shows a stored message after a delay. The modified, execution-mode and profiler panels
 * are polled on each idle pass, while the run-state and web-server panels change only when their
 * events fire.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;
using BarStatusBar = ActiproSoftware.UIStudio.Bar.StatusBar;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// The main window's status bar: the status message, a progress bar, the location and size of
	/// the object being moved, the run state, and indicators for the execution mode, the profiler,
	/// an unsaved program and the web server, brought up to date when the application is idle.
	/// </summary>
	internal class VeeStatusBar : SStatusBar, IStatusBar
	{
		private readonly BarStatusBar m_statusBar;
		private readonly IdeApplication m_application;
		private readonly IHttpServer m_httpServer;
		private readonly ToolStripStatusLabel m_messagePanel = new ToolStripStatusLabel();
		private readonly ToolStripProgressBar m_progressBar = new ToolStripProgressBar();
		private readonly ToolStripStatusLabel m_locationPanel = new ToolStripStatusLabel();
		private readonly ToolStripStatusLabel m_sizePanel = new ToolStripStatusLabel();
		private readonly ToolStripStatusLabel m_runStatePanel = new ToolStripStatusLabel();
		private readonly ToolStripStatusLabel m_execModePanel = new ToolStripStatusLabel();
		private readonly ToolStripStatusLabel m_profilerPanel = new ToolStripStatusLabel();
		private readonly ToolStripStatusLabel m_modifiedPanel = new ToolStripStatusLabel();
		private readonly ToolStripStatusLabel m_webServerPanel = new ToolStripStatusLabel();
		/// <summary>
		/// Windows Forms timers tick on the UI thread, so their handlers can touch the panels
		/// directly.
		/// </summary>
		private readonly Timer m_clearTimer = new Timer();
		private readonly Timer m_delayTimer = new Timer();
		/// <summary>
		/// Holds the most recent delayed message until the delay timer fires. A later
		/// WriteStatusAfterDelay call overwrites it.
		/// </summary>
		private string m_delayedMessage;
		private StatusBarMessageImportance m_delayedImportance;
		private bool m_statusMessageUpdatesEnabled = true;

		public VeeStatusBar(BarStatusBar statusBar, IdleProcessor idleProcessor, IdeApplication application,
			IHttpServer httpServer, IDebugger debugger)
		{
			m_statusBar = statusBar;
			m_application = application;
			m_httpServer = httpServer;

			// Spring lets the message panel take up whatever width the other panels leave.
			m_messagePanel.Spring = true;
			m_messagePanel.TextAlign = ContentAlignment.MiddleLeft;
			m_messagePanel.Text = Resources.StatusBar_DisplayReadyText;
			m_progressBar.Visible = false;
			m_locationPanel.Visible = false;
			m_sizePanel.Visible = false;
			m_execModePanel.ToolTipText = Resources.StatusBar_ExecMode;
			m_profilerPanel.Text = Resources.StatusBar_ProfLabel;
			m_modifiedPanel.Text = Resources.StatusBar_ProgramModifiedLabel;
			m_webServerPanel.Text = Resources.StatusBar_WebSrvLabel;
			// The order of this array is the left-to-right order of the panels on the bar.
			m_statusBar.Items.AddRange(new ToolStripItem[] { m_messagePanel, m_progressBar, m_locationPanel, m_sizePanel,
				m_runStatePanel, m_execModePanel, m_profilerPanel, m_modifiedPanel, m_webServerPanel });

			// A message shown for a while goes back to the ready text; a delayed one appears later.
			m_clearTimer.Tick += delegate
			{
				m_clearTimer.Stop();
				// This calls ShowMessage directly, so the ready text comes back even while message
				// updates are disabled.
				ShowMessage(Resources.StatusBar_DisplayReadyText, StatusBarMessageImportance.Normal);
			};
			m_delayTimer.Tick += delegate
			{
				m_delayTimer.Stop();
				// Going through WriteStatus means a disabled flag at tick time still drops the
				// message. It also cancels any pending revert to the ready text.
				WriteStatus(m_delayedMessage, m_delayedImportance);
			};

			idleProcessor.Idle += HandleIdle;
			debugger.RunStateChanged += HandleRunStateChanged;
			// With no server, the panel is only set once below, and it shows as disabled.
			if (m_httpServer != null)
			{
				m_httpServer.Started += delegate { UpdateWebServerPanel(); };
				m_httpServer.Stopped += delegate { UpdateWebServerPanel(); };
			}
			// Sets the initial state, because the Started and Stopped events only report later
			// changes.
			UpdateWebServerPanel();
		}

		#region IStatusBar Members

		public string CurrentStatusMessage
		{
			get { return m_messagePanel.Text; }
		}

		public bool ProgressBarVisible
		{
			get { return m_progressBar.Visible; }
			set { m_progressBar.Visible = value; }
		}

		public bool LocationPanelVisible
		{
			get { return m_locationPanel.Visible; }
			set { m_locationPanel.Visible = value; }
		}

		public bool SizePanelVisible
		{
			get { return m_sizePanel.Visible; }
			set { m_sizePanel.Visible = value; }
		}

		/// <summary>
		/// While false, status messages are not shown.
		/// </summary>
		public bool StatusMessageUpdatesEnabled
		{
			get { return m_statusMessageUpdatesEnabled; }
			set { m_statusMessageUpdatesEnabled = value; }
		}

		public bool Visible
		{
			get { return m_statusBar.Visible; }
			set { m_statusBar.Visible = value; }
		}

		public void UpdateLocationPanel(int left, int top)
		{
			m_locationPanel.Text = string.Format("{0}, {1}", left, top);
		}

		public void UpdateSizePanel(int width, int height)
		{
			m_sizePanel.Text = string.Format("{0} x {1}", width, height);
		}

		public void UpdateProgress(int percentComplete)
		{
			// Clamps the value into the bar's range. With a range of 0 to 100, a value of 150
			// becomes 100 and -5 becomes 0, so out-of-range input is never passed to the progress
			// bar.
			m_progressBar.Value = Math.Max(m_progressBar.Minimum, Math.Min(m_progressBar.Maximum, percentComplete));
		}

		public void WriteStatus(string message)
		{
			WriteStatus(message, StatusBarMessageImportance.Normal);
		}

		public void WriteStatus(string message, StatusBarMessageImportance importance)
		{
			if (!m_statusMessageUpdatesEnabled)
			{
				return;
			}
			// Stops an earlier timed message's revert so it can't wipe out this newer message.
			m_clearTimer.Stop();
			ShowMessage(message, importance);
		}

		/// <summary>
		/// Shows the message, then the ready text once the time is up.
		/// </summary>
		public void WriteStatus(string message, StatusBarMessageImportance importance, int millisecondsToDisplay)
		{
			WriteStatus(message, importance);
			// When updates are disabled, nothing was shown, so no revert is scheduled. A zero or
			// negative time leaves the message in place with no revert.
			if (m_statusMessageUpdatesEnabled && millisecondsToDisplay > 0)
			{
				// The interval is set after WriteStatus has stopped the timer, so every call
				// restarts the countdown from its own duration.
				m_clearTimer.Interval = millisecondsToDisplay;
				m_clearTimer.Start();
			}
		}

		/// <summary>
		/// Shows the message once the time is up; a later delayed message replaces it.
		/// </summary>
		public void WriteStatusAfterDelay(string message, StatusBarMessageImportance importance, int millisecondsToDelay)
		{
			m_delayedMessage = message;
			m_delayedImportance = importance;
			// Stopping first cancels the earlier pending message, so only the latest one is shown.
			m_delayTimer.Stop();
			if (millisecondsToDelay > 0)
			{
				m_delayTimer.Interval = millisecondsToDelay;
				m_delayTimer.Start();
			}
			else
			{
				// A zero or negative delay shows the message right away. WriteStatus still applies
				// the enabled flag.
				WriteStatus(message, importance);
			}
		}

		#endregion

		/// <summary>
		/// Errors show in red, important messages in bold.
		/// </summary>
		private void ShowMessage(string message, StatusBarMessageImportance importance)
		{
			m_messagePanel.Text = message;
			m_messagePanel.ForeColor = importance == StatusBarMessageImportance.Error ? Color.Red : SystemColors.ControlText;
			// A new Font is built on each call from the bar's own font, so only the style changes
			// between messages.
			m_messagePanel.Font = new Font(m_statusBar.Font,
				importance == StatusBarMessageImportance.Important ? FontStyle.Bold : FontStyle.Regular);
		}

		private void HandleRunStateChanged(object sender, RunStateChangedEventArgs e)
		{
			switch (e.NewState)
			{
				case RunState.Running:
					m_runStatePanel.Text = Resources.StatusBar_RunStateRunning;
					break;
				case RunState.Paused:
					m_runStatePanel.Text = Resources.StatusBar_RunStatePaused;
					break;
				case RunState.Errored:
					m_runStatePanel.Text = Resources.StatusBar_RunStateErrored;
					break;
				// Any other state clears the panel.
				default:
					m_runStatePanel.Text = string.Empty;
					break;
			}
		}

		/// <summary>
		/// The indicators are grayed while their state is off.
		/// </summary>
		private void HandleIdle(object sender, EventArgs e)
		{
			ISolution solution = m_application.Solution;
			// Without a solution, the program counts as unmodified.
			bool modified = solution != null && solution.Modified;
			m_modifiedPanel.Enabled = modified;
			m_modifiedPanel.ToolTipText = modified ? Resources.StatusBar_ProgramModified : Resources.StatusBar_ProgramNotModified;

			// Falls back to the plain label when there is no solution or startup project.
			m_execModePanel.Text = solution == null || solution.StartupProject == null ?
				Resources.StatusBar_ExecModeLabel : solution.StartupProject.GetExecutionModeName();

			// Asks the native engine on every idle pass, since no event reports profiler changes
			// here.
			bool profiling = VeerunNativeMethods.profilerGetEnabled();
			m_profilerPanel.Enabled = profiling;
			m_profilerPanel.ToolTipText = profiling ? Resources.StatusBar_ProfEnabled : Resources.StatusBar_ProfNotEnabled;
		}

		private void UpdateWebServerPanel()
		{
			// A null server is treated the same as a disabled one.
			bool enabled = m_httpServer != null && m_httpServer.Enabled;
			m_webServerPanel.Enabled = enabled;
			m_webServerPanel.ToolTipText = enabled ? Resources.StatusBar_WebSvrEnabled : Resources.StatusBar_WebSvrNotEnabled;
		}
	}
}
