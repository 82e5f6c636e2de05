/*
 * Builds a modal preferences dialog. A tree on the left chooses which settings page fills the
 * right-hand panel, and pass-through properties and methods expose the pages' values to the host.
 * Each tree node wraps one page control and a fixed Rank that is handed to the tree's ranking
 * sorter. The typed nodes re-declare TagControl so they return the concrete page type. The
 * constructor builds the pages, choosing the full set or a reduced one from the application's
 * product edition, and pins the form with a GCHandle. ShowDialog obtains a native dialog pointer,
 * OK and Save apply settings through that pointer, and FormClosing frees both the pointer and the
 * handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.Vee.Ide.Utilities;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Dialogs
{

	/// <summary>
	/// Base node that pairs a tree label with the page control shown when the node is selected; the
	/// constructor docks that control to Fill so it covers the whole right-hand panel once
	/// AfterSelect adds it, and a null control throws there. Rank 0 is the default sorting key,
	/// which subclasses override.
	/// </summary>
	internal class DefaultPreferencesNode : RankingTreeNode
	{
		/// <summary>
		/// The same page instance is reused every time the node is selected, because AfterSelect
		/// only removes it and adds it again.
		/// </summary>
		UserControl m_userControl;
		#region Constructors

		public DefaultPreferencesNode(string text, UserControl userControl)
			: base(text)
		{
			m_userControl = userControl;
			m_userControl.Dock = DockStyle.Fill;
		}
		#endregion

		#region Properties

		public UserControl TagControl
		{
			get { return m_userControl; }
		}

		public override int Rank
		{
			get
			{
				return 0;
			}
		}

		#endregion

	}

	/// <summary>
	/// Top-level container with Rank 4; it has no page of its own and borrows a child's control,
	/// which InitializaCustomComponents chooses.
	/// </summary>
	internal class EnvironmentNode : DefaultPreferencesNode
	{
		public EnvironmentNode(String text, UserControl userControl)
			: base(text, userControl)
		{
		}

		public override int Rank
		{
			get
			{
				return 4;
			}
		}

	}

	internal class GeneralEnvironmentNode : DefaultPreferencesNode
	{
		public GeneralEnvironmentNode(String text, UserControl generalEnvironmentUserControl)
			: base(text, generalEnvironmentUserControl)
		{
		}

		/// <summary>
		/// This hides the base TagControl rather than overriding it. Code holding a
		/// GeneralEnvironmentNode gets the concrete GeneralUC, while code holding a
		/// DefaultPreferencesNode, such as AfterSelect, gets the plain UserControl. The as cast
		/// yields null if the node was built with another control type. The same pattern repeats in
		/// the other typed nodes.
		/// </summary>
		public DefaultPreferenceUserControl.GeneralUC TagControl
		{
			get
			{
				return base.TagControl as DefaultPreferenceUserControl.GeneralUC;
			}
		}

		public override int Rank
		{
			get
			{
				return 3;
			}
		}

	}

	internal class ProgramDevelopmentNode : DefaultPreferencesNode
	{
		public ProgramDevelopmentNode(String text, UserControl programDevelopmentUserControl)
			: base(text, programDevelopmentUserControl)
		{
		}
		public DefaultPreferenceUserControl.ProgramDevelopmentUC TagControl
		{
			get
			{
				return base.TagControl as DefaultPreferenceUserControl.ProgramDevelopmentUC;
			}
		}

		/// <summary>
		/// ProgramDevelopment, Debug and ExecutionMode all report Rank 2, so rank alone does not
		/// order them against each other.
		/// </summary>
		public override int Rank
		{
			get
			{
				return 2;
			}
		}
	}

	internal class DebugNode : DefaultPreferencesNode
	{
		public DebugNode(String text, UserControl debugUserControl)
			: base(text, debugUserControl)
		{
		}

		public DefaultPreferenceUserControl.DebugUC TagControl
		{
			get
			{
				return base.TagControl as DefaultPreferenceUserControl.DebugUC;
			}
		}

		public override int Rank
		{
			get
			{
				return 2;
			}
		}
	}

	internal class ExecutionModeNode : DefaultPreferencesNode
	{
		public ExecutionModeNode(String text, UserControl execModeUserControl)
			: base(text, execModeUserControl)
		{
		}

		public DefaultPreferenceUserControl.ExecutionModeUC TagControl
		{
			get
			{
				return base.TagControl as DefaultPreferenceUserControl.ExecutionModeUC;
			}
		}

		public override int Rank
		{
			get
			{
				return 2;
			}
		}
	}

	internal class IONode : DefaultPreferencesNode
	{
		public IONode(String text, UserControl ioUserControl)
			: base(text, ioUserControl)
		{
		}

		public DefaultPreferenceUserControl.IOUC TagControl
		{
			get
			{
				return base.TagControl as DefaultPreferenceUserControl.IOUC;
			}
		}

		/// <summary>
		/// IO reports 1, the lowest typed rank here, above the base default of 0.
		/// </summary>
		public override int Rank
		{
			get
			{
				return 1;
			}
		}
	}

	/// <summary>
	/// The exchange-data properties read and write the live page controls, so they can be used
	/// before and after ShowDialog as long as the node behind them was created.
	/// </summary>
	public class DefaultPreferencesDialog : Form
	{
		#region Fields

		/// <summary>
		/// Help topic key passed to the native help call, both from the title-bar help button and
		/// from F1.
		/// </summary>
		static string c_helpTopic = "Pref";

		// TreeNodes
		DebugNode m_debugNode;
		ExecutionModeNode m_execModeNode;
		EnvironmentNode m_environmentNode;
		GeneralEnvironmentNode m_generalNode;
		ProgramDevelopmentNode m_programDevNode;
		IONode m_ioNode;
		MatlabNode m_matlabNode;
		NumberNode m_numberNode;
		PrintingNode m_printingNode;
		ViewPreferencesNode m_viewNode;
		WebServerNode m_webServerNode;
		HelpNode m_helpNode;

		/// <summary>
		/// Native dialog pointer, IntPtr.Zero until ShowDialog stores the value returned by
		/// defPrefAssignDialog; FormClosing replaces it with whatever defPrefFreeDialog returns.
		/// </summary>
		IntPtr m_objcClass;
		/// <summary>
		/// A normal GCHandle keeps this form reachable while its IntPtr is held on the native side;
		/// it is allocated in the constructor and freed in FormClosing.
		/// </summary>
		GCHandle m_gcHandle;
		bool m_isRuntime;

		IUserSettings m_userSettings;

		// Controls
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TreeView m_treeView;
		private System.Windows.Forms.Panel m_leftPanel;
		private System.Windows.Forms.Button m_okButton;
		private System.Windows.Forms.Button m_cancelButton;
		private System.Windows.Forms.Button m_saveButton;
		private System.Windows.Forms.Button m_resetButton;
		private Agilent.Vee.Ide.Utilities.TitledUserControl m_seperator;
		private System.Windows.Forms.TableLayoutPanel m_mainTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel m_treeViewContainerTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel m_buttonTableLayoutPanel;
		#endregion

		#region Events
		/// <summary>
		/// Save raises its event only after defPrefApplySettings returns true and before the form
		/// closes; Reset raises its event without applying or closing anything.
		/// </summary>
		public event EventHandler SaveButtonClicked;
		public event EventHandler ResetButtonClicked;

		#endregion

		#region Constructors

		/// <summary>
		/// InitializeComponent must create the tree and panels before InitializaCustomComponents
		/// sets the sorter and adds nodes; the handle is taken last.
		/// </summary>
		public DefaultPreferencesDialog()
		{
			InitializeComponent();
			InitializaCustomComponents();

			m_gcHandle = GCHandle.Alloc(this);
		}

		public DefaultPreferencesDialog(bool isRuntime)
			: this()
		{
			m_isRuntime = isRuntime;

			if (m_isRuntime)
			{
				//VEER-2500
				//VEER-2552
				m_okButton.Visible = false;
				m_resetButton.Visible = false;
				// With the title-bar help button hidden, the F1 branch in the KeyDown handler is
				// the remaining way to open help.
				this.HelpButton = false;
				//Since the Ok and Reset button will be hiden, Save and Cancel buttons will be moved to the leftmost position, which will resulting empty space
				//where Military, Scientific ... radio buttons are placed in Number tab.
				//in order to align controllers, cancel and save button will be moved to its original position.
				int nLeft = m_cancelButton.Left - m_saveButton.Width - 6;
				int nTop = m_cancelButton.Top;
				m_saveButton.Location = new System.Drawing.Point(nLeft, nTop);
			}

		}
		#endregion

		#region Properties

		public IntPtr ObjClass
		{
			get
			{
				return m_objcClass;
			}
		}
		#endregion

		#region Methods

		private void InitializaCustomComponents()
		{
			// The sorter is assigned before any node is added to the tree.
			m_treeView.TreeViewNodeSorter = new Agilent.Vee.Ide.Utilities.TreeNodeRankingSorter<DefaultPreferencesNode>();

			Agilent.Vee.Ide.Services.IdeApplication app = Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SApplication)) as Agilent.Vee.Ide.Services.IdeApplication;

			// With no IdeApplication service, no nodes are created: the tree stays empty and every
			// node field stays null.
			if (app == null)
				return;

			// Any edition other than VeeRun gets all pages; VeeRun gets only View, Debug, IO,
			// Matlab and WebServer.
			bool isVeePro = (app.ProductEdition != ProductEdition.VeeRun);

			m_debugNode = new DebugNode(Properties.Resources.DefaultPreferences_DebugLabel, new DefaultPreferenceUserControl.DebugUC(this));
			m_ioNode = new IONode(Properties.Resources.DefaultPreferences_IOLabel, new DefaultPreferenceUserControl.IOUC(this));
			m_matlabNode = new MatlabNode(Properties.Resources.DefaultPreferences_MatlabLabel, new DefaultPreferenceUserControl.MatlabUC(this));
			m_viewNode = new ViewPreferencesNode(Properties.Resources.DefaultPreferences_ViewLabel, new DefaultPreferenceUserControl.ViewUC(this));
			m_webServerNode = new WebServerNode(Properties.Resources.DefaultPreferences_WebServerLabel, new DefaultPreferenceUserControl.WebServerUC(this));

			if (isVeePro) // is Pro
			{
				m_generalNode = new GeneralEnvironmentNode(Properties.Resources.DefaultPreferences_GeneralLabel, new DefaultPreferenceUserControl.GeneralUC(this));
				m_execModeNode = new ExecutionModeNode(Properties.Resources.DefaultPreferences_ExecutionModeLabel, new DefaultPreferenceUserControl.ExecutionModeUC(this));
				m_helpNode = new HelpNode(Properties.Resources.DefaultPreferences_HelpLabel, new DefaultPreferenceUserControl.HelpUC(this));
				m_numberNode = new NumberNode(Properties.Resources.DefaultPreferences_NumberLabel, new DefaultPreferenceUserControl.NumberUC(this));
				m_printingNode = new PrintingNode(Properties.Resources.DefaultPreferences_PrintingLabel, new DefaultPreferenceUserControl.PrintingUC(this));
				m_programDevNode = new ProgramDevelopmentNode(Properties.Resources.DefaultPreferences_ProgramDevelopmentLabel, new DefaultPreferenceUserControl.ProgramDevelopmentUC(this));

				// In this path the Environment node shows the same GeneralUC instance as its
				// General child, and in the other path it shows the View child's control. A
				// control has one parent at a time, so AfterSelect's clear-then-add lets either
				// node display it.
				m_environmentNode = new EnvironmentNode(Properties.Resources.DefaultPreferences_EnvironmentLabel, m_generalNode.TagControl);
				m_environmentNode.Nodes.Add(m_generalNode);
				m_environmentNode.Nodes.Add(m_execModeNode);
				m_environmentNode.Nodes.Add(m_helpNode);
				m_environmentNode.Nodes.Add(m_numberNode);
				m_environmentNode.Nodes.Add(m_printingNode);
				m_environmentNode.Nodes.Add(m_programDevNode);

				// Mode changes are forwarded only here because ExecutionModeUC and GeneralUC are
				// created only in this branch.
				m_execModeNode.TagControl.ExecutionModeChanged += new EventHandler<ExecutionModeEventArgs>(m_execUC_ExecutionModeChanged);
			}
			else //Runtime
			{
				m_environmentNode = new EnvironmentNode(Properties.Resources.DefaultPreferences_EnvironmentLabel, m_viewNode.TagControl);
			}
			// View and Debug are children of Environment in both editions and are added after the
			// full-edition children.
			m_environmentNode.Nodes.Add(m_viewNode);
			m_environmentNode.Nodes.Add(m_debugNode);

			//add root node to tree veiw
			m_treeView.Nodes.Add(m_environmentNode);
			// IO, Matlab and WebServer sit at the root beside Environment in both editions.
			m_treeView.Nodes.Add(m_ioNode);
			m_treeView.Nodes.Add(m_matlabNode);
			m_treeView.Nodes.Add(m_webServerNode);

			//expand all nodes
			m_treeView.ExpandAll();


			//set default selected tree node
			this.m_treeView.SelectedNode = m_environmentNode;
		}

		/// <summary>
		/// This hides Form.ShowDialog with a void method, so callers get no DialogResult. The steps
		/// run in order: obtain the native pointer, passing this form's GCHandle as an IntPtr;
		/// enable Reset only if defPrefReadSysConfigSucceed returns true; give the View page the
		/// same pointer; then block in the modal loop until the form closes.
		/// </summary>
		public void ShowDialog()
		{
			m_objcClass = VeerunInterop.VeerunNativeMethods.defPrefAssignDialog(m_objcClass, (IntPtr)m_gcHandle);
			m_resetButton.Enabled = VeerunInterop.VeerunNativeMethods.defPrefReadSysConfigSucceed();

			m_viewNode.TagControl.ObjcClass = m_objcClass;

			//show dialog
			base.ShowDialog();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Fetches SUserSettings on the first read and caches it. A null result is not cached, so
		/// the lookup runs again next time, and a service of another type makes the cast throw
		/// InvalidCastException.
		/// </summary>
		public IUserSettings UserSettings
		{
			get
			{
				if (m_userSettings == null)
				{
					m_userSettings = (IUserSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SUserSettings));
				}
				return m_userSettings;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Keeps the General and Debug pages in step with the Execution Mode page by passing them
		/// each new mode.
		/// </summary>
		void m_execUC_ExecutionModeChanged(object sender, ExecutionModeEventArgs e)
		{
			m_generalNode.TagControl.ExecutionModeChanged(e.ExecutionMode);
			m_debugNode.TagControl.ExecutionModeChanged(e.ExecutionMode);
		}

		/// <summary>
		/// Swaps the right-hand panel's content for the selected node's page. The node is read as
		/// DefaultPreferencesNode, so the base TagControl supplies the control. Controls.Clear
		/// removes the previous page without disposing it, so that page can be added again later.
		/// </summary>
		void m_treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			DefaultPreferencesNode node = e.Node as DefaultPreferencesNode;

			//clear up control
			m_leftPanel.Controls.Clear();

			//add user control 
			m_leftPanel.Controls.Add(node.TagControl);
		}

		/// <summary>
		/// Closes only when defPrefApplySettings returns true; on false the dialog stays open with
		/// the user's edits in place.
		/// </summary>
		void m_okButton_Click(object sender, EventArgs e)
		{
			if (true == VeerunInterop.VeerunNativeMethods.defPrefApplySettings(this.m_objcClass))
			{
				//close dialog
				this.Close();
			}

		}

		/// <summary>
		/// Works like OK but raises SaveButtonClicked between the apply and the close, passing the
		/// button as sender; on a false apply nothing is raised and the form stays open.
		/// </summary>
		void m_saveButton_Click(object sender, EventArgs e)
		{
			if (true == VeerunInterop.VeerunNativeMethods.defPrefApplySettings(this.m_objcClass))
			{
				if (SaveButtonClicked != null)
				{
					SaveButtonClicked(sender, e);
				}

				//close dialog
				this.Close();
			}
		}

		/// <summary>
		/// Raises ResetButtonClicked only; the button is enabled in ShowDialog only when the native
		/// system configuration read succeeded.
		/// </summary>
		void m_resetButton_Click(object sender, EventArgs e)
		{
			if (ResetButtonClicked != null)
			{
				ResetButtonClicked(sender, e);
			}
		}

		/// <summary>
		/// Frees the native dialog through the pointer stored by ShowDialog, then frees the
		/// GCHandle from the constructor. This runs for OK, Save, Cancel and Escape alike, since
		/// each of them closes the form.
		/// </summary>
		void DefaultPreferencesDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			m_objcClass = VeerunInterop.VeerunNativeMethods.defPrefFreeDialog(this.m_objcClass);
			m_gcHandle.Free();
		}

		/// <summary>
		/// Setting Cancel stops WinForms from entering its question-mark help mode after the
		/// title-bar button is pressed.
		/// </summary>
		void DefaultPreferencesDialog_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			VeerunInterop.VeerunNativeMethods.showHelp(c_helpTopic);
			e.Cancel = true;
		}

		private delegate void DialogEventDelegate(object sender, CancelEventArgs e);

		/// <summary>
		/// KeyPreview routes keys here before they reach the focused control. F1 reaches the help
		/// handler through Invoke with a fresh CancelEventArgs, so the handler runs on the form's
		/// thread and finishes before this method returns. Escape closes the form, which leads to
		/// FormClosing like Cancel does.
		/// </summary>
		private void DefaultPreferencesDialog_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F1)
			{
				Invoke(new DialogEventDelegate(DefaultPreferencesDialog_HelpButtonClicked),
					new Object[] { sender, new CancelEventArgs() });
				return;
			}

			if (e.KeyCode == Keys.Escape)
			{
				Close();
				return;
			}
		}

		#endregion

		#region For exchange data

		#region General

		/// <summary>
		/// Each exchange property reads or writes its node's live page control. The General,
		/// ExecutionMode, ProgramDevelopment, Number, Printing and Help nodes exist only when the
		/// edition is not VeeRun; otherwise those fields are null.
		/// </summary>
		public ExecutionMode ExecMode
		{
			get
			{
				return m_execModeNode.TagControl.ExecMode;
			}
			set
			{
				m_execModeNode.TagControl.ExecMode = value;
			}
		}

		/// <summary>
		/// Maps to the page's AutoLineRouting property despite the different name here.
		/// </summary>
		public bool AutoRouteLining
		{
			get
			{
				return m_generalNode.TagControl.AutoLineRouting;
			}
			set
			{
				m_generalNode.TagControl.AutoLineRouting = value;
			}
		}

		public bool CodeCompletion
		{
			get
			{
				return m_generalNode.TagControl.CodeCompletion;
			}
			set
			{
				m_generalNode.TagControl.CodeCompletion = value;
			}
		}

		public bool CodeCompletionBIF
		{
			get
			{
				return m_generalNode.TagControl.CodeCompletionBIF;
			}
			set
			{
				m_generalNode.TagControl.CodeCompletionBIF = value;
			}
		}

		public bool CodeCompletionCOM
		{
			get
			{
				return m_generalNode.TagControl.CodeCompletionCOM;
			}
			set
			{
				m_generalNode.TagControl.CodeCompletionCOM = value;
			}
		}

        public bool CompilerWarning
        {
            get
            {
                return m_generalNode.TagControl.CompilerWarning;
            }
            set
            {
                m_generalNode.TagControl.CompilerWarning = value;
            }
        }

		public bool MatchBracket
		{
			get
			{
				return m_generalNode.TagControl.MatchBracket;
			}
			set
			{
				m_generalNode.TagControl.MatchBracket = value;
			}
		}

		#endregion

		#region ProgramDevelopment

		public int AlignmentSpacing
		{
			get
			{
				return m_programDevNode.TagControl.AlignmentSpacing;
			}
			set
			{
				m_programDevNode.TagControl.AlignmentSpacing = value;
			}
		}

		public bool BinaryRuntime
		{
			get
			{
				return m_programDevNode.TagControl.BinaryRuntime;
			}
			set
			{
				m_programDevNode.TagControl.BinaryRuntime = value;
			}
		}

		public bool ShowDescriptionIndicator
		{
			get
			{
				return m_programDevNode.TagControl.ShowDescriptionIndicator;
			}
			set
			{
				m_programDevNode.TagControl.ShowDescriptionIndicator = value;
			}
		}
		#endregion

		#region IO

		public bool SupportLegacyIO
		{
			get
			{
				return m_ioNode.TagControl.SupportLegacyIO;
			}
			set
			{
				m_ioNode.TagControl.SupportLegacyIO = value;
			}
		}
		#endregion

		#region Debug

		public int DataflowRate
		{
			get
			{
				return m_debugNode.TagControl.DataflowRate;
			}
			set
			{
				m_debugNode.TagControl.DataflowRate = value;
			}
		}
		public bool DebugFeatures
		{
			get
			{
				return m_debugNode.TagControl.DebugFeature;
			}
			set
			{
				m_debugNode.TagControl.DebugFeature = value;
			}
		}
		public bool CheckInstrumentAddress
		{
			get
			{
				return m_debugNode.TagControl.CheckInstrumentAddress;
			}
			set
			{
				m_debugNode.TagControl.CheckInstrumentAddress = value;
			}
		}
		public bool DeleteVarAtPrerun
		{
			get
			{
				return m_debugNode.TagControl.DeleteVariable;
			}
			set
			{
				m_debugNode.TagControl.DeleteVariable = value;
			}
		}

		public bool DisableVeeRuntimeCautionMessageBox
		{
            get
            {
                return m_debugNode.TagControl.DisableVeeRuntimeCautionMessageBox;
            }
            set
            {
                m_debugNode.TagControl.DisableVeeRuntimeCautionMessageBox = value;
            }
        }

		#endregion

		#region Printing

        /// <summary>
        /// The printing methods pass list entries, indexes and selections to the PrintingUC
        /// unchanged.
        /// </summary>
        public void SetPrintingScreenElement(String text, int index, int selectedIndex)
        {
            m_printingNode.TagControl.AddScreenElement(text, index, selectedIndex);
        }

        public void SetPrintingGrayscaleElement(String text, int index)
        {
            m_printingNode.TagControl.AddGrayscaleElement(text, index);
        }

        public void SelectPrintingScreenElement(String text)
        {
            m_printingNode.TagControl.SelectElement(text);
        }

        public void ApplyChangedPrintingElement()
        {
            m_printingNode.TagControl.ApplyChangedPrintingElement();
        }

        /// <summary>
        /// Read-only: the index is whatever the printing page currently reports.
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                return m_printingNode.TagControl.CurrentIndex;
            }
        }

		public int Grayscale
		{
			get
			{
				return m_printingNode.TagControl.Grayscale;
			}
			set
			{
				m_printingNode.TagControl.Grayscale = value;
			}
		}

		public double Magnification
		{
			get
			{
				return m_printingNode.TagControl.Magnification;
			}
			set
			{
				m_printingNode.TagControl.Magnification = value;
			}
		}

		public bool PrintHeaderIndex
		{
			get
			{
				return m_printingNode.TagControl.PrintHeaderIndexPage;
			}
			set
			{
				m_printingNode.TagControl.PrintHeaderIndexPage = value;
			}
		}

		public bool PrintProgramExplorer
		{
			get
			{
				return m_printingNode.TagControl.PrintProgramExplorer;
			}
			set
			{
				m_printingNode.TagControl.PrintProgramExplorer = value;
			}
		}

		public bool PrintCover
		{
			get
			{
				return m_printingNode.TagControl.PrintCoverPage;
			}
			set
			{
				m_printingNode.TagControl.PrintCoverPage = value;
			}
		}

		public bool PrintIOConfig
		{
			get
			{
				return m_printingNode.TagControl.PrintIOConfiguration;
			}
			set
			{
				m_printingNode.TagControl.PrintIOConfiguration = value;
			}
		}

		#endregion

		#region View
		/// <summary>
		/// The view methods fill the ViewUC's color and font lists; the r, g and b components and
		/// the font attributes pass through unchanged.
		/// </summary>
		public void AddColorsScreenElement(String text, int index, String colorName, int defIndex, int selIndex, int r, int g, int b)
		{
			m_viewNode.TagControl.AddColorsScreenElement(text, index, colorName, defIndex, selIndex, r, g, b);
		}


		public bool EnableColorCoding
		{
			get
			{
				return m_viewNode.TagControl.EnableColorCoding;
			}
			set
			{
				m_viewNode.TagControl.EnableColorCoding = value;
			}
		}

		public void AddFontsScreenElement(String text, int index, String fontName, int fontSize, bool isBold, bool isItalic)
		{
			m_viewNode.TagControl.AddFontsScreenElement(text, index, fontName, fontSize, isBold, isItalic);
		}

		public int CurrentFontDisplayItem
		{
			get
			{
				return m_viewNode.TagControl.CurrentFontDisplayItem;
			}
		}

        public void AppendColorString(String colorString)
        {
            m_viewNode.TagControl.AppendColorString(colorString);
        }

		public void AddFontsType(String text, int index, bool canItalic, bool canBold, bool canRegular, int charSet)
		{
			m_viewNode.TagControl.AddFontsType(text, index, canItalic, canBold, canRegular, charSet);
		}

        public void SetFontType(String fontName, int fontSize)
        {
            m_viewNode.TagControl.SetFontType(fontName, fontSize);
        }

        public void AddFontsSize(String text, int index)
        {
            m_viewNode.TagControl.AddFontsSize(text, index);
        }

        public void ApplyChangedColorElement()
        {
            m_viewNode.TagControl.ApplyChangedColorElement();
        }

        public void ApplyChangedFontElement()
        {
            m_viewNode.TagControl.ApplyChangedFontElement();
        }

        /// <summary>
        /// The parameter is named colorString but is handed to AppendFontString.
        /// </summary>
        public void AppendFontString(String colorString)
        {
            m_viewNode.TagControl.AppendFontString(colorString);
        }
		#endregion

		#region Number
        /// <summary>
        /// NumberFormat, RealFormat and TriggerMode use types from DefaultPreferenceUserControl;
        /// FractionDigit is Int64 while SignificantDigit is int.
        /// </summary>
        public DefaultPreferenceUserControl.NumberFormat NumberFormat
		{
			get
			{
                return m_numberNode.TagControl.NumberFormat;
			}
			set
			{
                m_numberNode.TagControl.NumberFormat = value;
			}
		}

        public DefaultPreferenceUserControl.RealFormat RealFormat
		{
			get
			{
                return m_numberNode.TagControl.RealFormat;
			}
			set
			{
                m_numberNode.TagControl.RealFormat = value;
			}
		}

        public DefaultPreferenceUserControl.TriggerMode TriggerMode
		{
			get
			{
                return m_numberNode.TagControl.TriggerMode;
			}
			set
			{
                m_numberNode.TagControl.TriggerMode = value;
			}
		}

		public int SignificantDigit
		{
			get
			{
                return m_numberNode.TagControl.SignificantDigit;
			}
			set
			{
                m_numberNode.TagControl.SignificantDigit = value;
			}
		}

        public Int64 FractionDigit
        {
            get
            {
                return m_numberNode.TagControl.FractionDigit;
            }
            set
            {
                m_numberNode.TagControl.FractionDigit = value;
            }
        }


		#endregion

		#region Matlab
		/// <summary>
		/// Write-only: the dialog pushes availability into the Matlab page and never reads it back.
		/// </summary>
		public bool MatlabAvailable
		{
			set
			{
				m_matlabNode.TagControl.MatlabAvailable = value;
			}
		}
        public string MatlabEngineLocation
        {
            get
            {
                return m_matlabNode.TagControl.MatlabEngineLocation;
            }
        }

        public string MatlabVersion
        {
            get
            {
                return m_matlabNode.TagControl.MatlabVersion;
            }
        }

        public bool UseExternalMatlabEngine
        {
            get
            {
                return this.m_matlabNode.TagControl.UseExternalMatlabEngine;
            }
            set
            {
                this.m_matlabNode.TagControl.UseExternalMatlabEngine = value;
            }
        }

        public int SelectedMatlabEngine
        {
            get
            {
                return this.m_matlabNode.TagControl.SelectedMatlabEngine;
            }
            set
            {
                this.m_matlabNode.TagControl.SelectedMatlabEngine = value;
            }
        }

		public void AddInstalledMatlabVersion(string text, int index, string installDir)
        {
            this.m_matlabNode.TagControl.AddInstalledMatlabVersion(text, index, installDir);
        }

        /// <summary>
        /// Sits among the Matlab members but reads and writes the Debug page's
        /// DisableMatlabRuntimeCautionMessageBox.
        /// </summary>
        public bool OnlyShowMatlabWarningInOutputWindow
        {
            get
            {
                return m_debugNode.TagControl.DisableMatlabRuntimeCautionMessageBox;
            }
            set
            {
                m_debugNode.TagControl.DisableMatlabRuntimeCautionMessageBox = value;
            }
        }
		#endregion

		#region WebServer
		public String RootDirectory
		{
			get
			{
				return m_webServerNode.TagControl.RootDirectory;
			}
			set
			{
				m_webServerNode.TagControl.RootDirectory = value;
			}
		}

		/// <summary>
		/// Maps to the web server page's LogPath.
		/// </summary>
		public String LogFile
		{
			get
			{
				return m_webServerNode.TagControl.LogPath;
			}
			set
			{
				m_webServerNode.TagControl.LogPath = value;
			}
		}

		public int PortNumber
		{
			get
			{
				return m_webServerNode.TagControl.PortNumber;
			}
			set
			{
				m_webServerNode.TagControl.PortNumber = value;
			}
		}

		public double ServerTimeout
		{
			get
			{
				return m_webServerNode.TagControl.ServerTimeout;
			}
			set
			{
				m_webServerNode.TagControl.ServerTimeout = value;
			}
		}

		public bool WebServerEnabled
		{
			get
			{
				return m_webServerNode.TagControl.WebServerEnabled;
			}
			set
			{
				m_webServerNode.TagControl.WebServerEnabled = value;
			}
		}

		#endregion

		#region Help
		/// <summary>
		/// The Help page exists only in non-VeeRun editions.
		/// </summary>
		public string HelpFilePath
		{
			get
			{
				return m_helpNode.TagControl.HelpFilePath;
			}
			set
			{
				m_helpNode.TagControl.HelpFilePath = value;
			}
		}

		public DefaultPreferenceUserControl.HelpResourcesType DotNetHelpResourcesType
		{
			get
			{
				return m_helpNode.TagControl.DotNetHelpResourcesType;
			}
			set
			{
				m_helpNode.TagControl.DotNetHelpResourcesType = value;
			}
		}
		#endregion

		#region Designer

		/// <summary>
		/// Disposes the designer container, then the base form, which disposes the controls still
		/// in its collection.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// ApplyResources loads each control's localized size and position. The buttons sit in
		/// columns 1 to 4 as OK, Save, Reset, Cancel. Cancel's DialogResult closes the modal form
		/// without a handler, AcceptButton maps Enter to OK, and CancelButton maps Escape to
		/// Cancel. SuspendLayout and ResumeLayout(false) bracket the setup so layout is not
		/// recomputed after each change.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultPreferencesDialog));
			this.m_treeView = new System.Windows.Forms.TreeView();
			this.m_leftPanel = new System.Windows.Forms.Panel();
			this.m_okButton = new System.Windows.Forms.Button();
			this.m_cancelButton = new System.Windows.Forms.Button();
			this.m_saveButton = new System.Windows.Forms.Button();
			this.m_resetButton = new System.Windows.Forms.Button();
			this.m_mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_treeViewContainerTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_buttonTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_seperator = new Agilent.Vee.Ide.Utilities.TitledUserControl();
			this.m_mainTableLayoutPanel.SuspendLayout();
			this.m_treeViewContainerTableLayoutPanel.SuspendLayout();
			this.m_buttonTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_treeView
			// 
			resources.ApplyResources(this.m_treeView, "m_treeView");
			this.m_treeView.HideSelection = false;
			this.m_treeView.Name = "m_treeView";
			this.m_treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_treeView_AfterSelect);
			// 
			// m_leftPanel
			// 
			resources.ApplyResources(this.m_leftPanel, "m_leftPanel");
			this.m_leftPanel.Name = "m_leftPanel";
			// 
			// m_okButton
			// 
			resources.ApplyResources(this.m_okButton, "m_okButton");
			this.m_okButton.Name = "m_okButton";
			this.m_okButton.UseVisualStyleBackColor = true;
			this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
			// 
			// m_cancelButton
			// 
			this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.UseVisualStyleBackColor = true;
			// 
			// m_saveButton
			// 
			resources.ApplyResources(this.m_saveButton, "m_saveButton");
			this.m_saveButton.Name = "m_saveButton";
			this.m_saveButton.UseVisualStyleBackColor = true;
			this.m_saveButton.Click += new System.EventHandler(this.m_saveButton_Click);
			// 
			// m_resetButton
			// 
			resources.ApplyResources(this.m_resetButton, "m_resetButton");
			this.m_resetButton.Name = "m_resetButton";
			this.m_resetButton.UseVisualStyleBackColor = true;
			this.m_resetButton.Click += new System.EventHandler(this.m_resetButton_Click);
			// 
			// m_mainTableLayoutPanel
			// 
			resources.ApplyResources(this.m_mainTableLayoutPanel, "m_mainTableLayoutPanel");
			this.m_mainTableLayoutPanel.Controls.Add(this.m_treeViewContainerTableLayoutPanel, 0, 0);
			this.m_mainTableLayoutPanel.Controls.Add(this.m_seperator, 0, 1);
			this.m_mainTableLayoutPanel.Controls.Add(this.m_buttonTableLayoutPanel, 0, 2);
			this.m_mainTableLayoutPanel.Name = "m_mainTableLayoutPanel";
			// 
			// m_treeViewContainerTableLayoutPanel
			// 
			resources.ApplyResources(this.m_treeViewContainerTableLayoutPanel, "m_treeViewContainerTableLayoutPanel");
			this.m_treeViewContainerTableLayoutPanel.Controls.Add(this.m_treeView, 0, 0);
			this.m_treeViewContainerTableLayoutPanel.Controls.Add(this.m_leftPanel, 1, 0);
			this.m_treeViewContainerTableLayoutPanel.Name = "m_treeViewContainerTableLayoutPanel";
			// 
			// m_buttonTableLayoutPanel
			// 
			resources.ApplyResources(this.m_buttonTableLayoutPanel, "m_buttonTableLayoutPanel");
			this.m_buttonTableLayoutPanel.Controls.Add(this.m_okButton, 1, 0);
			this.m_buttonTableLayoutPanel.Controls.Add(this.m_cancelButton, 4, 0);
			this.m_buttonTableLayoutPanel.Controls.Add(this.m_resetButton, 3, 0);
			this.m_buttonTableLayoutPanel.Controls.Add(this.m_saveButton, 2, 0);
			this.m_buttonTableLayoutPanel.Name = "m_buttonTableLayoutPanel";
			// 
			// m_seperator
			// 
			resources.ApplyResources(this.m_seperator, "m_seperator");
			this.m_seperator.LabelText = "";
			this.m_seperator.Name = "m_seperator";
			// 
			// DefaultPreferencesDialog
			// 
			this.AcceptButton = this.m_okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.m_cancelButton;
			this.Controls.Add(this.m_mainTableLayoutPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DefaultPreferencesDialog";
			this.ShowInTaskbar = false;
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DefaultPreferencesDialog_HelpButtonClicked);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DefaultPreferencesDialog_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DefaultPreferencesDialog_KeyDown);
			this.m_mainTableLayoutPanel.ResumeLayout(false);
			this.m_treeViewContainerTableLayoutPanel.ResumeLayout(false);
			this.m_buttonTableLayoutPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
	#endregion
}
