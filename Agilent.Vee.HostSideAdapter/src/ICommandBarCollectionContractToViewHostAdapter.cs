/*
 * Presents a toolbar collection contract from the add-in pipeline as the host's
 * ICommandBarCollection view. Each member forwards to the wrapped contract and turns each returned
 * ICommandBarContract into an ICommandBar through ICommandBarHostAdapter.ContractToViewAdapter.
 * GetSourceContract lets ICommandBarCollectionHostAdapter unwrap this adapter instead of wrapping
 * it a second time.
 */
using System.Collections.Generic;
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandBarCollectionContractToViewHostAdapter :
        Agilent.Vee.ObjectModel.ICommandBarCollection
    {
        ICommandBarCollectionContract m_contract;

        /// <summary>
        /// Created from the contract in the constructor; as a System.AddIn ContractHandle it holds
        /// a lifetime token on the contract while the handle lives.
        /// </summary>
        ContractHandle m_handle;

        public ICommandBarCollectionContractToViewHostAdapter(ICommandBarCollectionContract contract)
        {
            m_contract = contract;
            m_handle =
                new System.AddIn.Pipeline.ContractHandle(m_contract);
        }

        public ICommandBar this[string index]
        {
            get
            {
                return (ICommandBarHostAdapter.ContractToViewAdapter(m_contract[index]));
            }
        }

        public ICommandBar AddToolBar(string name)
        {
            return (ICommandBarHostAdapter.ContractToViewAdapter(m_contract.AddToolBar(
                name))
                );
        }

        public ICommandBar RemoveToolBar(string name)
        {
            return (ICommandBarHostAdapter.ContractToViewAdapter(m_contract.RemoveToolBar(
                name))
                );
        }

        /// <summary>
        /// Wraps each contract toolbar only when the caller advances to it; nothing is converted up
        /// front.
        /// </summary>
        public IEnumerator<ICommandBar> GetEnumerator()
        {
            foreach (ICommandBarContract n in m_contract)
            {
                yield return (ICommandBarHostAdapter.ContractToViewAdapter(n));
            }
        }

        /// <summary>
        /// Casting to the generic interface calls the method above rather than this one again.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<ICommandBar>)this).GetEnumerator();
        }


        internal ICommandBarCollectionContract GetSourceContract()
        {
            return m_contract;
        }
    }
}
