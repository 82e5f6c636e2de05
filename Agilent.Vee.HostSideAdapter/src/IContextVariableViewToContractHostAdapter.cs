/*
 * Wraps a host-side IContextVariable view as an IContextVariableContract so it can pass through
 * the add-in pipeline. Name, Dimension and ViewVariable are forwarded unchanged, and Context,
 * Scope and Type are converted to their contract forms.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
namespace Agilent.Vee.HostSideAdapter
{
    /// <summary>
    /// ContractBase supplies the lifetime-token members that IContract requires, so, unlike the
    /// contract-to-view wrapper, no ContractHandle is held here.
    /// </summary>
    public class IContextVariableViewToContractHostAdapter: ContractBase, IContextVariableContract
    {
        private IContextVariable m_view;
	    public IContextVariableViewToContractHostAdapter(IContextVariable view)
		{
			m_view = view;
		}
        
        public IContextContract Context
        {
            get
			{
				return IContextHostAdapter.ViewToContractAdapter (m_view.Context);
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
                return VariableScopeHostAdapter.ViewToContractAdapter (m_view.Scope);
            }
        }
        
        public VariableTypeContract Type
        {
            get
            {
                return VariableTypeHostAdapter.ViewToContractAdapter (m_view.Type);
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
		/// IContextVariableHostAdapter.ContractToViewAdapter reads this to return the original view
		/// when this wrapper comes back within the same app domain.
		/// </summary>
		internal IContextVariable GetSourceView()
		{
			return m_view;
		}
    }
}
