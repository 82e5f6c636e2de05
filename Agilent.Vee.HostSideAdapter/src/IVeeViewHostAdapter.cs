/*
 * Converts VEE views between contract and view form. Contract to view first asks for the
 * object-view contract and then the context-window contract, delegating to that type's host
 * adapter on the first match. Only if neither is offered does it unwrap or wrap generically. View
 * to contract checks first for an adapter it can unwrap, then mirrors the same order with type
 * tests.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;


namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class performing adaptation between objects that implements either
    /// the contract or view of an IVeeView
    /// </summary>
    public class IVeeViewHostAdapter
    {
        internal static IVeeView ContractToViewAdapter(IVeeViewContract contract)
        {
            // Order matters: a contract answering both queries is treated as an object view.
            IContract qi = contract.QueryContract("Agilent.Vee.Contract.IVeeObjectViewContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            if (qi != null)
                return IVeeObjectViewHostAdapter.ContractToViewAdapter((IVeeObjectViewContract)qi);
            qi = contract.QueryContract("Agilent.Vee.Contract.IContextWindowContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            if (qi != null)
                return IContextWindowHostAdapter.ContractToViewAdapter((IContextWindowContract)qi);
            // Returns the wrapped view only for an in-domain, exact-type adapter; anything else,
            // including a remoting proxy, gets a new generic wrapper.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) 
                && contract.GetType().Equals(typeof(IVeeViewViewToContractHostAdapter)))
            {
                return ((IVeeViewViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IVeeViewContractToViewHostAdapter(contract);
        }
        internal static IVeeViewContract ViewToContractAdapter(IVeeView view)
        {
            // The view must be non-null. A view that is both an object view and a context window
            // gets the object-view adapter.
            if (view.GetType().Equals(typeof(IVeeViewContractToViewHostAdapter)))
            {
                return ((IVeeViewContractToViewHostAdapter)view).GetSourceContract();
            }
            IVeeObjectView ivov = view as IVeeObjectView;
            if (ivov != null)
                return new IVeeObjectViewViewToContractHostAdapter(ivov);
            IContextWindow icw  = view as IContextWindow;
            if (icw != null)
                return new IContextWindowViewToContractHostAdapter(icw);
            return new IVeeViewViewToContractHostAdapter(view);
        }
    }
}
