/*
 * Converts compiled-function objects between their view form and their contract form for the
 * add-in pipeline. The static pair picks the direction. A value that is already an adapter of the
 * opposite kind is unwrapped to the object it wraps, so a round trip from view V to contract A and
 * back yields V itself; anything else gets a new adapter. Both adapter classes forward each member
 * to the wrapped object and convert the library member through the library adapter.
 */
using System;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICompiledFunctionHostAdapter
    {
        internal static ICompiledFunction ContractToViewAdapter(ICompiledFunctionContract contract)
        {
            // Unwrapping is tried only for a local object of exactly the view-to-contract adapter
            // type. A contract from another application domain, or one of a derived type, is
            // always wrapped anew.
            if (!System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain(contract) &&
                contract.GetType().Equals(typeof(ICompiledFunctionViewToContractHostAdapter)))
            {
                return ((ICompiledFunctionViewToContractHostAdapter)contract).GetSourceView();
            }
            else
            {
                return new ICompiledFunctionContractToViewHostAdapter(contract);
            }
        }

        internal static ICompiledFunctionContract ViewToContractAdapter(ICompiledFunction view)
        {
            // Only the exact contract-to-view adapter type is unwrapped; any other view, including
            // a derived one, gets a new view-to-contract adapter.
            if (view.GetType().Equals(typeof(ICompiledFunctionContractToViewHostAdapter)))
            {
                return ((ICompiledFunctionContractToViewHostAdapter)view).GetSourceContract();
            }
            else
            {
                return new ICompiledFunctionViewToContractHostAdapter(view);
            }
        }        
    }

    public class ICompiledFunctionContractToViewHostAdapter : ICompiledFunction
    {
        ICompiledFunctionContract m_contract;
        /// <summary>
        /// Holds a lifetime token on the contract for as long as this adapter exists, so the other
        /// side keeps the contract alive while the view is in use. Nothing else reads this field.
        /// </summary>
        ContractHandle            m_handle;

        public ICompiledFunctionContractToViewHostAdapter(ICompiledFunctionContract contract)
        {
            m_contract = contract;
            m_handle   = new ContractHandle(m_contract);
        }

        public ILibrary Library
        {
            get
            {
                // The function members are reached through IFunctionContract, and the returned
                // library contract is turned into a view by the library adapter.
                return ILibraryHostAdapter.ContractToViewAdapter(((IFunctionContract)(m_contract)).Library);
            }
        }

        public bool IsUserFunction
        {
            get
            {
                return ((IFunctionContract)(m_contract)).IsUserFunction;
            }
        }

        public bool IsCompiledFunction
        {
            get
            {
                return ((IFunctionContract)(m_contract)).IsCompiledFunction;
            }
        }

        public bool IsRemoteFunction
        {
            get
            {
                return ((IFunctionContract)(m_contract)).IsRemoteFunction;
            }
        }

        public string Name
        {
            get { return ((IFunctionContract)(m_contract)).Name; }
        }

        public string CallingName
        {
            get { return ((IFunctionContract)(m_contract)).CallingName; }
        }

        public string CallingNameWithInputParameters
        {
            get { return ((IFunctionContract)(m_contract)).CallingNameWithInputParameters; }
        }

        internal ICompiledFunctionContract GetSourceContract()
        {
            return m_contract;
        }    
    }

    /// <summary>
    /// Inherits the IContract plumbing, such as lifetime tokens and QueryContract, from
    /// ContractBase, so it can cross the pipeline as a contract.
    /// </summary>
    public class ICompiledFunctionViewToContractHostAdapter : ContractBase, ICompiledFunctionContract
    {
        ICompiledFunction m_view;

        public ICompiledFunctionViewToContractHostAdapter(ICompiledFunction view)
        {
            m_view = view;
        }

        public ILibraryContract Library
        {
            get
            {
                return ILibraryHostAdapter.ViewToContractAdapter(((IFunction)(m_view)).Library);
            }
        }

        public bool IsUserFunction
        {
            get
            {
                return ((IFunction)(m_view)).IsUserFunction;
            }
        }

        public bool IsCompiledFunction
        {
            get
            {
                return ((IFunction)(m_view)).IsCompiledFunction;
            }
        }

        public bool IsRemoteFunction
        {
            get
            {
                return ((IFunction)(m_view)).IsRemoteFunction;
            }
        }

        public string Name
        {
            get { return ((IFunction)(m_view)).Name; }
        }

        public string CallingName
        {
            get { return ((IFunction)(m_view)).CallingName; }
        }

        public string CallingNameWithInputParameters
        {
            get { return ((IFunction)(m_view)).CallingNameWithInputParameters; }
        }

        internal ICompiledFunction GetSourceView()
        {
            return m_view;
        }    
    }
}
