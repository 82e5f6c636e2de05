/*
 * Presents a solution contract as a host-side solution view. Modified and Name are read straight
 * from the contract. Projects and StartupProject are converted into project views through
 * IProjectHostAdapter. GetSourceContract lets ISolutionHostAdapter unwrap this adapter instead of
 * nesting another one around it.
 */
using System.Collections.Generic;

using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    public class ISolutionContractToViewHostAdapter : Agilent.Vee.ObjectModel.ISolution
    {
        private Agilent.Vee.Contract.ISolutionContract m_contract;
        /// <summary>
        /// Keeps a lifetime token on the contract for as long as this adapter lives.
        /// </summary>
        private ContractHandle m_handle;

        public ISolutionContractToViewHostAdapter(Agilent.Vee.Contract.ISolutionContract contract)
        {
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }
        
        public bool Modified
        {
            get
            {
                return m_contract.Modified;
            }
        }
        
        public string Name
        {
            get
            {
                return m_contract.Name;
            }
        }
        
        public IList<Agilent.Vee.ObjectModel.IProject> Projects
        {
            get 
            {
                // Each get returns a new list wrapper over m_contract.Projects. Projects are
                // converted as they are read or written, so edits reach the contract's list.
                return  CollectionAdapters.ToIList(
                    m_contract.Projects,
                    Agilent.Vee.HostSideAdapter.IProjectHostAdapter.ContractToViewAdapter,
                    Agilent.Vee.HostSideAdapter.IProjectHostAdapter.ViewToContractAdapter);
            }
        }
        
        public Agilent.Vee.ObjectModel.IProject StartupProject
        {
            get
            {
                return Agilent.Vee.HostSideAdapter.IProjectHostAdapter.ContractToViewAdapter(m_contract.StartupProject);
            }
        }

        internal Agilent.Vee.Contract.ISolutionContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
