/*
 * Presents an ICommandLinkButtonContract as the host-side ICommandLinkButton view. Visible and
 * BeginGroup are forwarded, and Command is converted through ICommandHostAdapter on each read.
 */
namespace Agilent.Vee.HostSideAdapter
{
  using System.AddIn.Pipeline;

  public class ICommandLinkButtonContractToViewHostAdapter :
        Agilent.Vee.ObjectModel.ICommandLinkButton
  {

    Agilent.Vee.Contract.ICommandLinkButtonContract m_contract;
    ContractHandle m_handle;

    public ICommandLinkButtonContractToViewHostAdapter ( Agilent.Vee.Contract.ICommandLinkButtonContract contract )
    {
      m_contract = contract;
      // Takes a lifetime token on the contract while this adapter exists.
      m_handle = new ContractHandle ( m_contract );
    }

    #region DataConversions

    public bool Visible
    {
      get { return m_contract.Visible; }
      set { m_contract.Visible = value; }
    }

    public bool BeginGroup
    {
      get { return m_contract.BeginGroup; }
      set { m_contract.BeginGroup = value; }
    }

    public Agilent.Vee.ObjectModel.ICommand Command
    {
      // Yields a specific button adapter when the command contract offers one.
      get { return ICommandHostAdapter.ContractToViewAdapter( m_contract.Command ); }
    }

    #endregion

    internal Agilent.Vee.Contract.ICommandLinkButtonContract GetSourceContract ()
    {
      return m_contract;
    }
  }
}
