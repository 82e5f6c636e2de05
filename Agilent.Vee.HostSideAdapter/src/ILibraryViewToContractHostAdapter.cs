/*
 * Wraps a host ILibrary view as a library contract for the add-in side. Scalar members read from
 * the view on each call, while CodeModel and Functions are converted on each read, Functions into
 * a list contract that translates elements as they cross. GetSourceView lets ILibraryHostAdapter
 * hand back the original view when this adapter returns.
 */
using System;
using System.AddIn.Pipeline;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ILibraryViewToContractHostAdapter : ContractBase, Agilent.Vee.Contract.ILibraryContract
    {
        private Agilent.Vee.ObjectModel.ILibrary m_view;

        public ILibraryViewToContractHostAdapter(Agilent.Vee.ObjectModel.ILibrary view)
        {
            m_view = view;
        }

        public ICodeModelContract CodeModel
        {
            get
            {
                return ICodeModelHostAdapter.ViewToContractAdapter(m_view.CodeModel);
            }
        }

        public String Name
        {
            get
            {
                return m_view.Name;
            }
        }

        public String FileName
        {
            get
            {
                return m_view.FileName;
            }
        }

        public bool IsUserFunctionLibrary
        {
            get
            {
                return m_view.IsUserFunctionLibrary;
            }
        }

        public bool IsCompiledFunctionLibrary
        {
            get
            {
                return m_view.IsCompiledFunctionLibrary;
            }
        }

        public bool IsRemoteFunctionLibrary
        {
            get
            {
                return m_view.IsRemoteFunctionLibrary;
            }
        }

        public System.AddIn.Contract.IListContract<Agilent.Vee.Contract.IFunctionContract> Functions
        {
            get
            {
                // ToIListContract wraps the view's list rather than copying it; elements going out
                // pass through ViewToContractAdapter and elements coming in through
                // ContractToViewAdapter, so specialised functions keep their specialised
                // contracts.
                return 
                    CollectionAdapters.ToIListContract<IFunction, IFunctionContract>(m_view.Functions,
                        IFunctionHostAdapter.ViewToContractAdapter, IFunctionHostAdapter.ContractToViewAdapter);
            }
        }

        internal Agilent.Vee.ObjectModel.ILibrary GetSourceView()
        {
            return m_view;
        }
    }
}
