/*
 * Exposes a host-side solution view as a solution contract for the add-in side. Modified and Name
 * are read straight from the view. Projects and StartupProject are converted into project
 * contracts through IProjectHostAdapter. ISolutionHostAdapter calls GetSourceView to return the
 * original view when this adapter comes back to the host.
 */
using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class ISolutionViewToContractHostAdapter : 
                System.AddIn.Pipeline.ContractBase, 
                   Agilent.Vee.Contract.ISolutionContract
    {
        private Agilent.Vee.ObjectModel.ISolution m_view;
        
        public ISolutionViewToContractHostAdapter(Agilent.Vee.ObjectModel.ISolution view)
        {
            m_view = view;
        }
        
        public bool Modified
        {
            get
            {
                return m_view.Modified;
            }
        }
        
        public string Name
        {
            get
            {
                return m_view.Name;
            }
        }
        
        public System.AddIn.Contract.IListContract<Agilent.Vee.Contract.IProjectContract> Projects
        {
            get 
            {
                // Projects convert per element in both directions over the live view list.
                return CollectionAdapters.ToIListContract(
                    m_view.Projects,
                    Agilent.Vee.HostSideAdapter.IProjectHostAdapter.ViewToContractAdapter,
                    Agilent.Vee.HostSideAdapter.IProjectHostAdapter.ContractToViewAdapter);
            }
        }
        
        public Agilent.Vee.Contract.IProjectContract StartupProject
        {
            get
            {
                // The startup project is converted again on every read, so the result follows the
                // view's current StartupProject.
                return Agilent.Vee.HostSideAdapter.IProjectHostAdapter.ViewToContractAdapter(m_view.StartupProject);
            }
        }

        internal Agilent.Vee.ObjectModel.ISolution GetSourceView()
        {
            return m_view;
        }
    }
}
