using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Windows.Forms;

namespace Agilent.Vee.AddInSideAdapter
{
    /// <summary>
    /// An add-in's control as the native handle contract that the host shows: its window handle.
    /// </summary>
    internal sealed class ControlViewToContractAddInAdapter : ContractBase, INativeHandleContract
    {
        private readonly Control m_control;

        public ControlViewToContractAddInAdapter(Control control)
        {
            m_control = control;
        }

        public IntPtr GetHandle()
        {
            return m_control.Handle;
        }
    }
}
