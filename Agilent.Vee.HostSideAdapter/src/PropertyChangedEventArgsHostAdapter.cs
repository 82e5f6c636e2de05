/*
 * Converts property-changed arguments between contract and view form. Given an adapter of the
 * opposite direction, each direction returns the object it already wraps; otherwise it builds a
 * new adapter.
 */
using System;
using System.ComponentModel;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter
{
    public class PropertyChangedEventArgsHostAdapter
    {
        /// <summary>
        /// Change Direction: ContractToView
        /// </summary>
        internal static PropertyChangedEventArgs
            ContractToViewAdapter(
            IPropertyChangedEventArgsContract contract)
        {
            // Unwraps only when the contract is a local object whose runtime type is exactly the
            // view-to-contract adapter; a proxy from another application domain is wrapped anew.
            if ((!RemotingServices.IsObjectOutOfAppDomain(contract)) &&
              contract.GetType().Equals(
            typeof(PropertyChangedEventArgsViewToContractHostAdapter)))
                return ((PropertyChangedEventArgsViewToContractHostAdapter)
                    contract).GetSourceView();

            return new PropertyChangedEventArgsContractToViewHostAdapter(contract);
        }

        /// <summary>
        /// Change Direction: ViewToContract
        /// </summary>
        internal static IPropertyChangedEventArgsContract 
            ViewToContractAdapter(
            PropertyChangedEventArgs view)
        {
            // Only an exact type match unwraps; a subclass of the adapter would be wrapped again.
            if (view.GetType().Equals(
            typeof(PropertyChangedEventArgsContractToViewHostAdapter)))
                return ((PropertyChangedEventArgsContractToViewHostAdapter)
                    view).GetSourceContract();

            return new PropertyChangedEventArgsViewToContractHostAdapter(view);
        }
    }
}
