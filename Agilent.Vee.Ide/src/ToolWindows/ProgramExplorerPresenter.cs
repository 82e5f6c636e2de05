/*
 * Keeps the Program Explorer view in step with the open program by listening to the internal
 * explorer service, the IDE application, the view's tree, non-imported user-function libraries and
 * every context reachable from them, then forwarding each change to the view. The flag
 * m_isUpdatesEnabled gates almost all forwarding: solution opening, solution closing and
 * application shutdown clear it, and a closed solution sets it again. Context subscriptions are
 * added and removed recursively down the object tree. Subscriptions continue to be added and
 * removed while forwarding is off, so the handler set still matches the model when updates resume.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Ide.Utilities;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.ToolWindows
{
    partial class ProgramExplorerPresenter
    {
        ProgramExplorerInternal m_programExplorerInternalService;
        IProgramExplorerView m_programExplorerView;
        ICommandBarManager m_commandBarManager;
        /// <summary>
        /// Starts false, so gated events reach the view only after HandleSolutionClosed has set it.
        /// </summary>
        bool m_isUpdatesEnabled = false;

        /// <summary>
        /// applicationService must be an IdeApplication; otherwise the as-cast gives null and the
        /// first solution subscription throws NullReferenceException. The service, application and
        /// view keep delegates to this presenter, which keeps it reachable as long as they are.
        /// </summary>
        public ProgramExplorerPresenter(ProgramExplorerInternal progExplInternal, IApplication applicationService, ICommandBarManager commandBarManager, IProgramExplorerView view)
        {
            IdeApplication app = applicationService as IdeApplication;
            m_programExplorerInternalService = progExplInternal;
            m_programExplorerInternalService.DescriptionChanged += new EventHandler<ProgramExplorerVeeObjectEventArgs>(HandleDescriptionChanged);
            m_programExplorerInternalService.PanelViewChanged += new EventHandler<ProgramExplorerVeeObjectEventArgs>(HandlePanelViewChanged);
            m_programExplorerInternalService.PrivateAttributeChanged += new EventHandler<ProgramExplorerVeeObjectEventArgs>(HandlePrivateAttributeChanged);
            m_programExplorerInternalService.LibraryLoaded += new EventHandler<LibraryEventArgs>(HandleLibraryLoaded);
            m_programExplorerInternalService.LibraryDeleted += new EventHandler<LibraryEventArgs>(HandleLibraryDeleted);
            m_programExplorerInternalService.NPortDeviceHighlight += new EventHandler<ProgramExplorerVeeObjectEventArgs>(HandleNPortDeviceHighlight);

            app.SolutionClosed += new EventHandler(HandleSolutionClosed);
            app.SolutionClosing += new EventHandler(HandleSolutionClosing);
            app.SolutionOpened += new EventHandler<SolutionEventArgs>(HandleSolutionOpened);
            app.SolutionOpening += new EventHandler(HandleSolutionOpening);
            app.SolutionPrintRequested += new EventHandler<SolutionPrintEventArgs>(HandleSolutionPrintRequested);
            app.SolutionNameChangedEvent += new EventHandler(HandleSolutionNameChangedEvent);
            app.Closing += new EventHandler(HandleApplicationClosing);
            m_commandBarManager = commandBarManager;

            m_programExplorerView = view;
            // Tree clicks and key presses from the view come back through the presenter and pass
            // the same flag check before the view acts on them.
            m_programExplorerView.TreeViewNodeMouseClick += new EventHandler<ProgramExplorerTreeNodeMouseClickEventArgs>(HandleTreeViewNodeMouseClick);
            m_programExplorerView.TreeViewNodeMouseDoubleClick += new EventHandler<ProgramExplorerTreeNodeMouseClickEventArgs>(HandleTreeViewNodeMouseDoubleClick);
            m_programExplorerView.TreeViewNodeKeyDownEvent += new EventHandler<ProgramExplorerTreeNodeKeyDownEventArgs>(HandleTreeViewNodeKeyDownEvent);

        }

        /// <summary>
        /// Subscribes to a context and, depth first, to every nested context among its VeeObjects;
        /// children that are not contexts get only the rename handler. A null context does nothing,
        /// so callers can pass an as-cast result directly. Each call adds new subscriptions, so a
        /// tree should be added once and released later through DeleteContextEventHandlers, or
        /// notifications repeat.
        /// </summary>
        private void AddContextEventHandlers(IContext context)
        {
            if (context == null)
                return;

            context.VeeObjectAdded += new EventHandler<VeeObjectEventArgs>(HandleContextVeeObjectAdded);
            context.VeeObjectDeleted += new EventHandler<VeeObjectEventArgs>(HandleContextVeeObjectDeleted);
            context.VeeObjectTitleChanged += new EventHandler<VeeObjectEventArgs>(HandleVeeObjectRenamed);
            context.ContextVariableAdded += new EventHandler<VariableEventArgs>(HandleVariableAdded);
            context.ContextVariableDeleted += new EventHandler<VariableEventArgs>(HandleVariableDeleted);
            foreach (IVeeObject vo in context.VeeObjects)
            {
                vo.VeeObjectTitleChanged += new EventHandler<VeeObjectEventArgs>(HandleVeeObjectRenamed);
                IContext subContext = vo as IContext;
                if (subContext != null)
                {
                    AddContextEventHandlers(subContext);
                }
            }
        }

        /// <summary>
        /// Mirrors AddContextEventHandlers over the same tree. Removing with a newly built delegate
        /// works because delegates compare equal when they share target and method, so the
        /// instances made at subscription need not be stored. The walk reads the current
        /// VeeObjects, so it releases only the children the context still holds.
        /// </summary>
        private void DeleteContextEventHandlers(IContext context)
        {
            if (context == null)
                return;

            context.VeeObjectAdded -= new EventHandler<VeeObjectEventArgs>(HandleContextVeeObjectAdded);
            context.VeeObjectDeleted -= new EventHandler<VeeObjectEventArgs>(HandleContextVeeObjectDeleted);
            context.VeeObjectTitleChanged -= new EventHandler<VeeObjectEventArgs>(HandleVeeObjectRenamed);
            context.ContextVariableAdded -= new EventHandler<VariableEventArgs>(HandleVariableAdded);
            context.ContextVariableDeleted -= new EventHandler<VariableEventArgs>(HandleVariableDeleted);
            foreach (IVeeObject vo in context.VeeObjects)
            {
                vo.VeeObjectTitleChanged -= new EventHandler<VeeObjectEventArgs>(HandleVeeObjectRenamed);
                IContext subContext = vo as IContext;
                if (subContext != null)
                {
                    DeleteContextEventHandlers(subContext);
                }
            }
        }

        #region Public Functions

        /// <summary>
        /// Pass-through to the view, so callers can read tree state without holding the view.
        /// </summary>
        public ProgramExplorerTreeNode ProgramExplorerSelectedNode
        {
            get
            {
                return m_programExplorerView.SelectedNode;
            }
        }

        public ProgramExplorerTreeNode DragNode
        {
            get
            {
                return m_programExplorerView.DragNode;
            }
        }

        public MultipleSelectionTreeView<ProgramExplorerTreeNode> TreeView
        {
            get
            {
                return m_programExplorerView.TreeView;
            }
        }

        public void RenameVeeObjectNode()
        {
            m_programExplorerView.RenameVeeObjectNode();
        }
        #endregion

        #region Event Handlers

        private void HandleSolutionOpening(object sender, EventArgs e)
        {
            m_isUpdatesEnabled = false;
        }

        private void HandleSolutionClosing(object sender, EventArgs ea)
        {
            m_isUpdatesEnabled = false;
        }

        /// <summary>
        /// Re-enables forwarding before the view is told about the close.
        /// </summary>
        private void HandleSolutionClosed(object sender, EventArgs ea)
        {
            m_isUpdatesEnabled = true;
            m_programExplorerView.OnSolutionClosed();
        }

        private void HandleApplicationClosing(object sender, EventArgs e)
        {
            m_isUpdatesEnabled = false;
        }

        /// <summary>
        /// The new function's context tree is subscribed even while forwarding is off, so a later
        /// delete can release the same handlers; only the view update waits on the flag.
        /// </summary>
        void HandleLibraryUserFunctionAdded(object sender, UserFunctionEventArgs ea)
        {
            AddContextEventHandlers(ea.UserFunction);

            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnLocalLibraryUserFunctionAdded(ea);
            }
        }

        void HandleLibraryUserFunctionDeleted(object sender, UserFunctionEventArgs ea)
        {
            DeleteContextEventHandlers(ea.UserFunction);

            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnLocalLibraryUserFunctionDeleted(ea);
            }
        }

        /// <summary>
        /// A new context child is walked recursively so its nested objects are tracked; a child
        /// that is not a context gets no subscription of its own here.
        /// </summary>
        void HandleContextVeeObjectAdded(object sender, VeeObjectEventArgs ea)
        {
            IContext newContext = ea.VeeObject as IContext;
            if (newContext != null)
            {
                AddContextEventHandlers(newContext);
            }

            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnContextVeeObjectAdded(ea);
            }
        }

        void HandleContextVeeObjectDeleted(object sender, VeeObjectEventArgs ea)
        {
            // The deleted object's handlers are released before the view drops its node.
            IContext deletedContext = ea.VeeObject as IContext;
            if (deletedContext != null)
            {
                DeleteContextEventHandlers(deletedContext);
            }
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnContextVeeObjectDeleted(ea);
            }
        }

        /// <summary>
        /// Also wired to library variable events in HandleLibraryLoaded. A null Variable is dropped
        /// before the flag is checked.
        /// </summary>
        public void HandleVariableAdded(object sender, VariableEventArgs ea)
        {
            IVariable variable = ea.Variable;
            if (variable == null)
                return;

            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnVariableAdded(ea);
            }
        }

        public void HandleVariableDeleted(object sender, VariableEventArgs ea)
        {
            IVariable variable = ea.Variable;
            if (variable == null)
                return;

            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnVariableDeleted(ea);
            }
        }

        public void HandleSolutionPrintRequested(object sender, SolutionPrintEventArgs ea)
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnSolutionPrintRequested(ea);
            }
        }

        /// <summary>
        /// Receives title events both from contexts and from individual objects subscribed in
        /// AddContextEventHandlers.
        /// </summary>
        private void HandleVeeObjectRenamed(object sender, VeeObjectEventArgs ea)
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnVeeObjectRenamed(ea);
            }
        }

        public void HandleDescriptionChanged(object sender, ProgramExplorerVeeObjectEventArgs ea)
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnDescriptionChanged(ea);
            }
        }

        public void HandlePanelViewChanged(object sender, ProgramExplorerVeeObjectEventArgs ea)
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnPanelViewChanged(ea);
            }
        }

        public void HandlePrivateAttributeChanged(object sender, ProgramExplorerVeeObjectEventArgs ea)
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnPrivateAttributeChanged(ea);
            }
        }

        /// <summary>
        /// Only a user-function library that is not imported gets subscriptions; imported and other
        /// libraries still reach the view. Each function goes through an as-cast to IUserFunction,
        /// so a function of another kind becomes null and AddContextEventHandlers skips it.
        /// Example: a local library with two user functions gets four library-level handlers plus
        /// one context walk per function.
        /// </summary>
        public void HandleLibraryLoaded(object sender, LibraryEventArgs ea)
        {
            ILibrary library = ea.Library;

            if (library == null)
                return;

            IUserFunctionLibrary ufLibrary = library as IUserFunctionLibrary;
            if (ufLibrary != null && !ufLibrary.IsImported)
            {
                ufLibrary.UserFunctionAdded += new EventHandler<UserFunctionEventArgs>(HandleLibraryUserFunctionAdded);
                ufLibrary.UserFunctionDeleted += new EventHandler<UserFunctionEventArgs>(HandleLibraryUserFunctionDeleted);
                ufLibrary.LibraryVariableAdded += new EventHandler<VariableEventArgs>(HandleVariableAdded);
                ufLibrary.LibraryVariableDeleted += new EventHandler<VariableEventArgs>(HandleVariableDeleted);
                foreach (IFunction function in ufLibrary.Functions)
                {

                    AddContextEventHandlers(function as IUserFunction);
                }
            }

            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnLibraryLoaded(ea);
            }
        }

        /// <summary>
        /// Removal uses the same IsImported test as loading. If that value changed in between, the
        /// set removed here differs from the set that was added.
        /// </summary>
        public void HandleLibraryDeleted(object sender, LibraryEventArgs ea)
        {
            ILibrary library = ea.Library;

            if (library == null)
                return;

            IUserFunctionLibrary ufLibrary = library as IUserFunctionLibrary;
            if (ufLibrary != null && !ufLibrary.IsImported)
            {
                ufLibrary.UserFunctionAdded -= new EventHandler<UserFunctionEventArgs>(HandleLibraryUserFunctionAdded);
                ufLibrary.UserFunctionDeleted -= new EventHandler<UserFunctionEventArgs>(HandleLibraryUserFunctionDeleted);
                ufLibrary.LibraryVariableAdded -= new EventHandler<VariableEventArgs>(HandleVariableAdded);
                ufLibrary.LibraryVariableDeleted -= new EventHandler<VariableEventArgs>(HandleVariableDeleted);
                foreach (IFunction function in ufLibrary.Functions)
                {
                    DeleteContextEventHandlers(function as IUserFunction);
                }
                // Clears only this local variable; ea.Library is still passed to the view below.
                ufLibrary = null;
            }

            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnLibraryDeleted(ea);
            }
        }

        public void HandleNPortDeviceHighlight(object sender, ProgramExplorerVeeObjectEventArgs ea)
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnNPortDeviceHighlighted(ea);
            }
        }

        /// <summary>
        /// Public entry point, but still suppressed while forwarding is off.
        /// </summary>
        public void ShowDragDropContextMenu()
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.ShowDragDropContextMenu();
            }
        }

        private void HandleTreeViewNodeMouseDoubleClick(object sender, ProgramExplorerTreeNodeMouseClickEventArgs ea)
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnTreeViewNodeMouseDoubleClick(ea);
            }
        }

        private void HandleTreeViewNodeMouseClick(object sender, ProgramExplorerTreeNodeMouseClickEventArgs ea)
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnTreeViewNodeMouseClick(ea);
            }
        }

        /// <summary>
        /// Passes the command bar manager held since construction along with the key event.
        /// </summary>
        private void HandleTreeViewNodeKeyDownEvent(object sender, ProgramExplorerTreeNodeKeyDownEventArgs ea)
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.OnTreeViewNodeKeyDownEvent(ea, m_commandBarManager);
            }
        }

        /// <summary>
        /// Refreshes by variable name. ea.Variable must not be null, because this handler has no
        /// null check, unlike HandleVariableAdded.
        /// </summary>
        void HandleLocalUserFunctionRefresh(object sender, VariableEventArgs ea)
        {
            if (m_isUpdatesEnabled)
            {
                m_programExplorerView.RefreshLocalUserFunction(ea.Variable.Name);
            }
        }


        /// <summary>
        /// Not gated by m_isUpdatesEnabled, so a name change reaches the view even during solution
        /// opening or closing. The application is fetched from ServiceManager at call time, so that
        /// service must be registered or the next line throws. A null Solution leaves the view
        /// unchanged.
        /// </summary>
        private void HandleSolutionNameChangedEvent(object sender, System.EventArgs e)
        {
            IApplication application = ServiceManager.Instance.GetService(typeof(SApplication)) as IApplication;
            ISolution solution = application.Solution;
            if (solution != null)
            {
                m_programExplorerView.OnSourceFileChanged(solution.Name);
            }
        }

        #endregion
    }
}
