/*
 * Wraps an IVeeObjectEventArgsContract as an IVeeObjectEventArgs view. It only holds the contract,
 * pinned by a ContractHandle, and returns it through GetSourceContract.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	internal class IVeeObjectEventArgsContractToViewHostAdapter :
		IVeeObjectEventArgs
	{
		private IVeeObjectEventArgsContract m_contract;
		private ContractHandle m_handle;	   //keep aliave while this adapter is referenced.

		internal IVeeObjectEventArgsContractToViewHostAdapter(IVeeObjectEventArgsContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);
		}

		internal IVeeObjectEventArgsContract GetSourceContract()
		{
			return m_contract;
		}
	}
}
