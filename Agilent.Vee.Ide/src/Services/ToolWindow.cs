using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing;
using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

using ActiproSoftware.UIStudio.Dock;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// Wraps an Actipro tool window and subscribes to the window manager and modal service at
    /// construction; neither subscription is removed here, so both services keep this object alive.
    /// </summary>
    internal class ToolWindow : IToolWindow, IToolWindowInternal
    {
        private DockManager m_dockManager;
        private ActiproSoftware.UIStudio.Dock.ToolWindow m_actiProToolWindow;
        private Guid m_id;

        /// <summary>
        /// if this tool window is open when user is running, it will be hidden automatically.
        /// </summary>
        private bool m_isHiddenWhenRunning;
        private bool m_isHiddenWhenPanelView;
        
        /// <summary>
        /// If this tool was activate and then hide, it will be true. So When we have to activate it again when user finishes the run.
        /// </summary>
        private bool m_isActiveBefore = false;

        internal ToolWindow(DockManager dockManager, ActiproSoftware.UIStudio.Dock.ToolWindow toolWindowImpl, Control childControl, Guid id)
        {
            m_dockManager = dockManager;
            m_actiProToolWindow = toolWindowImpl;
            m_id = id;
            ChildControl = childControl;

            // The window manager is cast to its concrete class, so an implementation of another
            // type would throw InvalidCastException rather than be skipped.
            WindowManager windowManagerInternal = (WindowManager)ServiceManager.Instance.GetService(typeof(SWindowManager));
            if (windowManagerInternal != null)
                windowManagerInternal.VeeMainClientViewChanged += new EventHandler(windowManagerInternal_VeeMainClientViewChanged);

            IModalBehaviorInternal modalService = (IModalBehaviorInternal)ServiceManager.Instance.GetService(typeof(SModalBehavior));
            if (modalService != null)
            {
                modalService.ModalBehavoirChanged += new EventHandler<ModalEventAgrs>(modalService_ModalBehavoirChanged);
            }
        }

        /// <summary>
        /// Convenience method for getting the Actipro ToolWindow which wraps this PT ToolWindow.
        /// </summary>
        internal ActiproSoftware.UIStudio.Dock.ToolWindow ActiProToolWindow
        {
            get
            {
                return m_actiProToolWindow;
            }
        }

        #region IToolWindow Members

        public string Caption
        {
            get
            {
                return m_actiProToolWindow.Text;
            }
            set
            {
                m_actiProToolWindow.Text = value;
            }
        }

        public Point FloatingLocation
        {
            get
            {
                return m_actiProToolWindow.FloatingLocation;
            }
            set
            {
                m_actiProToolWindow.FloatingLocation = value;
            }
        }

        public Size FloatingSize
        {
            get
            {
                return m_actiProToolWindow.FloatingSize;
            }
            set
            {
                m_actiProToolWindow.FloatingSize = value;
            }
        }

        public Image Image
        {
            get
            {
                return m_actiProToolWindow.Image;
            }
            set
            {
                m_actiProToolWindow.Image = value;
            }
        }

        public Guid Id
        {
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// Maps each Actipro state to the object model state of the same name; a state added to
        /// Actipro without a mapping throws.
        /// </summary>
        public Agilent.Vee.ObjectModel.ToolWindowState State
        {
            get
            {
                switch (m_actiProToolWindow.State)
                {
                    case ActiproSoftware.UIStudio.Dock.ToolWindowState.AutoHide:
                        return Agilent.Vee.ObjectModel.ToolWindowState.AutoHide;

                    case ActiproSoftware.UIStudio.Dock.ToolWindowState.Docked:
                        return Agilent.Vee.ObjectModel.ToolWindowState.DockableInsideHost;

                    case ActiproSoftware.UIStudio.Dock.ToolWindowState.Floating:
                        return Agilent.Vee.ObjectModel.ToolWindowState.Floating;

                    case ActiproSoftware.UIStudio.Dock.ToolWindowState.Hidden:
                        return Agilent.Vee.ObjectModel.ToolWindowState.DockableInsideHost;

                    case ActiproSoftware.UIStudio.Dock.ToolWindowState.TabbedMdi:
                        return Agilent.Vee.ObjectModel.ToolWindowState.TabbedDocument;

                    default:
                        throw new NotImplementedException("Unknown ToolWindow state");
                }
            }
        }

        public bool Active
        {
            get
            {
                return m_actiProToolWindow.Active;
            }
        }

        //delegate needed for InvokeRequired
        delegate void InvokeAddChildControl(Control child);
        /// <summary>
        /// Marshalled target for ChildControl's setter; the window holds exactly one child, docked
        /// to fill, and re-adding the current child is a no-op.
        /// </summary>
        private void AddChildControl(Control child)
        {
            if (m_actiProToolWindow.Contains(child))
                return;

            child.Dock = DockStyle.Fill;
            Control.ControlCollection ctlCollection = m_actiProToolWindow.Controls;
            ctlCollection.Clear();
            ctlCollection.Add(child);
        }

        public Control ChildControl
        {
            get
            {
                Control.ControlCollection ctlCollection = m_actiProToolWindow.Controls;
                if (ctlCollection.Count != 0)
                    return ctlCollection[0];

                return null;
            }
            // A null value is ignored rather than clearing the window.
            set
            {
                if (value == null)
                    return;

                // Off the UI thread the work is marshalled synchronously through Invoke to
                // AddChildControl, which repeats the same steps.
                if (m_actiProToolWindow.InvokeRequired)
                {
                    m_actiProToolWindow.Invoke(new InvokeAddChildControl(AddChildControl), new object[] { value });
                    return;
                }

                if (m_actiProToolWindow.Contains(value))
                    return;

                value.Dock = DockStyle.Fill;
                Control.ControlCollection ctlCollection = m_actiProToolWindow.Controls;
                ctlCollection.Clear();
                ctlCollection.Add(value);
            }
        }

        //delegate needed for InvokeRequired
        delegate void InvokeActivate();
        public void Activate()
        {
            // take care of that it may be called by thread outside UI thread
            if (m_actiProToolWindow.InvokeRequired)
            {
                m_actiProToolWindow.Invoke(new InvokeActivate(Activate));
                return;
            }

            m_actiProToolWindow.Activate();
        }

        //delegate needed for InvokeRequired
        delegate void InvokeActivateWithFocus(bool focus);
        public void Activate(bool focus)
        {
            // take care of that it may be called by thread outside UI thread
            if (m_actiProToolWindow.InvokeRequired)
            {
                m_actiProToolWindow.Invoke(new InvokeActivateWithFocus(Activate), new object[] { focus });
                return;
            }

            m_actiProToolWindow.Activate(focus);
        }


        public void AutoHide()
        {
            m_actiProToolWindow.AutoHide();
        }

        public void Close()
        {
            m_actiProToolWindow.Close();
        }

        /// <summary>
        /// An active tool window with the given id takes precedence; only otherwise is the id
        /// compared with the MDI target. Any other id throws ArgumentException.
        /// </summary>
        public void DockTo(Guid dockTargetId, ToolWindowDockPosition dockPosition)
        {
            // Try to find a match in our existing tool windows
            ActiproSoftware.UIStudio.Dock.ToolWindow targetToolWindow = m_dockManager.ToolWindows[dockTargetId.ToString()];
            // An existing but inactive tool window is treated as not found and falls through to
            // the MDI check or the exception.
            if (targetToolWindow != null && targetToolWindow.Active)
            {
                // use the found tool window as the target
                m_actiProToolWindow.DockTo(targetToolWindow, ConvertToActiproDockOperationType(dockPosition));
                return;
            }

            // If id didn't match a tool window see if it is the target for the MDI interface
            if (dockTargetId == ToolWindowDockTarget.MdiInterface)
            {
                // this dock position is not supported with the MDI interface
                if (dockPosition == ToolWindowDockPosition.None)
                {
                    throw new ArgumentException(Resources.WindowManager_ToolWindowDockPostionDoesNotSupport, "dockPosition");
                }
                else
                {
                    m_actiProToolWindow.DockTo(m_dockManager, ConvertToActiproDockOperationType(dockPosition));
                }
                return;
            }

            // The target didn't match so throw an exception
            throw new ArgumentException(Resources.WindowManager_ToolWindowDoesntExist, "dockTargetId");
        }

        public void DockToMainWindow(ToolWindowDockPosition dockPosition)
        {
            DockTo(ToolWindowDockTarget.MdiInterface, dockPosition);
        }

        public void Undock()
        {
            m_actiProToolWindow.Undock();
        }
        bool IToolWindowInternal.IsHiddenWhenRunning
        {
            get
            {
                return m_isHiddenWhenRunning;
            }
            set
            {
                m_isHiddenWhenRunning = value;
            }
        }
        bool IToolWindowInternal.IsHiddenWhenPanelView
        {
            get
            {
                return m_isHiddenWhenPanelView;
            }
            set
            {
                m_isHiddenWhenPanelView = value;
            }
        }

        // See IToolWindowInternal interface def above for comment
        void IToolWindowInternal.OnStateChanged(bool hideWindow)
        {
            IToolWindowInternal toolWindowInternal = this as IToolWindowInternal;
            if (toolWindowInternal.IsHiddenWhenRunning)
            {
                // When panel view also hides the window, the panel view handler owns its
                // visibility, so run state changes are ignored here.
                if (toolWindowInternal.IsHiddenWhenPanelView && VeerunNativeMethods.isPanelView())
                {
                    // hide window when in panelView has priority
                    return;
                }

                if (hideWindow)
                {
                    if (m_actiProToolWindow.Active)
                    {
                        m_isActiveBefore = true;
                        m_actiProToolWindow.Close();
                    }
                }
                else
                {
                    if (m_isActiveBefore && m_actiProToolWindow.Active == false)
                    {
                        m_isActiveBefore = false;
                        m_actiProToolWindow.Activate(false);
                    }
                }
            }
            
        }

        #endregion

        /// <summary>
        /// Helper method to convert DockPosition from Agilent to Actipro.
        /// </summary>
        private static DockOperationType ConvertToActiproDockOperationType(ToolWindowDockPosition dockPosition)
        {
            // convert from Agilent.Vee.ObjectModel.ToolWindowDockPosition to ActiproSoftware.UIStudio.Dock.DockOperationType
            return (DockOperationType)Enum.Parse(typeof(DockOperationType), Enum.GetName(typeof(ToolWindowDockPosition), dockPosition));
        }


        /// <summary>
        /// Hides an active window on entering panel view and restores it on leaving, but only when
        /// no run is in progress, so that the run state handler keeps control during a run.
        /// </summary>
        private void windowManagerInternal_VeeMainClientViewChanged(object sender, EventArgs e)
        {
            if(((IToolWindowInternal)this).IsHiddenWhenPanelView)
            {
                
                if(VeerunNativeMethods.isPanelView())// now the user in panelView
                {
                    // hiding window will restore focus back to the MainWindow
                    if (!m_actiProToolWindow.Active) return;// if this toolWindow is not active, ignore it.
                    // Always true here because inactive windows returned above.
                    m_isActiveBefore = m_actiProToolWindow.Active;
                    m_actiProToolWindow.Close();
                }
                else
                {// not in panelView
                    if(!VeerunNativeMethods.dbgGetRunStateIsRunning())
                    {// not running right now

                        if(m_isActiveBefore)
                        {
                            //we may have switched windows while we were in panelView.
                            //don't overwrite windows state. keep it active, but don't set focus.
                            //the user could use tab to switch window. it will activate the hide window.
                            m_isActiveBefore = m_actiProToolWindow.Active;
                            m_actiProToolWindow.Activate(false);
                        }
                        
                    }
                    
                }
            }
            
        }

        /// <summary>
        /// Only floating or hidden windows are toggled; docked windows are left alone.
        /// </summary>
        private void modalService_ModalBehavoirChanged(object sender, ModalEventAgrs e)
        {
            if(m_actiProToolWindow.State == ActiproSoftware.UIStudio.Dock.ToolWindowState.Floating||
                m_actiProToolWindow.State == ActiproSoftware.UIStudio.Dock.ToolWindowState.Hidden)
            {
                if(e.IsModalBehavior)
                {
                    EnableForModalBehavior(false);
                }
                else
                {
                    EnableForModalBehavior(true);
                }
            }
        }

        /// <summary>
        /// Walks up to the topmost parent control and enables or disables it as a whole, so for a
        /// floating window its entire host form is affected.
        /// </summary>
        private void EnableForModalBehavior(Boolean doIt)
        {
            //disable the parent form:
            

            Control c = m_actiProToolWindow;
            while(c.Parent!=null)
            {
                c = c.Parent;//find the topmost form
            }

            c.Enabled = doIt;
            
            
        }
    }
}
