/*
 * Declares the contract for a properties window view: it raises two combo box events, can be
 * handed a selection tracker that it never exposes for reading, and takes selection, context and
 * focus notifications through its On methods.
 */
using System;

using Agilent.Vee.ObjectModel;
namespace Agilent.Vee.Ide.ToolWindows
{
    #region IPropertiesWidnowView
    interface IPropertiesWidnowView
    {
        // Events
        event EventHandler ComboBoxDropDown;
        event EventHandler ComboBoxSelectedIndexChanged;

        // Properties
        ITrackSelection TrackSelection { set; }

        // Methods
        void OnUpdatePropertyDescriptors();
        void OnUpdateCarrierRClickContextProperty(Agilent.Vee.Ide.Services.PropertiesCarrierEventArgs e);
        void OnSetFocusToDefaultProperty();
        void OnShowContextProperty(Agilent.Vee.Ide.Services.PropertiesWindowContextEventArgs e);
        void OnSelectionChanged(SelectionChangedEventArgs e);
        /// <summary>
        /// These two methods share their names with the events above, but the interface does not
        /// tie a call to an event being raised.
        /// </summary>
        void OnComboBoxSelectedIndexChanged(EventArgs e);
        void OnComboBoxDropDown(EventArgs e);
    }
    #endregion
}
