using System.AddIn.Pipeline;
using System.Reflection;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	/// <summary>
	/// Builds a handler contract out of any object and one of its methods, so a view adapter can
	/// receive remote variable events without a dedicated handler type.
	/// </summary>
	public class IVariableEventHandlerViewToContractHostAdapter :
		ContractBase,
		IVariableEventHandlerContract
	{
		private System.Object m_view;	//We dont know what the view side object really is - really just some unknown object that we craft a handler for the contract class from.
		private MethodInfo m_event;		//Event to be added or removed.

		internal System.Object GetSourceView()
		{
			return m_view;
		}

		public IVariableEventHandlerViewToContractHostAdapter(System.Object view, MethodInfo eventInfo)
		{
			m_view = view;
			// The method must take one VariableEventArgs parameter; a mismatch fails only when an
			// event is delivered.
			m_event = eventInfo;
		}

		public void EventHandler(IVariableEventArgsContract eventArgs)
		{
			//Fire the view's event.
			m_event.Invoke(m_view, new object[] { new VariableEventArgsContractToViewHostAdapter(eventArgs) });
		}
	}
}
