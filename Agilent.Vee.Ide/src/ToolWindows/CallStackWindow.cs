using System;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// The call stack window's service: the engine hands it the stack entries one by one when
    /// asked for the call stack data, and it passes each on to the window; the window's choice of
    /// an entry goes back to the engine.
    /// </summary>
    internal class CallStackWindow : SCallStackWindow, ICallStackWindow
    {
        private const string c_helpTopic = "vee8/callstackwindow";

        public event EventHandler<CallStackArg> OnAddOneItem;

        /// <summary>
        /// Called by the engine for each entry, from the top of the stack down.
        /// </summary>
        public void RequestAddOneItem(string itemString, IntPtr device, bool isActive)
        {
            EventHandler<CallStackArg> handler = OnAddOneItem;
            if (handler != null)
            {
                handler(this, new CallStackArg(itemString, device, isActive));
            }
        }

        /// <summary>
        /// Asks the engine for the entries of the current call stack.
        /// </summary>
        public void GetCallStackData()
        {
            VeerunNativeMethods.callStackGetData();
        }

        /// <summary>
        /// Shows the object of the entry in its window.
        /// </summary>
        public void SelectOneItem(IntPtr device)
        {
            VeerunNativeMethods.callStackSelectOneItem(device);
        }

        public void CallHelp()
        {
            VeerunNativeMethods.showHelp(c_helpTopic);
        }
    }
}
