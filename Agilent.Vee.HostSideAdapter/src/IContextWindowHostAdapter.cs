/*
 * Converts context windows between view and contract form. It returns the original object when it
 * meets one of its own local wrappers and creates a new wrapper otherwise, so a window passed out
 * and back is the same instance.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
namespace Agilent.Vee.HostSideAdapter
{
    public class IContextWindowHostAdapter 
    {
	    internal static IContextWindow ContractToViewAdapter (IContextWindowContract contract)
		{
			// The app-domain check comes first, so remote proxies are wrapped without a type test;
			// only an exact type match unwraps.
			if (!(RemotingServices.IsObjectOutOfAppDomain(contract)) && ((Object)contract).GetType().Equals(typeof(IContextWindowViewToContractHostAdapter)))
			{
				return ((IContextWindowViewToContractHostAdapter)(object)contract).GetSourceView();
			}
			return new IContextWindowContractToViewHostAdapter (contract);
		}
        
	    internal static IContextWindowContract ViewToContractAdapter (IContextWindow view)
		{
			if (((Object)view).GetType().Equals(typeof(IContextWindowContractToViewHostAdapter)))
			{
				return ((IContextWindowContractToViewHostAdapter)(object)view).GetSourceContract();
			}
			return new IContextWindowViewToContractHostAdapter (view);
		}
    }
}
