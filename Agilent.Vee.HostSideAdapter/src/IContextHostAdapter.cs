using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;


//
// Contracts
//
using Agilent.Vee.Contract;

//
// OM interfaces
//
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    public class IContextHostAdapter
    {
        internal static IContext ContractToViewAdapter(IContextContract contract)
        {
            // When an instance of an implementing class is passed across the pipeline, the pipeline may or may not allow the
            // implementing class override to be called, because the AddIn framework hands over the contract as the base
            // contract unless the exact contract is asked for through QueryContract.
            //
            // So we query for the implementing contracts first, then when all of those queries fail we fall back to the
            // base contract.
            //
            // QueryContract returns null if it does not support the contract - we just go on to the next query
            // until we are done querying

            IContract userObject;
            // The order matters: the most specific contracts are tried first, and a broader query
            // placed earlier would catch objects that also support a more specific one.
            userObject = contract.QueryContract("Agilent.Vee.Contract.IMainUserObjectContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");

            if (userObject != null)
            {
                return IMainUserObjectHostAdapter.ContractToViewAdapter((IMainUserObjectContract) userObject);
            }
            
            userObject = contract.QueryContract("Agilent.Vee.Contract.IUserFunctionContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");

            if (userObject != null)
            {
                return IUserFunctionHostAdapter.ContractToViewAdapter((IUserFunctionContract)userObject);
            }

            userObject = contract.QueryContract("Agilent.Vee.Contract.IUserObjectContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");

            if (userObject != null)
            {
                return IUserObjectHostAdapter.ContractToViewAdapter((IUserObjectContract)userObject);
            }

            //
            // If we could not query any of the implementing classes, query the base class
            //

            if (!System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain(contract) &&
                contract.GetType().Equals(typeof(IContextViewToContractHostAdapter)))
            {
                return ((IContextViewToContractHostAdapter)contract).GetSourceView();
            }
            else
            {
                return new IContextContractToViewHostAdapter(contract);
            }
        }

        /// <summary>
        /// Order of the type tests matters; a view matching several interfaces gets the first
        /// adapter listed, so the more specific interfaces must stay ahead of the broader ones.
        /// </summary>
        internal static IContextContract ViewToContractAdapter(IContext view)
        {
            //
            // IMainUserObject (and IUserObject, IUserFunction, etc.) are essentially implemented as IContext,
            // so the specific view is translated to its specific contract here.
            //

            if (view.GetType().Equals(typeof(IContextContractToViewHostAdapter)))
            {
                return((IContextContractToViewHostAdapter)view).GetSourceContract();
            }
            else if (view is IMainUserObject)
            {
                return new IMainUserObjectViewToContractHostAdapter((IMainUserObject)view);
            }
            else if (view is IUserFunction)
            {
                return new IUserFunctionViewToContractHostAdapter((IUserFunction)view);
            }
            else if (view is IUserObject)
            {
                return new IUserObjectViewToContractHostAdapter((IUserObject)view);
            }
            else
            {
                return new IContextViewToContractHostAdapter(view);
            }
        }

    }
}
