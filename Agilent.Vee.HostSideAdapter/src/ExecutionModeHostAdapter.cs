/*
 * Converts between the ExecutionMode view enumeration and ExecutionModeContract by a plain cast,
 * so both enumerations must keep matching numeric values.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter {
	public class ExecutionModeHostAdapter {
		internal static ExecutionMode ContractToViewAdapter (ExecutionModeContract contract) {
			return (ExecutionMode)contract;
		}
		internal static ExecutionModeContract ViewToContractAdapter (ExecutionMode view) {
			return (ExecutionModeContract)view;
		}
	}
}
