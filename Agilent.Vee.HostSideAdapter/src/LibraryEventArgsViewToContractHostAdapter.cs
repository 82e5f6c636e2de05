using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary> 
    /// This class adapts an instance of a type that implements the LibraryEventArgs view
    /// to an instance of a type that implements the ILibraryEventArgs contract.
    /// </summary>
    public class LibraryEventArgsViewToContractHostAdapter : ContractBase, ILibraryEventArgsContract
	{
        private LibraryEventArgs m_view;

        public LibraryEventArgsViewToContractHostAdapter(LibraryEventArgs view)
        {
            m_view = view;
        }

        public ILibraryContract Library
        {
            get
            {
                // Converted on each access through the static adapter, which unwraps a library
                // that came from the add-in.
                return ILibraryHostAdapter.ViewToContractAdapter(m_view.Library);
            }
        }

        internal LibraryEventArgs GetSourceView()
        {
            return m_view;
        }
    }
}
