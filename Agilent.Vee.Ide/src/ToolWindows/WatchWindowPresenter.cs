/*
 * Presenters for the global, local, terminal and variable watch windows. Each subclass builds its
 * control on first read of WatchWindowControl, giving it a context menu from WatchWindowInternal
 * and the image list of the shared WatchWindowService, and registers it with the window manager
 * under its own tool window id, title and bitmap. The base class follows tool window activation
 * from construction on, passing every activated id to WatchWindowInternal, and
 * DestroyBuiltInToolWindow undoes the registration and disposes the control.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// Base class of watch windows presenter
    /// </summary>
    internal abstract class  WatchWindowPresenter : ToolWindowPresenterInternal
    {
        #region Constructor

        public WatchWindowPresenter()
        {
            // Without a window manager service no activation handler is attached, and this
            // presenter forwards no activations.
            IWindowManager wm = ServiceManager.Instance.GetService(typeof(SWindowManager)) as IWindowManager;
            if (wm != null)
            {
                wm.ToolWindowActivated += windowManager_ToolWindowActivated;
            }
        }
        #endregion

        #region Operation
        /// <summary>
        /// Tear-down order: the presenter and the tool window are removed under WatchWindowId,
        /// activation is no longer followed, the control leaves its parent and is disposed, and the
        /// watch window is hidden last.
        /// </summary>
        public override void DestroyBuiltInToolWindow(IWindowManager windowManager)
        {
            (windowManager as IWindowManagerInternal).RemovePresenter(WatchWindowId);
            windowManager.ToolWindows.RemoveToolWindow(WatchWindowId);
            windowManager.ToolWindowActivated -= windowManager_ToolWindowActivated;

            // Dispose the watch window control
            if (m_watchWindowView != null)
            {
                Control c = m_watchWindowView as Control;
                c.Parent.Controls.Remove(c);
                // The field is cleared before Dispose, so a later read of WatchWindowControl
                // builds a fresh control rather than returning the disposed one.
                m_watchWindowView = null;
                c.Dispose();
            }

            WatchWindowInternal.HideWatchWindow(WatchWindowId);
        }
        #endregion

        #region Event Handlers
        private void windowManager_ToolWindowActivated(object sender, ToolWindowEventArgs e)
        {
            // Every activated tool window id is passed on, not only this presenter's; with several
            // presenters alive the same id reaches ActivateWatchWindow once from each.
            WatchWindowInternal.ActivateWatchWindow(e.ToolWindowId);
        }
        #endregion

        #region Member
        /// <summary>
        /// Null until the first read of WatchWindowControl and again after
        /// DestroyBuiltInToolWindow.
        /// </summary>
        protected IWatchWindowView m_watchWindowView;
        #endregion

        #region Properties

        public abstract IWatchWindowView WatchWindowControl
        {
            get;
        }

        /// <summary>
        /// Each subclass returns a fixed id, which ties registration in CreateBuiltInToolWindow to
        /// removal in DestroyBuiltInToolWindow.
        /// </summary>
        public abstract Guid WatchWindowId
        {
            get;
        }

        /// <summary>
        /// Looks up the shared watch window service and, on first use, creates and registers one,
        /// so every later call gets that same instance.
        /// </summary>
        public static WatchWindowInternal WatchWindowService
        {
            get
            {
                WatchWindowInternal wwi = ServiceManager.Instance.GetService(typeof(SWatchWindowInternal)) as WatchWindowInternal;
                if (wwi == null)
                {
                    wwi = new WatchWindowInternal();
                    ServiceManager.Instance.AddService(typeof(SWatchWindowInternal), wwi);
                }
                return wwi;
            }
        }
        #endregion
    }

    internal class WatchGlobalsPresenter : WatchWindowPresenter
    {
        public WatchGlobalsPresenter()
        {
        }

        /// <summary>
        /// The cast to the concrete window type holds because the getter only builds a
        /// WatchGlobalsWindow; the same control is returned after registration.
        /// </summary>
        public override Control CreateBuiltInToolWindow(IWindowManager windowManager)
        {
            windowManager.CreateToolWindow(
                ToolWindowId.GlobalWatchWindow,
                (WatchGlobalsWindow)WatchWindowControl,
                Resources.WatchGlobals_Title,
                AppController.GetBitmapResourceByName("bmpGlobal"));
            return WatchWindowControl as Control;
            
        }

        public override IWatchWindowView WatchWindowControl
        {
            get 
            {
                if (m_watchWindowView == null)
                {
                    // Globals and locals both take their menu from
                    // CreateContextMenuForGloalAndLocal, while terminals and variables use their
                    // own builders.
                    m_watchWindowView = new WatchGlobalsWindow(WatchWindowInternal.CreateContextMenuForGloalAndLocal(), WatchWindowService.WatchWindowImageList);
                }
                return m_watchWindowView;
            }
        }

        public override Guid WatchWindowId
        {
            get { return ToolWindowId.GlobalWatchWindow; }
        }
    }

    internal class WatchLocalsPresenter : WatchWindowPresenter
    {
        public WatchLocalsPresenter()
        {
        }

        public override Control  CreateBuiltInToolWindow(IWindowManager windowManager)
        {
            windowManager.CreateToolWindow(
                ToolWindowId.LocalWatchWindow,
                (WatchLocalsWindow)WatchWindowControl,
                Resources.WatchLocals_Title,
                AppController.GetBitmapResourceByName("bmpLocal"));
            return WatchWindowControl as Control;

        }

        public override IWatchWindowView WatchWindowControl
        {
            get
            {
                if (m_watchWindowView == null)
                {
                    m_watchWindowView = new WatchLocalsWindow(WatchWindowInternal.CreateContextMenuForGloalAndLocal(), WatchWindowService.WatchWindowImageList);
                }
                return m_watchWindowView;
            }
        }

        public override Guid WatchWindowId
        {
            get { return ToolWindowId.LocalWatchWindow; }
        }
    }

    internal class WatchTerminalsPresenter : WatchWindowPresenter
    {
        public WatchTerminalsPresenter()
        {
        }

        public override Control   CreateBuiltInToolWindow(IWindowManager windowManager)
        {
            windowManager.CreateToolWindow(
                ToolWindowId.TerminalWatchWindow,
                (WatchTerminalsWindow)WatchWindowControl,
                Resources.WatchTerminals_Title,
                AppController.GetBitmapResourceByName("bmpTerminal"));
            return WatchWindowControl as Control;

        }

        public override IWatchWindowView WatchWindowControl
        {
            get
            {
                if (m_watchWindowView == null)
                {
                    m_watchWindowView = new WatchTerminalsWindow(WatchWindowInternal.CreateContextMenuForTerminal(), WatchWindowService.WatchWindowImageList);
                }
                return m_watchWindowView;
            }
        }

        public override Guid WatchWindowId
        {
            get { return ToolWindowId.TerminalWatchWindow; }
        }
    }

    internal class WatchVariablesPresenter : WatchWindowPresenter
    {
        public WatchVariablesPresenter()
        {
        }

        public override Control  CreateBuiltInToolWindow(IWindowManager windowManager)
        {
                windowManager.CreateToolWindow(
                    ToolWindowId.VariableWatchWindow,
                    (WatchVariablesWindow)WatchWindowControl,
                    Resources.WatchVariables_Title,
                    AppController.GetBitmapResourceByName("bmpViewWatchWindow"));
            return WatchWindowControl as Control;

        }

        public override IWatchWindowView WatchWindowControl
        {
            get
            {
                if (m_watchWindowView == null)
                {
                    m_watchWindowView = new WatchVariablesWindow(WatchWindowInternal.CreateContextMenuForVariable(), WatchWindowService.WatchWindowImageList);
                }
                return m_watchWindowView;
            }
        }

        public override Guid WatchWindowId
        {
            get { return ToolWindowId.VariableWatchWindow; }
        }


    }

}
