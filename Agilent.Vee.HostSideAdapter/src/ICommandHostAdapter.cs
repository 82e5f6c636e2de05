/*
 * Converts between ICommandContract and ICommand in both directions, choosing the most specific
 * adapter available. Going from contract to view, it probes with QueryContract for the expander,
 * button and popup button contracts in that order. It then unwraps a local view adapter, and
 * otherwise wraps the contract generically. Going from view to contract, it first unwraps a
 * contract adapter, then tests the view's interfaces in the same order, and otherwise wraps the
 * view generically. Unwrapping keeps a round trip from stacking adapters.
 */
namespace Agilent.Vee.HostSideAdapter
{
  using System.AddIn.Contract;
  using System.AddIn.Pipeline;

  public class ICommandHostAdapter
  {
    #region DataConversions

    internal static Agilent.Vee.ObjectModel.ICommand ContractToViewAdapter ( Agilent.Vee.Contract.ICommandContract contract )
    {
      // QueryContract takes an assembly-qualified type name and returns null when the contract
      // does not offer that interface.
      IContract commandExpanderButtonRemote = contract.QueryContract ( "Agilent.Vee.Contract.ICommandExpanderButtonContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null" );

      if ( commandExpanderButtonRemote != null )
      {
        return ICommandExpanderButtonHostAdapter.ContractToViewAdapter ( (Agilent.Vee.Contract.ICommandExpanderButtonContract) commandExpanderButtonRemote );
      }

      // Order matters: the first match wins, so a contract answering both the expander and button
      // queries gets the expander adapter.
      IContract commandButtonRemote = contract.QueryContract ( "Agilent.Vee.Contract.ICommandButtonContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null" );

      if ( commandButtonRemote != null )
      {
        return ICommandButtonHostAdapter.ContractToViewAdapter ( (Agilent.Vee.Contract.ICommandButtonContract) commandButtonRemote );
      }

      IContract commandPopupButtonRemote = contract.QueryContract ( "Agilent.Vee.Contract.ICommandPopupButtonContract, Agilent.Vee.Contract, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null" );

      if ( commandPopupButtonRemote != null )
      {
        return Agilent.Vee.HostSideAdapter.ICommandPopupButtonHostAdapter.ContractToViewAdapter ( (Agilent.Vee.Contract.ICommandPopupButtonContract) commandPopupButtonRemote );
      }

      // check to see if this is a view within the same appdomain and if not then ...
      if ( !System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain ( contract ) && contract.GetType().Equals(typeof(ICommandViewToContractHostAdapter) ) )
      {
        // Only an object in this appdomain whose exact type is ICommandViewToContractHostAdapter
        // gets here; a subclass or a proxy is wrapped instead.
        return ( (ICommandViewToContractHostAdapter) contract ).GetSourceView();
      }

      return new ICommandContractToViewHostAdapter ( contract );
    }

    internal static Agilent.Vee.Contract.ICommandContract ViewToContractAdapter ( Agilent.Vee.ObjectModel.ICommand view )
    {
      // Exact type comparison, so only the generic contract-to-view adapter is unwrapped at this
      // point.
      if ( view.GetType().Equals( typeof ( ICommandContractToViewHostAdapter ) ) )
      {
        return ( (ICommandContractToViewHostAdapter) view ).GetSourceContract();
      }

      Agilent.Vee.ObjectModel.ICommandExpanderButton viewAsICommandExpanderButton
                = view as Agilent.Vee.ObjectModel.ICommandExpanderButton;

      if ( viewAsICommandExpanderButton != null )
      {
        return new ICommandExpanderButtonViewToContractHostAdapter(viewAsICommandExpanderButton);
      }

      Agilent.Vee.ObjectModel.ICommandButton viewAsICommandButton
                = view as Agilent.Vee.ObjectModel.ICommandButton;

      if ( viewAsICommandButton != null )
      {
        return new ICommandButtonViewToContractHostAdapter(viewAsICommandButton);
      }

      Agilent.Vee.ObjectModel.ICommandPopupButton viewAsICommandPopupButton
                = view as Agilent.Vee.ObjectModel.ICommandPopupButton;

      if ( viewAsICommandPopupButton != null )
      {
        return new ICommandPopupButtonViewToContractHostAdapter(viewAsICommandPopupButton);
      }

      // A view implementing none of the three specific interfaces gets the generic contract
      // adapter.
      return new ICommandViewToContractHostAdapter ( view );
    }

    #endregion
  }
}
