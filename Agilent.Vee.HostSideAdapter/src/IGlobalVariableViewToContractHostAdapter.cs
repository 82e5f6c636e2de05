/*
 * Wraps a host IGlobalVariable view as a contract for the add-in side; each member reads from the
 * view on every call, with CodeModel, Scope and Type converted into their contract forms.
 * ContractBase provides the IContract lifetime and query support.
 */
using System;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class IGlobalVariableViewToContractHostAdapter : ContractBase, Agilent.Vee.Contract.IGlobalVariableContract
    {
        private Agilent.Vee.ObjectModel.IGlobalVariable m_view;

        public IGlobalVariableViewToContractHostAdapter(Agilent.Vee.ObjectModel.IGlobalVariable view)
        {
            m_view = view;
        }

        public ICodeModelContract CodeModel
        {
            get
            {
                // A new code-model conversion runs on every read of this property.
                return ICodeModelHostAdapter.ViewToContractAdapter(m_view.CodeModel);
            }
        }

        public bool IsDeclared
        {
            get
            {
                return m_view.IsDeclared;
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
                // Scope and Type are mapped by VariableScopeHostAdapter and
                // VariableTypeHostAdapter; the view's DataType becomes a VariableTypeContract.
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
        /// Lets IGlobalVariableHostAdapter return the original view when this adapter comes back to
        /// the host within the same AppDomain.
        /// </summary>
        internal Agilent.Vee.ObjectModel.IGlobalVariable GetSourceView()
        {
            return this.m_view;
        }
    }
}
