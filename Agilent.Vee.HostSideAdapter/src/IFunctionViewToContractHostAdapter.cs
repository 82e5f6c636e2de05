/*
 * Exposes a host IFunction view as a function contract that can cross the add-in boundary; each
 * member reads straight through to the view on every call, and Library is converted into a
 * contract. ContractBase supplies the IContract plumbing such as QueryContract and lifetime
 * tokens.
 */
using System;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class IFunctionViewToContractHostAdapter : ContractBase, Agilent.Vee.Contract.IFunctionContract
    {
        private Agilent.Vee.ObjectModel.IFunction m_view;

        public IFunctionViewToContractHostAdapter(Agilent.Vee.ObjectModel.IFunction view)
        {
            m_view = view;
        }

        public Agilent.Vee.Contract.ILibraryContract Library
        {
            get
            {
                // A fresh conversion runs per read; when the view library itself wraps a contract,
                // ILibraryHostAdapter returns that contract instead of a new adapter.
                return ILibraryHostAdapter.ViewToContractAdapter(m_view.Library);
            }
        }

        public bool IsUserFunction
        {
            get
            {
                return m_view.IsUserFunction;
            }
        }

        public bool IsCompiledFunction
        {
            get
            {
                return m_view.IsCompiledFunction;
            }
        }

        public bool IsRemoteFunction
        {
            get
            {
                return m_view.IsRemoteFunction;
            }
        }

        public String Name
        {
            get
            {
                return m_view.Name;
            }
        }

        public String CallingName
        {
            get
            {
                return m_view.CallingName;
            }
        }

        public String CallingNameWithInputParameters
        {
            get
            {
                return m_view.CallingNameWithInputParameters;
            }
        }

        /// <summary>
        /// Lets IFunctionHostAdapter.ContractToViewAdapter return the original view when this
        /// adapter comes back from the add-in side in the same AppDomain.
        /// </summary>
        internal Agilent.Vee.ObjectModel.IFunction GetSourceView()
        {
            return m_view;
        }
    }
}
