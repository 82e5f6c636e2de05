/*
 * Chooses between unwrapping and wrapping when a context variable crosses between view and
 * contract form, so a round trip yields the original object. Example: view V becomes wrapper W,
 * and passing W back returns V rather than a new view around W.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
namespace Agilent.Vee.HostSideAdapter
{
    public class IContextVariableHostAdapter 
    {
	    internal static IContextVariable ContractToViewAdapter (IContextVariableContract contract)
		{
			// Only a contract in this app domain can be this assembly's wrapper, so remote proxies
			// skip the type test and are wrapped. The exact type match also leaves subclasses
			// wrapped.
			if (!(RemotingServices.IsObjectOutOfAppDomain(contract)) && ((Object)contract).GetType().Equals(typeof(IContextVariableViewToContractHostAdapter)))
			{
				return ((IContextVariableViewToContractHostAdapter)(object)contract).GetSourceView();
			}
			return new IContextVariableContractToViewHostAdapter (contract);
		}
        
	    internal static IContextVariableContract ViewToContractAdapter (IContextVariable view)
		{
			if (((Object)view).GetType().Equals(typeof(IContextVariableContractToViewHostAdapter)))
			{
				return ((IContextVariableContractToViewHostAdapter)(object)view).GetSourceContract();
			}
			return new IContextVariableViewToContractHostAdapter (view);
		}
    }
}
