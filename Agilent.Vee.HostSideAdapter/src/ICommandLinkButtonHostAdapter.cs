/*
 * Converts between ICommandLinkButtonContract and ICommandLinkButton. An adapter of the matching
 * type is unwrapped when possible, and anything else is wrapped in a new adapter, so a round trip
 * yields the original object.
 */
namespace Agilent.Vee.HostSideAdapter
{
  using System.AddIn.Contract;
  using System.AddIn.Pipeline;

  public class ICommandLinkButtonHostAdapter
  {

    #region DataConversions

    internal static Agilent.Vee.ObjectModel.ICommandLinkButton ContractToViewAdapter(Agilent.Vee.Contract.ICommandLinkButtonContract contract)
    {

      // check to see if this is a view within the same appdomain and if not then ...
      if ( !System.Runtime.Remoting.RemotingServices.IsObjectOutOfAppDomain ( contract ) && contract.GetType().Equals(typeof(ICommandLinkButtonViewToContractHostAdapter) ) )
      {
        // Reached only for an object in this appdomain whose exact type is the view-to-contract
        // adapter; a subclass or proxy is wrapped instead.
        return ( (ICommandLinkButtonViewToContractHostAdapter) contract ).GetSourceView();
      }

      return new ICommandLinkButtonContractToViewHostAdapter ( contract );
    }

    internal static Agilent.Vee.Contract.ICommandLinkButtonContract ViewToContractAdapter ( Agilent.Vee.ObjectModel.ICommandLinkButton view )
    {
      if ( view.GetType().Equals( typeof ( ICommandLinkButtonContractToViewHostAdapter ) ) )
      {
        return ( (ICommandLinkButtonContractToViewHostAdapter) view ).GetSourceContract();
      }

      return new ICommandLinkButtonViewToContractHostAdapter ( view );
    }

    #endregion
  }
}
