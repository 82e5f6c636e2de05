/*
 * Exposes a host ToolWindowCancelEventArgs as a cancel-arguments contract. ToolWindowId is read
 * from the view, and Cancel is both read from and written to the view, so a contract-side handler
 * that cancels changes the host's own arguments object.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class ToolWindowCancelEventArgsViewToContractHostAdapter : 
                                            ContractBase , 
                                            IToolWindowCancelEventArgsContract
    {
        private ToolWindowCancelEventArgs m_view;

        public ToolWindowCancelEventArgsViewToContractHostAdapter(
                                      ToolWindowCancelEventArgs view)
        {
            m_view = view;
        }

        #region IToolWindowEventArgsContract Members

        public Guid ToolWindowId
        {
            get 
            {
                return m_view.ToolWindowId;
            }
        }

        #endregion

        #region IToolWindowCancelEventArgsContract Members

        public bool Cancel
        {
            get 
            {
                return m_view.Cancel;
            }
            set 
            {
                m_view.Cancel = value;
            }
        }

        #endregion

        #region Methods

        internal ToolWindowCancelEventArgs GetSourceView()
        {
            return m_view;
        }

        #endregion    // Methods

        #region IToolWindowCancelEventArgsContract Members


        /// <summary>
        /// The contract interface declares its own GetType; this explicit implementation returns
        /// the runtime type so the converter's exact-type check can recognise this adapter.
        /// </summary>
        Type IToolWindowCancelEventArgsContract.GetType()
        {
            return this.GetType();
        }

        #endregion
    }
}
