/*
 * Exposes a host IRuntimeApplication as an IRuntimeApplicationContract. Each write-line method
 * passes its string straight to the view. VeeStation wraps its result with IStationHostAdapter,
 * and VeeBeep first converts its incoming application contract into a view.
 */
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
	public class IRuntimeApplicationViewToContractHostAdapter :
		ContractBase,
		IRuntimeApplicationContract
	{
		private IRuntimeApplication m_view;

		internal IRuntimeApplication GetSourceView()
		{
			return m_view;
		}

		public IRuntimeApplicationViewToContractHostAdapter(IRuntimeApplication view)
		{
			m_view = view;
		}

		public IStationContract VeeStation
		{
			get
			{
				return IStationHostAdapter.ViewToContractAdapter(m_view.VeeStation);
			}
		}

		public void VeeBeep(IApplicationInstanceContract app)
		{
			// The argument arrives as a contract, so it is converted to a view before the view's
			// VeeBeep can accept it.
			m_view.VeeBeep(IApplicationInstanceHostAdapter.ContractToViewAdapter(app));
		}

		public void VeeWriteLine(string line)
		{
			m_view.VeeWriteLine(line);
		}

		public void VeeWriteLineToLogFile(string line)
		{
			m_view.VeeWriteLineToLogFile(line);
		}

		public void VeeWriteLineToExploreTab(string line)
		{
			m_view.VeeWriteLineToExploreTab(line);
		}

		public void VeeWriteLineResults(string line)
		{
			m_view.VeeWriteLineResults(line);
		}
	}
}
