using System;
using System.Collections.Generic;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Collections;
using System.Reflection;

namespace Agilent.Vee.HostSideAdapter
{
	///<summary>
	/// The host side adapter to adapt the IUserFunctionLibraryContract to the IUserFunctionLibrary.
	/// This adapter makes the add-in side implementation to be used by host side.  
	///</summary>
	public class IUserFunctionLibraryContractToViewHostAdapter : IUserFunctionLibrary
	{
		/// <summary>
		/// Each contract has to have a handle
		/// </summary>
		IUserFunctionLibraryContract m_contract;
		/// <summary>
		/// The handle keeps the add-in side contract alive across the isolation boundary for as
		/// long as this adapter exists.
		/// </summary>
		ContractHandle m_handle;

		private IUserFunctionEventHandlerViewToContractHostAdapter m_userFunctionAddedHandler;
		private IUserFunctionEventHandlerViewToContractHostAdapter m_userFunctionDeletedHandler;
		private IVariableEventHandlerViewToContractHostAdapter m_libraryVariableAddedHandler;
		private IVariableEventHandlerViewToContractHostAdapter m_libraryVariableDeletedHandler;
		private static MethodInfo s_userFunctionAddedEventAddFire;
		private static MethodInfo s_userFunctionDeletedEventAddFire;
		private static MethodInfo s_libraryVariableAddedEventAddFire;
		private static MethodInfo s_libraryVariableDeletedEventAddFire;

		///<summary>
		/// Constructor Helper to set up metadata for the remote castings
		///</summary>
		static IUserFunctionLibraryContractToViewHostAdapter()
		{
			// The handler adapters invoke these methods by reflection, so the names here must
			// match the Fire methods exactly; a renamed method leaves the field null without any
			// compile error.
			s_userFunctionAddedEventAddFire = typeof(IUserFunctionLibraryContractToViewHostAdapter).GetMethod("FireUserFunctionAdded", BindingFlags.Instance | BindingFlags.NonPublic);
			s_userFunctionDeletedEventAddFire = typeof(IUserFunctionLibraryContractToViewHostAdapter).GetMethod("FireUserFunctionDeleted", BindingFlags.Instance | BindingFlags.NonPublic);
			s_libraryVariableAddedEventAddFire = typeof(IUserFunctionLibraryContractToViewHostAdapter).GetMethod("FireLibraryVariableAdded", BindingFlags.Instance | BindingFlags.NonPublic);
			s_libraryVariableDeletedEventAddFire = typeof(IUserFunctionLibraryContractToViewHostAdapter).GetMethod("FireLibraryVariableDeleted", BindingFlags.Instance | BindingFlags.NonPublic);
		}

		///<summary>
		/// Constructor of the IUserFunctionLibraryContractToViewHostAdapter
		/// <param name="contract">contract the add-in level implementations </param> 
		///</summary>
		public IUserFunctionLibraryContractToViewHostAdapter(IUserFunctionLibraryContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);

			// One contract-side handler per event is created up front and reused, so the same
			// object is passed on both subscribe and unsubscribe and the contract can match it.
			m_userFunctionAddedHandler = new IUserFunctionEventHandlerViewToContractHostAdapter(this, s_userFunctionAddedEventAddFire);
			m_userFunctionDeletedHandler = new IUserFunctionEventHandlerViewToContractHostAdapter(this, s_userFunctionDeletedEventAddFire);
			m_libraryVariableAddedHandler = new IVariableEventHandlerViewToContractHostAdapter(this, s_libraryVariableAddedEventAddFire);
			m_libraryVariableDeletedHandler = new IVariableEventHandlerViewToContractHostAdapter(this, s_libraryVariableDeletedEventAddFire);
		}

		///<summary>
		/// It is true if the content of the function library is imported
		///</summary> 
		public bool IsImported
		{
			get { return m_contract.IsImported; }
		}

		///<summary>
		/// It is true if the content of the function library is encrypted
		///</summary> 
		public bool IsSecured
		{
			get { return m_contract.IsSecured; }
		}

		/// <summary>
		/// All the library variables in the function library
		/// </summary>
		public IList<ILibraryVariable> LibraryVariables
		{
			// A new list adapter is built on every read, and items are converted between contract
			// and view as they are accessed.
			get {return CollectionAdapters.ToIList<ILibraryVariableContract, ILibraryVariable>(m_contract.LibraryVariables, 
					ILibraryVariableHostAdapter.ContractToViewAdapter, 
					ILibraryVariableHostAdapter.ViewToContractAdapter);}
		}

		/// <summary>
		/// Gets the codeModel of this library.
		/// </summary>
		/// <value>The code model.</value>
		public ICodeModel CodeModel
		{
			get
			{
				return ICodeModelHostAdapter.ContractToViewAdapter(m_contract.CodeModel);
			}
		}

		/// <summary>
		/// Gets the name of this library
		/// </summary>
		public string Name
		{
			get { return m_contract.Name; }
		}

		/// <summary>
		/// Gets the file name of this library
		/// </summary>
		public string FileName
		{
			get { return m_contract.FileName; }
		}

		/// <summary>
		/// True if this library is a file that contains all of its functions in stored as script (text) 
		/// rather than compiled binary data.
		/// </summary>
		public bool IsUserFunctionLibrary
		{
			get { return m_contract.IsUserFunctionLibrary; }
		}

		/// <summary>
		/// True if this library is a file that contains all of its functions in stored as compiled binary data.
		/// </summary>
		public bool IsCompiledFunctionLibrary
		{
			get { return m_contract.IsCompiledFunctionLibrary; }
		}

