using System;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Commands
{
    /// <summary>
    /// A command whose work is done by the engine: running it sends the execute selector (e.g.
    /// "open:"), with its arguments, to the engine object that handles it, and its state update asks
    /// the engine the visible-when selector (e.g. "notRunning"). Menu items of menu files, recent
    /// files and recent controls are such commands.
    /// </summary>
    internal class RoutedObjcCommand : CommandButtonBase
    {
        private string m_executeSelectorName;
        private string m_isVisibleWhenSelectorName;
        private string m_arg1;
        private string m_arg2;

        public RoutedObjcCommand(string category, string name)
            : base(category, name, null)
        {
        }

        #region Properties
        /// <summary>
        /// The selector sent when the command runs; null leaves the command without an action, and
        /// its state update disables it.
        /// </summary>
        public string ExecuteSelectorName
        {
            get { return m_executeSelectorName; }
            set { m_executeSelectorName = value; }
        }

        /// <summary>
        /// The selector whose answer enables the command; null keeps Enabled as it was set.
        /// </summary>
        public string IsVisibleWhenSelectorName
        {
            get { return m_isVisibleWhenSelectorName; }
            set { m_isVisibleWhenSelectorName = value; }
        }

        /// <summary>
        /// The first argument sent with the execute selector, or null for a selector without one.
        /// </summary>
        public string Arg1
        {
            get { return m_arg1; }
            set { m_arg1 = value; }
        }

        /// <summary>
        /// The second argument, for selectors that take two; sent only with Arg1.
        /// </summary>
        public string Arg2
        {
            get { return m_arg2; }
            set { m_arg2 = value; }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Sends the execute selector with as many arguments as are set. Nothing is sent when no
        /// engine object handles the selector.
        /// </summary>
        protected override void ExecuteCore()
        {
            if (string.IsNullOrEmpty(m_executeSelectorName))
            {
                return;
            }

            IntPtr selector = VeerunNativeMethods.ocmsgGetSelector(m_executeSelectorName);
            IntPtr receiver = VeerunNativeMethods.ocmsgFindCmdTargetReceiverForSelector(selector);
            if (receiver == IntPtr.Zero)
            {
                return;
            }

            if (m_arg1 == null)
            {
                VeerunNativeMethods.ocmsgCallMethodWithParmsVoidReturningVoid(receiver, selector);
            }
            else if (m_arg2 == null)
            {
                VeerunNativeMethods.ocmsgCallMethodWithParmsStringReturningVoid(receiver, selector, m_arg1);
            }
            else
            {
                VeerunNativeMethods.ocmsgCallMethodWithTwoParmsStringReturningVoid(receiver, selector, m_arg1, m_arg2);
            }
        }

        /// <summary>
        /// A command without an execute selector is disabled. Otherwise the visible-when selector,
        /// when there is one, decides: the command is enabled when an engine object handles it and
        /// answers true.
        /// </summary>
        protected override void UpdateStateCore()
        {
            if (string.IsNullOrEmpty(m_executeSelectorName))
            {
                Enabled = false;
                return;
            }
            if (string.IsNullOrEmpty(m_isVisibleWhenSelectorName))
            {
                return;
            }

            IntPtr selector = VeerunNativeMethods.ocmsgGetSelector(m_isVisibleWhenSelectorName);
            IntPtr receiver = VeerunNativeMethods.ocmsgFindCmdTargetReceiverForSelector(selector);
            Enabled = receiver != IntPtr.Zero &&
                VeerunNativeMethods.ocmsgCallMethodWithParmsVoidReturningBool(receiver, selector);
        }
        #endregion
    }
}
