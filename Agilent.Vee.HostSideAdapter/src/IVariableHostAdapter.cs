using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Runtime.Remoting;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;

namespace Agilent.Vee.HostSideAdapter
{
	/// <summary>
	/// Converts variables between views and contracts, always choosing the most specific adapter
	/// type available.
	/// </summary>
	public class IVariableHostAdapter
	{
		/// <summary>
		/// Return an IVariableContractToViewHostAdapter if the input parameter is the result of one of our ViewToContractHostAdapters.
		/// Otherwise, return a new IVariableContractToViewHostAdapter on this contract.
		/// </summary>
		/// <param name="contract">contact (whether in or out of the appdomain) referring to a remoted object.  Must be an IVariableContract</param>
		/// <returns>The corresponsing view that (potentially) represents the input contract.</returns>
		static internal IVariable ContractToViewAdapter(IVariableContract contract)
		{
			//IVariableContract is the "base" for other variable object contracts (Context, Library, Global), that need
			// to be instantiated with their particular interface,  so check if the sublcass interfaces are implemented.
			IContract contractInterface;

			// The subtype checks must come before the plain-variable fallback, or library, global
			// and context variables would lose their own members. The order matters if one
			// contract answers to more than one subtype.
			contractInterface = contract.QueryContract(typeof(ILibraryVariableContract).AssemblyQualifiedName);
			if (contractInterface != null)
			{
				return ILibraryVariableHostAdapter.ContractToViewAdapter((ILibraryVariableContract)contractInterface);
			}

			contractInterface = contract.QueryContract(typeof(IGlobalVariableContract).AssemblyQualifiedName);
			if(contractInterface != null)
			{
				return IGlobalVariableHostAdapter.ContractToViewAdapter((IGlobalVariableContract)contractInterface);
			}

			contractInterface = contract.QueryContract(typeof(IContextVariableContract).AssemblyQualifiedName);
			if (contractInterface != null)
			{
				return IContextVariableHostAdapter.ContractToViewAdapter((IContextVariableContract)contractInterface);
			}

			//Now check on the remoting issues.
			if (!RemotingServices.IsObjectOutOfAppDomain(contract) && contract.GetType().Equals(typeof(IVariableViewToContractHostAdapter)))
			{
				return ((IVariableViewToContractHostAdapter)contract).GetSourceView();
			}
			else
			{
				return new IVariableContractToViewHostAdapter(contract);
			}
		}

		/// <summary>
		/// Return an ViewToContractHostAdapter .  
		///   -If the argument is a IVariableContractToViewHostAdapter then return its corresponsing IVariableViewToContractHostAdapter
		///   -Otherwise, return a IVariableViewToContractHostAdapter on this view.
		/// </summary>
		/// <param name="view">An object implenenting IVariable</param>
		/// <returns>A contract-to-remote-object adapter.</returns>
		static internal IVariableContract ViewToContractAdapter(IVariable view)
		{
			// This is an exact type match, so the library subclass adapter is not unwrapped here
			// and falls through to the checks below.
			if (view.GetType().Equals(typeof(IVariableContractToViewHostAdapter)))
			{
				return ((IVariableContractToViewHostAdapter)view).GetSourceContract();
			}

			// Library is tested before global and context, so a view implementing several of these
			// interfaces becomes a library adapter.
			ILibraryVariable libraryVariable = view as ILibraryVariable;
			if (libraryVariable != null)
			{
				return new ILibraryVariableViewToContractHostAdapter(libraryVariable);
			}

			IGlobalVariable globalVariable = view as IGlobalVariable;
			if (globalVariable != null)
			{
				return new IGlobalVariableViewToContractHostAdapter(globalVariable);
			}

			IContextVariable contextVariable = view as IContextVariable;
			if (contextVariable != null)
			{
				return new IContextVariableViewToContractHostAdapter(contextVariable);
			}

			// Anything that is only an IVariable gets the plain adapter.
			return new IVariableViewToContractHostAdapter(view);
		}
	}
}
