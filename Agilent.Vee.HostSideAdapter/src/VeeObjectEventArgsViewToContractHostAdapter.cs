/*
 * Exposes a host-side VeeObjectEventArgs as IVeeObjectEventArgsContract for the pipeline, with
 * ContractBase supplying the contract's lifetime handling.
 */
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class VeeObjectEventArgsViewToContractHostAdapter : ContractBase, IVeeObjectEventArgsContract
    {
        private VeeObjectEventArgs m_view;

        public VeeObjectEventArgsViewToContractHostAdapter(VeeObjectEventArgs view)
        {
            m_view = view;
        }


        public IVeeObjectContract VeeObject
        {
            get
            {
                // Nothing is cached, so each read converts the view's current VeeObject.
                return IVeeObjectHostAdapter.ViewToContractAdapter(m_view.VeeObject);
            }
        }



        /// <summary>
        /// Lets VeeObjectEventArgsHostAdapter unwrap this contract back to its original view.
        /// </summary>
        internal VeeObjectEventArgs GetSourceView()
        {
            return m_view;
        }
    }
}
