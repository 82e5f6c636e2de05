/*
 * Exposes the code model across the add-in pipeline. ICodeModelContractToViewHostAdapter presents
 * an SC.ICodeModelContract as an ICodeModel. The global variable and imported library lists are
 * wrapped with converters in both directions, and single objects go through their own host
 * adapters. Its four events for global variables and libraries register a handler adapter with the
 * contract only while they have local subscribers. ICodeModelHostAdapter is the entry point for
 * conversions, and it unwraps an existing adapter where it can instead of stacking a new one
 * around it.
 */
#pragma warning disable 1634, 1691

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.Remoting;
using System.AddIn.Pipeline;
using System.AddIn.Contract;

using Agilent.Vee.ObjectModel;
using SC = Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary>
    /// Local delegates hold the subscribers. Each event's handler adapter is given to the contract
    /// on the first add and withdrawn after the last remove.
    /// </summary>
    public class ICodeModelContractToViewHostAdapter : ICodeModel
    {
        private SC.ICodeModelContract m_contract;
        /// <summary>
        /// Constructing the ContractHandle acquires a lifetime token on the contract, and this
        /// field keeps that token for as long as the adapter lives.
        /// </summary>
        private ContractHandle m_handle;
        /// <summary>
        /// Handler adapters are created once and reused, so the instance passed to
        /// GlobalVariableAddedEventRemove is the same one that was passed to
        /// GlobalVariableAddedEventAdd.
        /// </summary>
        private IVariableEventHandlerViewToContractHostAdapter GlobalVariableAdded_Handler;

        private static MethodInfo s_GlobalVariableAddedEventAddFire;

        private IVariableEventHandlerViewToContractHostAdapter GlobalVariableDeleted_Handler;

        private static MethodInfo s_GlobalVariableDeletedEventAddFire;

        private ILibraryEventHandlerViewToContractHostAdapter LibraryDeleted_Handler;

        private static MethodInfo s_LibraryDeletedEventAddFire;

        private ILibraryEventHandlerViewToContractHostAdapter LibraryLoaded_Handler;

        private static MethodInfo s_LibraryLoadedEventAddFire;
    
        /// <summary>
        /// Example: two subscribers cause one GlobalVariableAddedEventAdd call. Removing the first
        /// leaves m_GlobalVariableAdded non-null, and only removing the second calls
        /// GlobalVariableAddedEventRemove.
        /// </summary>
        public event EventHandler<VariableEventArgs> GlobalVariableAdded
        {
            add
            {
                if (m_GlobalVariableAdded == null)
                {
                    m_contract.GlobalVariableAddedEventAdd(GlobalVariableAdded_Handler);
                }
    
                this.m_GlobalVariableAdded += value;
            }
    
            remove
            {
                this.m_GlobalVariableAdded -= value;
    
                if (m_GlobalVariableAdded == null)
                {
                    m_contract.GlobalVariableAddedEventRemove(GlobalVariableAdded_Handler);
                }
            }
        }
    
        public event EventHandler<VariableEventArgs> GlobalVariableDeleted
        {
            add
            {
                if (m_GlobalVariableDeleted == null)
                {
                    m_contract.GlobalVariableDeletedEventAdd(GlobalVariableDeleted_Handler);
                }
    
                this.m_GlobalVariableDeleted += value;
            }
    
            remove
            {
                this.m_GlobalVariableDeleted -= value;
    
                if (m_GlobalVariableDeleted == null)
                {
                    m_contract.GlobalVariableDeletedEventRemove(GlobalVariableDeleted_Handler);
                }
            }
        }
    
        public event EventHandler<LibraryEventArgs> LibraryDeleted
        {
            add
            {
                if (m_LibraryDeleted == null)
                {
                    m_contract.LibraryDeletedEventAdd(LibraryDeleted_Handler);
                }
    
                this.m_LibraryDeleted += value;
            }
    
            remove
            {
                this.m_LibraryDeleted -= value;
    
                if (m_LibraryDeleted == null)
                {
                    m_contract.LibraryDeletedEventRemove(LibraryDeleted_Handler);
                }
            }
        }
    
        public event EventHandler<LibraryEventArgs> LibraryLoaded
        {
            add
            {
                if (m_LibraryLoaded == null)
                {
                    m_contract.LibraryLoadedEventAdd(LibraryLoaded_Handler);
                }
    
                this.m_LibraryLoaded += value;
            }
    
            remove
            {
                this.m_LibraryLoaded -= value;
    
                if (m_LibraryLoaded == null)
                {
                    m_contract.LibraryLoadedEventRemove(LibraryLoaded_Handler);
                }
            }
        }
    
        /// <summary>
        /// Resolves the Fire_ methods by name; Instance with NonPublic finds them because they are
        /// internal. A renamed method would leave its field null.
        /// </summary>
        static ICodeModelContractToViewHostAdapter()
        {
            s_GlobalVariableAddedEventAddFire = typeof(ICodeModelContractToViewHostAdapter).GetMethod("Fire_GlobalVariableAdded", BindingFlags.Instance | BindingFlags.NonPublic);
            s_GlobalVariableDeletedEventAddFire = typeof(ICodeModelContractToViewHostAdapter).GetMethod("Fire_GlobalVariableDeleted", BindingFlags.Instance | BindingFlags.NonPublic);
            s_LibraryDeletedEventAddFire = typeof(ICodeModelContractToViewHostAdapter).GetMethod("Fire_LibraryDeleted", BindingFlags.Instance | BindingFlags.NonPublic);
            s_LibraryLoadedEventAddFire = typeof(ICodeModelContractToViewHostAdapter).GetMethod("Fire_LibraryLoaded", BindingFlags.Instance | BindingFlags.NonPublic);
        }

        public ICodeModelContractToViewHostAdapter(SC.ICodeModelContract contract)
        {
            this.m_contract = contract;
            this.m_handle = new ContractHandle(m_contract);
            // The variable events share one handler adapter type and the library events share
            // another, matching their event argument types.
            this.GlobalVariableAdded_Handler = new IVariableEventHandlerViewToContractHostAdapter(this, s_GlobalVariableAddedEventAddFire);
            this.GlobalVariableDeleted_Handler = new IVariableEventHandlerViewToContractHostAdapter(this, s_GlobalVariableDeletedEventAddFire);
            this.LibraryDeleted_Handler = new ILibraryEventHandlerViewToContractHostAdapter(this, s_LibraryDeletedEventAddFire);
            this.LibraryLoaded_Handler = new ILibraryEventHandlerViewToContractHostAdapter(this, s_LibraryLoadedEventAddFire);
        }

        public IList<IGlobalVariable> GlobalVariables
        {
            get
            {
                // CollectionAdapters.ToIList returns a list over the contract's list that converts
                // items as they pass through it, contract to view on read and view to contract on
                // write. A new list adapter is built on each read of the property.
                return CollectionAdapters.ToIList<SC.IGlobalVariableContract, IGlobalVariable>(
                    this.m_contract.GlobalVariables,
                    IGlobalVariableHostAdapter.ContractToViewAdapter,
                    IGlobalVariableHostAdapter.ViewToContractAdapter);
            }
        }
    
    
        public IList<ILibrary> ImportedLibraries
        {
            get
            {
                return CollectionAdapters.ToIList<SC.ILibraryContract, ILibrary>(
                    this.m_contract.ImportedLibraries,
                    ILibraryHostAdapter.ContractToViewAdapter,
                    ILibraryHostAdapter.ViewToContractAdapter);
            }
        }
    
    
        public IUserFunctionLibrary LocalUserFunctionLibrary
        {
            get
            {
                // Single objects go through their own host adapter on each read rather than being
                // cached here.
                return IUserFunctionLibraryHostAdapter.ContractToViewAdapter(m_contract.LocalUserFunctionLibrary);
            }
        }
    
    
        public IMainUserObject Main
        {
            get
            {
                return IMainUserObjectHostAdapter.ContractToViewAdapter(m_contract.Main);
            }
        }
    
    
        public IProject Project
        {
            get
            {
                return IProjectHostAdapter.ContractToViewAdapter(m_contract.Project);
            }
        }
    
        /// <summary>
        /// Backing delegates read by the Fire_ methods and changed only through the public event
        /// accessors.
        /// </summary>
        private event EventHandler<VariableEventArgs> m_GlobalVariableAdded;
        private event EventHandler<VariableEventArgs> m_GlobalVariableDeleted;
        private event EventHandler<LibraryEventArgs> m_LibraryDeleted;
        private event EventHandler<LibraryEventArgs> m_LibraryLoaded;
        /// <summary>
        /// The static constructor finds this method through its NonPublic lookup, so its name must
        /// match the string used there.
        /// </summary>
        internal virtual void Fire_GlobalVariableAdded(VariableEventArgs args)
        {
            {
                // CompareExchange with null and null leaves the field unchanged and acts as an
                // atomic read, so the null test and the call use the same delegate snapshot.
                var eventTemp = System.Threading.Interlocked.CompareExchange(ref m_GlobalVariableAdded, null, null);
                if (eventTemp != null)
                {
    	            eventTemp(this, args);
                }
            }
        }
    
        internal virtual void Fire_GlobalVariableDeleted(VariableEventArgs args)
        {
            {
                var eventTemp = System.Threading.Interlocked.CompareExchange(ref m_GlobalVariableDeleted, null, null);
                if (eventTemp != null)
                {
    	            eventTemp(this, args);
                }
            }
        }
    
        internal virtual void Fire_LibraryDeleted(LibraryEventArgs args)
        {
            {
                var eventTemp = System.Threading.Interlocked.CompareExchange(ref m_LibraryDeleted, null, null);
                if (eventTemp != null)
                {
    	            eventTemp(this, args);
                }
            }
        }
    
        internal virtual void Fire_LibraryLoaded(LibraryEventArgs args)
        {
            {
                var eventTemp = System.Threading.Interlocked.CompareExchange(ref m_LibraryLoaded, null, null);
                if (eventTemp != null)
                {
    	            eventTemp(this, args);
                }
            }
        }
    
        /// <summary>
        /// Read by ICodeModelHostAdapter.ViewToContractAdapter to unwrap this adapter instead of
        /// wrapping it again.
        /// </summary>
        internal SC.ICodeModelContract GetSourceContract()
        {
            return m_contract;
        }
    }

    /// <summary>
    /// Central conversion point between ICodeModel views and contracts. Each direction first checks
    /// for an adapter of the opposite kind and returns what it wraps, so a round trip gives back
    /// the original object. Example: a view V becomes C = new
    /// ICodeModelViewToContractHostAdapter(V), and converting C back yields V itself.
    /// </summary>
    public class ICodeModelHostAdapter
    {

        internal static ICodeModel ContractToViewAdapter(SC.ICodeModelContract contract)
        {
            // Only an object in this AppDomain can be cast to the local adapter type, so a
            // contract from another domain always gets a new ICodeModelContractToViewHostAdapter.
            // The type comparison is exact, so a subclass of the adapter is wrapped rather than
            // unwrapped.
            if ((!RemotingServices.IsObjectOutOfAppDomain(contract)) && contract.GetType().Equals(typeof(ICodeModelViewToContractHostAdapter)))
            {
                return ((ICodeModelViewToContractHostAdapter)contract).GetSourceView();
            }
            else
            {
                return new ICodeModelContractToViewHostAdapter(contract);
            }
        }

        internal static SC.ICodeModelContract ViewToContractAdapter(ICodeModel view)
        {
            // GetType is called on view with no null test, so view must not be null. As in the
            // other direction, only an exact type match is unwrapped.
            if ((view.GetType().Equals(typeof(ICodeModelContractToViewHostAdapter))))
            {
                return ((ICodeModelContractToViewHostAdapter)view).GetSourceContract();
            }
            else
            {
                return new ICodeModelViewToContractHostAdapter(view);
            }
        }
    }
}
#pragma warning restore  1634, 1691
