/*
 * Converts command collections between their view form (ICommandCollection) and their contract
 * form (ICommandCollectionContract), and supplies the adapter that presents a contract as a view.
 * Both static factories first check whether the object is already an adapter of the opposite
 * direction; if so they return the object it wraps, so a collection passed back and forth does not
 * pile up layers of adapters. The contract-to-view adapter forwards every call to the contract and
 * converts elements through the command, button, popup and expander factories. Its overloads that
 * take handlers create the command first and then subscribe on the returned view, so subscription
 * runs through that button's own event path.
 */
using System;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
	public class ICommandCollectionHostAdapter
	{
		internal static ICommandCollection ContractToViewAdapter(ICommandCollectionContract contract)
		{
			// The out-of-AppDomain test comes first so only a local instance is cast and asked for
			// its view; the exact type match means a subclass is wrapped rather than unwrapped.
			if (!RemotingServices.IsObjectOutOfAppDomain(contract) &&
				contract.GetType().Equals(typeof(ICommandCollectionViewToContractHostAdapter)))
			{
				// Unwrapping here returns the view that was wrapped earlier by
				// ViewToContractAdapter, keeping the round trip view to contract to view
				// identity-preserving.
				return (((ICommandCollectionViewToContractHostAdapter)contract).GetSourceView());
			}
			else
			{
				return new ICommandCollectionContractToViewHostAdapter(contract);
			}
		}

		internal static ICommandCollectionContract ViewToContractAdapter(ICommandCollection view)
		{
			// Mirror of the check above: an existing contract-to-view adapter yields its contract
			// back instead of a new view-to-contract wrapper.
			if (view.GetType().Equals(typeof(ICommandCollectionContractToViewHostAdapter)))
			{
				return (((ICommandCollectionContractToViewHostAdapter)view).GetSourceContract());
			}
			else
			{
				return new ICommandCollectionViewToContractHostAdapter(view);
			}
		}
	}
	
	
	public class ICommandCollectionContractToViewHostAdapter : ICommandCollection
	{
		private ICommandCollectionContract m_contract;
		/// <summary>
		/// ContractHandle takes a lifetime token on the contract, keeping it alive on the other
		/// side for as long as this adapter holds the handle.
		/// </summary>
		private ContractHandle m_handle;

		public ICommandCollectionContractToViewHostAdapter(ICommandCollectionContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);
		}

		public int Count
		{
			get
			{
                return m_contract.Count;
            }
		}
		
		public ICommand this[int index]
		{
			get
			{
                // Each element is converted on access through the command factory; nothing is
                // cached here.
                return ICommandHostAdapter.ContractToViewAdapter(m_contract[index]);
            }
		}
		
		public ICommand this[string fullName]
		{
			get
			{
                return ICommandHostAdapter.ContractToViewAdapter(m_contract[fullName]);
			}
		}
		
		public bool Contains(string commandFullName)
		{
			return m_contract.Contains(commandFullName);
		}

		public int IndexOf(string commandFullName)
		{
            return m_contract.IndexOf(commandFullName);
		}

		public void Remove(ICommand command)
		{
			m_contract.Remove(ICommandHostAdapter.ViewToContractAdapter(command));
		}

		public void Remove(string commandFullName)
		{
			m_contract.Remove(commandFullName);
		}

		public void RemoveAt(int index)
		{
			m_contract.RemoveAt(index);
		}

		public ICommandPopupButton AddPopupButtonCommand(string category, string name, string caption)
		{
			return ICommandPopupButtonHostAdapter.ContractToViewAdapter(m_contract.AddPopupButtonCommand(category, name, caption));
		}
		/// <summary>
		/// Creates the command through the three-argument overload, then hooks updatedHandler onto
		/// the returned view's UpdatedState event.
		/// </summary>
		public ICommandPopupButton AddPopupButtonCommand(string category, string name, string caption, EventHandler updatedHandler)
		{
			ICommandPopupButton result = AddPopupButtonCommand(category, name, caption);
			result.UpdatedState += updatedHandler;
			return result;
		}

		public ICommandExpanderButton AddExpanderButtonCommand(string category, string name, string caption)
		{
			return ICommandExpanderButtonHostAdapter.ContractToViewAdapter(m_contract.AddExpanderButtonCommand(category, name, caption));
		}
		public ICommandExpanderButton AddExpanderButtonCommand(string category, string name, string caption, EventHandler updatedHandler)
		{
			ICommandExpanderButton result = AddExpanderButtonCommand(category, name, caption);
			result.UpdatedState += updatedHandler;
			return result;
		}

		public void AddButtonCommand(ICommandButton buttonCommand)
		{
			m_contract.AddButtonCommand(ICommandButtonHostAdapter.ViewToContractAdapter(buttonCommand));
		}
		
		public ICommandButton AddButtonCommand(string category, string name, string caption)
		{
			return ICommandButtonHostAdapter.ContractToViewAdapter(m_contract.AddButtonCommand(category, name, caption));
		}
		/// <summary>
		/// Executed is subscribed after creation, so the handler is attached only once the command
		/// already exists in the collection.
		/// </summary>
		public ICommandButton AddButtonCommand(string category, string name, string caption, EventHandler executedHandler)
		{
			ICommandButton result = AddButtonCommand(category, name, caption);
			result.Executed += executedHandler;
			return result;
		}

		public ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable)
		{
			return ICommandButtonHostAdapter.ContractToViewAdapter(m_contract.AddButtonCommand(category, name, caption, checkable));
		}
		public ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable, EventHandler executedHandler)
		{
			ICommandButton result = AddButtonCommand(category, name, caption, checkable);
			result.Executed += executedHandler;
			return result;
		}
		/// <summary>
		/// Combines both hooks: Executed and UpdatedState are subscribed, in that order, on the
		/// same returned button.
		/// </summary>
		public ICommandButton AddButtonCommand(string category, string name, string caption, bool checkable, EventHandler executedHandler, EventHandler updatedHandler)
		{
			ICommandButton result = AddButtonCommand(category, name, caption, checkable);
			result.Executed += executedHandler;
			result.UpdatedState += updatedHandler;
			return result;
		}

		public void RaiseCommand(string fullName)
		{
			m_contract.RaiseCommand(fullName);
		}

		public void RaiseCommand(ICommand command)
		{
			m_contract.RaiseCommand(ICommandHostAdapter.ViewToContractAdapter(command));
		}

		
		#region IEnumerable Members

		/// <summary>
		/// Because this is an iterator, no contract is read until MoveNext; each element is
		/// converted only as it is reached.
		/// </summary>
		public System.Collections.Generic.IEnumerator<ICommand> GetEnumerator()
		{
			foreach (ICommandContract command in m_contract)
			{
				yield return ICommandHostAdapter.ContractToViewAdapter(command);
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion
		
		
		/// <summary>
		/// Used by ICommandCollectionHostAdapter.ViewToContractAdapter to hand back the original
		/// contract.
		/// </summary>
		internal ICommandCollectionContract GetSourceContract()
		{
			return m_contract;
		}
	}
}
