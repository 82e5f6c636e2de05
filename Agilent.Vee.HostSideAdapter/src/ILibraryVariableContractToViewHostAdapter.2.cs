/*
 * Presents an ILibraryVariableContract as an ILibraryVariable view. General variable members come
 * from the base adapter, and the two library-specific properties cast the stored contract back to
 * ILibraryVariableContract to read it.
 */
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
	internal class ILibraryVariableContractToViewHostAdapter : 
		IVariableContractToViewHostAdapter,
		ILibraryVariable
	{
		internal ILibraryVariableContractToViewHostAdapter(ILibraryVariableContract contract) : base(contract)
		{
		}

		#region Implementation of ILibraryVariable
		public bool IsConstant
		{
			get { return ((ILibraryVariableContract)GetSourceContract()).IsConstant; }
		}

		public string ExpectedUnits
		{
			get { return ((ILibraryVariableContract)GetSourceContract()).ExpectedUnits; }
		}
		#endregion
	}
}
