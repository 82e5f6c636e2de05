/*
 * Chooses the adapter for a global variable crossing in either direction, unwrapping an existing
 * adapter of the opposite kind so a round trip returns the original object instead of nesting
 * wrappers.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IGlobalVariableHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.IGlobalVariable ContractToViewAdapter(Agilent.Vee.Contract.IGlobalVariableContract contract)
        {
            // A proxy to an object in another AppDomain is always wrapped; only a local view
            // adapter of exactly this type is unwrapped.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IGlobalVariableViewToContractHostAdapter)))
            {
                return ((IGlobalVariableViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IGlobalVariableContractToViewHostAdapter(contract);
        }

        internal static Agilent.Vee.Contract.IGlobalVariableContract ViewToContractAdapter(Agilent.Vee.ObjectModel.IGlobalVariable view)
        {
            // Exact type match: a contract-backed view yields its contract rather than a second
            // adapter.
            if (view.GetType().Equals(typeof(IGlobalVariableContractToViewHostAdapter)))
            {
                return ((IGlobalVariableContractToViewHostAdapter)view).GetSourceContract();
            }
            return new IGlobalVariableViewToContractHostAdapter(view);
        }
    }
}
