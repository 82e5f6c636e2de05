/*
 * Converts libraries between contract and view forms in both directions, choosing the most
 * specific adapter. Contract-to-view queries for remote, compiled and user function library
 * contracts in that order, then unwraps a local view adapter, and otherwise wraps generically;
 * view-to-contract does the same with type tests in the same order. Unwrapping keeps a round trip
 * from nesting adapters.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class ILibraryHostAdapter
    {
        internal static Agilent.Vee.ObjectModel.ILibrary ContractToViewAdapter(Agilent.Vee.Contract.ILibraryContract contract)
        {
            // QueryContract returns null when the contract does not offer the named interface,
            // letting control fall through to the next check; the first interface offered wins, so
            // a contract offering several is treated as remote before compiled before user.
            IContract remoteContract = contract.QueryContract("Agilent.Vee.Contract.IRemoteFunctionLibraryContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            if (remoteContract != null)
            {
                return IRemoteFunctionLibraryHostAdapter.ContractToViewAdapter((IRemoteFunctionLibraryContract)remoteContract);
            }
            IContract compiledContract = contract.QueryContract("Agilent.Vee.Contract.ICompiledFunctionLibraryContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            if (compiledContract != null)
            {
                return ICompiledFunctionLibraryHostAdapter.ContractToViewAdapter((ICompiledFunctionLibraryContract)compiledContract);
            }

            IContract userLibContract = contract.QueryContract("Agilent.Vee.Contract.IUserFunctionLibraryContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            if (userLibContract != null)
            {
                return IUserFunctionLibraryHostAdapter.ContractToViewAdapter((IUserFunctionLibraryContract)userLibContract);
            }
 
            // The remoting check comes first so a proxy to an adapter in another AppDomain is
            // wrapped rather than unwrapped; only exactly this adapter type matches.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(ILibraryViewToContractHostAdapter)))
            {
                return ((ILibraryViewToContractHostAdapter)contract).GetSourceView();
            }
            return new ILibraryContractToViewHostAdapter(contract);
        }

        internal static Agilent.Vee.Contract.ILibraryContract ViewToContractAdapter(Agilent.Vee.ObjectModel.ILibrary view)
        {
            // Exact type match: a contract-backed view gives back its contract rather than a
            // second adapter.
            if (view.GetType().Equals(typeof(ILibraryContractToViewHostAdapter)))
            {
                return ((ILibraryContractToViewHostAdapter)view).GetSourceContract();
            }

            // convert a remote library
            IRemoteFunctionLibrary remote = view as IRemoteFunctionLibrary;
            if ( remote != null )
            {
                return new IRemoteFunctionLibraryViewToContractHostAdapter( remote );
            }
            // convert a compiled library
            ICompiledFunctionLibrary library = view as ICompiledFunctionLibrary;
            if ( library != null )
            {
                return new ICompiledFunctionLibraryViewToContractHostAdapter( library );
            }

            // convert a UserFunction library
            IUserFunctionLibrary userLibrary = view as IUserFunctionLibrary;
            if ( userLibrary != null )
            {
                return new IUserFunctionLibraryViewToContractHostAdapter( userLibrary );
            }

            // Fallback for a view that is none of the three specialised library kinds.
            return new ILibraryViewToContractHostAdapter(view);
        }
    }
} 
