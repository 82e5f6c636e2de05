/*
 * Wraps a host-side remote function library view so that add-ins can reach it through the
 * IRemoteFunctionLibraryContract interface. Simple properties read straight from the wrapped view.
 * CodeModel and Functions pass through the ICodeModel and IFunction host adapters to cross the
 * boundary. GetSourceView hands the wrapped view back to host code.
 */
using System.AddIn.Pipeline;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary>
    /// Exposes a host-side remote function library to add-ins as a contract.
    /// </summary>
    public class IRemoteFunctionLibraryViewToContractHostAdapter : 
                System.AddIn.Pipeline.ContractBase, 
                   Agilent.Vee.Contract.IRemoteFunctionLibraryContract
    {
        /// <summary>
        /// Set only in the constructor, and every member reads through it, so the adapter always
        /// reflects the view's current state.
        /// </summary>
        private Agilent.Vee.ObjectModel.IRemoteFunctionLibrary m_view;
        
        public IRemoteFunctionLibraryViewToContractHostAdapter(Agilent.Vee.ObjectModel.IRemoteFunctionLibrary view)
        {
            m_view = view;
        }
        
        public Agilent.Vee.Contract.ICodeModelContract CodeModel
        {
            get
            {
                // Conversion runs on every read rather than being cached in this class.
                return Agilent.Vee.HostSideAdapter.ICodeModelHostAdapter.ViewToContractAdapter(m_view.CodeModel);
            }
        }
        /// <summary>
        /// These string and flag properties return the view's values unchanged, with no conversion.
        /// </summary>
        public string Name
        {
            get { return m_view.Name; }
        }
        public string FileName
        {
            get { return m_view.FileName; }
        }

        public bool IsUserFunctionLibrary
        {
            get { return m_view.IsUserFunctionLibrary; }
        }

        public bool IsCompiledFunctionLibrary
        {
            get { return m_view.IsCompiledFunctionLibrary; }
        }

        public bool IsRemoteFunctionLibrary
        {
            get { return m_view.IsRemoteFunctionLibrary; }
        }

        public System.AddIn.Contract.IListContract<Agilent.Vee.Contract.IFunctionContract> Functions
        {
            get 
            {
                // The view list is adapted, not copied, so changes flow through.
                return CollectionAdapters.ToIListContract(
                    m_view.Functions,
                    Agilent.Vee.HostSideAdapter.IFunctionHostAdapter.ViewToContractAdapter,
                    Agilent.Vee.HostSideAdapter.IFunctionHostAdapter.ContractToViewAdapter);
            }
        }

        /// <summary>
        /// Lets the static adapter unwrap back to the original view.
        /// </summary>
        internal Agilent.Vee.ObjectModel.IRemoteFunctionLibrary GetSourceView()
        {
            // Returns the same instance the constructor received.
            return m_view;
        }
    }
}
