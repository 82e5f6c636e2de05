/*
 * Converts VEE objects between contract and view form in both directions, choosing the most
 * specific adapter the object supports. Contract to view asks the contract for richer contracts in
 * a fixed order and hands the first match to that type's host adapter. View to contract does the
 * same with type tests. Either direction returns the original object instead of a new wrapper when
 * it is given an adapter that already wraps an object from the other side.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class performing adaptation between objects that implements either
    /// the contract or view of an IVeeObject
    /// </summary>
    public class IVeeObjectHostAdapter
    {
        internal static IVeeObject ContractToViewAdapter(IVeeObjectContract contract)
        {
            // Queries run in order and the first non-null result wins. A contract that answers
            // several of them gets the adapter for the earliest, so reordering these checks
            // changes which view type callers receive.
            IContract qi = contract.QueryContract("Agilent.Vee.Contract.IMainUserObjectContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            if (qi != null)
                return IMainUserObjectHostAdapter.ContractToViewAdapter((IMainUserObjectContract)qi);
            qi = contract.QueryContract("Agilent.Vee.Contract.IUserFunctionContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            if (qi != null)
                return IUserFunctionHostAdapter.ContractToViewAdapter((IUserFunctionContract)qi);
            qi = contract.QueryContract("Agilent.Vee.Contract.IUserObjectContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            if (qi != null)
                return IUserObjectHostAdapter.ContractToViewAdapter((IUserObjectContract)qi);
            qi = contract.QueryContract("Agilent.Vee.Contract.IContextContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            if (qi != null)
                return IContextHostAdapter.ContractToViewAdapter((IContextContract)qi);

            // Unwraps only an in-domain object of exactly this adapter type; a proxy from another
            // app domain, or a subclass, gets a new wrapper.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) 
                && contract.GetType().Equals(typeof(IVeeObjectViewToContractHostAdapter)))
            {
                return ((IVeeObjectViewToContractHostAdapter)contract).GetSourceView();
            }
            else
            {
                return new IVeeObjectContractToViewHostAdapter(contract);
            }
        }

        internal static IVeeObjectContract ViewToContractAdapter(IVeeObject view)
        {
            // The view must be non-null, since GetType is called on it first; the check is for the
            // exact type, so subclasses fall through to the tests below.
            if (view.GetType().Equals(typeof(IVeeObjectContractToViewHostAdapter)))
            {
                return ((IVeeObjectContractToViewHostAdapter)view).GetSourceContract();
            }
            IMainUserObject imuo = view as IMainUserObject;
            if (imuo != null)
                return new IMainUserObjectViewToContractHostAdapter(imuo);
            IUserFunction iuf = view as IUserFunction;
            if (iuf != null)
                return new IUserFunctionViewToContractHostAdapter(iuf);
            IUserObject iuo = view as IUserObject;
            if (iuo != null)
                return new IUserObjectViewToContractHostAdapter(iuo);
            IContext ic = view as IContext;
            if (ic != null) 
                return new IContextViewToContractHostAdapter(ic);
            return new IVeeObjectViewToContractHostAdapter(view);
        }
    }
}
