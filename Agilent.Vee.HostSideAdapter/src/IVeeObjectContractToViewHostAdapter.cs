/*
 * Presents a contract-side VEE object to host code as an IVeeObject view, forwarding each property
 * read and MakeVisible to the contract and wrapping the returned code model and context in view
 * adapters. The title-changed event is bridged by one handler adapter built in the constructor.
 * That adapter is registered with the contract only while at least one local subscriber exists.
 * When the contract calls it, it reflectively invokes FireVeeObjectTitleChanged, which raises the
 * local event.
 */
using System;
using System.AddIn.Pipeline;
using System.Reflection;
using System.Runtime.Remoting;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapt an instance of a type that implements the IVeeObject contract
    /// to an instance of a type that implements the IVeeObject view.
    /// </summary>
    public class IVeeObjectContractToViewHostAdapter : IVeeObject
    {
        IVeeObjectContract m_contract;
        /// <summary>
        /// Holds a lifetime token on the contract so the contract stays alive as long as this
        /// adapter does.
        /// </summary>
        private ContractHandle m_handle;

        /// <summary>
        /// The same instance is passed to both add and remove on the contract, so the other side
        /// can match a removal to the earlier registration.
        /// </summary>
        private IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectTitleChangedHandler;
        private static MethodInfo s_veeObjectTitleChangedEventAddFire;
        public event EventHandler<VeeObjectEventArgs> VeeObjectTitleChanged
        {
            add
            {
                // Registers with the contract only when the first local subscriber arrives; later
                // subscribers just join the local delegate.
                if (m_veeObjectTitleChanged == null)
                {
                    m_contract.VeeObjectTitleChangedEventAdd(m_veeObjectTitleChangedHandler);
                }
                m_veeObjectTitleChanged += value;
            }
            remove
            {
                m_veeObjectTitleChanged -= value;
                // Once the last local subscriber has left, the contract registration is dropped so
                // the contract stops calling back.
                if (m_veeObjectTitleChanged == null)
                {
                    m_contract.VeeObjectTitleChangedEventRemove(m_veeObjectTitleChangedHandler);
                }
            }
        }
        static IVeeObjectContractToViewHostAdapter()
        {
            // Looked up by name among non-public instance methods, so renaming
            // FireVeeObjectTitleChanged makes this null and breaks event delivery. The static
            // constructor runs before any instance constructor, so the field is set before a
            // handler adapter is built from it.
            s_veeObjectTitleChangedEventAddFire = typeof(IVeeObjectContractToViewHostAdapter).
                GetMethod("FireVeeObjectTitleChanged", BindingFlags.NonPublic | BindingFlags.Instance);
        }
        public IVeeObjectContractToViewHostAdapter(IVeeObjectContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);

            m_veeObjectTitleChangedHandler = new IVeeObjectEventHandlerViewToContractHostAdapter
                (
                this, s_veeObjectTitleChangedEventAddFire);
        }
        public string Id
        {
            get
            {
                return m_contract.Id;
            }
        }
        public ICodeModel CodeModel
        {
            get
            {
                return ICodeModelHostAdapter.ContractToViewAdapter(m_contract.CodeModel);
            }
        }

        public string Title
        {
            get
            {
                return m_contract.Title;
            }
        }

        public string FullName
        {
            get
            {
                return m_contract.FullName;
            }
        }

        public string DeviceName
        {
            get
            {
                return m_contract.DeviceName;
            }
        }
        public IContext Context
        {
            get
            {
                return IContextHostAdapter.ContractToViewAdapter (m_contract.Context);
            }
        }
        public string Description
        {
            get
            {
                return m_contract.Description;
            }
        }
        public void MakeVisible()
        {
            m_contract.MakeVisible();
        }
        private event EventHandler<VeeObjectEventArgs> m_veeObjectTitleChanged;

        /// <summary>
        /// Target of the reflective call: it receives arguments already wrapped as a view by the
        /// handler adapter and raises the local event with this adapter as sender.
        /// </summary>
        protected void FireVeeObjectTitleChanged
            (VeeObjectEventArgs args)
        {
            if (m_veeObjectTitleChanged != null)
            {
                m_veeObjectTitleChanged(this, args);
            }
        }
        internal IVeeObjectContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
