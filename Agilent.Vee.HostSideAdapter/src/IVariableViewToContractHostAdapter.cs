using System;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapt an instance of a type that implements the IVariable view contract
    /// to an instance of a type that implements the IVariable contract. 
    /// </summary>
    public class IVariableViewToContractHostAdapter : ContractBase, IVariableContract
    {
         private IVariable m_view;

         public IVariableViewToContractHostAdapter(IVariable view)
         {
             // The view is stored as given; every member forwards to it, so a null view fails on
             // first use, not here.
             m_view = view;
         }
         public int Dimension
         {
             get
             {
                 return m_view.Dimension;
             }
         }

         public string Name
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
                // Scope and Type are enums and are converted by casting, so their numeric values
                // must match on both sides.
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

        public void ViewVariable()
        {
            m_view.ViewVariable();
        }
        /// <summary>
        /// Lets the static adapter unwrap this contract back to the original view instead of
        /// wrapping it twice.
        /// </summary>
        internal IVariable GetSourceView()
        {
            return m_view;
        }
    }
}
