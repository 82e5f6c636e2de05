/*
 * Converts compiled-function libraries between view and contract form for the add-in pipeline, in
 * the same shape as the other host adapters. A static pair either unwraps an existing adapter of
 * the opposite kind or builds a new one. Two adapter classes forward each member. Library members
 * come from the base library interface: the code model is converted through the code model
 * adapter, and the function list is wrapped so each function is converted through the function
 * adapter as it is read or written.
 */
using System;
using System.AddIn.Pipeline;
using System.Collections.Generic;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICompiledFunctionLibraryHostAdapter
    {
        internal static ICompiledFunctionLibrary ContractToViewAdapter(ICompiledFunctionLibraryContract contract)
        {
            // A local object of exactly the view-to-contract type is unwrapped, so a library that
            // went out as a contract comes back as its original view. Remote or other contracts
            // are wrapped.
            if (!System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain(contract) &&
                contract.GetType().Equals(typeof(ICompiledFunctionLibraryViewToContractHostAdapter)))
            {
                return ((ICompiledFunctionLibraryViewToContractHostAdapter)contract).GetSourceView();
            }
            else
            {
                return new ICompiledFunctionLibraryContractToViewHostAdapter(contract);
            }
        }

        internal static ICompiledFunctionLibraryContract ViewToContractAdapter(ICompiledFunctionLibrary view)
        {
            // Exact type check: only a view made by this file's contract-to-view adapter gives
            // back its stored contract.
            if (view.GetType().Equals(typeof(ICompiledFunctionLibraryContractToViewHostAdapter)))
            {
                return ((ICompiledFunctionLibraryContractToViewHostAdapter)view).GetSourceContract();
            }
            else
            {
                return new ICompiledFunctionLibraryViewToContractHostAdapter(view);
            }
        }        
    }

    public class ICompiledFunctionLibraryContractToViewHostAdapter : ICompiledFunctionLibrary
    {
        ICompiledFunctionLibraryContract m_contract;
        /// <summary>
        /// Keeps a lifetime token on the contract while this view adapter is alive; nothing else
        /// reads it.
        /// </summary>
        ContractHandle                   m_handle;

        public ICompiledFunctionLibraryContractToViewHostAdapter(ICompiledFunctionLibraryContract contract)
        {
            m_contract = contract;
            m_handle   = new ContractHandle(m_contract);
        }

        public ICodeModel CodeModel
        {
            get
            {
                // Each read asks the contract for its code model again and converts it, so no code
                // model view is cached.
                return ICodeModelHostAdapter.ContractToViewAdapter(((ILibraryContract)(m_contract)).CodeModel);
            }
        }

        public string Name
        {
            get { return ((ILibraryContract)(m_contract)).Name; }
        }

        public string FileName
        {
            get { return ((ILibraryContract)(m_contract)).FileName; }
        }

        public bool IsUserFunctionLibrary
        {
            get
            {
                return ((ILibraryContract)(m_contract)).IsUserFunctionLibrary;
            }
        }

        public bool IsCompiledFunctionLibrary
        {
            get
            {
                return ((ILibraryContract)(m_contract)).IsCompiledFunctionLibrary;
            }
        }

        public bool IsRemoteFunctionLibrary
        {
            get
            {
                return ((ILibraryContract)(m_contract)).IsRemoteFunctionLibrary;
            }
        }

        public IList<IFunction> Functions
        {
            get
            {
                // The contract list is wrapped as an IList of views, not copied. The
                // view-to-contract converter is also passed so items added on the view side are
                // turned back into contracts.
                return CollectionAdapters.ToIList<IFunctionContract, IFunction>(((ILibraryContract)(m_contract)).Functions,
                                                                          IFunctionHostAdapter.ContractToViewAdapter,
                                                                          IFunctionHostAdapter.ViewToContractAdapter);
            }
        }

        internal ICompiledFunctionLibraryContract GetSourceContract()
        {
            return m_contract;
        }    
    }

    public class ICompiledFunctionLibraryViewToContractHostAdapter : ContractBase, ICompiledFunctionLibraryContract
    {
        ICompiledFunctionLibrary m_view;

        public ICompiledFunctionLibraryViewToContractHostAdapter(ICompiledFunctionLibrary view)
        {
            m_view = view;
        }

        public ICodeModelContract CodeModel
        {
            get
            {
                return ICodeModelHostAdapter.ViewToContractAdapter(((ILibrary)(m_view)).CodeModel);
            }
        }

        public string Name
        {
            get { return ((ILibrary)(m_view)).Name; }
        }

        public string FileName
        {
            get { return ((ILibrary)(m_view)).FileName; }
        }

        public bool IsUserFunctionLibrary
        {
            get
            {
                return ((ILibrary)(m_view)).IsUserFunctionLibrary;
            }
        }

        public bool IsCompiledFunctionLibrary
        {
            get
            {
                return ((ILibrary)(m_view)).IsCompiledFunctionLibrary;
            }
        }

        public bool IsRemoteFunctionLibrary
        {
            get
            {
                return ((ILibrary)(m_view)).IsRemoteFunctionLibrary;
            }
        }

        public System.AddIn.Contract.IListContract<IFunctionContract> Functions
        {
            get
            {
                // Mirrors the contract-side list: the view's list is wrapped, with each function
                // converted to a contract when read and back to a view when written.
                return CollectionAdapters.ToIListContract<IFunction, IFunctionContract>(((ILibrary)(m_view)).Functions,
                                                                      IFunctionHostAdapter.ViewToContractAdapter,
                                                                      IFunctionHostAdapter.ContractToViewAdapter);
            }
        }

        /// <summary>
        /// Lets the static ContractToViewAdapter return this view directly when the adapter comes
        /// back in the same domain.
        /// </summary>
        internal ICompiledFunctionLibrary GetSourceView()
        {
            return m_view;
        }    
    }
}
