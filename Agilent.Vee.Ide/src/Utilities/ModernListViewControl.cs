namespace Agilent.Vee.Ide.Utilities
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

    /// <summary>
    /// A modern style list view control to take the plca of WizardPage type control.
    /// This control is similar to the classic list view in looks and feel but can also provide extra features particular to the items
    /// it displays.
    /// </summary>
	public class ModernListViewControl : UserControl
    {
        #region private members

        private IContainer components;
        
        private ComponentResourceManager resources;

        private Label m_availableItemHeaderLabel;
        private Label m_selectedItemHeaderLabel;
        private ExtendedListView m_availableItemsListView;
        private ColumnHeader m_availableItemsColumnHeader;
        private ExtendedListView m_selectedItemsListView;
        private ColumnHeader m_selectedItemsColumnHeader;

        private TableLayoutPanel m_tableLayoutPanel;
        private Panel m_centerPanel;
        private Panel m_leftPanel;
        private Panel m_rightPanel;

        private TableLayoutPanel m_centerTableLayoutPanel;
        private Button m_addItemsButton;
        private Button m_removeItemsButton;

        #endregion

        
        #region constructor and Dispose

        /// <summary>
        /// The designer setup must run first. InitializeCustomComponents uses its resource manager,
        /// column headers and panels. The two list views are built in code, not by the designer.
        /// </summary>
        public ModernListViewControl()
	    {
            InitializeComponent();
            InitializeCustomComponents();
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets the available items' list view
        /// </summary>
        public ExtendedListView AvailableItemsListView
        {
            get
            {
                return m_availableItemsListView;
            }
        }

        /// <summary>
        /// Gets the selected items' list view
        /// </summary>
        public ExtendedListView SelectedItemsListView
        {
            get
            {
                return m_selectedItemsListView;
            }
        }

        /// <summary>
        /// Gets the header label for the available items' list view
        /// </summary>
        public Label AvailableItemsHeaderLabel
        {
            get
            {
                return m_availableItemHeaderLabel;
            }
        }

        /// <summary>
        /// Gets the header label for the selected items' list view.
        /// </summary>
        public Label SelectedItemsHeaderLabel
        {
            get
            {
                return m_selectedItemHeaderLabel;
            }
        }

        /// <summary>
        /// Gets the column header for the available item list view
        /// </summary>
        public ColumnHeader AvailableListViewColumnHeader
        {
            get
            {
                return m_availableItemsColumnHeader;
            }
        }

        /// <summary>
        /// Gets the column header for the selected item list view
        /// </summary>
        public ColumnHeader SelectedListViewColumnHeader
        {
            get
            {
                return m_selectedItemsColumnHeader;
            }
        }
        
        /// <summary>
        /// Gets or sets whether to display header labels for list views
        /// </summary>
        public bool WantListViewHeaderLabel
        {
            // Setter only. Adds or removes both header labels from their panels. The Contains
            // checks make repeated sets harmless: a label is never added twice, and removing a
            // label that is absent is skipped.
            set
            {
                if (value)
                {
                    if(!m_leftPanel.Controls.Contains(m_availableItemHeaderLabel))
                    {
                        m_leftPanel.Controls.Add(m_availableItemHeaderLabel);
                    }
 
                    if(!m_rightPanel.Controls.Contains(m_selectedItemHeaderLabel))
                    {
                        m_rightPanel.Controls.Add(m_selectedItemHeaderLabel);
                    }
               }
                else
                {
                    if(m_leftPanel.Controls.Contains(m_availableItemHeaderLabel))
                    {
                        m_leftPanel.Controls.Remove(m_availableItemHeaderLabel);
                    }

                    if (m_rightPanel.Controls.Contains(m_selectedItemHeaderLabel))
                    {
                        m_rightPanel.Controls.Remove(m_selectedItemHeaderLabel);
                    }
                }
                
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Ctrl+A selects every item. Delete moves the selection back to the available list, the
        /// same as the remove button.
        /// </summary>
        private void m_selectedItemsListView_KeyDown(object sender, KeyEventArgs e)
        {
            ExtendedListView lst = sender as ExtendedListView;

            if (e.Control && (e.KeyCode == Keys.A))
            {
                foreach (ListViewItem item in lst.Items)
                {
                    item.Selected = true;
                }
            }
            else if (e.KeyCode == Keys.Delete)
            {
                AddRemoveReferences(m_selectedItemsListView, m_availableItemsListView);
            }
        }

        /// <summary>
        /// Only Ctrl+A is handled here. Delete does nothing in the available list.
        /// </summary>
        private void m_availableItemsListView_KeyDown(object sender, KeyEventArgs e)
        {
            ExtendedListView lst = sender as ExtendedListView;

            if (e.Control && (e.KeyCode == Keys.A))
            {
                foreach (ListViewItem item in lst.Items)
                {
                    item.Selected = true;
                }
            }
        }

        private void m_addItemsButton_Click(object sender, EventArgs e)
        {
            AddRemoveReferences(m_availableItemsListView, m_selectedItemsListView);
        }

        private void m_removeItemsButton_Click(object sender, EventArgs e)
        {
            AddRemoveReferences(m_selectedItemsListView, m_availableItemsListView);
        }

        /// <summary>
        /// Activating an available item moves the current selection to the selected list.
        /// </summary>
        private void m_availableItemsListView_ItemActivate(object sender, EventArgs e)
        {
            AddRemoveReferences(m_availableItemsListView, m_selectedItemsListView);
        }

        /// <summary>
        /// Activating a selected item moves the current selection back to the available list.
        /// </summary>
        private void m_selectedItemsListView_ItemActivate(object sender, EventArgs e)
        {
            AddRemoveReferences(m_selectedItemsListView, m_availableItemsListView);
        }

        /// <summary>
        /// HideSelection is false on both lists, so without this both could show a selection at
        /// once. Entering one list clears the other's.
        /// </summary>
        private void m_selectedItemsListView_Enter(object sender, EventArgs e)
        {
            foreach (ListViewItem item in m_availableItemsListView.SelectedItems)
            {
                item.Selected = false;
            }
        }

        /// <summary>
        /// Clears the selected list's selection so only the focused list shows selected items.
        /// </summary>
        private void m_availableItemsListView_Enter(object sender, EventArgs e)
        {
            foreach (ListViewItem item in m_selectedItemsListView.SelectedItems)
            {
                item.Selected = false;
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Moves every selected item from source to destination and returns whether anything moved.
        /// With no selection it returns false and changes nothing, not even the cursor.
        /// </summary>
        private static bool AddRemoveReferences(ExtendedListView source, ExtendedListView destination)
        {
            if(source.SelectedItems.Count==0)
            {
                return false;
            }

            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Repainting of both lists is suspended until all items have moved.
            source.BeginUpdate();
            destination.BeginUpdate();

            foreach (ListViewItem item in source.SelectedItems)
            {
                // A ListViewItem can belong to only one ListView, so it is detached from source
                // before it is added to destination.
                item.Remove();
                source.OnItemRemoved(new ListViewItemEventArgs(item));
                ((ListView)destination).Items.Add(item);
                destination.OnItemAdded(new ListViewItemEventArgs(item));
                // Cleared so moved items do not arrive selected in the destination.
                item.Selected = false;
            }

            source.EndUpdate();
            destination.EndUpdate();

            // Size first column in Detail mode
            source.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
            destination.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);

            // Focus stays on source while it still has a focused item. Otherwise it moves to
            // destination. Either way, that list's focused item, if any, is selected and scrolled
            // into view.
            if (source.FocusedItem != null)
            {
                source.Focus();
                source.FocusedItem.Selected = true;
                source.FocusedItem.EnsureVisible();
            }
            else
            {
                destination.Focus();
                if (destination.FocusedItem != null)
                {
                    destination.FocusedItem.Selected = true;
                    destination.FocusedItem.EnsureVisible();
                }
            }

            Cursor.Current = savedCursor;

            return true;
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Disposes the resources used by the control.
        /// </summary>
        /// <param name="disposing">true if managed and unmanaged resources should be disposed; false if only unmanaged resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region designer-supplied code
        private void InitializeComponent()
        {
            this.resources = new System.ComponentModel.ComponentResourceManager(typeof(ModernListViewControl));
            this.m_availableItemHeaderLabel = new System.Windows.Forms.Label();
            this.m_selectedItemHeaderLabel = new System.Windows.Forms.Label();
            this.m_selectedItemsColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.m_availableItemsColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_centerPanel = new System.Windows.Forms.Panel();
            this.m_centerTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_addItemsButton = new System.Windows.Forms.Button();
            this.m_removeItemsButton = new System.Windows.Forms.Button();
            this.m_leftPanel = new System.Windows.Forms.Panel();
            this.m_rightPanel = new System.Windows.Forms.Panel();
            this.m_tableLayoutPanel.SuspendLayout();
            this.m_centerPanel.SuspendLayout();
            this.m_centerTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.m_availableItemHeaderLabel, "m_availableItemHeaderLabel");
            this.m_availableItemHeaderLabel.Name = "m_availableItemHeaderLabel";
            resources.ApplyResources(this.m_selectedItemHeaderLabel, "m_selectedItemHeaderLabel");
            this.m_selectedItemHeaderLabel.Name = "m_selectedItemHeaderLabel";
            resources.ApplyResources(this.m_selectedItemsColumnHeader, "m_selectedItemsColumnHeader");
            resources.ApplyResources(this.m_availableItemsColumnHeader, "m_availableItemsColumnHeader");
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.m_centerPanel, 1, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_leftPanel, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_rightPanel, 2, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_centerPanel.Controls.Add(this.m_centerTableLayoutPanel);
            resources.ApplyResources(this.m_centerPanel, "m_centerPanel");
            this.m_centerPanel.Name = "m_centerPanel";
            resources.ApplyResources(this.m_centerTableLayoutPanel, "m_centerTableLayoutPanel");
            this.m_centerTableLayoutPanel.Controls.Add(this.m_addItemsButton, 0, 1);
            this.m_centerTableLayoutPanel.Controls.Add(this.m_removeItemsButton, 0, 2);
            this.m_centerTableLayoutPanel.Name = "m_centerTableLayoutPanel";
            resources.ApplyResources(this.m_addItemsButton, "m_addItemsButton");
            this.m_addItemsButton.Name = "m_addItemsButton";
            this.m_addItemsButton.UseVisualStyleBackColor = true;
            this.m_addItemsButton.Click += new System.EventHandler(this.m_addItemsButton_Click);
            resources.ApplyResources(this.m_removeItemsButton, "m_removeItemsButton");
            this.m_removeItemsButton.Name = "m_removeItemsButton";
            this.m_removeItemsButton.UseVisualStyleBackColor = true;
            this.m_removeItemsButton.Click += new System.EventHandler(this.m_removeItemsButton_Click);
            resources.ApplyResources(this.m_leftPanel, "m_leftPanel");
            this.m_leftPanel.Name = "m_leftPanel";
            resources.ApplyResources(this.m_rightPanel, "m_rightPanel");
            this.m_rightPanel.Name = "m_rightPanel";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "ModernListViewControl";
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_centerPanel.ResumeLayout(false);
            this.m_centerTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region custom data member initialization code
        /// <summary>
        /// Both list views get the same settings: full-row select, no column header, ascending sort
        /// and Details view. Each list is added to its panel before its header label. With docking,
        /// controls added later are laid out first, so a docked label takes its space and the Fill
        /// list gets the rest.
        /// </summary>
        private void InitializeCustomComponents()
        {
            m_availableItemsListView = new ExtendedListView();
            m_selectedItemsListView = new ExtendedListView();
            // The column headers come from InitializeComponent, which is why this method must run
            // after it.
            m_availableItemsListView.Columns.AddRange(new ColumnHeader[] { m_availableItemsColumnHeader });
			
            resources.ApplyResources(m_availableItemsListView, "m_availableItemsListView");
            m_availableItemsListView.FullRowSelect = true;
            m_availableItemsListView.HideSelection = false;
            m_availableItemsListView.HeaderStyle = ColumnHeaderStyle.None;
            m_availableItemsListView.Dock = DockStyle.Fill;
            m_availableItemsListView.Name = "m_availableItemsListView";
            // With ascending sort, a moved item takes its sorted place rather than landing at the
            // end.
            m_availableItemsListView.Sorting = SortOrder.Ascending;
            m_availableItemsListView.UseCompatibleStateImageBehavior = false;
            m_availableItemsListView.View = View.Details;
			m_availableItemsListView.ItemActivate += new EventHandler(m_availableItemsListView_ItemActivate);
            m_availableItemsListView.KeyDown+=new KeyEventHandler(m_availableItemsListView_KeyDown);
            m_availableItemsListView.Enter += new EventHandler(m_availableItemsListView_Enter);

            m_selectedItemsListView.Columns.AddRange(new ColumnHeader[] { m_selectedItemsColumnHeader });
            
            resources.ApplyResources(m_selectedItemsListView, "m_selectedItemsListView");
            m_selectedItemsListView.FullRowSelect = true;
            m_selectedItemsListView.HideSelection = false;
            m_selectedItemsListView.HeaderStyle = ColumnHeaderStyle.None;
            m_selectedItemsListView.Dock = DockStyle.Fill;
            m_selectedItemsListView.Name = "m_selectedItemsListView";
            m_selectedItemsListView.Sorting = SortOrder.Ascending;
            m_selectedItemsListView.UseCompatibleStateImageBehavior = false;
            m_selectedItemsListView.View = View.Details;
            m_selectedItemsListView.ItemActivate += new EventHandler(m_selectedItemsListView_ItemActivate);
            m_selectedItemsListView.KeyDown += new KeyEventHandler(m_selectedItemsListView_KeyDown);
            m_selectedItemsListView.Enter += new EventHandler(m_selectedItemsListView_Enter);

            this.m_leftPanel.Controls.Add(this.m_availableItemsListView);
            this.m_leftPanel.Controls.Add(this.m_availableItemHeaderLabel);

            this.m_rightPanel.Controls.Add(this.m_selectedItemsListView);
            this.m_rightPanel.Controls.Add(this.m_selectedItemHeaderLabel);
        }
        #endregion
    }

    /// <summary>
    /// A list view control that implements additional events and APIs for list views, such as implicitly informing users
    /// whether items in the list view are added or removed
    /// </summary>
    public class ExtendedListView: ListView
    {
        #region private members
        /// <summary>
        /// Stores an instance of ExtenedListViewItem
        /// </summary>
        private ExtendedListViewItemCollection  m_itemCollection;
        #endregion
        
        #region  constructor
        public ExtendedListView():base()
        {
            // Items is hidden with new, not overridden. Code that holds this control as a plain
            // ListView gets the base collection, and its adds raise no ItemAdded.
            m_itemCollection = new ExtendedListViewItemCollection(this);
        }
        #endregion

        #region events

        /// <summary>
        /// An event indicates occurrence of a ListViewItem added
        /// </summary>
        public event EventHandler<ListViewItemEventArgs> ItemAdded;

        /// <summary>
        /// An event indicates a ListViewItem is removed
        /// </summary>
        public event EventHandler<ListViewItemEventArgs> ItemRemoved;

        #endregion

        #region properties

        /// <summary>
        /// Gets an isntance of ExtendedListViewItemCollection
        /// </summary>
        public new ExtendedListViewItemCollection Items
        {
            get
            {
                return m_itemCollection;
            }
        }

        #endregion
        #region event helper methods

        /// <summary>
        /// Public so callers outside the collection, such as AddRemoveReferences, can raise the
        /// event. Handlers run synchronously on the calling thread.
        /// </summary>
        public virtual void OnItemAdded(ListViewItemEventArgs e)
        {
            if(ItemAdded != null)
            {
                ItemAdded(this, e);
            }
        }

        /// <summary>
        /// The item collection never raises this. ItemRemoved fires only through explicit calls to
        /// this method.
        /// </summary>
        public virtual void OnItemRemoved(ListViewItemEventArgs e)
        {
            if(ItemRemoved != null)
            {
                ItemRemoved(this, e);
            }
        }


        #endregion
    }

    /// <summary>
    /// Extends the ListViewItemCollection class for a ListView control. This class allows user to add, remove, or clear items in the 
    /// collection in a ListView control, and inform uses of changes thru implicit event handling and raising, such as handling items added
    /// and removed
    /// </summary>
    public class ExtendedListViewItemCollection : ListView.ListViewItemCollection
    {
        private ExtendedListView m_owner;
        
        /// <summary>
        /// Initializes a new instance of the ExtendedListViewItemCollection class
        /// </summary>
        /// <param name="owner">The ListView control that owns the collection</param>
        public ExtendedListViewItemCollection(ExtendedListView owner)
            : base(owner)
        {
            this.m_owner = owner;
        }


        #region methods


        /// <summary>
        /// Adds a ListViewItem to the list view. This method is overridden to implicitly raise an event when an item is added
        /// </summary>
        /// <param name="value">The ListViewItem to add to the list view.</param>
        /// <returns>The ListViewItem that is added to the control.</returns>
        public override System.Windows.Forms.ListViewItem Add(System.Windows.Forms.ListViewItem value)
        {
            // ItemAdded is raised after the base add, with the item the base returned.
            ListViewItem addedItem = OwnerItems.Add(value);
            RaiseItemAddedEvent(addedItem);
            return addedItem;
        }

        /// <summary>
        /// Under Mono a collection made for an owner keeps a list of its own; these hand the work to
        /// the owner's collection, which is the same list under .NET.
        /// </summary>
        public override void Clear()
        {
            OwnerItems.Clear();
        }

        public new int Count
        {
            get { return OwnerItems.Count; }
        }

        public override ListViewItem this[int index]
        {
            get { return OwnerItems[index]; }
            set { OwnerItems[index] = value; }
        }

        public new System.Collections.IEnumerator GetEnumerator()
        {
            return OwnerItems.GetEnumerator();
        }

        #endregion

        #region private helper methods
        private ListView.ListViewItemCollection OwnerItems
        {
            get { return ((ListView)m_owner).Items; }
        }

        /// <summary>
        /// Raises an item added event. This event is called when an item is added to the collection
        /// </summary>
        /// <param name="value">The ListViewItem to add to the list view.</param>
        private void RaiseItemAddedEvent(ListViewItem value)
        {
            m_owner.OnItemAdded(new ListViewItemEventArgs(value));
        }

        #endregion
    }

    /// <summary>
    /// Encapsulates extended information pertaining to a Windows ListViewItem instance.
    /// This class is intended for client programs that access Wizard pages in order to retrieve
    /// and manipulate item-specific data such as: COM server location, CLSID, etc.
    /// </summary>
    internal class ExtendedListViewItem : ListViewItem
    {
        private string m_location;
        private string m_language;
        private string m_clsid;
        private IntPtr m_typeLibInfo;

        // Extended Item constructor methods ---------------
        public ExtendedListViewItem(string name, 
                                    string location, 
                                    string language, 
                                    string clsid,
                                    IntPtr tag)
            : base()
        {
            // Name holds the CLSID, so keyed lookups on Items such as ContainsKey and IndexOfKey
            // find the item by CLSID.
            this.Text = name;
            this.Name = clsid;

            m_location  = location;             
            m_language = language;
            m_clsid = clsid;               
            // tag is kept as TypeLibInfo, not in ListViewItem.Tag.
            m_typeLibInfo = tag;
        }


        
        // Read-only Extended Item Data Accessors ---------

        /// <summary>
        /// Full path + name of component's type library used in display
        /// </summary>
        public string Location
        {
            get
            {
                return m_location;
            }
        }

       /// <summary>
        /// Language of the component being referenced
        /// </summary>
        public string Language
        {
            get
            {
                return m_language;
            }
        }
        
        /// <summary>
        /// Server's CLSID UUID
        /// </summary>
        public string CLSID
        {
            get
            {
                return m_clsid;
            }
        }
        
        /// <summary>
        /// Type library location information used to get
        /// type information from server
        /// </summary>
        public IntPtr TypeLibInfo
        {
            get
            {
                return m_typeLibInfo;
            }
        }
    }

    /// <summary>
    /// Provides a base class to use as the event argument when an item is added or removed from a list view control
    /// </summary>
    public class ListViewItemEventArgs : EventArgs
    {
        private ListViewItem m_item;

        public ListViewItemEventArgs(ListViewItem item)
        {
            m_item = item;
        }

        /// <summary>
        /// Gets the ListViewItem instance to pass to the EventHandler
        /// </summary>
        public ListViewItem Item
        {
            get
            {
                return m_item;
            }
        }
    }
}