		/// <summary>
		/// True if this library is a remote library hosted on a server somewhere other than localhost
		/// </summary>
		public bool IsRemoteFunctionLibrary
		{
			get { return m_contract.IsRemoteFunctionLibrary; }
		}

		///<summary>
		/// All the user function in the function library 
		///</summary>
		public IList<IFunction> Functions
		{
			// A new list adapter is built on every read, and items are converted between contract
			// and view as they are accessed.
			get { return CollectionAdapters.ToIList<IFunctionContract, IFunction>(m_contract.Functions, IFunctionHostAdapter.ContractToViewAdapter, IFunctionHostAdapter.ViewToContractAdapter); }
		}

		/// <summary>
		/// Helper variable to work around the generics bug.
		/// </summary>
		private event EventHandler<UserFunctionEventArgs> m_userFunctionAdded;

		/// <summary>
		/// Async event notification
		/// </summary>
		public event EventHandler<UserFunctionEventArgs> UserFunctionAdded
		{
			add
			{
				// Only the first local subscriber registers with the contract; later subscribers
				// just join the local delegate, so the add-in sees at most one handler per event.
				if (m_userFunctionAdded == null)
				{
					m_contract.UserFunctionAddedEventAdd(m_userFunctionAddedHandler);
				}
				m_userFunctionAdded += value;
			}
			remove
			{
				// The contract registration is dropped only once the last local subscriber is
				// gone; removing a delegate that was never added leaves the list unchanged.
				m_userFunctionAdded -= value;
				if (m_userFunctionAdded == null)
				{
					m_contract.UserFunctionAddedEventRemove(m_userFunctionAddedHandler);
				}
			}
		}

		/// <summary>
		/// Helper variable to work around the generics bug.
		/// </summary>
		private event EventHandler<UserFunctionEventArgs> m_userFunctionDeleted;

		/// <summary>
		/// Async event notification
		/// </summary>
		public event EventHandler<UserFunctionEventArgs> UserFunctionDeleted
		{
			add
			{
				// Same pattern as UserFunctionAdded: one contract registration, shared by all
				// local subscribers.
				if (m_userFunctionDeleted == null)
				{
					m_contract.UserFunctionDeletedEventAdd(m_userFunctionDeletedHandler);
				}
				m_userFunctionDeleted += value;
			}
			remove
			{
				m_userFunctionDeleted -= value;
				if (m_userFunctionDeleted == null)
				{
					m_contract.UserFunctionDeletedEventRemove(m_userFunctionDeletedHandler);
				}
			}
		}

		/// <summary>
		/// Helper variable to work around the generics bug.
		/// </summary>
		private event EventHandler<VariableEventArgs> m_libraryVariableAdded;

		/// <summary>
		/// Async event notification
		/// </summary>
		public event EventHandler<VariableEventArgs> LibraryVariableAdded
		{
			add
			{
				// Same pattern as UserFunctionAdded: one contract registration, shared by all
				// local subscribers.
				if (m_libraryVariableAdded == null)
				{
					m_contract.LibraryVariableAddedEventAdd(m_libraryVariableAddedHandler);
				}
				m_libraryVariableAdded += value;
			}
			remove
			{
				m_libraryVariableAdded -= value;
				if (m_libraryVariableAdded == null)
				{
					m_contract.LibraryVariableAddedEventRemove(m_libraryVariableAddedHandler);
				}
			}
		}

		/// <summary>
		/// Helper variable to work around the generics bug.
		/// </summary>
		private event EventHandler<VariableEventArgs> m_libraryVariableDeleted;

		/// <summary>
		/// Async event notification
		/// </summary>
		public event EventHandler<VariableEventArgs> LibraryVariableDeleted
		{
			add
			{
				// Same pattern as UserFunctionAdded: one contract registration, shared by all
				// local subscribers.
				if (m_libraryVariableDeleted == null)
				{
					m_contract.LibraryVariableDeletedEventAdd(m_libraryVariableDeletedHandler);
				}
				m_libraryVariableDeleted += value;
			}
			remove
			{
				m_libraryVariableDeleted -= value;
				if (m_libraryVariableDeleted == null)
				{
					m_contract.LibraryVariableDeletedEventRemove(m_libraryVariableDeletedHandler);
				}
			}
		}

		///<summary>
		/// Fire UserFunctionAdded event 
		///</summary>  
		protected void FireUserFunctionAdded(UserFunctionEventArgs args)
		{
			// Called through the handler adapter when the contract raises the event; with no local
			// subscribers left the call does nothing.
			if (m_userFunctionAdded != null)
			{
				m_userFunctionAdded(this, args);
			}
		}

		///<summary>
		/// Fire UserFunctionDeleted event 
		///</summary>  
		protected void FireUserFunctionDeleted(UserFunctionEventArgs args)
		{
			if (m_userFunctionDeleted != null)
			{
				m_userFunctionDeleted(this, args);
			}
		}

		///<summary>
		/// Fire LibraryVariableAdded event 
		///</summary>  
		protected void FireLibraryVariableAdded(VariableEventArgs args)
		{
			if (m_libraryVariableAdded != null)
			{
				m_libraryVariableAdded(this, args);
			}
		}

		///<summary>
		/// Fire LibraryVariableDeleted event 
		///</summary>  
		protected void FireLibraryVariableDeleted(VariableEventArgs args)
		{
			if (m_libraryVariableDeleted != null)
			{
				m_libraryVariableDeleted(this, args);
			}
		}

		/// <summary>
		/// Retrieve the exact object added to this host adapter, and not a copy of the object.
		/// </summary>
		/// <returns>This object</returns>
		internal IUserFunctionLibraryContract GetSourceContract()
		{
			// Lets the view-to-contract conversion unwrap this adapter instead of wrapping the
			// contract a second time.
			return m_contract;
		}
	}
}
