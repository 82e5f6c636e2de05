using Agilent.Vee.Ide.Properties;
using Agilent.Vee.Ide.Services;
using AxSHDocVw;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows
{
	internal class LxiBrowserWindowControl : UserControl, ILxiWebBrowserWindowView
	{
		public StatusBar m_statusBar;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private const int m_LimitPageCount = 20;
		private const string c_buttonNewPage = "m_NewTabButton";
		private const string c_buttonClosePage = "m_CloseTabButton";
		private const string c_buttonStopPage = "m_StopTabButton";
		private const string c_buttonRefreshPage = "m_RefreshTabButton";
		private const string c_buttonBackPage = "m_BackButton";
		private const string c_buttonPageForward = "m_ForwardButton";

		private Panel m_pageTabControlpanel;
		private TabControl m_pageTabControl;
		private Panel pnlAddress;
		public ComboBox m_cmbAddress;
		private Panel pnlGo;
		private TableLayoutPanel tableLayoutPanel1;
		private ToolStrip m_toolStrip;
		private ToolStripButton m_CloseTabButton;
		private ToolStripSeparator toolStripSeparator1;
		private Button m_buttonGo;
		private ToolStripButton m_StopTabButton;
		private ToolStripButton m_RefreshTabButton;
		private ToolStripButton m_BackButton;
		private ToolStripButton m_ForwardButton;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripButton m_NewTabButton;
		private ToolStripButton toolStripButton1;

		private AxWebBrowser m_ActiveWebBrowser;

		public event EventHandler<UrlEventArgs> GoButtonClicked;

		public event EventHandler<UrlEventArgs> RequireAddNewPage;

		public event EventHandler<PageUpdateEventArgs> RequireClosePage;

		public event EventHandler<PageUpdateEventArgs> ActivePageChangeed;

		public event EventHandler<PageUpdateEventArgs> RequireStopPage;

		public event EventHandler<PageUpdateEventArgs> RequireRefreshPage;

		public event EventHandler<PageUpdateEventArgs> RequirePageBack;

		public event EventHandler<PageUpdateEventArgs> RequirePageForward;

		public event EventHandler RequireHelp;

		/// <summary>
		/// Default constructor
		/// </summary>
		public LxiBrowserWindowControl()
		{
			InitializeComponent();
		}

		private void m_buttonGo_Click(object sender, System.EventArgs e)
		{
			OnUrlGo();
		}

		private void m_pageTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ChangeActiveWebBrowser())
			{
				return;
			}

			var tabpage = m_pageTabControl.SelectedTab;
			if (tabpage == null)
			{
				return;
			}

			var page = (ILxiWebpage)tabpage.Tag;
			ActivePageChangeed?.Invoke(this, new PageUpdateEventArgs(page));

			// Update the address url
			SetAddressText(page);
		}

		private void m_toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				switch (e.ClickedItem.Name)
				{
					case c_buttonNewPage:
						OnRequireAddNewPage();
						break;

					case c_buttonClosePage:
						OnRequireClosePage();
						break;

					case c_buttonStopPage:
						OnRequireStopPage();
						break;

					case c_buttonRefreshPage:
						OnRequireRefreshPage();
						break;

					case c_buttonBackPage:
						OnRequirePageBack();
						break;

					case c_buttonPageForward:
						OnRequirePageForward();
						break;

					default:
						break;
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void m_pageTabControl_DoubleClick(object sender, System.EventArgs e)
		{
			OnRequireClosePage();
		}

		private void m_pageTabControlpanel_DoubleClick(object sender, System.EventArgs e)
		{
			OnRequireAddNewPage();
		}

		private void m_pageTabControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				OnCallHelp();
			}
		}

		private void LxiBrowserWindowControl_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible && m_pageTabControl.Controls.Count == 0)
			{
				OnRequireAddNewPage();
			}
		}

		private void m_cmbAddress_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			OnUrlGo();
		}

		private void m_cmbAddress_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				OnUrlGo();
			}

			if (e.KeyCode == Keys.F1)
			{
				OnCallHelp();
			}
		}

		private AxWebBrowser CreateWebBrowser()
		{
			var webBrowser = new AxWebBrowser
			{
				Dock = DockStyle.Fill
			};

			webBrowser.BeforeNavigate2 += webBrowser_BeforeNavigate2;
			webBrowser.TitleChange += webBrowser_TitleChange;
			webBrowser.StatusTextChange += webBrowser_StatusTextChange;
			webBrowser.CommandStateChange += webBrowser_CommandStateChange;
			webBrowser.NewWindow2 += webBrowser_NewWindow2;
			webBrowser.NavigateError += webBrowser_NavigateError;
			webBrowser.NavigateComplete2 += webBrowser_NavigateComplete2;
			webBrowser.WindowClosing += webBrowser_WindowClosing;
			webBrowser.TabIndex = 0;
			return webBrowser;
		}

		private void OnUrlGo()
		{
			if (string.IsNullOrEmpty(m_cmbAddress.Text))
			{
				return;
			}

			GoButtonClicked?.Invoke(this, new UrlEventArgs(m_cmbAddress.Text.Trim()));
		}

		private void OnRequireAddNewPage()
		{
			if (m_pageTabControl.Controls.Count >= m_LimitPageCount)
			{
				return;
			}

			RequireAddNewPage?.Invoke(this, new UrlEventArgs(string.Empty));
		}

		private void OnRequireClosePage()
		{
			var selectedTabPage = m_pageTabControl.SelectedTab;
			if (selectedTabPage == null)
			{
				return;
			}

			RequireClosePage?.Invoke(this, new PageUpdateEventArgs((ILxiWebpage)selectedTabPage.Tag));
		}

		private void OnRequireStopPage()
		{
			var selectedTabPage = m_pageTabControl.SelectedTab;
			if (selectedTabPage == null)
			{
				return;
			}

			RequireStopPage?.Invoke(this, new PageUpdateEventArgs((ILxiWebpage)selectedTabPage.Tag));
		}

		private void OnRequireRefreshPage()
		{
			var selectedTabPage = m_pageTabControl.SelectedTab;
			if (selectedTabPage == null)
			{
				return;
			}

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				RequireRefreshPage?.Invoke(this, new PageUpdateEventArgs((ILxiWebpage)selectedTabPage.Tag));
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void OnRequirePageBack()
		{
			var selectedTabPage = m_pageTabControl.SelectedTab;
			if (selectedTabPage == null)
			{
				return;
			}

			RequirePageBack?.Invoke(this, new PageUpdateEventArgs((ILxiWebpage)selectedTabPage.Tag));
		}

		private void OnCallHelp()
		{
			RequireHelp?.Invoke(this, System.EventArgs.Empty);
		}

		private void OnRequirePageForward()
		{
			var selectedTabPage = m_pageTabControl.SelectedTab;
			if (selectedTabPage == null)
			{
				return;
			}

			RequirePageForward?.Invoke(this, new PageUpdateEventArgs((ILxiWebpage)selectedTabPage.Tag));
		}

		private bool ChangeActiveWebBrowser()
		{
			if (m_pageTabControl.Controls.Count <= 0)
			{
				m_ActiveWebBrowser = null;
				return false;
			}

			var pageTab = m_pageTabControl.SelectedTab;
			m_ActiveWebBrowser = GetWebBrowerFromTabPage(pageTab);

			if (m_ActiveWebBrowser == null)
			{
				return false;
			}

			var tag = (HE_WebBrowserTag)m_ActiveWebBrowser.Tag;
			tag.m_TabIndex = m_pageTabControl.SelectedIndex;
			m_BackButton.Enabled = tag.m_CanBack;
			m_ForwardButton.Enabled = tag.m_CanForward;

			return true;
		}

		private void SetAddressText(ILxiWebpage currentPage)
		{
			if (m_ActiveWebBrowser == null)
			{
				m_cmbAddress.Text = currentPage.Name;
				return;
			}

			try
			{
				m_cmbAddress.Text = string.IsNullOrEmpty(m_ActiveWebBrowser.LocationURL) ? currentPage.Name : m_ActiveWebBrowser.LocationURL;
			}
			// It seems there still some Invalid Active Status Exception. 
			// For instance, the webbrowser control get null as the LocationURL
			catch (System.Windows.Forms.AxHost.InvalidActiveXStateException)
			{
				m_cmbAddress.Text = currentPage.Name;
			}
		}

		private TabPage GetTabPage(ILxiWebpage page)
		{
			var selectedTabPage = m_pageTabControl.SelectedTab;
			if (page != selectedTabPage.Tag)
			{
				for (var i = 0; i < m_pageTabControl.TabPages.Count; i++)
				{
					if (page == m_pageTabControl.TabPages[i].Tag)
					{
						selectedTabPage = m_pageTabControl.TabPages[i];
						break;
					}
				}
			}

			return selectedTabPage;
		}

		private static AxWebBrowser GetWebBrowerFromTabPage(TabPage tabPage)
		{
			if (tabPage == null)
			{
				return null;
			}

			AxWebBrowser webbrowser = null;

			for (var i = 0; i < tabPage.Controls.Count; i++)
			{
				if (tabPage.Controls[i].GetType().Name == "AxWebBrowser")
				{
					webbrowser = (AxWebBrowser)tabPage.Controls[i];
					return webbrowser;
				}
			}

			return null;
		}

		private void webBrowser_TitleChange(object sender, DWebBrowserEvents2_TitleChangeEvent e)
		{
			var webbrowser = (AxWebBrowser)sender;
			var tag = (HE_WebBrowserTag)webbrowser.Tag;
			m_pageTabControl.TabPages[tag.m_TabIndex].Text = e.text;
		}

		private void webBrowser_BeforeNavigate2(object sender, DWebBrowserEvents2_BeforeNavigate2Event e)
		{
			var tag = (HE_WebBrowserTag)m_ActiveWebBrowser.Tag;
			if (tag.m_TabIndex != m_pageTabControl.SelectedIndex)
			{
				return;
			}

			m_StopTabButton.Enabled = true;
			m_statusBar.Text = "Loading...";
		}

		private void webBrowser_StatusTextChange(object sender, DWebBrowserEvents2_StatusTextChangeEvent e)
		{
			var webbrowser = (AxWebBrowser)sender;
			var tag = (HE_WebBrowserTag)webbrowser.Tag;

			if (tag.m_TabIndex != m_pageTabControl.SelectedIndex)
			{
				m_statusBar.Text = "";
				return;
			}

			m_statusBar.Text = e.text;
		}

		private void webBrowser_CommandStateChange(object sender, DWebBrowserEvents2_CommandStateChangeEvent e)
		{
			var webbrowser = (AxWebBrowser)sender;
			var tag = (HE_WebBrowserTag)webbrowser.Tag;

			// Enable or disable the navigation buttons
			switch (e.command)
			{
				case 1: // forward - CSC_NAVIGATEFORWARD
					tag.m_CanForward = e.enable;
					break;

				case 2: // back - CSC_NAVIGATEBACK
					tag.m_CanBack = e.enable;
					break;

				default:
					break;
			}

			if (tag.m_TabIndex != m_pageTabControl.SelectedIndex)
			{
				return;
			}

			m_BackButton.Enabled = tag.m_CanBack;
			m_ForwardButton.Enabled = tag.m_CanForward;
		}

		private void webBrowser_NewWindow2(object sender, DWebBrowserEvents2_NewWindow2Event e)
		{
			// The popup windows will be processed on this event. For instance, the "In New Tab" and "In New Window" from link, and "_Blank" Target.
			if (m_pageTabControl.Controls.Count >= m_LimitPageCount)
			{
				return;
			}

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// After AddNewPage action returning, a new instance of the Webbrowser control is created.
				RequireAddNewPage?.Invoke(this, new UrlEventArgs(m_cmbAddress.Text));

				if (m_ActiveWebBrowser == null)
				{
					return;
				}

				// The new created window would be replace the original with the ppDisp.
				e.ppDisp = m_ActiveWebBrowser.Application;

				// Register this center as a browser object.
				m_ActiveWebBrowser.RegisterAsBrowser = true;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void webBrowser_NavigateError(object sender, DWebBrowserEvents2_NavigateErrorEvent e)
		{
			var webbrowser = (AxWebBrowser)sender;
			var tag = (HE_WebBrowserTag)webbrowser.Tag;

			if (tag.m_TabIndex != m_pageTabControl.SelectedIndex)
			{
				return;
			}

			// Set default mouse pointer.
			Cursor.Current = Cursors.Default;

			// Toggle stop button
			m_StopTabButton.Enabled = false;
			m_RefreshTabButton.Enabled = true;
		}

		private void webBrowser_NavigateComplete2(object sender, DWebBrowserEvents2_NavigateComplete2Event e)
		{
			var webbrowser = (AxWebBrowser)sender;
			var tag = (HE_WebBrowserTag)webbrowser.Tag;

			if (tag.m_TabIndex != m_pageTabControl.SelectedIndex)
			{
				return;
			}

			// Set default mouse pointer.
			Cursor.Current = Cursors.Default;

			// Toggle stop button
			m_StopTabButton.Enabled = false;
			m_RefreshTabButton.Enabled = true;

			if (m_cmbAddress.Text != webbrowser.LocationURL)
			{
				m_cmbAddress.Text = webbrowser.LocationURL;
			}
		}

		private void webBrowser_WindowClosing(object sender, DWebBrowserEvents2_WindowClosingEvent e)
		{
			e.cancel = false;
			OnRequireClosePage();
		}
		#region Implement of methods from ILxiWebBrowserWindowView

		public object ActiveWebBrowser
		{
			get { return m_ActiveWebBrowser; }
		}

		public void AddPageToSelection(ILxiWebpage page)
		{
			if (page == null ||
				m_pageTabControl.Controls.Count >= m_LimitPageCount)
			{
				return;
			}

			var tabPage = new TabPage();
			var webBrowser = CreateWebBrowser();

			webBrowser.Tag = new HE_WebBrowserTag();
			tabPage.Text = page.Name;
			tabPage.Tag = page;

			tabPage.Controls.Add(webBrowser);
			m_pageTabControl.Controls.Add(tabPage);
			m_pageTabControl.SelectedTab = tabPage;

			// Set the address url if it's the fist mapping.
			if (m_pageTabControl.Controls.Count <= 1)
			{
				SetAddressText(page);
			}

			// Put the cursor into address bar.
			m_cmbAddress.Focus();

			// Mark the web browser control and some tag.
			ChangeActiveWebBrowser();
		}

		public void WebBrowserGoTo(string url)
		{
			if (m_ActiveWebBrowser == null)
			{
				return;
			}

			if (string.IsNullOrEmpty(url))
			{
				return;
			}

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				object obj = null;
				m_ActiveWebBrowser.Navigate(url, ref obj, ref obj, ref obj, ref obj);
			}
			finally
			{
				if (m_cmbAddress.Items.IndexOf(url) == -1)
				{
					m_cmbAddress.Items.Add(url);
				}
				Cursor.Current = Cursors.Default;
			}
		}

		public void ClosePage(ILxiWebpage page)
		{
			if (page == null)
			{
				return;
			}

			var tabPage = GetTabPage(page);
			if (tabPage != null)
			{
				tabPage.Dispose();
				// The pages after the closed one move down one place, so each browser's cached tab index is renewed.
				for (var i = 0; i < m_pageTabControl.TabPages.Count; i++)
				{
					((HE_WebBrowserTag)GetWebBrowerFromTabPage(m_pageTabControl.TabPages[i]).Tag).m_TabIndex = i;
				}
				// No SelectedIndexChanged comes when the selected index stays the same (nor under Mono
				// for a disposed selected page), so the active browser is renewed here.
				m_pageTabControl_SelectedIndexChanged(m_pageTabControl, EventArgs.Empty);
			}

			if (m_pageTabControl.Controls.Count == 0)
			{
				OnRequireAddNewPage();
			}
		}

		public void StopPage(ILxiWebpage page)
		{
			var tabPage = GetTabPage(page);
			var webBrowser = GetWebBrowerFromTabPage(tabPage);
			if (webBrowser != null)
			{
				webBrowser.Stop();
			}
		}

		public void RefreshPage(ILxiWebpage page)
		{
			var tabPage = GetTabPage(page);
			var webBrowser = GetWebBrowerFromTabPage(tabPage);

			// it's indeed a RefreshType_Completely
			if (webBrowser != null && !string.IsNullOrEmpty(webBrowser.LocationURL))
			{
				object type = 3;
				webBrowser.Refresh2(ref type);
			}
		}

		public void PageBack(ILxiWebpage page)
		{
			var tabPage = GetTabPage(page);
			var webBrowser = GetWebBrowerFromTabPage(tabPage);
			if (webBrowser == null)
			{
				return;
			}

			try
			{
				webBrowser.GoBack();

				// It seems throw exception while click the bottom backward.
				// and didn't affect the result
			}
			catch {}
		}

		public void PageForward(ILxiWebpage page)
		{
			var tabPage = GetTabPage(page);
			var webBrowser = GetWebBrowerFromTabPage(tabPage);
			if (webBrowser == null)
			{
				return;
			}

			try
			{
				webBrowser.GoForward();

				// It seems throw exception while click the bottom forward.
				// and didn't affect the result
			}
			catch {}
		}

		public void AddNewLxiAddress(string url)
		{
			var existIndex = m_cmbAddress.Items.IndexOf(url);
			if (existIndex == -1)
			{
				m_cmbAddress.Items.Add(url);
			}
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(LxiBrowserWindowControl));
			this.m_pageTabControlpanel = new Panel();
			this.m_pageTabControl = new TabControl();
			this.m_statusBar = new StatusBar();
			this.pnlAddress = new Panel();
			this.m_cmbAddress = new ComboBox();
			this.pnlGo = new Panel();
			this.m_buttonGo = new Button();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.m_toolStrip = new ToolStrip();
			this.m_NewTabButton = new ToolStripButton();
			this.m_CloseTabButton = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.m_BackButton = new ToolStripButton();
			this.m_ForwardButton = new ToolStripButton();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.m_RefreshTabButton = new ToolStripButton();
			this.m_StopTabButton = new ToolStripButton();
			this.toolStripButton1 = new ToolStripButton();
			this.m_pageTabControlpanel.SuspendLayout();
			this.pnlAddress.SuspendLayout();
			this.pnlGo.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.m_toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pageTabControlpanel
			// 
			this.m_pageTabControlpanel.Controls.Add(this.m_pageTabControl);
			this.m_pageTabControlpanel.Controls.Add(this.m_statusBar);
			this.m_pageTabControlpanel.Dock = DockStyle.Fill;
			this.m_pageTabControlpanel.Location = new Point(1, 54);
			this.m_pageTabControlpanel.Margin = new Padding(1);
			this.m_pageTabControlpanel.Name = "m_pageTabControlpanel";
			this.m_pageTabControlpanel.Size = new Size(684, 366);
			this.m_pageTabControlpanel.TabIndex = 7;
			this.m_pageTabControlpanel.DoubleClick += new EventHandler(this.m_pageTabControlpanel_DoubleClick);
			// 
			// m_pageTabControl
			// 
			this.m_pageTabControl.Dock = DockStyle.Fill;
			this.m_pageTabControl.Location = new Point(0, 0);
			this.m_pageTabControl.Margin = new Padding(1);
			this.m_pageTabControl.Name = "m_pageTabControl";
			this.m_pageTabControl.SelectedIndex = 0;
			this.m_pageTabControl.Size = new Size(684, 344);
			this.m_pageTabControl.TabIndex = 6;
			this.m_pageTabControl.DoubleClick += new EventHandler(this.m_pageTabControl_DoubleClick);
			this.m_pageTabControl.SelectedIndexChanged += new EventHandler(this.m_pageTabControl_SelectedIndexChanged);
			this.m_pageTabControl.KeyDown += new KeyEventHandler(this.m_pageTabControl_KeyDown);
			// 
			// m_statusBar
			// 
			this.m_statusBar.Location = new Point(0, 344);
			this.m_statusBar.Name = "m_statusBar";
			this.m_statusBar.Size = new Size(684, 22);
			this.m_statusBar.TabIndex = 10;
			// 
			// pnlAddress
			// 
			this.pnlAddress.Controls.Add(this.m_cmbAddress);
			this.pnlAddress.Controls.Add(this.pnlGo);
			this.pnlAddress.Dock = DockStyle.Fill;
			this.pnlAddress.Location = new Point(3, 28);
			this.pnlAddress.Name = "pnlAddress";
			this.pnlAddress.Size = new Size(680, 22);
			this.pnlAddress.TabIndex = 5;
			// 
			// m_cmbAddress
			// 
			this.m_cmbAddress.Dock = DockStyle.Fill;
			this.m_cmbAddress.Location = new Point(0, 0);
			this.m_cmbAddress.Name = "m_cmbAddress";
			this.m_cmbAddress.Size = new Size(635, 21);
			this.m_cmbAddress.TabIndex = 0;
			this.m_cmbAddress.SelectedIndexChanged += new EventHandler(this.m_cmbAddress_SelectedIndexChanged);
			this.m_cmbAddress.KeyDown += new KeyEventHandler(this.m_cmbAddress_KeyDown);
			// 
			// pnlGo
			// 
			this.pnlGo.Controls.Add(this.m_buttonGo);
			this.pnlGo.Dock = DockStyle.Right;
			this.pnlGo.Location = new Point(635, 0);
			this.pnlGo.Name = "pnlGo";
			this.pnlGo.Size = new Size(45, 22);
			this.pnlGo.TabIndex = 7;
			// 
			// m_buttonGo
			// 
			this.m_buttonGo.Dock = DockStyle.Right;
			this.m_buttonGo.FlatAppearance.BorderSize = 0;
			this.m_buttonGo.FlatStyle = FlatStyle.Flat;
			this.m_buttonGo.Image = Resources.ViewLxiWebBrowserBtnGo;
			this.m_buttonGo.ImageAlign = ContentAlignment.BottomLeft;
			this.m_buttonGo.Location = new Point(0, 0);
			this.m_buttonGo.Name = "m_buttonGo";
			this.m_buttonGo.Size = new Size(45, 22);
			this.m_buttonGo.TabIndex = 4;
			this.m_buttonGo.Text = "Go";
			this.m_buttonGo.TextAlign = ContentAlignment.MiddleRight;
			this.m_buttonGo.Click += new EventHandler(this.m_buttonGo_Click);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.m_toolStrip, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.pnlAddress, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.m_pageTabControlpanel, 0, 2);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.Size = new Size(686, 421);
			this.tableLayoutPanel1.TabIndex = 9;
			// 
			// m_toolStrip
			// 
			this.m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.m_toolStrip.Items.AddRange(new ToolStripItem[] {
				this.m_NewTabButton,
				this.m_CloseTabButton,
				this.toolStripSeparator1,
				this.m_BackButton,
				this.m_ForwardButton,
				this.toolStripSeparator3,
				this.m_RefreshTabButton,
				this.m_StopTabButton});
			this.m_toolStrip.Location = new Point(0, 0);
			this.m_toolStrip.Name = "m_toolStrip";
			this.m_toolStrip.Size = new Size(686, 25);
			this.m_toolStrip.TabIndex = 11;
			this.m_toolStrip.Text = "toolStrip1";
			this.m_toolStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.m_toolStrip_ItemClicked);
			// 
			// m_NewTabButton
			// 
			this.m_NewTabButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.m_NewTabButton.Image = Resources.ViewLxiWebBrowserBtnNew;
			this.m_NewTabButton.ImageTransparentColor = Color.Magenta;
			this.m_NewTabButton.Name = c_buttonNewPage;
			this.m_NewTabButton.Size = new Size(23, 22);
			this.m_NewTabButton.Text = "New Page";
			this.m_NewTabButton.ToolTipText = Resources.WebBrowser_ToolTips_NewPage;
			// 
			// m_CloseTabButton
			// 
			this.m_CloseTabButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.m_CloseTabButton.Image = Resources.ViewLxiWebBrowserBtnClose;
			this.m_CloseTabButton.ImageTransparentColor = Color.Magenta;
			this.m_CloseTabButton.Name = c_buttonClosePage;
			this.m_CloseTabButton.Size = new Size(23, 22);
			this.m_CloseTabButton.Text = "Close";
			this.m_CloseTabButton.ToolTipText = Resources.WebBrowser_ToolTips_ClosePage;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(6, 25);
			// 
			// m_BackButton
			// 
			this.m_BackButton.Image = Resources.ViewLxiWebBrowserBtnGoBack;
			this.m_BackButton.ImageTransparentColor = Color.Magenta;
			this.m_BackButton.Name = c_buttonBackPage;
			this.m_BackButton.Size = new Size(49, 22);
			this.m_BackButton.Text = "Back";
			this.m_BackButton.ToolTipText = Resources.WebBrowser_ToolTips_BackPage;
			// 
			// m_ForwardButton
			// 
			this.m_ForwardButton.Image = Resources.ViewLxiWebBrowserBtnGoForward;
			this.m_ForwardButton.ImageTransparentColor = Color.Magenta;
			this.m_ForwardButton.Name = c_buttonPageForward;
			this.m_ForwardButton.Size = new Size(67, 22);
			this.m_ForwardButton.Text = "Forward";
			this.m_ForwardButton.ToolTipText = Resources.WebBrowser_ToolTips_ForwardPage;
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new Size(6, 25);
			// 
			// m_RefreshTabButton
			// 
			this.m_RefreshTabButton.Image = Resources.ViewLxiWebBrowserBtnRefresh;
			this.m_RefreshTabButton.ImageTransparentColor = Color.Magenta;
			this.m_RefreshTabButton.Name = c_buttonRefreshPage;
			this.m_RefreshTabButton.Size = new Size(65, 22);
			this.m_RefreshTabButton.Text = Resources.WebBrowser_ToolTips_RefreshPage;
			// 
			// m_StopTabButton
			// 
			this.m_StopTabButton.Enabled = false;
			this.m_StopTabButton.Image = Resources.ViewLxiWebBrowserBtnStop;
			this.m_StopTabButton.ImageTransparentColor = Color.Magenta;
			this.m_StopTabButton.Name = c_buttonStopPage;
			this.m_StopTabButton.Size = new Size(49, 22);
			this.m_StopTabButton.Text = Resources.WebBrowser_ToolTips_StopPage;
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButton1.Image = (Image)resources.GetObject("toolStripButton1.Image");
			this.toolStripButton1.ImageTransparentColor = Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new Size(23, 22);
			this.toolStripButton1.Text = "toolStripButton1";
			// 
			// LxiBrowserWindowControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "LxiBrowserWindowControl";
			this.Size = new Size(686, 421);
			this.VisibleChanged += new EventHandler(this.LxiBrowserWindowControl_VisibleChanged);
			this.m_pageTabControlpanel.ResumeLayout(false);
			this.pnlAddress.ResumeLayout(false);
			this.pnlGo.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.m_toolStrip.ResumeLayout(false);
			this.m_toolStrip.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
