/*
 * Converts library event arguments between contract and view form. It hands back the original
 * object when given an adapter from the opposite direction, so a round trip does not stack
 * wrappers.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class performs the adaptation between contracts and views of a LibraryEventArgs
    /// </summary>
    public class LibraryEventArgsHostAdapter
    {
        internal static LibraryEventArgs ContractToViewAdapter(ILibraryEventArgsContract contract)
        {
            // Unwrapping needs an in-domain object of exactly the view-to-contract adapter type; a
            // remoting proxy always gets a fresh wrapper.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) 
                && contract.GetType().Equals(typeof(LibraryEventArgsViewToContractHostAdapter)))
            {
                return ((LibraryEventArgsViewToContractHostAdapter)contract).GetSourceView();
            }
            return new LibraryEventArgsContractToViewHostAdapter(contract);
        }

        internal static ILibraryEventArgsContract ViewToContractAdapter (LibraryEventArgs view)
        {
            // The view must be non-null, because GetType is called before any test.
            if (view.GetType().Equals(typeof(LibraryEventArgsContractToViewHostAdapter)))
            {
                return ((LibraryEventArgsContractToViewHostAdapter)view).GetSourceContract();
            }
            return new LibraryEventArgsViewToContractHostAdapter(view);
        } 
    }
}
