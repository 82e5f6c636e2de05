/*
 * Converts command buttons between contract and view form. An adapter of the opposite direction is
 * unwrapped to its original object; anything else is wrapped in a new adapter.
 */
using System;
using System.AddIn;
using System.AddIn.Pipeline;
using System.Windows.Forms;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandButtonHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.ICommandButton ContractToViewAdapter(Agilent.Vee.Contract.ICommandButtonContract contract)
        {
            // The type test is made only on contracts in this AppDomain; a remote proxy always
            // gets a fresh ICommandButtonContractToViewHostAdapter.
            if (System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain(contract) == false)
            {
                if (contract.GetType().Equals(typeof(Agilent.Vee.HostSideAdapter.ICommandButtonViewToContractHostAdapter)))
                {
                    return ((Agilent.Vee.HostSideAdapter.ICommandButtonViewToContractHostAdapter)(object)contract).GetSourceView();
                }
            }
            return (new Agilent.Vee.HostSideAdapter.ICommandButtonContractToViewHostAdapter(contract));
        }

        internal static Agilent.Vee.Contract.ICommandButtonContract ViewToContractAdapter(Agilent.Vee.ObjectModel.ICommandButton view)
        {
            // Only an exact type match is unwrapped; a null view throws NullReferenceException at
            // GetType.
            if (view.GetType().Equals(
                  typeof(Agilent.Vee.HostSideAdapter.ICommandButtonContractToViewHostAdapter)))
            {
                return ((Agilent.Vee.HostSideAdapter.ICommandButtonContractToViewHostAdapter)(object)view).GetSourceContract();
            }
            return (new Agilent.Vee.HostSideAdapter.ICommandButtonViewToContractHostAdapter(view));
        }
    }

}
