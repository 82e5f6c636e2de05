/*
 * Converts between IProject views and IProjectContract contracts on the host side. Each conversion
 * first checks whether the object is already an adapter of the opposite direction. If it is, the
 * conversion unwraps it to its source, so a round trip returns the original object instead of
 * nested adapters; otherwise it wraps it in a new adapter. IProjectContractToViewHostAdapter
 * forwards its members to the contract. It relays ExecutionModeChanged with a reflected Fire
 * method, registering with the contract only while local subscribers exist.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Reflection;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IProjectHostAdapter
    {
        /// <summary>
        /// The app-domain test runs first, so the exact-type comparison is made only for objects
        /// that live in this domain, the only place the local adapter type can appear.
        /// </summary>
        internal static IProject ContractToViewAdapter(IProjectContract contract)
        {
            // Is the contract part of a view-to-contract adapter?
            if (!System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain(contract) &&
                contract.GetType().Equals(typeof(IProjectViewToContractHostAdapter)))
            {
                // Get the original view.
                return ((IProjectViewToContractHostAdapter)contract).GetSourceView();
            }

            return new IProjectContractToViewHostAdapter(contract);
        }

        /// <summary>
        /// The exact type match means a subclass of the contract-to-view adapter is wrapped rather
        /// than unwrapped; a null view throws at GetType.
        /// </summary>
        internal static IProjectContract ViewToContractAdapter(IProject view)
        {
            // Is the view part of a contract-to-view adapter?
            if (view.GetType().Equals(typeof(IProjectContractToViewHostAdapter)))
            {
                // Get the original contract.
                return ((IProjectContractToViewHostAdapter)view).GetSourceContract();
            }

            return new IProjectViewToContractHostAdapter(view);
        }
    }
    
    
    public class IProjectContractToViewHostAdapter : IProject
    {
        #region Member data.

        /// <summary>
        /// The wrapped contract; all members forward to it.
        /// </summary>
        IProjectContract m_contract;
        /// <summary>
        /// Kept in a field so the contract's lifetime token stays held while this adapter exists.
        /// </summary>
        ContractHandle m_handle;
        IExecutionModeEventHandlerViewToContractHostAdapter m_executionModeChangedHandler;
        static MethodInfo s_executionModeChangedEventAddFire;
        event EventHandler<ExecutionModeEventArgs> m_executionModeChanged;

        #endregion

        #region Constructor.

        /// <summary>
        /// Fills the MethodInfo before any instance is built; if no non-public instance method
        /// named FireExecutionModeChanged exists, it stays null.
        /// </summary>
        static IProjectContractToViewHostAdapter()
		{
            // Find the method for firing ExecutionModeChanged.
            s_executionModeChangedEventAddFire = typeof(IProjectContractToViewHostAdapter).GetMethod("FireExecutionModeChanged", BindingFlags.Instance | BindingFlags.NonPublic);
		}
		
        
        public IProjectContractToViewHostAdapter(IProjectContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
            // The handler adapter is created once here, so the same instance goes to both
            // ExecutionModeChangedEventAdd and ExecutionModeChangedEventRemove.
            m_executionModeChangedHandler = new IExecutionModeEventHandlerViewToContractHostAdapter(this, s_executionModeChangedEventAddFire);
        }

        #endregion

        #region IProject Members
        public ICodeModel CodeModel
        {
            get { return ICodeModelHostAdapter.ContractToViewAdapter(m_contract.CodeModel); }
        }

        public ExecutionMode ExecutionMode
        {
            // The mode value is converted in each direction by ExecutionModeHostAdapter.
            get { return ExecutionModeHostAdapter.ContractToViewAdapter( m_contract.ExecutionMode); }
            set { m_contract.ExecutionMode = ExecutionModeHostAdapter.ViewToContractAdapter(value); }
        }

        public string GetExecutionModeName()
        {
            return m_contract.GetExecutionModeName();
        }

        public ISolution Solution
        {
            get { return ISolutionHostAdapter.ContractToViewAdapter(m_contract.Solution); }
        }

        public event EventHandler<ExecutionModeEventArgs> ExecutionModeChanged
        {
            // The contract registration happens only when the first local subscriber arrives,
            // since the null test runs before the delegate is added.
            add 
            {
                if (m_executionModeChanged == null)
                    m_contract.ExecutionModeChangedEventAdd(m_executionModeChangedHandler);
                m_executionModeChanged += value;
            }
            remove
            {
                // Unregisters from the contract only after removing the last local subscriber
                // leaves the delegate null.
                m_executionModeChanged -= value;
                if (m_executionModeChanged == null)
                    m_contract.ExecutionModeChangedEventRemove(m_executionModeChangedHandler);
            }
        }
               

        #endregion
        
        #region Event firer.

        /// <summary>
        /// Invoked by name via reflection; it raises the event with this adapter as the sender, and
        /// the null check covers the case of no local subscribers.
        /// </summary>
        protected void FireExecutionModeChanged(ExecutionModeEventArgs args)
        {
            if (m_executionModeChanged != null)
                m_executionModeChanged(this, args);
        }

        #endregion
                
        #region Other members.

        // Have this method in case we ever need it for anything.
        internal IProjectContract GetSourceContract()
        {
            return m_contract;
        }

        public void Merge(string fileName)
        {
            // The file name is passed to the contract unchanged.
            m_contract.Merge(fileName);
        }

        public void MergeLibrary(string fileName)
        {
            m_contract.MergeLibrary(fileName);
        }

        #endregion
    }
}
