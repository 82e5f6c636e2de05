/*
 * Exposes a host output window pane across the add-in boundary as an IOutputWindowPaneContract.
 * Each member forwards straight to the wrapped pane, and ContractBase supplies the contract's
 * lifetime handling.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Contracts = Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter {
	public class IOutputWindowPaneViewToContractHostAdapter : ContractBase, Contracts.IOutputWindowPaneContract {
		IOutputWindowPane m_view;

		public IOutputWindowPaneViewToContractHostAdapter(IOutputWindowPane view) {
			m_view = view;
		}

		public string Name {
			get { return m_view.Name; }
		}

		public void Clear() {
			m_view.Clear();
		}

		public void Write(string text) {
			m_view.Write(text);
		}

		public void WriteLine(string text) {
			m_view.WriteLine(text);
		}

        /// <summary>
        /// Lets converters hand back the pane this adapter was built from.
        /// </summary>
        internal IOutputWindowPane GetSourceView()
        {
            return m_view;
        }
	}
}
