/*
 * Adapts the add-in's extensibility entry point between the host's IVeeExtensibility view and its
 * contract. The HostAdapter-marked contract-to-view class is the view the host works with for an
 * add-in. It forwards the connection, startup-complete, begin-shutdown and disconnection calls to
 * the add-in's contract. The view-to-contract class does the reverse, and the static converters
 * unwrap round-tripped adapters instead of wrapping them again.
 */
using System;
using System.AddIn.Pipeline;
using IContract = System.AddIn.Contract.IContract;
using ObjectModel = Agilent.Vee.ObjectModel;
using Contracts = Agilent.Vee.Contract;
using System.Runtime.Remoting;

namespace Agilent.Vee.HostSideAdapter {
    public class IVeeExtensibilityHostAdapter {
        static internal ObjectModel.IVeeExtensibility ContractToViewAdapter(Contracts.IVeeExtensibilityContract contract) {
	        // Proxies from another AppDomain skip the type test and are always wrapped. Only a
	        // local adapter of exactly this type is unwrapped.
	        if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IVeeExtensibilityViewToContractHostAdapter)))
	        {
		        return ((IVeeExtensibilityViewToContractHostAdapter)contract).GetSourceView();
	        }

	        return new IVeeExtensibilityContractToViewHostAdapter(contract);
        }

        static internal Contracts.IVeeExtensibilityContract ViewToContractAdapter(ObjectModel.IVeeExtensibility view) {
	        if (view.GetType().Equals(typeof(IVeeExtensibilityContractToViewHostAdapter)))
	        {
		        return ((IVeeExtensibilityContractToViewHostAdapter)view).GetSourceContract();
	        }

	        return new IVeeExtensibilityViewToContractHostAdapter(view);
        }
    }

    /// <summary>
    /// Makes the object available in the Host's AppDomain which implements
    /// the given contract interface in the adapter's AppDomain.
    /// </summary>
    [HostAdapter]
    public class IVeeExtensibilityContractToViewHostAdapter : Agilent.Vee.ObjectModel.IVeeExtensibility {
        Contracts.IVeeExtensibilityContract m_contract;
        /// <summary>
        /// Lifetime token on the add-in's contract, kept for as long as the host holds this view;
        /// never read.
        /// </summary>
        ContractHandle m_handle;

        public IVeeExtensibilityContractToViewHostAdapter(Contracts.IVeeExtensibilityContract contract) {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }

        public void OnBeginShutdown() {
            m_contract.OnBeginShutdown();
        }

        public void OnConnection(ObjectModel.IApplication application, ObjectModel.IVeeExtensibility addin) {
            // Both arguments are converted to contracts. When the host passes this same adapter as
            // addin, ViewToContractAdapter matches its exact type and returns m_contract, so the
            // add-in receives its own contract rather than a wrapper around a wrapper.
            m_contract.OnConnection((Contracts.IApplicationContract)IApplicationHostAdapter.ViewToContractAdapter(application),(Contracts.IVeeExtensibilityContract) IVeeExtensibilityHostAdapter.ViewToContractAdapter(addin));
        }

        public void OnDisconnection() {
            m_contract.OnDisconnection();
        }

        public void OnStartupComplete() {
            m_contract.OnStartupComplete();
        }

        #region IHostAdapter Members

        internal Contracts.IVeeExtensibilityContract GetSourceContract() {
            return m_contract;
        }

        #endregion
    }

    /// <summary>
    /// Makes the object available in the Adapter's AppDomain which
    /// implements the ViewModel in the Host's AppDomain.
    /// </summary>
    public class IVeeExtensibilityViewToContractHostAdapter : ContractBase, Contracts.IVeeExtensibilityContract {
        ObjectModel.IVeeExtensibility m_view;

        public IVeeExtensibilityViewToContractHostAdapter(ObjectModel.IVeeExtensibility view) {
            m_view = view;
        }

        public void OnBeginShutdown() {
            m_view.OnBeginShutdown();
        }

        public void OnConnection(Contracts.IApplicationContract application, Contracts.IVeeExtensibilityContract addin) {
            // Mirror conversion: a local IVeeExtensibilityViewToContractHostAdapter passed as
            // addin is unwrapped back to the host view it wraps.
            m_view.OnConnection(IApplicationHostAdapter.ContractToViewAdapter(application), IVeeExtensibilityHostAdapter.ContractToViewAdapter(addin));
        }

        public void OnDisconnection() {
            m_view.OnDisconnection();
        }

        public void OnStartupComplete() {
            m_view.OnStartupComplete();
        }

        #region IHostAdapter Members

        internal ObjectModel.IVeeExtensibility GetSourceView() {
            return m_view;
        }

        #endregion
    }
}
