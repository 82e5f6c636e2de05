/*
 * Converts functions between contract and view forms in both directions, picking the most specific
 * adapter available. Contract-to-view asks the contract for the remote, user and compiled function
 * contracts in that order, then unwraps a local view adapter, and only otherwise wraps the
 * contract generically; view-to-contract mirrors this with type tests. Unwrapping on both sides
 * means an object that crosses the boundary and comes back yields its original instance rather
 * than a stack of adapters.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;

using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{   
    public class IFunctionHostAdapter
    {
        /// <summary>
        /// Used to convert a contract version of IFunction to the view version
        /// </summary>
        internal static Agilent.Vee.ObjectModel.IFunction ContractToViewAdapter(Agilent.Vee.Contract.IFunctionContract contract)
        {
            // QueryContract takes an assembly-qualified type name and returns null when the
            // contract does not offer that interface, so each null result falls through to the
            // next, less specific check.
            IContract remoteContract = contract.QueryContract( "Agilent.Vee.Contract.IRemoteFunctionContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null" );
            if ( remoteContract != null )
            {
                return IRemoteFunctionHostAdapter.ContractToViewAdapter( (IRemoteFunctionContract) remoteContract );
            }

            IContract userContract = contract.QueryContract( "Agilent.Vee.Contract.IUserFunctionContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null" );
            if ( userContract != null )
            {
                return IUserFunctionHostAdapter.ContractToViewAdapter( (IUserFunctionContract) userContract );
            }

            IContract compiledContract = contract.QueryContract( "Agilent.Vee.Contract.ICompiledFunctionContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null" );
            if ( compiledContract != null )
            {
                return ICompiledFunctionHostAdapter.ContractToViewAdapter( (ICompiledFunctionContract) compiledContract );
            }

            // The remoting check comes first so a proxy to an adapter in another AppDomain is
            // wrapped rather than unwrapped; the exact-type comparison means subclasses of
            // IFunctionViewToContractHostAdapter are not unwrapped here.
            if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IFunctionViewToContractHostAdapter)))
            {
                return ((IFunctionViewToContractHostAdapter)contract).GetSourceView();
            }
            return new IFunctionContractToViewHostAdapter(contract);
        }

        /// <summary>
        /// Used to convert a view version of IFunction to the contract version
        /// </summary>
        internal static Agilent.Vee.Contract.IFunctionContract ViewToContractAdapter(Agilent.Vee.ObjectModel.IFunction view)
        {
            // Exact type match only: a view that is already a contract adapter returns its
            // underlying contract, so a round trip adds no layer.
            if (view.GetType().Equals(typeof(IFunctionContractToViewHostAdapter)))
            {
                return ((IFunctionContractToViewHostAdapter)view).GetSourceContract();
            }

            // convert a remote function
            IRemoteFunction remote = view as IRemoteFunction;
            // A view implementing more than one of these interfaces is converted by the first test
            // it passes, in remote, user, compiled order.
            if ( remote != null )
            {
                return new IRemoteFunctionViewToContractHostAdapter( remote );
            }
            // convert a user function
            IUserFunction user = view as IUserFunction;
            if ( user != null )
            {
                return new IUserFunctionViewToContractHostAdapter( user );
            }
            // convert a compiled function
            ICompiledFunction compiled = view as ICompiledFunction;
            if ( compiled != null )
            {
                return new ICompiledFunctionViewToContractHostAdapter( compiled );
            }

            // Fallback for a view that is none of the three specialised kinds.
            return new IFunctionViewToContractHostAdapter(view);
        }
    }
}
