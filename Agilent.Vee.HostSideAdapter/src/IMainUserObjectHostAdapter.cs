/*
 * Converts the main user object between contract and view forms, unwrapping an adapter of the
 * opposite kind so a round trip returns the original object instead of nesting wrappers.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IMainUserObjectHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.IMainUserObject ContractToViewAdapter(Agilent.Vee.Contract.IMainUserObjectContract contract)
        {
            // A proxy from another AppDomain is always wrapped; only a local object of exactly
            // this adapter type is unwrapped.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IMainUserObjectViewToContractHostAdapter)))
            {
                return ((IMainUserObjectViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IMainUserObjectContractToViewHostAdapter(contract);
        }

        internal static Agilent.Vee.Contract.IMainUserObjectContract ViewToContractAdapter(Agilent.Vee.ObjectModel.IMainUserObject view)
        {
            // A view that already wraps a contract gives back that contract.
            if (view.GetType().Equals(typeof(IMainUserObjectContractToViewHostAdapter)))
            {
                return ((IMainUserObjectContractToViewHostAdapter)view).GetSourceContract();
            }
            return new IMainUserObjectViewToContractHostAdapter(view);
        }
    }
}
