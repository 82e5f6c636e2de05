/*
 * Shows the add-ins an AddInManager supplies as rows of an owner-drawn list and collects the
 * user's choices on the rows themselves. The caller adds one AddinListViewItem per add-in through
 * Additem, and each row copies that add-in's settings and then keeps them as the user changes
 * them. Clicks in the Available and Start-up cells flip the row's flags, and the text box below
 * the list edits the selected row's command line. Only OK hands the rows to the manager's Commit;
 * Cancel closes without handing them over.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;

namespace Agilent.Vee.Ide.Dialogs
{
    /// <summary>
    /// A row of the add-in manager: an add-in with the choices the user makes for it. The
    /// configuration file path is the add-in's key in the manager.
    /// </summary>
    internal class AddinListViewItem : ListViewItem
    {
        private readonly string m_configurationFilePath;
        private readonly bool m_modifiable;
        private bool m_available;
        private bool m_startUp;
        private string m_commandLine;

        public AddinListViewItem(AddinItem addinItem)
            : base(addinItem.ItemConfig.FriendlyName)
        {
            m_configurationFilePath = addinItem.ItemConfig.ConfigurationFilePath;
            m_modifiable = addinItem.ItemConfig.Modifiable;
            m_available = addinItem.Available;
            m_startUp = addinItem.ItemConfig.Startup;
            m_commandLine = addinItem.ItemConfig.CommandLine;
            ToolTipText = addinItem.ItemConfig.Description;
            // Sub-items 1 and 2 are empty placeholders for the Available and Start-up cells, which
            // HandleDrawSubItem paints as check boxes. Their positions must stay equal to
            // c_availableColumn and c_startUpColumn, which puts the command line at index 3.
            SubItems.Add(string.Empty);
            SubItems.Add(string.Empty);
            SubItems.Add(m_commandLine);
        }

        public string ConfigurationFilePath
        {
            get { return m_configurationFilePath; }
        }

        /// <summary>
        /// Whether the add-in's configuration file can be written; start-up and the command line
        /// change only then.
        /// </summary>
        public bool Modifiable
        {
            get { return m_modifiable; }
        }

        public bool Available
        {
            get { return m_available; }
            set { m_available = value; }
        }

        public bool StartUp
        {
            get { return m_startUp; }
            set { m_startUp = value; }
        }

        public string CommandLine
        {
            get { return m_commandLine; }
            set
            {
                m_commandLine = value;
                // Keeps the visible Command Line cell (sub-item 3) in step with the stored value.
                SubItems[3].Text = value;
            }
        }
    }

    /// <summary>
    /// Lists the add-ins found: each can be loaded or unloaded (Available), set to load at start
    /// and given a command line. OK hands the rows to the manager, which applies the changes.
    /// </summary>
    internal class AddInManagerDialog : Form
    {
        /// <summary>
        /// Sub-item indexes of the two check-box cells; index 0 holds the add-in's name.
        /// </summary>
        private const int c_availableColumn = 1;
        private const int c_startUpColumn = 2;

        private readonly AddInManager m_addInManager;
        private CheckBoxEmbeddedListView m_listView;
        private TextBox m_commandLineTextBox;

        public AddInManagerDialog(AddInManager addInManager)
        {
            m_addInManager = addInManager;
            InitializeComponent();
        }

        /// <summary>
        /// Adds a row for the add-in.
        /// </summary>
        public void Additem(AddinItem addinItem)
        {
            m_listView.Items.Add(new AddinListViewItem(addinItem));
        }

        /// <summary>
        /// Docking follows the reverse order of addition. The list is added first, so it fills
        /// whatever space the command-line panel and the button panel leave. In the same way, the
        /// label docks left before the text box fills the rest of its panel.
        /// </summary>
        private void InitializeComponent()
        {
            m_listView = new CheckBoxEmbeddedListView();
            m_listView.Dock = DockStyle.Fill;
            m_listView.View = View.Details;
            m_listView.FullRowSelect = true;
            m_listView.MultiSelect = false;
            m_listView.ShowItemToolTips = true;
            m_listView.OwnerDraw = true;
            m_listView.Columns.Add("Add-in", 180);
            m_listView.Columns.Add(Resources.AddInManagerDialog_AvailableColumn, 70);
            m_listView.Columns.Add(Resources.AddInManagerDialog_StartUpColumn, 70);
            m_listView.Columns.Add(Resources.AddInManagerDialog_CommandLineColumn, 160);
            m_listView.DrawColumnHeader += delegate(object sender, DrawListViewColumnHeaderEventArgs e) { e.DrawDefault = true; };
            m_listView.DrawSubItem += new DrawListViewSubItemEventHandler(HandleDrawSubItem);
            m_listView.MouseClick += new MouseEventHandler(HandleListViewMouseClick);
            m_listView.SelectedIndexChanged += new EventHandler(HandleSelectedIndexChanged);

            m_commandLineTextBox = new TextBox();
            m_commandLineTextBox.Dock = DockStyle.Fill;
            m_commandLineTextBox.Enabled = false;
            m_commandLineTextBox.TextChanged += new EventHandler(HandleCommandLineChanged);

            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.Click += new EventHandler(HandleOkButtonClick);
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.AutoSize = true;
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);

            Panel commandLinePanel = new Panel();
            commandLinePanel.Dock = DockStyle.Bottom;
            commandLinePanel.Height = m_commandLineTextBox.Height;
            Label commandLineLabel = new Label();
            commandLineLabel.Text = Resources.AddInManagerDialog_CommandLineColumn;
            commandLineLabel.AutoSize = true;
            commandLineLabel.Dock = DockStyle.Left;
            commandLinePanel.Controls.Add(m_commandLineTextBox);
            commandLinePanel.Controls.Add(commandLineLabel);

            Controls.Add(m_listView);
            Controls.Add(commandLinePanel);
            Controls.Add(buttonPanel);
            Text = "Add-In Manager";
            ClientSize = new Size(500, 300);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The Available and Start-up cells show a check box, drawn in the modifiable colors when
        /// the user may change it.
        /// </summary>
        private void HandleDrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            AddinListViewItem item = (AddinListViewItem)e.Item;
            if (e.ColumnIndex != c_availableColumn && e.ColumnIndex != c_startUpColumn)
            {
                e.DrawDefault = true;
                return;
            }

            e.DrawBackground();
            // Available is always drawn as modifiable, and Start-up only for a modifiable add-in.
            // For example, a read-only add-in set to start shows a modifiable Available box next
            // to a Start-up box drawn in the other colors with its mark.
            bool isChecked = e.ColumnIndex == c_availableColumn ? item.Available : item.StartUp;
            bool modifiable = e.ColumnIndex == c_availableColumn || item.Modifiable;
            Rectangle checkBoxBounds = CheckBoxEmbeddedListView.CalculateCheckBoxBounds(e.Bounds);
            CheckBoxEmbeddedListView.DrawCheckBoxInItem(e.Graphics, checkBoxBounds, modifiable);
            if (isChecked)
            {
                CheckBoxEmbeddedListView.DrawCheckedMarkInCheckBox(e.Graphics, checkBoxBounds, modifiable);
            }
        }

        /// <summary>
        /// A click in a check box turns it over; start-up changes only for a modifiable add-in.
        /// </summary>
        private void HandleListViewMouseClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo hit = m_listView.HitTest(e.Location);
            AddinListViewItem item = hit.Item as AddinListViewItem;
            if (item == null || hit.SubItem == null)
            {
                return;
            }
            // The column comes from the hit sub-item's position in the row. The check box bounds
            // are computed the same way as when drawing, so only a click inside the drawn box
            // counts.
            int column = item.SubItems.IndexOf(hit.SubItem);
            Rectangle checkBoxBounds = CheckBoxEmbeddedListView.CalculateCheckBoxBounds(hit.SubItem.Bounds);
            if (!CheckBoxEmbeddedListView.InCheckBoXBounds(checkBoxBounds, e.X, e.Y))
            {
                return;
            }
            if (column == c_availableColumn)
            {
                item.Available = !item.Available;
            }
            else if (column == c_startUpColumn && item.Modifiable)
            {
                item.StartUp = !item.StartUp;
            }
            // The cells are owner-drawn, so the clicked cell is repainted to show its new state. A
            // click in a check box of the name or command-line column, or on Start-up of a
            // read-only add-in, changes nothing but still repaints.
            m_listView.Invalidate(hit.SubItem.Bounds);
        }

        private void HandleSelectedIndexChanged(object sender, EventArgs e)
        {
            AddinListViewItem item = SelectedItem;
            m_commandLineTextBox.Enabled = item != null && item.Modifiable;
            // Setting Text raises TextChanged, which writes the same command line back to a
            // modifiable row. With no selection, the box is cleared and disabled, and that handler
            // does nothing.
            m_commandLineTextBox.Text = item == null ? string.Empty : item.CommandLine;
        }

        private void HandleCommandLineChanged(object sender, EventArgs e)
        {
            AddinListViewItem item = SelectedItem;
            if (item != null && item.Modifiable)
            {
                item.CommandLine = m_commandLineTextBox.Text;
            }
        }

        private void HandleOkButtonClick(object sender, EventArgs e)
        {
            // Commit runs before the dialog closes and receives every row, whether changed or not.
            m_addInManager.Commit(m_listView.Items);
            DialogResult = DialogResult.OK;
            Close();
        }

        private AddinListViewItem SelectedItem
        {
            get { return m_listView.SelectedItems.Count == 0 ? null : (AddinListViewItem)m_listView.SelectedItems[0]; }
        }
    }
}
