/*
 * Chooses how a window manager crosses the add-in boundary. A contract that is a local
 * view-to-contract adapter is unwrapped to its view, and a view that is a contract-to-view adapter
 * is unwrapped to its contract. Anything else is wrapped in a new adapter.
 */
using System;
using System.AddIn.Pipeline;
using IContract = System.AddIn.Contract.IContract;
using Agilent.Vee.ObjectModel;
using Contracts = Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class IWindowManagerHostAdapter
    {
        static internal ObjectModel.IWindowManager ContractToViewAdapter(Contracts.IWindowManagerContract contract)
        {
	        // The exact-type test runs only for objects inside this AppDomain, so a remote proxy
	        // is always wrapped.
	        if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IWindowManagerViewToContractHostAdapter)))
	        {
		        return ((IWindowManagerViewToContractHostAdapter)contract).GetSourceView();
	        }

	        return new IWindowManagerContractToViewHostAdapter(contract);
        }

        static internal Contracts.IWindowManagerContract ViewToContractAdapter(ObjectModel.IWindowManager view)
        {
	        if (view.GetType().Equals(typeof(IWindowManagerContractToViewHostAdapter)))
	        {
		        return ((IWindowManagerContractToViewHostAdapter)view).GetSourceContract();
	        }

	        return new IWindowManagerViewToContractHostAdapter(view);
        }
    }
}
