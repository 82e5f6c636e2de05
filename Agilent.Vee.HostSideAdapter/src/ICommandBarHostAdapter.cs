/*
 * Converts single toolbars between contract and view form. When the argument is already an adapter
 * of the opposite direction, the wrapped original is returned, so a toolbar that crosses the
 * boundary and comes back is the same object.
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
    public class ICommandBarHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.ICommandBar ContractToViewAdapter(Agilent.Vee.Contract.ICommandBarContract contract)
        {
            // A proxy from another AppDomain is never type-tested or cast; it always gets a new
            // ICommandBarContractToViewHostAdapter.
            if (System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain(contract) == false)
            {
                if (contract.GetType().Equals(typeof(Agilent.Vee.HostSideAdapter.ICommandBarViewToContractHostAdapter)))
                {
                    return ((Agilent.Vee.HostSideAdapter.ICommandBarViewToContractHostAdapter)(object)contract).GetSourceView();
                }
            }
            return (new Agilent.Vee.HostSideAdapter.ICommandBarContractToViewHostAdapter(contract));
        }

        internal static Agilent.Vee.Contract.ICommandBarContract ViewToContractAdapter(Agilent.Vee.ObjectModel.ICommandBar view)
        {
            // Only the exact adapter type is unwrapped; any other view, subclasses included, gets
            // a new contract wrapper.
            if (view.GetType().Equals(
                  typeof(Agilent.Vee.HostSideAdapter.ICommandBarContractToViewHostAdapter)))
            {
                return ((Agilent.Vee.HostSideAdapter.ICommandBarContractToViewHostAdapter)(object)view).GetSourceContract();
            }
            return (new Agilent.Vee.HostSideAdapter.ICommandBarViewToContractHostAdapter(view));
        }
    }
}
