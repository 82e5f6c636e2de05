/*
 * Exposes a host-side IVeeObject view as an IVeeObjectContract, passing property reads and
 * MakeVisible to the view and converting the code model and context to contracts. For the
 * title-changed event, each contract handler is wrapped in a view delegate that forwards events to
 * it, and that delegate is subscribed to the view. A dictionary remembers which delegate belongs
 * to which handler, so a later remove unsubscribes the same delegate.
 */
using System;
using System.Collections.Generic;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a type that implements the IVeeObject view
    /// to an instance of a type that implements the IVeeObject contract.
    /// </summary>
    public class IVeeObjectViewToContractHostAdapter : ContractBase, IVeeObjectContract
    {
        private IVeeObject m_view;
        /// <summary>
        /// Keyed by the contract handler given to add; the value is the exact delegate subscribed
        /// to the view, which remove needs because a freshly built wrapper would not match on
        /// unsubscribe.
        /// </summary>
        private Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> m_veeObjectTitleChangedHandlers;

        public IVeeObjectViewToContractHostAdapter(IVeeObject view)
        {
            m_view = view;
            m_veeObjectTitleChangedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
        }

        public string Id
        {
            get
            {
                return m_view.Id;
            }
        }

        public ICodeModelContract CodeModel
        {
            get
            {
                return ICodeModelHostAdapter.ViewToContractAdapter(m_view.CodeModel);
            }
        }

        public string Title
        {
            get
            {
                return m_view.Title;
            }
        }

        public string FullName
        {
            get
            {
                return m_view.FullName;
            }
        }

        public string DeviceName
        {
            get
            {
                return m_view.DeviceName;
            }
        }

        public IContextContract Context
        {
            get
            {
                return IContextHostAdapter.ViewToContractAdapter(m_view.Context);
            }
        }

        public string Description
        {
            get
            {
                return m_view.Description;
            }
        }

        public void MakeVisible()
        {
            m_view.MakeVisible();
        }

        public void VeeObjectTitleChangedEventAdd(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> viewHandler =
                new EventHandler<VeeObjectEventArgs>(new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler);
            m_view.VeeObjectTitleChanged += viewHandler;
            // Adding the same handler twice subscribes two delegates, but this assignment keeps
            // only the second. A later remove therefore detaches that one, and the first stays
            // attached.
            m_veeObjectTitleChangedHandlers[handler] = viewHandler;
        }

        public void VeeObjectTitleChangedEventRemove(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> viewHandler;
            // A handler that was never added, or was already removed, is ignored.
            if (m_veeObjectTitleChangedHandlers.TryGetValue(handler, out viewHandler))
            {
                m_veeObjectTitleChangedHandlers.Remove(handler);
                m_view.VeeObjectTitleChanged -= viewHandler;
            }
        }

        internal IVeeObject GetSourceView()
        {
            return m_view;
        }
    }
}
