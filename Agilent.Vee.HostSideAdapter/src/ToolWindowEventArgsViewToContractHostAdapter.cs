/*
 * Exposes a host ToolWindowEventArgs as a tool-window event arguments contract, reading
 * ToolWindowId from the wrapped view on each access.
 */
using System;
using System.AddIn.Pipeline;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
    public class ToolWindowEventArgsViewToContractHostAdapter : 
                                            ContractBase , 
                                            IToolWindowEventArgsContract
    {
        private ToolWindowEventArgs m_view;

        public ToolWindowEventArgsViewToContractHostAdapter(
                                      ToolWindowEventArgs view)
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

        #region Methods

        /// <summary>
        /// Returns the wrapped view so the converter can unwrap this adapter.
        /// </summary>
        internal ToolWindowEventArgs GetSourceView()
        {
            return m_view;
        }

        #endregion    // Methods

        #region IToolWindowEventArgsContract Members

        /// <summary>
        /// Satisfies the interface's own GetType with the runtime type, which the converter
        /// compares against this adapter type before unwrapping.
        /// </summary>
        Type IToolWindowEventArgsContract.GetType()
        {
            return this.GetType();
        }

        #endregion
    }
}
