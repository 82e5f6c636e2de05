/*
 * Converts VEE object views between contract and view form. It returns the wrapped original when
 * handed an adapter from the opposite direction and creates a new adapter otherwise.
 */
using System;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;


namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class performing adaptation between objects that implements either
    /// the contract or view of an IVeeObjectView
    /// </summary>
    public class IVeeObjectViewHostAdapter
    {
        internal static IVeeObjectView ContractToViewAdapter(IVeeObjectViewContract contract)
        {
            // The source view is returned only for an exact-type adapter living in this app
            // domain; remoting proxies always get a new wrapper.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract)
                && contract.GetType().Equals(typeof(IVeeObjectViewViewToContractHostAdapter)))
            {
                return ((IVeeObjectViewViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IVeeObjectViewContractToViewHostAdapter (contract);
        }
        internal static IVeeObjectViewContract ViewToContractAdapter(IVeeObjectView view)
        {
            // Requires a non-null view, and only the exact adapter type is unwrapped.
            if (view.GetType().Equals(typeof(IVeeObjectViewContractToViewHostAdapter)))
            {
                return ((IVeeObjectViewContractToViewHostAdapter)view).GetSourceContract();
            }
            return new IVeeObjectViewViewToContractHostAdapter(view);
        }
    }
}
