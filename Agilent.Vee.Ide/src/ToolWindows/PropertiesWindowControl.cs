/*
 * Shows the properties of the current selection in a PropertyGrid, with a combo box above it
 * naming what is shown. The IPropertiesWidnowView callbacks fill both controls: selection changes,
 * context display and right-click on the carrier put VeePropertyProxy objects built from native
 * handles into the grid. Dropdown and pick events from the combo are raised as events and come
 * back through OnComboBoxDropDown and OnComboBoxSelectedIndexChanged. A pick changes the native
 * selection through VeerunNativeMethods, and m_refuseRecursion keeps the selection and pick
 * handlers from reacting to each other's changes. The TrackSelection setter has to run before the
 * callbacks that query the service.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;

using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.ObjectProperties;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// Properties window control
    /// </summary>
    public class PropertiesWindowControl : UserControl, IPropertiesWidnowView
    {
        /// <summary>
        /// Raised, with the combo box as sender, whenever the list opens; the refill itself is done
        /// in OnComboBoxDropDown.
        /// </summary>
        public event EventHandler ComboBoxDropDown;

        /// <summary>
        /// Raised for every index change of the combo box, with the combo box as sender, including
        /// changes made by code that clears the items or sets SelectedItem.
        /// </summary>
        public event EventHandler ComboBoxSelectedIndexChanged;
        /// <summary>
        /// Source of selectable views and selected items and, through ITrackSelectionInternal, of
        /// the native active view and carrier; it is set only through the TrackSelection setter.
        /// </summary>
        private ITrackSelection m_trackSelectionService;
        /// <summary>
        /// True while OnComboBoxSelectedIndexChanged is changing the combo box or the native
        /// selection; both that method and OnSelectionChanged return at once while it is set, and
        /// every place that sets it resets it in a finally block.
        /// </summary>
        private bool m_refuseRecursion;


        public PropertiesWindowControl()
        {
            this.InitializeComponent();
            // Focus given to the control itself is passed on to the property grid.
            this.GotFocus += new EventHandler(PropertyGridControl_GotFocus);
        }



        /// <summary>
        /// Shared by all instances and built on first use by NoneSelected and MultipleSelected; the
        /// pick handler recognises these entries by reference, so each must stay a single cached
        /// object.
        /// </summary>
        private static IVeeView m_noneSelectedObject;
        private static IVeeView m_multipleSelectedObject;

        private void PropertyGridControl_GotFocus(object sender, EventArgs e)
        {
            m_propertyGrid.Focus();
        }

        #region IPropertiesWidnowView Members

        private void m_comboBox_DropDown(object sender, EventArgs e)
        {
            if (ComboBoxDropDown != null)
                ComboBoxDropDown(sender, e);
        }

        private void m_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ComboBoxSelectedIndexChanged != null)
                ComboBoxSelectedIndexChanged(sender, e);
        }

        // Updates Property Grid w/new descriptors in-place.
        // This will ensure PG is keeping same selection...
        // Important if property changes DISPLAY NAME.
        void IPropertiesWidnowView.OnUpdatePropertyDescriptors()
        {
            // Builds a new proxy for each owner handle already shown and assigns the new array, so
            // the grid reads fresh descriptors for the same objects. With nothing selected the
            // grid is left as it is; an entry that is not a VeePropertyProxy stays null in the new
            // array.
            object[] prevSelection = m_propertyGrid.SelectedObjects;
            int selectedCount = prevSelection.Length;
            if (selectedCount <= 0) return;

            object[] currSelection = new object[selectedCount];
            for (int i = 0; i < selectedCount; ++i)
            {
                VeePropertyProxy prev = (prevSelection[i] as VeePropertyProxy);
                if (prev == null) continue;

                IntPtr prevOwner = prev.RealPropertyOwner;
                VeePropertyProxy currProxy = new VeePropertyProxy(prevOwner);
                currSelection[i] = currProxy;
            }
            m_propertyGrid.SelectedObjects = currSelection;
        }

        void IPropertiesWidnowView.OnSetFocusToDefaultProperty()
        {
            // Selecting the grid's current item again moves the focus back to it; with no current
            // item nothing happens.
            GridItem defaultGridItem = m_propertyGrid.SelectedGridItem;
            if (defaultGridItem != null)
                defaultGridItem.Select();
        }

        void IPropertiesWidnowView.OnUpdateCarrierRClickContextProperty(PropertiesCarrierEventArgs e)
        {
            // Show the Properties of the carrier, whatever the number of selected items.
            object[] property = new object[1];
            // The grid shows only the carrier, while the combo lists every selectable view and
            // then picks the first whose native handle equals the carrier point; if none matches,
            // the combo is left with no selected item after the clear.
            property[0] = new VeePropertyProxy(e.carrierPoint);
            m_propertyGrid.SelectedObjects = property;

            // Show all VeeViews in dropdown box
            ReadOnlyCollection<IVeeView> allViews = m_trackSelectionService.GetSelectableVeeViews();
            m_comboBox.Items.Clear();
            foreach (IVeeView view in allViews)
            {
                m_comboBox.Items.Add(view);
            }

            // Determine selected-object
            // By looking for identical carrier-point
            foreach (VeeView v in m_comboBox.Items)
            {
                // Every item is read through Target here, and the placeholder entries from
                // NoneSelected and MultipleSelected throw on Target, so they must not be among the
                // selectable views.
                if (v.Target == e.carrierPoint)
                {
                    m_comboBox.SelectedItem = v;
                    break;
                }
            }
        }

        void IPropertiesWidnowView.OnShowContextProperty(PropertiesWindowContextEventArgs e)
        {
            // Nothing changes when the context has no window or its window is not a VeeView;
            // otherwise the grid shows that window's target and the combo holds just that one
            // window, selected.
            if (e.IContext.ContextWindow == null)
            {
                return;
            }

            VeeView activeWindow = e.IContext.ContextWindow as VeeView;
            if (activeWindow == null)
            {
                return;
            }
            object[] property = new object[1];
            property[0] = new VeePropertyProxy(activeWindow.Target);
            m_propertyGrid.SelectedObjects = property;
            //set combobox selected item to active window
            m_comboBox.Items.Clear();
            m_comboBox.Items.Add(activeWindow);
            m_comboBox.SelectedItem = activeWindow;
        }

        void IPropertiesWidnowView.OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // PropertyWindow ignores MouseOver events.
            if (e.SelectionType != SelectionType.VeeView)
                return;

            // Recalculate propertyWindow contents in reaction to SELECTION CHANGE
            // Outer ALL-STOP is designed to prevent combobox messin up next select below.
            {
                // Skips the rebuild while a combo pick is in progress, so selection changes caused
                // by that pick cannot refill the combo under it.
                if (m_refuseRecursion)
                    return;
            }

            ReadOnlyCollection<IVeeSelectedItem> all = m_trackSelectionService.GetSelectedItems(SelectionType.VeeView);
            int selectedCount = all.Count;
            // One grid slot per selected item; a slot stays null when the item is not a VeeView.
            object[] property = new object[selectedCount];
            // Holds the cast of the last item read; the choice below uses it only when exactly one
            // item is selected.
            VeeView singleSelected = null;
            for (int i = 0; i < selectedCount; ++i)
            {
                IVeeSelectedItem selectedItem = all[i];
                if (selectedItem.Type != SelectionType.VeeView)
                    continue;

                {
                    IVeeView selectedView = selectedItem.VeeView;
                    // Early bound cast for speed.
                    singleSelected = selectedView as VeeView;

                    if (singleSelected != null)
                    {
                        IntPtr target = singleSelected.Target;
                        VeePropertyProxy p = new VeePropertyProxy(target);
                        property[i] = p;
                    }
                }
            }
            m_propertyGrid.SelectedObjects = property;

            //fill up compbox item list
            //the order of first selected item
            m_comboBox.Items.Clear();

            // The combo gets a single entry chosen from the count: 0 gives NoneSelected, 3 gives
            // MultipleSelected, and 1 gives that view or, when it is not a VeeView, NoneSelected.
            IVeeView firstItem;
            if (selectedCount <= 0)
            {
                firstItem = NoneSelected;
            }
            else if (selectedCount > 1)
            {
                firstItem = MultipleSelected;
            }
            else if (singleSelected != null)
            {
                firstItem = singleSelected;
            }
            else
            {
                firstItem = NoneSelected;
            }

            m_comboBox.Items.Add(firstItem);
            // Setting the item raises SelectedIndexChanged; if that leads to
            // OnComboBoxSelectedIndexChanged, the combo is not focused, so the native selection is
            // left alone.
            m_comboBox.SelectedItem = firstItem;
        }

        void IPropertiesWidnowView.OnComboBoxSelectedIndexChanged(EventArgs e)
        {
            if (m_refuseRecursion) return;

            object objSelected = m_comboBox.SelectedItem;
            // A null pick, for instance after Items.Clear, falls back to NoneSelected without
            // touching the native selection. The recursion flag is held while it is set, so the
            // re-entry returns at once.
            if (objSelected == null)
            {
                // Null-combo-selection--->select <NoneSelected>
                // Do NOT emit any selection-events
                if (!m_comboBox.Items.Contains(NoneSelected))
                    m_comboBox.Items.Add(NoneSelected);

                m_refuseRecursion = true;
                try
                {
                    m_comboBox.SelectedItem = NoneSelected;
                }
                finally
                {
                    m_refuseRecursion = false;
                }
                return;
            }


            // Ignore initial combo population.
            // Only BE AWARE of user-activated events. 
            if (m_comboBox.Focused)
            {

                // Only a pick made while the combo has focus changes the native selection; picks
                // from code that fills the list fall through. The early return below still clears
                // the flag through finally.
                m_refuseRecursion = true;
                try
                {
                    // Early bound cast for speed.
                    IVeeView iView = objSelected as IVeeView;
                    if (iView == null) return;

                    // Both placeholders are sorted out by reference before any Target read, since
                    // their Target throws. NoneSelected clears the native selection and the grid;
                    // MultipleSelected does nothing.
                    if (iView == NoneSelected)
                    {
                        //clear selection
                        ITrackSelectionInternal selection = m_trackSelectionService as ITrackSelectionInternal;
                        if (selection != null)
                        {
                            IntPtr ctx = selection.ActiveWindowClientView;
                            VeerunNativeMethods.ctxUnselectAll(ctx);
                            m_propertyGrid.SelectedObjects = null;
                            m_comboBox.SelectedItem = NoneSelected;
                        }
                    }
                    else if (iView != MultipleSelected)
                    {
                        //select the corresponding device
                        VeeView winObj = iView as VeeView;
                        if (winObj != null)
                        {
                            IntPtr newSelection = winObj.Target;
                            ITrackSelectionInternal selection = m_trackSelectionService as ITrackSelectionInternal;
                            if (selection != null)
                            {
                                IntPtr ctx = selection.ActiveWindowClientView;
                                // The native selection is cleared first. Picking the carrier shows
                                // its properties without selecting it; any other view becomes the
                                // single selected object and fills the grid.
                                VeerunNativeMethods.ctxUnselectAll(ctx);

                                //check if root properties were selected
                                IntPtr carrier = selection.ActiveWindowContextCarrier;
                                if (carrier == newSelection)
                                {
                                    //add carrier to selection
                                    object[] property = new object[1];
                                    VeePropertyProxy p = new VeePropertyProxy(carrier);
                                    property[0] = p;
                                    m_propertyGrid.SelectedObjects = property;
                                }
                                else
                                {
                                    //add the object in the combobox to selection set
                                    VeerunNativeMethods.ctxAddSelection(ctx, newSelection);
                                    object[] property = new object[1];
                                    VeePropertyProxy p = new VeePropertyProxy(newSelection);
                                    property[0] = p;
                                    m_propertyGrid.SelectedObjects = property;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    m_refuseRecursion = false;
                }
            }
        }

        void IPropertiesWidnowView.OnComboBoxDropDown(EventArgs e)
        {
            //the combo box may be changed since the last update
            ReadOnlyCollection<IVeeView> all = m_trackSelectionService.GetSelectableVeeViews();

            // Refills the list each time it opens: every selectable view, then NoneSelected, plus
            // MultipleSelected only when more than one view is selected. The combo is sorted, so
            // items appear in sorted order rather than the order added.
            m_comboBox.Items.Clear();
            foreach (IVeeView v in all)
            {
                m_comboBox.Items.Add(v);
            }

            m_comboBox.Items.Add(NoneSelected);
            {
                // Try to add <MultipleSelected> softItem
                ReadOnlyCollection<IVeeSelectedItem> currSelection =
                    m_trackSelectionService.GetSelectedItems(SelectionType.VeeView);
                {
                    int selectedCount = currSelection.Count;
                    if (selectedCount > 1)
                    {
                        m_comboBox.Items.Add(MultipleSelected);
                    }
                }
            }
        }

        ITrackSelection IPropertiesWidnowView.TrackSelection
        {
            // Must be set before OnUpdateCarrierRClickContextProperty, OnSelectionChanged or
            // OnComboBoxDropDown run, since they call the service with no null check; the pick
            // handler instead does nothing when the service is not an ITrackSelectionInternal.
            set { m_trackSelectionService = value; }
        }

        private static IVeeView NoneSelected
        {
            get
            {
                if (m_noneSelectedObject == null)
                {
                    m_noneSelectedObject = new FakeVeeObjectViewInDropDown(Resources.PropToolWindow_NoneSelectedString);
                }
                return m_noneSelectedObject;
            }
        }

        private static IVeeView MultipleSelected
        {
            get
            {
                if (m_multipleSelectedObject == null)
                {
                    m_multipleSelectedObject = new FakeVeeObjectViewInDropDown(Resources.PropToolWindow_MultipleSelectedString);
                }
                return m_multipleSelectedObject;
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose; the base call disposes
            // the grid and the combo as child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_comboBox = new System.Windows.Forms.ComboBox();
            this.m_propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // m_comboBox
            // 
            this.m_comboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_comboBox.FormattingEnabled = true;
            this.m_comboBox.Location = new System.Drawing.Point(0, 0);
            this.m_comboBox.Name = "m_comboBox";
            this.m_comboBox.Size = new System.Drawing.Size(238, 21);
            this.m_comboBox.Sorted = true;
            this.m_comboBox.TabIndex = 99;
            this.m_comboBox.SelectedIndexChanged += new System.EventHandler(this.m_comboBox_SelectedIndexChanged);
            this.m_comboBox.DropDown += new System.EventHandler(this.m_comboBox_DropDown);
            // 
            // m_propertyGrid
            // 
            this.m_propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_propertyGrid.Location = new System.Drawing.Point(0, 21);
            this.m_propertyGrid.Name = "m_propertyGrid";
            this.m_propertyGrid.Size = new System.Drawing.Size(238, 230);
            this.m_propertyGrid.TabIndex = 0;
            // 
            // PropertyGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_propertyGrid);
            this.Controls.Add(this.m_comboBox);
            this.Name = "PropertyGridControl";
            this.Size = new System.Drawing.Size(238, 251);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.PropertyGrid m_propertyGrid;
        private System.Windows.Forms.ComboBox m_comboBox;
        private System.ComponentModel.IContainer components;
    }
}
