/*
 * Wraps a property-changed arguments contract so host code can use it as PropertyChangedEventArgs,
 * and keeps a handle on the contract for the adapter's lifetime.
 */
using System.ComponentModel;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class PropertyChangedEventArgsContractToViewHostAdapter : PropertyChangedEventArgs
    {
        private IPropertyChangedEventArgsContract m_contract;
        private ContractHandle m_handle;

        /// <summary>
        /// The base receives the name read once at construction, but the PropertyName override
        /// below reads the contract on every access.
        /// </summary>
        public PropertyChangedEventArgsContractToViewHostAdapter(
            IPropertyChangedEventArgsContract contract) : base(contract.PropertyName)
        {
            m_contract = contract;

            // Adding a handle prevents expiration.
            m_handle = new ContractHandle(m_contract);
        }


        #region PropertyChangedEventArgs Members

        public override string PropertyName
        {
            get 
            {
                return m_contract.PropertyName;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returned to converters that unwrap this adapter.
        /// </summary>
        internal IPropertyChangedEventArgsContract GetSourceContract()
        {
            return m_contract;
        }

        #endregion    // Methods
    }
}
