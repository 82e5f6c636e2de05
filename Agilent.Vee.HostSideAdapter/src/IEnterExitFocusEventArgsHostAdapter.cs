/*
 * Wraps the host's EnterExitFocusEventArgs in a ContractBase-derived adapter, so the focus event
 * arguments can be passed across the pipeline as an IEnterExitFocusEventArgsContract.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IEnterExitFocusEventArgsHostAdapter
    {
        /// <summary>
        /// Each call builds a new adapter; no existing wrapper is looked up or unwrapped.
        /// </summary>
        internal static IEnterExitFocusEventArgsContract ViewToContractAdapter(EnterExitFocusEventArgs view)
        {
            return new EnterExitFocusEventArgsViewToContractHostAdapter(view);
        }
    }

    /// <summary>
    /// Exposes the host's focus event arguments as a contract.
    /// </summary>
    public class EnterExitFocusEventArgsViewToContractHostAdapter : ContractBase, IEnterExitFocusEventArgsContract
    {
        private EnterExitFocusEventArgs m_view;

        public EnterExitFocusEventArgsViewToContractHostAdapter(EnterExitFocusEventArgs view)
        {
            m_view = view;
        }
    }
}
