/*
 * Lets an ICommandCollection view cross the add-in boundary by wrapping it as an
 * ICommandCollectionContract. Each member forwards to the view. Commands going out are converted
 * to contracts by the factories, and commands coming in are converted to views, so the view only
 * ever sees view types. Enumeration wraps the view's enumerator so that each element is converted
 * as it is read.
 */
using System;
using System.Collections.Generic;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
	public class ICommandCollectionViewToContractHostAdapter : ContractBase, ICommandCollectionContract
	{
		/// <summary>
		/// The wrapped host collection; every member reads or changes it directly.
		/// </summary>
		private ICommandCollection m_view;

		public ICommandCollectionViewToContractHostAdapter(ICommandCollection view)
		{
			m_view = view;
		}


		public int Count
		{
			get
			{
				return m_view.Count;
			}
		}

		public ICommandContract this[int index]
		{
			get
			{
				// Index lookups return a converted contract; an out-of-range index fails in the
				// view's own indexer.
				return ICommandHostAdapter.ViewToContractAdapter(m_view[index]);
			}
		}

		public ICommandContract this[string fullName]
		{
			get
			{
				return ICommandHostAdapter.ViewToContractAdapter(m_view[fullName]);
			}
		}

		public bool Contains(string commandFullName)
		{
			return m_view.Contains(commandFullName);
		}

		public int IndexOf(string commandFullName)
		{
			return m_view.IndexOf(commandFullName);
		}

		public void Remove(ICommandContract command)
		{
			// The incoming contract is turned back into a view first, so the view can match it
			// against its own commands; a contract that began as a view unwraps to that same
			// object.
			m_view.Remove(ICommandHostAdapter.ContractToViewAdapter(command));
		}

		public void Remove(string commandFullName)
		{
			m_view.Remove(commandFullName);
		}

		public void RemoveAt(int index)
		{
			m_view.RemoveAt(index);
		}

		public ICommandPopupButtonContract AddPopupButtonCommand(string category, string name, string caption)
		{
			// The view creates the popup button, and the result is wrapped for return across the
			// boundary.
			return ICommandPopupButtonHostAdapter.ViewToContractAdapter(m_view.AddPopupButtonCommand(category, name, caption)); 
		}

		public ICommandPopupButtonContract AddPopupButtonCommand(string category, string name, string caption, IEventHandlerContract updatedHandler)
		{
			return AddPopupButtonCommand(category, name, caption);
		}


		public ICommandExpanderButtonContract AddExpanderButtonCommand(string category, string name, string caption)
		{
			return ICommandExpanderButtonHostAdapter.ViewToContractAdapter(m_view.AddExpanderButtonCommand(category, name, caption)); 
		}

		public ICommandExpanderButtonContract AddExpanderButtonCommand(string category, string name, string caption, IEventHandlerContract updatedHandler)
		{
			return AddExpanderButtonCommand(category, name, caption);
		}

		public void AddButtonCommand(ICommandButtonContract buttonCommand)
		{
			// Converts the button contract to a view before adding it, so the collection stores a
			// view and never a contract.
			m_view.AddButtonCommand(ICommandButtonHostAdapter.ContractToViewAdapter(buttonCommand));
		}

		public ICommandButtonContract AddButtonCommand(string category, string name, string caption)
		{
			return ICommandButtonHostAdapter.ViewToContractAdapter(m_view.AddButtonCommand(category, name, caption)); 
		}

		public ICommandButtonContract AddButtonCommand(string category, string name, string caption, IEventHandlerContract executedHandler)
		{
			return AddButtonCommand(category, name, caption);
		}

		public ICommandButtonContract AddButtonCommand(string category, string name, string caption, bool checkable)
		{
			return ICommandButtonHostAdapter.ViewToContractAdapter(m_view.AddButtonCommand(category, name, caption, checkable)); 
		}

		public ICommandButtonContract AddButtonCommand(string category, string name, string caption, bool checkable, IEventHandlerContract executedHandler)
		{
			return AddButtonCommand(category, name, caption, checkable);
		}

		public ICommandButtonContract AddButtonCommand(string category, string name, string caption, bool checkable, IEventHandlerContract executedHandler, IEventHandlerContract updatedHandler)
		{
			return AddButtonCommand(category, name, caption, checkable);
		}

		public void RaiseCommand(string fullName)
		{
			m_view.RaiseCommand(fullName);
		}
		
		public void RaiseCommand(ICommandContract command)
		{
			m_view.RaiseCommand(ICommandHostAdapter.ContractToViewAdapter(command));
		}

		#region IEnumerable<ICommandContract> Members

		public System.Collections.Generic.IEnumerator<ICommandContract> GetEnumerator()
		{
			// Passes the view's enumerator to RemotableEnumerator together with
			// ICommandHostAdapter.ViewToContractAdapter as the per-element conversion.
			return new RemotableEnumerator<ICommandContract, ICommand>(m_view.GetEnumerator(), ICommandHostAdapter.ViewToContractAdapter);
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			// Delegates to the generic enumerator, so both enumeration paths convert elements the
			// same way.
			return this.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Used by ICommandCollectionHostAdapter.ContractToViewAdapter to unwrap local instances.
		/// </summary>
		internal ICommandCollection GetSourceView()
		{
			return m_view;
		}
	}
}
