/*
 * Carries a cancellable event argument across the add-in boundary in both directions. The static
 * pair picks the direction, and each first checks whether it was handed one of its own wrappers,
 * so a round trip returns the original object instead of stacking adapters. The contract-side
 * wrapper forwards Cancel straight to the wrapped view. The view-side wrapper keeps both the
 * contract and its own base field in step.
 */
using System;
using Agilent.Vee.Contract;
using System.AddIn.Pipeline;
using System.ComponentModel;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class CancelEventArgsHostAdapter
    {
        internal static CancelEventArgs ContractToViewAdapter(ICancelEventArgsContract contract)
        {
            // Only an in-domain object whose exact type is the view-to-contract wrapper is
            // unwrapped. A contract from another AppDomain, or a subclass of the wrapper, is
            // always wrapped anew.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(CancelEventArgsViewToContractHostAdapter)))
            {
                return ((CancelEventArgsViewToContractHostAdapter)contract).GetSourceView();
            }
            else
            {
                return new CancelEventArgsContractToViewHostAdapter(contract);
            }
        }

        internal static ICancelEventArgsContract ViewToContractAdapter(CancelEventArgs view)
        {
            // This is an exact type match. A host's own CancelEventArgs gets a new contract
            // wrapper, while args that came from a contract yield that same contract. A null view
            // throws at this type test.
            if (view.GetType().Equals(typeof(CancelEventArgsContractToViewHostAdapter)))
            {
                return ((CancelEventArgsContractToViewHostAdapter)view).GetSourceContract();
            }
            else
            {
                return new CancelEventArgsViewToContractHostAdapter(view);
            }
        }
    }

    public class CancelEventArgsContractToViewHostAdapter : CancelEventArgs
    {
        ICancelEventArgsContract m_contract;
        ContractHandle m_handle;

        /// <summary>
        /// The base field starts as a snapshot of the contract's Cancel. Code reading it through a
        /// CancelEventArgs reference sees the value from construction until the setter below writes
        /// it.
        /// </summary>
        public CancelEventArgsContractToViewHostAdapter(ICancelEventArgsContract contract) : base(contract.Cancel)
        {
            m_contract = contract;
            // The handle holds a lifetime token on the contract for as long as this wrapper lives.
            m_handle = new ContractHandle(m_contract);
        }

        /// <summary>
        /// This hides the base Cancel, which cannot be overridden. The base field starts from the
        /// contract and is kept with it here; a cancel set through a plain CancelEventArgs
        /// reference reaches the contract when the handler adapter hands it back.
        /// </summary>
        public new bool Cancel
        {
            get
            { 
                return m_contract.Cancel; 
            }
            set 
            { 
                base.Cancel = m_contract.Cancel = value; 
            }
        }

        internal ICancelEventArgsContract GetSourceContract()
        {
            return m_contract;
        }
    }

    public class CancelEventArgsViewToContractHostAdapter : ContractBase, ICancelEventArgsContract
    {
        CancelEventArgs m_view;

        public CancelEventArgsViewToContractHostAdapter(System.ComponentModel.CancelEventArgs view)
        {
            m_view = view;
        }

        public bool Cancel
        {
            get
            {
                return m_view.Cancel;
            }
            set
            {
                // Writes go to the view's Cancel as seen through a CancelEventArgs reference, so a
                // cancel set by the add-in lands on the object the host's raiser inspects.
                m_view.Cancel = value;
            }
        }

        internal CancelEventArgs GetSourceView()
        {
            return m_view;
        }
    }
}
