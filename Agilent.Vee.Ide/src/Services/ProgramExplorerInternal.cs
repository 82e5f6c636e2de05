/*
 * Program explorer service that exposes six events and raises them only through explicit
 * IProgramExplorerInternal methods, so a caller needs that interface to fire them. Each public
 * event's add and remove simply combine into and out of a private delegate field. Each Raise
 * method reads that field into a local once, checks it for null, and invokes the copy, so a
 * handler removed between the check and the call cannot leave a null invocation. Event args are
 * allocated only when at least one handler is attached. The drag-drop context menu request is
 * forwarded to the program explorer tool window's presenter, found through the window manager
 * service.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.Ide.ToolWindows;

namespace Agilent.Vee.Ide.Services
{
    class ProgramExplorerInternal : SProgramExplorerInternal, IProgramExplorerInternal
    {
        #region IProgramExplorer Implementation
        /// <summary>
        /// Backing delegate shared by the DescriptionChanged accessors and
        /// RaiseDescriptionChangedEvent; it stays null while nobody is subscribed.
        /// </summary>
        event EventHandler<ProgramExplorerVeeObjectEventArgs> m_DescriptionChanged;
        public event EventHandler<ProgramExplorerVeeObjectEventArgs> DescriptionChanged
        {
            add { m_DescriptionChanged += value; }
            remove { m_DescriptionChanged -= value; }
        }
        event EventHandler<ProgramExplorerVeeObjectEventArgs> m_PanelViewChanged;
        public event EventHandler<ProgramExplorerVeeObjectEventArgs> PanelViewChanged
        {
            add { m_PanelViewChanged += value; }
            remove { m_PanelViewChanged -= value; }
        }
        event EventHandler<ProgramExplorerVeeObjectEventArgs> m_PrivateAttributeChanged;
        public event EventHandler<ProgramExplorerVeeObjectEventArgs> PrivateAttributeChanged
        {
            add { m_PrivateAttributeChanged += value; }
            remove { m_PrivateAttributeChanged -= value; }
        }

        /// <summary>
        /// The library events carry an ILibrary in LibraryEventArgs rather than an IVeeObject.
        /// </summary>
        event EventHandler<LibraryEventArgs> m_LibraryLoaded;
        public event EventHandler<LibraryEventArgs> LibraryLoaded
        {
            add { m_LibraryLoaded += value; }
            remove { m_LibraryLoaded -= value; }
        }

        event EventHandler<LibraryEventArgs> m_LibraryDeleted;
        public event EventHandler<LibraryEventArgs> LibraryDeleted
        {
            add { m_LibraryDeleted += value; }
            remove { m_LibraryDeleted -= value; }
        }

        event EventHandler<ProgramExplorerVeeObjectEventArgs> m_NPortDeviceHighlight;
        public event EventHandler<ProgramExplorerVeeObjectEventArgs> NPortDeviceHighlight
        {
            add { m_NPortDeviceHighlight += value; }
            remove { m_NPortDeviceHighlight -= value; }
        }
        #endregion

        /// <summary>
        /// Handlers run synchronously on the caller's thread in subscription order, with this
        /// service as sender. An exception from one handler skips the rest and propagates to the
        /// caller.
        /// </summary>
        void IProgramExplorerInternal.RaiseDescriptionChangedEvent(IVeeObject veeObj)
        {
            EventHandler<ProgramExplorerVeeObjectEventArgs> del = m_DescriptionChanged;
            if (del != null)
            {
                ProgramExplorerVeeObjectEventArgs args =
                    new ProgramExplorerVeeObjectEventArgs(veeObj);
                del(this, args);
            }
        }
        void IProgramExplorerInternal.RaisePanelViewChangedEvent(IVeeObject veeObj)
        {
            EventHandler<ProgramExplorerVeeObjectEventArgs> del = m_PanelViewChanged;
            if (del != null)
            {
                ProgramExplorerVeeObjectEventArgs args =
                    new ProgramExplorerVeeObjectEventArgs(veeObj);
                del(this, args);
            }
        }
        /// <summary>
        /// Follows the same copy, check and invoke pattern, wrapping the library instead of a Vee
        /// object.
        /// </summary>
        void IProgramExplorerInternal.RaiseLibraryLoadedEvent(ILibrary library)
        {
            EventHandler<LibraryEventArgs> del = m_LibraryLoaded;
            if (del != null)
            {
                LibraryEventArgs args = new LibraryEventArgs(library);
                del(this, args);
            }
        }
        void IProgramExplorerInternal.RaiseLibraryDeletedEvent(ILibrary library)
        {
            EventHandler<LibraryEventArgs> del = m_LibraryDeleted;
            if (del != null)
            {
                LibraryEventArgs args = new LibraryEventArgs(library);
                del(this, args);
            }
        }
        void IProgramExplorerInternal.RaiseNPortDeviceHighlightEvent(IVeeObject veeObj)
        {
            EventHandler<ProgramExplorerVeeObjectEventArgs> del = m_NPortDeviceHighlight;
            if (del != null)
            {
                ProgramExplorerVeeObjectEventArgs args =
                    new ProgramExplorerVeeObjectEventArgs(veeObj);
                del(this, args);
            }
        }
        void IProgramExplorerInternal.RaisePrivateAttributeChangedEvent(IVeeObject veeObj)
        {
            EventHandler<ProgramExplorerVeeObjectEventArgs> del = m_PrivateAttributeChanged;
            if (del != null)
            {
                ProgramExplorerVeeObjectEventArgs args =
                    new ProgramExplorerVeeObjectEventArgs(veeObj);
                del(this, args);
            }
        }

        /// <summary>
        /// Assumes the SWindowManager service implements IWindowManagerInternal and that the
        /// ProgramExplorerWindow presenter is a ProgramExplorerPresenter; both as-cast results are
        /// used without null checks.
        /// </summary>
        void IProgramExplorerInternal.ShowDragDropContextMenu()
        {
            IWindowManagerInternal internalWindowManager = ServiceManager.Instance.GetService(typeof(SWindowManager))
                as IWindowManagerInternal;
            ProgramExplorerPresenter ppe = internalWindowManager.GetPresenter(ToolWindowId.ProgramExplorerWindow)
                as ProgramExplorerPresenter;
            // The presenter, not this service, displays the menu; this method only locates it.
            ppe.ShowDragDropContextMenu();
        }


    }
}
