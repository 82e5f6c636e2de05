/*
 * Converts expander buttons between view and contract forms. Like the collection factories, each
 * direction hands back the wrapped object when given an adapter of the opposite direction, and
 * otherwise creates a new wrapper.
 */
using System;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
	public class ICommandExpanderButtonHostAdapter
	{
		internal static ICommandExpanderButton ContractToViewAdapter(ICommandExpanderButtonContract contract)
		{
			// Only a local object whose exact type is the view-to-contract adapter is unwrapped;
			// remoting proxies and other types get a new wrapper.
			if (!RemotingServices.IsObjectOutOfAppDomain(contract) &&
				contract.GetType().Equals(typeof(ICommandExpanderButtonViewToContractHostAdapter)))
			{
				return (((ICommandExpanderButtonViewToContractHostAdapter)contract).GetSourceView());
			}
			else
			{
				return new ICommandExpanderButtonContractToViewHostAdapter(contract);
			}
		}

		internal static ICommandExpanderButtonContract ViewToContractAdapter(ICommandExpanderButton view)
		{
			if (view.GetType().Equals(typeof(ICommandExpanderButtonContractToViewHostAdapter)))
			{
				return (((ICommandExpanderButtonContractToViewHostAdapter)view).GetSourceContract());
			}
			else
			{
				return new ICommandExpanderButtonViewToContractHostAdapter(view);
			}
		}
	}
}
