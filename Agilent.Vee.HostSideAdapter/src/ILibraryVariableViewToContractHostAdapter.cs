/*
 * Wraps a host ILibraryVariable view as a contract for the add-in side, reading from the view on
 * every call and converting Library, Scope and Type into contract forms. ContractBase supplies the
 * IContract lifetime and query support.
 */
using System;

using Agilent.Vee.Contract;
using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class ILibraryVariableViewToContractHostAdapter : ContractBase, Agilent.Vee.Contract.ILibraryVariableContract
    {
        private Agilent.Vee.ObjectModel.ILibraryVariable m_view;

        public ILibraryVariableViewToContractHostAdapter(Agilent.Vee.ObjectModel.ILibraryVariable view)
        {
            this.m_view = view;
        }

        public IUserFunctionLibraryContract Library
        {
            get
            {
                // The library is converted through IUserFunctionLibraryHostAdapter on each read.
                return IUserFunctionLibraryHostAdapter.ViewToContractAdapter(m_view.Library);
            }
        }

        public String Name
        {
            get
            {
                return m_view.Name;
            }
        }

        public VariableScopeContract Scope
        {
            get
            {
                return VariableScopeHostAdapter.ViewToContractAdapter(m_view.Scope);
            }
        }

        public VariableTypeContract Type
        {
            get
            {
                return VariableTypeHostAdapter.ViewToContractAdapter(m_view.Type);
            }
        }

        public int Dimension
        {
            get
            {
                return m_view.Dimension;
            }
        }

        public void ViewVariable()
        {
            m_view.ViewVariable();
        }

        /// <summary>
        /// Lets ILibraryVariableHostAdapter return the original view when this adapter comes back
        /// in the same AppDomain.
        /// </summary>
        internal Agilent.Vee.ObjectModel.ILibraryVariable GetSourceView()
        {
            return this.m_view;
        }
    }
}
