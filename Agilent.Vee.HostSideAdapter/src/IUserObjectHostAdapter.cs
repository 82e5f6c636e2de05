/*
 * Converts user objects between their view and contract forms across the add-in boundary,
 * returning the wrapped original when the input is already an adapter and otherwise building a new
 * adapter; main user objects get their own adapter type both ways.
 */
using System;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
	/// <summary>
	/// The host side adapter for the IUserObject and IUserObjectContract.
	/// </summary>
	public class IUserObjectHostAdapter
	{
		internal static IUserObject ContractToViewAdapter(IUserObjectContract contract)
		{
			// The main-object query runs first, so a main user object never reaches the generic
			// unwrap or wrapper branches.
			Contract.IMainUserObjectContract mainContract = contract.QueryContract("Agilent.Vee.Contract.IMainUserObjectContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")
					as Contract.IMainUserObjectContract;
			if (mainContract != null)
			{
				return IMainUserObjectHostAdapter.ContractToViewAdapter(mainContract);
			}
			else if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IUserObjectViewToContractHostAdapter)))
			{
				// Only a same-domain adapter of this exact type is unwrapped, giving back the
				// original view instead of a second wrapper.
				IUserObjectViewToContractHostAdapter adapter = contract as IUserObjectViewToContractHostAdapter;
				return adapter.GetSourceView();
			}
			else
			{
				return new IUserObjectContractToViewHostAdapter(contract);
			}
		}

		internal static IUserObjectContract ViewToContractAdapter(IUserObject view)
		{
			// The exact-type test means subclasses of the adapter are wrapped, not unwrapped.
			if (view.GetType().Equals(typeof(IUserObjectContractToViewHostAdapter)))
			{
				IUserObjectContractToViewHostAdapter contractToViewAdapter = view as IUserObjectContractToViewHostAdapter;
				return contractToViewAdapter.GetSourceContract();
			}
			else if (view is IMainUserObject)
			{
				return new IMainUserObjectViewToContractHostAdapter(view as IMainUserObject);
			}
			else
			{
				return new IUserObjectViewToContractHostAdapter(view);
			}
		}
	}
}
