/*
 * Builds the main window: a form hosting Actipro bar, dock and status-bar components styled with
 * gradient renderers, plus an optional embedded site control. When the constructor receives a
 * non-null site, the site fills the form and its window handle is recorded. WndProc then sends
 * activation messages to that handle and, while a native check reports a context-menu popup, posts
 * this form's menu messages there instead. Without a site, every message takes the normal base
 * path.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Win32Interop;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide
{
	public class MainForm : Form
	{
		#region Fields
		/// <summary>
		/// Win32 message ids matched in WndProc.
		/// </summary>
		private const int WM_ACTIVATE = 0x0006;
		private const int WM_INITMENU = 0x0116;
		private const int WM_INITMENUPOPUP = 0x0117;
		private const int WM_MENUSELECT = 0x011F;

		/// <summary>
		/// Stays zero when no site is given, which makes WndProc hand every message to the base.
		/// </summary>
		private System.IntPtr m_dispDriverHwnd = System.IntPtr.Zero;

		private System.ComponentModel.IContainer
			components;
		private ActiproSoftware.UIStudio.Bar.StatusBar
			m_statusBar;
		private ActiproSoftware.UIStudio.Bar.BarManager
			m_barManager;
		private ActiproSoftware.UIStudio.Bar.BarDockArea
			m_barDockArea1;
		private ActiproSoftware.UIStudio.Bar.BarDockArea
			m_barDockArea2;
		private ActiproSoftware.UIStudio.Bar.BarDockArea
			m_barDockArea3;
		private ActiproSoftware.UIStudio.Bar.BarDockArea
			m_barDockArea4;
		private ActiproSoftware.UIStudio.Dock.DockManager
			m_dockManager;
		#endregion
		#region Constructor
		public MainForm()
			: this( null )
		{
			Control.CheckForIllegalCrossThreadCalls = false;
		}
		public MainForm(DispDriverSite dispDriverSite)
		{
			// A static setting, so it turns off cross-thread checks for all controls, not just
			// this form.
			Control.CheckForIllegalCrossThreadCalls = false;

			if (dispDriverSite != null)
			{
				m_dispDriverHwnd = dispDriverSite.Handle;
				dispDriverSite.Dock = DockStyle.Fill;
				Controls.Add(dispDriverSite);
			}
			InitializeComponent();
			// Created after InitializeComponent because m_barManager is null until then.
			CommandBarMenuBar
				menuBar = new CommandBarMenuBar();
			menuBar.Active = true;
			menuBar.DockedRow = 0;
			m_barManager.DockableToolBars.Add(menuBar);
		}
		#endregion
		#region Properties
		internal ActiproSoftware.UIStudio.Bar.BarManager BarManager
		{
			get { return m_barManager; }
		}
		internal ActiproSoftware.UIStudio.Dock.DockManager DockManager
		{
			get { return m_dockManager; }
		}
		internal ActiproSoftware.UIStudio.Bar.StatusBar StatusBar
		{
			get { return m_statusBar; }
		}
		#endregion
		#region WndProc
		protected override void WndProc(ref Message m)
		{
			// Before the handle exists, in the designer, or with no site, messages take the
			// default path.
			if (!IsHandleCreated || DesignMode || m_dispDriverHwnd == System.IntPtr.Zero)
			{
				base.WndProc(ref m);
				return;
			}
			switch (m.Msg)
			{
				case WM_ACTIVATE :
					// Sent synchronously, and the base never sees WM_ACTIVATE, so the form itself
					// skips its own activation handling.
					Win32NativeMethods.SendMessage(m_dispDriverHwnd, m);
					return;
				case WM_INITMENU :
				case WM_INITMENUPOPUP :
				case WM_MENUSELECT :
					if (VeerunNativeMethods.workspaceIsVeerunContextMenuPopup())
					{
						if (m.HWnd == Handle)
						{
							// The target is rewritten so the site receives the message as its own;
							// posting queues it, and the base is skipped.
							m.HWnd = m_dispDriverHwnd;
							Win32NativeMethods.PostMessage(m_dispDriverHwnd, m);
							return;
						}
					}
					base.WndProc(ref m);
					break;
				default :
					base.WndProc(ref m);
					break;
			}
		}
		#endregion
		#region Methods
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			if (disposing)
			{
				// Not placed in components, so it is disposed separately.
				m_dockManager.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.m_statusBar = new ActiproSoftware.UIStudio.Bar.StatusBar();
			this.m_barManager = new ActiproSoftware.UIStudio.Bar.BarManager();
			this.m_barDockArea1 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
			this.m_barDockArea2 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
			this.m_barDockArea3 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
			this.m_barDockArea4 = new ActiproSoftware.UIStudio.Bar.BarDockArea();
			this.m_dockManager = new ActiproSoftware.UIStudio.Dock.DockManager();

			((System.ComponentModel.ISupportInitialize)(this.m_barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_dockManager)).BeginInit();
			this.SuspendLayout();

			// m_statusBar
			this.m_statusBar.Location = new System.Drawing.Point(0, 447);
			this.m_statusBar.Name = "m_statusBar";
			this.m_statusBar.Size = new System.Drawing.Size(884, 24);
			this.m_statusBar.TabIndex = 0;
			this.m_statusBar.TabStop = false;

			// m_barManager
			this.m_barManager.HostContainerControl = this;

			ActiproSoftware.UIStudio.Bar.Office2003BarRenderer barRenderer =
				new ActiproSoftware.UIStudio.Bar.Office2003BarRenderer(ActiproSoftware.Drawing.WindowsColorSchemeType.NormalColor);
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient6 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient8 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient9 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient10 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient11 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient12 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient13 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient16 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient17 = new ActiproSoftware.Drawing.MultiColorLinearGradient();

			multiColorLinearGradient6.EndColor = System.Drawing.Color.FromArgb(159, 157, 185);
			multiColorLinearGradient6.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																														  new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(224, 225, 236), 0.5F)};
			multiColorLinearGradient6.StartColor = System.Drawing.Color.FromArgb(249, 249, 255);
			barRenderer.MenuDefaultImageColumnBackgroundFill = multiColorLinearGradient6;
			multiColorLinearGradient8.Angle = 90F;
			multiColorLinearGradient8.EndColor = System.Drawing.Color.FromArgb(147, 145, 176);
			multiColorLinearGradient8.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																															new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(225, 226, 236), 0.5F)};
			multiColorLinearGradient8.RotationType = ActiproSoftware.Drawing.BackgroundFillRotationType.FlipY;
			multiColorLinearGradient8.StartColor = System.Drawing.Color.FromArgb(249, 249, 255);
			barRenderer.ToolBarDefaultBackgroundFill = multiColorLinearGradient8;
			multiColorLinearGradient9.Angle = 90F;
			multiColorLinearGradient9.EndColor = System.Drawing.Color.FromArgb(255, 166, 76);
			multiColorLinearGradient9.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																														   new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 195, 116), 0.5F)};
			multiColorLinearGradient9.RotationType = ActiproSoftware.Drawing.BackgroundFillRotationType.FlipY;
			multiColorLinearGradient9.StartColor = System.Drawing.Color.FromArgb(255, 223, 154);
			barRenderer.ToolBarDefaultCommandLinkCheckedBackgroundFill = multiColorLinearGradient9;
			multiColorLinearGradient10.Angle = 90F;
			multiColorLinearGradient10.EndColor = System.Drawing.Color.FromArgb(255, 203, 136);
			multiColorLinearGradient10.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																															new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
			multiColorLinearGradient10.RotationType = ActiproSoftware.Drawing.BackgroundFillRotationType.FlipY;
			multiColorLinearGradient10.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
			barRenderer.ToolBarDefaultCommandLinkHotBackgroundFill = multiColorLinearGradient10;
			multiColorLinearGradient11.Angle = 270F;
			multiColorLinearGradient11.EndColor = System.Drawing.Color.FromArgb(255, 223, 154);
			multiColorLinearGradient11.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																															new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 177, 109), 0.5F)};
			multiColorLinearGradient11.RotationType = ActiproSoftware.Drawing.BackgroundFillRotationType.FlipY;
			multiColorLinearGradient11.StartColor = System.Drawing.Color.FromArgb(254, 128, 62);
			barRenderer.ToolBarDefaultCommandLinkHotPressedBackgroundFill = multiColorLinearGradient11;
			multiColorLinearGradient12.Angle = 90F;
			multiColorLinearGradient12.EndColor = System.Drawing.Color.FromArgb(159, 157, 185);
			multiColorLinearGradient12.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																															new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(224, 225, 236), 0.5F)};
			multiColorLinearGradient12.StartColor = System.Drawing.Color.FromArgb(249, 249, 255);
			barRenderer.ToolBarDefaultCommandLinkSelectedBackgroundFill = multiColorLinearGradient12;
			multiColorLinearGradient13.Angle = 90F;
			multiColorLinearGradient13.EndColor = System.Drawing.Color.FromArgb(118, 116, 146);
			multiColorLinearGradient13.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																															new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(156, 155, 180), 0.5F)};
			multiColorLinearGradient13.RotationType = ActiproSoftware.Drawing.BackgroundFillRotationType.FlipY;
			multiColorLinearGradient13.StartColor = System.Drawing.Color.FromArgb(186, 185, 206);
			barRenderer.ToolBarDefaultOptionsButtonBackgroundFill = multiColorLinearGradient13;
			multiColorLinearGradient16.Angle = 90F;
			multiColorLinearGradient16.EndColor = System.Drawing.Color.FromArgb(255, 193, 118);
			multiColorLinearGradient16.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																															 new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
			multiColorLinearGradient16.RotationType = ActiproSoftware.Drawing.BackgroundFillRotationType.FlipY;
			multiColorLinearGradient16.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
			barRenderer.ToolBarDefaultOptionsButtonHotBackgroundFill = multiColorLinearGradient16;
			multiColorLinearGradient17.Angle = 90F;
			multiColorLinearGradient17.EndColor = System.Drawing.Color.FromArgb(255, 221, 152);
			multiColorLinearGradient17.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																															 new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 184, 116), 0.5F)};
			multiColorLinearGradient17.RotationType = ActiproSoftware.Drawing.BackgroundFillRotationType.FlipY;
			multiColorLinearGradient17.StartColor = System.Drawing.Color.FromArgb(254, 140, 73);
			barRenderer.ToolBarDefaultOptionsButtonPressedBackgroundFill = multiColorLinearGradient17;
			this.m_barManager.Renderer = barRenderer;

			// m_barDockArea1
			this.m_barDockArea1.BarManager = this.m_barManager;
			this.m_barDockArea1.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_barDockArea1.Location = new System.Drawing.Point(0, 24);
			this.m_barDockArea1.Name = "m_barDockArea1";
			this.m_barDockArea1.Size = new System.Drawing.Size(0, 423);
			this.m_barDockArea1.TabIndex = 1;
			this.m_barDockArea1.TabStop = false;

			// m_barDockArea2
			this.m_barDockArea2.BarManager = this.m_barManager;
			this.m_barDockArea2.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_barDockArea2.Location = new System.Drawing.Point(0, 0);
			this.m_barDockArea2.Name = "barDockArea1";
			this.m_barDockArea2.Size = new System.Drawing.Size(884, 24);
			this.m_barDockArea2.TabIndex = 5;
			this.m_barDockArea2.TabStop = false;

			// m_barDockArea3
			this.m_barDockArea3.BarManager = this.m_barManager;
			this.m_barDockArea3.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_barDockArea3.Location = new System.Drawing.Point(884, 24);
			this.m_barDockArea3.Name = "m_barDockArea3";
			this.m_barDockArea3.Size = new System.Drawing.Size(0, 423);
			this.m_barDockArea3.TabIndex = 3;
			this.m_barDockArea3.TabStop = false;

			// m_barDockArea4
			this.m_barDockArea4.BarManager = this.m_barManager;
			this.m_barDockArea4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_barDockArea4.Location = new System.Drawing.Point(0, 447);
			this.m_barDockArea4.Name = "m_barDockArea4";
			this.m_barDockArea4.Size = new System.Drawing.Size(884, 0);
			this.m_barDockArea4.TabIndex = 4;
			this.m_barDockArea4.TabStop = false;

			// m_dockManager
			ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer
				dockRenderer = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			multiColorLinearGradient.Angle = 90F;
			multiColorLinearGradient.EndColor = System.Drawing.Color.FromArgb(255, 203, 136);
			multiColorLinearGradient.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																														new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
			multiColorLinearGradient.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
			dockRenderer.DockContainerTitleBarButtonHotBackgroundFill = multiColorLinearGradient;
			multiColorLinearGradient2.Angle = 90F;
			multiColorLinearGradient2.EndColor = System.Drawing.Color.FromArgb(255, 223, 154);
			multiColorLinearGradient2.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																															 new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 177, 109), 0.5F)};
			multiColorLinearGradient2.StartColor = System.Drawing.Color.FromArgb(254, 128, 62);
			dockRenderer.DockContainerTitleBarButtonHotPressedBackgroundFill = multiColorLinearGradient2;
			this.m_dockManager.DockRenderer = dockRenderer;
			this.m_dockManager.HostContainerControl = this;
			ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer
				documentWindowTabStripRenderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient3 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient4 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			multiColorLinearGradient3.Angle = 90F;
			multiColorLinearGradient3.EndColor = System.Drawing.Color.FromArgb(255, 203, 136);
			multiColorLinearGradient3.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																														new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
			multiColorLinearGradient3.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
			documentWindowTabStripRenderer.TabStripButtonHotBackgroundFill = multiColorLinearGradient3;

			multiColorLinearGradient4.Angle = 90F;
			multiColorLinearGradient4.EndColor = System.Drawing.Color.FromArgb(255, 223, 154);
			multiColorLinearGradient4.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																															 new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 177, 109), 0.5F)};
			multiColorLinearGradient4.StartColor = System.Drawing.Color.FromArgb(254, 128, 62);
			documentWindowTabStripRenderer.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient4;

			this.m_dockManager.TabbedMdiContainerTabStripRenderer = documentWindowTabStripRenderer;
			this.m_dockManager.TabbedMdiMaximumTabExtent = 150;

			ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer
				tabStripRenderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient5 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient
				multiColorLinearGradient7 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			multiColorLinearGradient5.Angle = 90F;
			multiColorLinearGradient5.EndColor = System.Drawing.Color.FromArgb(255, 203, 136);
			multiColorLinearGradient5.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																														new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 225, 172), 0.5F)};
			multiColorLinearGradient5.StartColor = System.Drawing.Color.FromArgb(255, 255, 222);
			tabStripRenderer.TabStripButtonHotBackgroundFill = multiColorLinearGradient5;
			multiColorLinearGradient7.Angle = 90F;
			multiColorLinearGradient7.EndColor = System.Drawing.Color.FromArgb(255, 223, 154);
			multiColorLinearGradient7.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
																															new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(255, 177, 109), 0.5F)};
			multiColorLinearGradient7.StartColor = System.Drawing.Color.FromArgb(254, 128, 62);
			tabStripRenderer.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient7;
			this.m_dockManager.ToolWindowContainerTabStripRenderer = tabStripRenderer;

			// MainForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(884, 471);
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Controls.Add(this.m_barDockArea1);
			this.Controls.Add(this.m_barDockArea2);
			this.Controls.Add(this.m_barDockArea3);
			this.Controls.Add(this.m_barDockArea4);
			this.Controls.Add(this.m_statusBar);
			System.ComponentModel.ComponentResourceManager
				resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.Icon = ((System.Drawing.Icon)(resourceManager.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.Text = "Agilent VEE";
			((System.ComponentModel.ISupportInitialize)(this.m_barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_dockManager)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
