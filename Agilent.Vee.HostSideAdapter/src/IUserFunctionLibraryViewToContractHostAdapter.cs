using System;
using System.Collections.Generic;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	///<summary>
	/// The host side adapter adapts the IUserFunctionLibrary to IUserFunctionLibraryContract.
	/// </summary>
	public class IUserFunctionLibraryViewToContractHostAdapter : ContractBase, IUserFunctionLibraryContract
	{

		IUserFunctionLibrary m_view;
		/// <summary>
		/// Each map ties a contract-side handler to the delegate made for it, so removal can find
		/// the exact delegate that was subscribed to the view.
		/// </summary>
		Dictionary<IUserFunctionEventHandlerContract, EventHandler<UserFunctionEventArgs>> m_userFunctionAddedHandlers;
		Dictionary<IUserFunctionEventHandlerContract, EventHandler<UserFunctionEventArgs>> m_userFunctionDeletedHandlers;
		Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> m_libraryVariableAddedHandlers;
		Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> m_libraryVariableDeletedHandlers;

		///<summary>
		/// The constructor of the IUserFunctionLibraryViewToContractHostAdapter
		/// <param name="view">The add-in IUserFunctionLibraryContract </param> 
		///</summary> 
		public IUserFunctionLibraryViewToContractHostAdapter(IUserFunctionLibrary view)
		{
			m_view = view;

			m_userFunctionAddedHandlers = new Dictionary<IUserFunctionEventHandlerContract, EventHandler<UserFunctionEventArgs>>();
			m_userFunctionDeletedHandlers = new Dictionary<IUserFunctionEventHandlerContract, EventHandler<UserFunctionEventArgs>>();
			m_libraryVariableAddedHandlers = new Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>>();
			m_libraryVariableDeletedHandlers = new Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>>();
		}

		///<summary>
		/// It is true if the content of the function library is imported
		///</summary> 
		public bool IsImported
		{
			get { return m_view.IsImported; }
		}

		///<summary>
		/// It is true if the content of the function library is encrypted
		///</summary>
		public bool IsSecured
		{
			get { return m_view.IsSecured; }
		}

		/// <summary>
		/// All the library variables in the function library
		/// </summary>
		public IListContract<ILibraryVariableContract> LibraryVariables
		{
			// The list is wrapped live on each read, so it follows the view's current list.
			get { return CollectionAdapters.ToIListContract<ILibraryVariable, ILibraryVariableContract>(m_view.LibraryVariables, ILibraryVariableHostAdapter.ViewToContractAdapter, ILibraryVariableHostAdapter.ContractToViewAdapter); }
		}

		/// <summary>
		/// Gets the codeModel of this library.
		/// </summary>
		/// <value>The code model.</value>
		public ICodeModelContract CodeModel
		{
			get
			{
				return ICodeModelHostAdapter.ViewToContractAdapter(m_view.CodeModel);
			}
		}

		/// <summary>
		/// Gets the name of this library
		/// </summary>
		public string Name
		{
			get { return m_view.Name; }
		}

		/// <summary>
		/// Gets the file name of this library
		/// </summary>
		public string FileName
		{
			get { return m_view.FileName; }
		}

		/// <summary>
		/// True if this library is a file that contains all of its functions in stored as script (text) 
		/// rather than compiled binary data.
		/// </summary>
		public bool IsUserFunctionLibrary
		{
			get { return m_view.IsUserFunctionLibrary; }
		}

		/// <summary>
		/// True if this library is a file that contains all of its functions in stored as compiled binary data.
		/// </summary>
		public bool IsCompiledFunctionLibrary
		{
			get { return m_view.IsCompiledFunctionLibrary; }
		}

		/// <summary>
		/// True if this library is a remote library hosted on a server somewhere other than localhost
		/// </summary>
		public bool IsRemoteFunctionLibrary
		{
			get { return m_view.IsRemoteFunctionLibrary; }
		}

		///<summary>
		/// All the user function in the function library 
		///</summary> 
		public IListContract<IFunctionContract> Functions
		{
			get { return CollectionAdapters.ToIListContract<IFunction, IFunctionContract>(m_view.Functions, IFunctionHostAdapter.ViewToContractAdapter, IFunctionHostAdapter.ContractToViewAdapter); }
		}

		///<summary>
		/// Add an IUserFunctionEventHandlerContract to the UserFunctionAdded event with the IUserFunctionEventHandlerContractToViewHostAdapter.
		/// <param name="handler">The event handler to be added </param> 
		///</summary>
		public void UserFunctionAddedEventAdd(IUserFunctionEventHandlerContract handler)
		{
			// A fresh delegate is made on every call; subscribing the same handler twice adds two
			// delegates to the view but keeps only the last one in the map, so one of them can no
			// longer be removed.
			EventHandler<UserFunctionEventArgs> adapter = new IUserFunctionEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.UserFunctionAdded += adapter;
			m_userFunctionAddedHandlers[handler] = adapter;
		}

		///<summary>
		/// Remove an IUserFunctionEventHandlerContract to the UserFunctionAdded event.
		/// <param name="handler">The event handler to be removed </param> 
		///</summary>
		public void UserFunctionAddedEventRemove(IUserFunctionEventHandlerContract handler)
		{
			EventHandler<UserFunctionEventArgs> adapter;
			// A handler that was never added, or was already removed, is ignored.
			if (m_userFunctionAddedHandlers.TryGetValue(handler, out adapter))
			{
				// The map entry and the view subscription are removed together so the two stay in
				// step.
				m_userFunctionAddedHandlers.Remove(handler);
				m_view.UserFunctionAdded -= adapter;
			}
		}

		///<summary>
		/// Add an IUserFunctionEventHandlerContract to the UserFunctionDeleted event with the IUserFunctionEventHandlerContractToViewHostAdapter.
		/// <param name="handler">The event handler to be added </param> 
		///</summary>
		public void UserFunctionDeletedEventAdd(IUserFunctionEventHandlerContract handler)
		{
			// Same rule as UserFunctionAddedEventAdd: a repeat subscription of one handler
			// overwrites its map entry.
			EventHandler<UserFunctionEventArgs> adapter = new IUserFunctionEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.UserFunctionDeleted += adapter;
			m_userFunctionDeletedHandlers[handler] = adapter;
		}

		///<summary>
		/// Remove an IUserFunctionEventHandlerContract to the event UserFunctionDeleted.
		/// <param name="handler">The event handler to be removed </param> 
		///</summary>
		public void UserFunctionDeletedEventRemove(IUserFunctionEventHandlerContract handler)
		{
			EventHandler<UserFunctionEventArgs> adapter;
			if (m_userFunctionDeletedHandlers.TryGetValue(handler, out adapter))
			{
				m_userFunctionDeletedHandlers.Remove(handler);
				m_view.UserFunctionDeleted -= adapter;
			}
		}

		///<summary>
		/// Add an IVariableEventHandlerContract to the LibraryVariableAdded event with the IVariableEventHandlerContractToViewHostAdapter.
		/// <param name="handler">The event handler to be added </param> 
		///</summary>
		public void LibraryVariableAddedEventAdd(IVariableEventHandlerContract handler)
		{
			// Same rule as UserFunctionAddedEventAdd: a repeat subscription of one handler
			// overwrites its map entry.
			EventHandler<VariableEventArgs> adapter = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.LibraryVariableAdded += adapter;
			m_libraryVariableAddedHandlers[handler] = adapter;
		}

		///<summary>
		/// Remove an IVariableEventHandlerContract to the event LibraryVariableAdded.
		/// <param name="handler">The event handler to be removed </param> 
		///</summary>
		public void LibraryVariableAddedEventRemove(IVariableEventHandlerContract handler)
		{
			EventHandler<VariableEventArgs> adapter;
			if (m_libraryVariableAddedHandlers.TryGetValue(handler, out adapter))
			{
				m_libraryVariableAddedHandlers.Remove(handler);
				m_view.LibraryVariableAdded -= adapter;
			}
		}

		///<summary>
		/// Add an IVariableEventHandlerContract to the LibraryVariableDeleted event with the IVariableEventHandlerContractToViewHostAdapter.
		/// <param name="handler">The event handler to be added </param> 
		///</summary>
		public void LibraryVariableDeletedEventAdd(IVariableEventHandlerContract handler)
		{
			// Same rule as UserFunctionAddedEventAdd: a repeat subscription of one handler
			// overwrites its map entry.
			EventHandler<VariableEventArgs> adapter = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;
			m_view.LibraryVariableDeleted += adapter;
			m_libraryVariableDeletedHandlers[handler] = adapter;
		}

		///<summary>
		/// Remove an IVariableEventHandlerContract to the event LibraryVariableDeleted.
		/// <param name="handler">The event handler to be removed </param> 
		///</summary>
		public void LibraryVariableDeletedEventRemove(IVariableEventHandlerContract handler)
		{
			EventHandler<VariableEventArgs> adapter;
			if (m_libraryVariableDeletedHandlers.TryGetValue(handler, out adapter))
			{
				m_libraryVariableDeletedHandlers.Remove(handler);
				m_view.LibraryVariableDeleted -= adapter;
			}
		}

		/// <summary>
		/// Retrieve the exact object added to this host adapter, and not a copy of the object.
		/// </summary>
		/// <returns>This object</returns>
		internal IUserFunctionLibrary GetSourceView()
		{
			// Lets the contract-to-view conversion unwrap this adapter back to the original view.
			return m_view;
		}
	}
}
