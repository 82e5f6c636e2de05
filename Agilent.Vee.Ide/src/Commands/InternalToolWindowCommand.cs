using System;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Commands
{
    /// <summary>
    /// Shows one of the IDE's own tool windows: the window manager builds it the first time (or
    /// after it was closed and dropped) and activates it. Derived commands give the name, the tool
    /// window id, the image and the tool tip.
    /// </summary>
    internal abstract class InternalToolWindowCommand : CommandButtonBase
    {
        private readonly Guid m_toolWindowId;
        private bool m_disableWhenIsSecured;

        protected InternalToolWindowCommand(string fullName, Guid toolWindowId)
            : base(fullName)
        {
            m_toolWindowId = toolWindowId;
            m_enabled = true;
            m_toolTipEnabled = true;
        }

        #region Properties
        /// <summary>
        /// Set for windows that would show the inside of a secured program: the command is disabled
        /// while such a program is open.
        /// </summary>
        public bool DisableWhenIsSecured
        {
            get { return m_disableWhenIsSecured; }
            set { m_disableWhenIsSecured = value; }
        }

        protected static IWindowManager WindowManager
        {
            get { return ServiceManager.Instance.GetService(typeof(SWindowManager)) as IWindowManager; }
        }
        #endregion

        #region Protected Methods
        protected override void ExecuteCore()
        {
            IWindowManager windowManager = WindowManager;
            if (!windowManager.ToolWindows.Contains(m_toolWindowId))
            {
                ((IWindowManagerInternal)windowManager).CreateToolWindowById(m_toolWindowId);
            }
            windowManager.ToolWindows[m_toolWindowId].Activate();
        }

        protected override void UpdateStateCore()
        {
            Enabled = !(m_disableWhenIsSecured && IsProgramSecured());
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Whether the Main of the open program is secured; false while no program is open.
        /// </summary>
        private static bool IsProgramSecured()
        {
            IApplication application = ServiceManager.Instance.GetService(typeof(SApplication)) as IApplication;
            if (application == null || application.Solution == null || application.Solution.StartupProject == null)
            {
                return false;
            }
            ICodeModel codeModel = application.Solution.StartupProject.CodeModel;
            return codeModel != null && codeModel.Main != null && codeModel.Main.IsSecured;
        }
        #endregion
    }
}
