using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using System.Reflection;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	/// <summary>
	/// Presents a remote user object contract as a host-side IUserObject view, and turns its events
	/// into local .NET events.
	/// </summary>
	public class IUserObjectContractToViewHostAdapter :
		IUserObject
	{
		private IUserObjectContract m_contract;
		private ContractHandle m_handle;		 //keep alive

		//Handlers to be passed into the contract, so that we can remove them when view side event handler collections are empty.
		private IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectAddedHandler;
		/// <summary>
		/// Each of these stays alive for the adapter's lifetime, so the same instance is passed to
		/// both the contract add and the contract remove; a fresh instance on remove would not
		/// match the registered one.
		/// </summary>
		private IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectDeletedHandler;
		private IVariableEventHandlerViewToContractHostAdapter m_contextVariableAddedHandler;
		private IVariableEventHandlerViewToContractHostAdapter m_contextVariableDeletedHandler;
		private IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectTitleChangedHandler;

		//Reflection info to pass into the local handlers.
		static private MethodInfo s_veeObjectAddedEventAddFire 	      = typeof(IUserObjectContractToViewHostAdapter).GetMethod("FireVeeObjectAdded",       BindingFlags.Instance | BindingFlags.NonPublic);
		/// <summary>
		/// These names must match the protected Fire methods below exactly; a rename there makes
		/// GetMethod return null and breaks event delivery only when an event first fires.
		/// </summary>
		static private MethodInfo s_veeObjectDeletedEventAddFire      = typeof(IUserObjectContractToViewHostAdapter).GetMethod("FireVeeObjectDeleted",     BindingFlags.Instance | BindingFlags.NonPublic);
		static private MethodInfo s_contextVariableAddedEventAddFire   = typeof(IUserObjectContractToViewHostAdapter).GetMethod("FireContextVariableAdded",    BindingFlags.Instance | BindingFlags.NonPublic);
		static private MethodInfo s_contextVariableDeletedEventAddFire = typeof(IUserObjectContractToViewHostAdapter).GetMethod("FireContextVariableDeleted",  BindingFlags.Instance | BindingFlags.NonPublic);
		static private MethodInfo s_veeObjectTitleChangedEventAddFire  = typeof(IUserObjectContractToViewHostAdapter).GetMethod("FireVeeObjectTitleChanged",   BindingFlags.Instance | BindingFlags.NonPublic);

		public IUserObjectContractToViewHostAdapter(IUserObjectContract contract)
		{
			m_contract = contract;
			// The contract handle must exist before any remote call so the contract is not
			// released under the adapter.
			m_handle = new ContractHandle(m_contract);

			// Each forwarder calls back into one Fire method on this instance through reflection
			// when the contract raises its event.
			m_veeObjectAddedHandler         = new IVeeObjectEventHandlerViewToContractHostAdapter(this, s_veeObjectAddedEventAddFire);
			m_veeObjectDeletedHandler       = new IVeeObjectEventHandlerViewToContractHostAdapter(this, s_veeObjectDeletedEventAddFire);
			m_contextVariableAddedHandler   = new IVariableEventHandlerViewToContractHostAdapter(this,  s_contextVariableAddedEventAddFire);
			m_contextVariableDeletedHandler = new IVariableEventHandlerViewToContractHostAdapter(this,  s_contextVariableDeletedEventAddFire);
			m_veeObjectTitleChangedHandler  = new IVeeObjectEventHandlerViewToContractHostAdapter(this, s_veeObjectTitleChangedEventAddFire);
		}

		public IContextWindow ContextWindow
		{
			get { return IContextWindowHostAdapter.ContractToViewAdapter(m_contract.ContextWindow); }
		}

		public bool IsSecured
		{
			get { return m_contract.IsSecured; }
		}

		public IList<IVeeObject> VeeObjects
		{
			get
			{
				// A live wrapper over the remote list; each element is converted on access, so
				// every access may cross the appdomain boundary.
				return CollectionAdapters.ToIList
					(m_contract.VeeObjects, IVeeObjectHostAdapter.ContractToViewAdapter, IVeeObjectHostAdapter.ViewToContractAdapter);
			}
		}

		public IList<IContextVariable> ContextVariables
		{
			get
			{
				return CollectionAdapters.ToIList
					(m_contract.ContextVariables, IContextVariableHostAdapter.ContractToViewAdapter, IContextVariableHostAdapter.ViewToContractAdapter);
			}
		}

		public IConnections Connections
		{
			get { return IConnectionsHostAdapter.ContractToViewAdapter(m_contract.Connections); }
		}

		public string Id
		{
			get { return m_contract.Id; }
		}

		public ICodeModel CodeModel
		{
			get { return ICodeModelHostAdapter.ContractToViewAdapter(m_contract.CodeModel); }
		}

		public string Title
		{
			get { return m_contract.Title;}
		}

		public string FullName
		{
			get { return m_contract.FullName; }
		}

		public string DeviceName
		{
			get { return m_contract.DeviceName; }
		}

		public IContext Context
		{
			get { return IContextHostAdapter.ContractToViewAdapter(m_contract.Context); }
		}

		public string Description
		{
			get { return m_contract.Description; }
		}

		public void MakeVisible()
		{
			m_contract.MakeVisible();
		}

		//Implement IUserObject event handler adds and removes.  Since only one event handler on a view will add 
		// a single handler on the contract, requests to "add" a handler need to be marshaled to the receiving context.
		// The same aplpies to remove a handler.  One request from the host is passed to the view...
		// We want to reduce cross-appdomain trafic by remembering (locally)the handlers (many) that are added/removed by 
		// the extension that could be receiving events for the object.  The call to add to the view object passed here is -
		// this adapter.  The call to add instead take as argument the corresponding event handler in the contract space.
		// This adapter is returned on remove of an event on the view object.  And we need to lookup the corresponding
		// contractspace event handler to pass in to the contract remove...
		private event EventHandler<VeeObjectEventArgs>   m_veeObjectAdded;
		private event EventHandler<VeeObjectEventArgs>   m_veeObjectDeleted;
		private event EventHandler<VariableEventArgs>    m_contextVariableAdded;
		private event EventHandler<VariableEventArgs>    m_contextVariableDeleted;
		private event EventHandler<VeeObjectEventArgs>   m_veeObjectTitleChanged;

		/// <summary>
		/// Only one remote subscription exists per event, however many local handlers there are;
		/// local handlers are kept in the private event field.
		/// </summary>
		public event EventHandler<VeeObjectEventArgs> VeeObjectAdded
		{
			add
			{
				// The first local subscriber registers the forwarder with the contract; later
				// subscribers only add locally.
				if (m_veeObjectAdded == null)
				{
					m_contract.VeeObjectAddedEventAdd(m_veeObjectAddedHandler);
				}
				// If the remote add throws, the local handler is never added, so the local list
				// never has subscribers without a remote registration behind them.
				m_veeObjectAdded += value;		//Do this after to ensure that in MTA setups, that exceptions dont leave us with no-one listening in extension AD.
			}

			remove
			{
				// Removing a handler that was never added leaves the list unchanged; if it was
				// already empty, the remote remove is still sent.
				m_veeObjectAdded -= value;
				// When the last local handler is gone, the remote registration is dropped as well.
				if (m_veeObjectAdded == null)
				{
					m_contract.VeeObjectAddedEventRemove(m_veeObjectAddedHandler);
				}
			}
		}

		public event EventHandler<VeeObjectEventArgs> VeeObjectDeleted
		{
			add
			{
				if (m_veeObjectDeleted == null)
				{
					m_contract.VeeObjectDeletedEventAdd(m_veeObjectDeletedHandler);
				}
				// Same ordering as VeeObjectAdded: register remotely first, then add locally.
				m_veeObjectDeleted += value;	//Do this after to ensure that in MTA setups, that exceptions dont leave us with no-one listening in extension AD.
			}

			remove
			{
				m_veeObjectDeleted -= value;
				// Last local subscriber gone: unregister the single remote forwarder.
				if (m_veeObjectDeleted == null)
				{
					m_contract.VeeObjectDeletedEventRemove(m_veeObjectDeletedHandler);
				}
			}
		}

		public event EventHandler<VariableEventArgs> ContextVariableAdded
		{
			add
			{
				if (m_contextVariableAdded == null)
				{
					m_contract.ContextVariableAddedEventAdd(m_contextVariableAddedHandler);
				}
				// Same ordering as VeeObjectAdded: register remotely first, then add locally.
				m_contextVariableAdded += value;	//Do this after to ensure that in MTA setups, that exceptions dont leave us with no-one listening in extension AD.
			}

			remove
			{
				m_contextVariableAdded -= value;
				// Last local subscriber gone: unregister the single remote forwarder.
				if (m_contextVariableAdded == null)
				{
					m_contract.ContextVariableAddedEventRemove(m_contextVariableAddedHandler);
				}
			}
		}

		public event EventHandler<VariableEventArgs> ContextVariableDeleted
		{
			add
			{
				if (m_contextVariableDeleted == null)
				{
					m_contract.ContextVariableDeletedEventAdd(m_contextVariableDeletedHandler);
				}
				// Same ordering as VeeObjectAdded: register remotely first, then add locally.
				m_contextVariableDeleted += value;	//Do this after to ensure that in MTA setups, that exceptions dont leave us with no-one listening in extension AD.
			}

			remove
			{
				m_contextVariableDeleted -= value;
				// Last local subscriber gone: unregister the single remote forwarder.
				if (m_contextVariableDeleted == null)
				{
					m_contract.ContextVariableDeletedEventRemove(m_contextVariableDeletedHandler);
				}
			}
		}

		public event EventHandler<VeeObjectEventArgs> VeeObjectTitleChanged
		{
			add
			{
				if (m_veeObjectTitleChanged == null)
				{
					m_contract.VeeObjectTitleChangedEventAdd(m_veeObjectTitleChangedHandler);
				}
				// Same ordering as VeeObjectAdded: register remotely first, then add locally.
				m_veeObjectTitleChanged += value;	//Do this after to ensure that in MTA setups, that exceptions dont leave us with no-one listening in extension AD.
			}

			remove
			{
				m_veeObjectTitleChanged -= value;
				// Last local subscriber gone: unregister the single remote forwarder.
				if (m_veeObjectTitleChanged == null)
				{
					m_contract.VeeObjectTitleChangedEventRemove(m_veeObjectTitleChangedHandler);
				}
			}
		}

		/// <summary>
		/// Called only by reflection from the forwarder adapters, so a compiler warning about no
		/// callers does not mean it is unused. The null check covers an event arriving after the
		/// last local handler has been removed.
		/// </summary>
		protected void FireVeeObjectAdded(VeeObjectEventArgs args)
		{
			if (m_veeObjectAdded != null)
			{
				m_veeObjectAdded(this, args);
			}
		}

		protected void FireVeeObjectDeleted(VeeObjectEventArgs args)
		{
			if (m_veeObjectDeleted != null)
			{
				m_veeObjectDeleted(this, args);
			}
		}

		protected void FireContextVariableAdded(VariableEventArgs args)
		{
			if (m_contextVariableAdded != null)
			{
				m_contextVariableAdded(this, args);
			}
		}

		protected void FireContextVariableDeleted(VariableEventArgs args)
		{
			if (m_contextVariableDeleted != null)
			{
				m_contextVariableDeleted(this, args);
			}
		}

		protected void FireVeeObjectTitleChanged(VeeObjectEventArgs args)
		{
			if (m_veeObjectTitleChanged != null)
			{
				m_veeObjectTitleChanged(this, args);
			}
		}

		internal IUserObjectContract GetSourceContract()
		{
			return m_contract;
		}
	}
}
