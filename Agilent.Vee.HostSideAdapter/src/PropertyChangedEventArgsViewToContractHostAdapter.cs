/*
 * Exposes a host PropertyChangedEventArgs as a property-changed contract, reading the property
 * name from the wrapped view on each access.
 */
using System;
using System.ComponentModel;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class PropertyChangedEventArgsViewToContractHostAdapter : 
                                            ContractBase , 
                                            IPropertyChangedEventArgsContract
    {
        /// <summary>
        /// Set once in the constructor; GetSourceView hands it back so the converter can unwrap it
        /// instead of wrapping again.
        /// </summary>
        private PropertyChangedEventArgs m_view;

        public PropertyChangedEventArgsViewToContractHostAdapter(
                                      PropertyChangedEventArgs view)
        {
            m_view = view;
        }

        #region IPropertyChangedEventArgsContract Members

            /// <summary>
            /// There is no setter, so the contract side can only read the name.
            /// </summary>
            public String PropertyName
            {
                get 
                {
                    return m_view.PropertyName;
                }
            }

                #endregion

        #region Methods

        internal PropertyChangedEventArgs GetSourceView()
        {
            return m_view;
        }

        #endregion    // Methods
    }
}
