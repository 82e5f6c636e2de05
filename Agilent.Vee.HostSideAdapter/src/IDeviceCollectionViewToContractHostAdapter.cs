/*
 * Presents a host IDeviceCollection as an IDeviceCollectionContract. Its only data member,
 * Devices, wraps the view's list with CollectionAdapters, and IDeviceHostAdapter converts each
 * element in both directions.
 */
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	internal class IDeviceCollectionViewToContractHostAdapter :
		ContractBase,
		IDeviceCollectionContract
	{
		private IDeviceCollection m_view;

		internal IDeviceCollection GetSourceView()
		{
			return m_view;
		}

		public IDeviceCollectionViewToContractHostAdapter(IDeviceCollection view)
		{
			m_view = view;
		}

		public IListContract<IDeviceContract> Devices
		{
			get
			{
				return CollectionAdapters.ToIListContract
					(m_view.Devices, IDeviceHostAdapter.ViewToContractAdapter, IDeviceHostAdapter.ContractToViewAdapter);
			}
		}
	}
}
