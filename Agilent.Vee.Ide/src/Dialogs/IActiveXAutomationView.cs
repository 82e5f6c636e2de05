using System;

namespace Agilent.Vee.Ide.Dialogs
{
    /// <summary>
    /// The ActiveX automation references dialog as the engine fills it: the engine clears the
    /// lists, adds every registered type library, then marks the ones the program references.
    /// </summary>
    public interface IActiveXAutomationView
    {
        void ClearReferencesItem();

        /// <summary>
        /// Adds a registered type library to the available list; typeLibInfo is the engine's
        /// handle for it, handed back when the choice is applied.
        /// </summary>
        void AddReferenceItem(string name, string location, string language, string clsid, IntPtr typeLibInfo);

        /// <summary>
        /// Moves the type library with the CLSID to the selected list.
        /// </summary>
        void SetReferenceCheckState(string clsid);
    }
}
