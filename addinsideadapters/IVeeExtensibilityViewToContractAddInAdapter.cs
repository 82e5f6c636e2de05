using System;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.Extensibility;

namespace Agilent.Vee.AddInSideAdapter
{
    /// <summary>
    /// The pipeline's add-in-side adapter of an add-in (IVeeExtensibility): the host calls the
    /// contract, the add-in gets the application and itself as views.
    /// </summary>
    [AddInAdapter]
    public class IVeeExtensibilityViewToContractAddInAdapter : ContractBase, IVeeExtensibilityContract, ISourceView
    {
        private readonly IVeeExtensibility m_view;

        public IVeeExtensibilityViewToContractAddInAdapter(IVeeExtensibility view)
        {
            m_view = view;
        }

        public void OnBeginShutdown()
        {
            m_view.OnBeginShutdown();
        }

        /// <summary>
        /// The add-in contract the host hands back is this adapter, so the add-in gets itself.
        /// </summary>
        public void OnConnection(IApplicationContract application, IVeeExtensibilityContract addin)
        {
            m_view.OnConnection((IApplication)ContractToViewAddInAdapter.ToView(application, typeof(IApplication)),
                (IVeeExtensibility)ContractToViewAddInAdapter.ToView(addin, typeof(IVeeExtensibility)));
        }

        public void OnDisconnection()
        {
            m_view.OnDisconnection();
        }

        public void OnStartupComplete()
        {
            m_view.OnStartupComplete();
        }

        object ISourceView.GetSourceView()
        {
            return m_view;
        }
    }
}
