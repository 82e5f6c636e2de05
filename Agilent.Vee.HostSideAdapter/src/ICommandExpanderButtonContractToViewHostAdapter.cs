/*
 * Presents an ICommandExpanderButtonContract as the host-side ICommandExpanderButton view. The
 * command members inherited from ICommand are read, written and invoked through the
 * ICommandContract interface of the same contract. CommandLinks is converted by
 * ICommandLinkCollectionHostAdapter each time it is read. Each of the three events keeps a local
 * delegate list and registers one prebuilt handler adapter with the contract while that list has
 * subscribers. The adapter is removed again when the last subscriber leaves. The handler adapters
 * are made in the constructor from this instance and a reflected protected Fire method, which
 * raises the local event.
 */
namespace Agilent.Vee.HostSideAdapter
{
  using System.AddIn.Pipeline;
  using System.ComponentModel;
  using System.Reflection;
  using System.Runtime.Remoting.Lifetime;

  public class ICommandExpanderButtonContractToViewHostAdapter :
    Agilent.Vee.ObjectModel.ICommandExpanderButton
  {

    private Agilent.Vee.Contract.ICommandExpanderButtonContract m_contract;
    /// <summary>
    /// Takes a lifetime token on the contract so it stays alive across the add-in boundary while
    /// this adapter is held.
    /// </summary>
    private ContractHandle m_handle;

    public ICommandExpanderButtonContractToViewHostAdapter ( Agilent.Vee.Contract.ICommandExpanderButtonContract contract )
    {
      m_contract = contract;
      m_handle = new ContractHandle ( m_contract );

      // The static MethodInfo fields are already initialized when an instance constructor runs.
      // Each adapter is kept in a field so the remove call hands the contract the same object the
      // add call did.
      m_updatingStateHandler = new ICancelEventHandlerViewToContractHostAdapter ( this, s_updatingStateEventAddFire );
      m_updatedStateHandler = new IEventHandlerViewToContractHostAdapter ( this, s_updatedStateEventAddFire );
      m_propertyChangedHandler = new IPropertyChangedEventHandlerViewToContractHostAdapter ( this, s_propertyChangedEventAddFire );
    }

    #region DataConversions

    public Agilent.Vee.ObjectModel.ICommandLinkCollection CommandLinks
    {
      // Not cached: each get asks the contract for its collection again and converts the result.
      get { return ICommandLinkCollectionHostAdapter.ContractToViewAdapter( m_contract.CommandLinks ); }
    }

    public string Category
    {
      // Members inherited from the command contract are reached by casting the expander contract
      // to ICommandContract.
      get { return ( ( Agilent.Vee.Contract.ICommandContract ) m_contract ).Category; }
    }

    public string Name
    {
      get { return ( (Agilent.Vee.Contract.ICommandContract) m_contract ).Name; }
    }

    public string FullName
    {
      get { return ( (Agilent.Vee.Contract.ICommandContract) m_contract ).FullName; }
    }

    public string Caption
    {
      get { return ( (Agilent.Vee.Contract.ICommandContract) m_contract ).Caption; }
      set { ( (Agilent.Vee.Contract.ICommandContract) m_contract ).Caption = value; }
    }

    public string ToolTipText
    {
      get { return ( (Agilent.Vee.Contract.ICommandContract) m_contract ).ToolTipText; }
      set { ( (Agilent.Vee.Contract.ICommandContract) m_contract ).ToolTipText = value; }
    }

    public bool ToolTipEnabled
    {
      get { return ( (Agilent.Vee.Contract.ICommandContract) m_contract ).ToolTipEnabled; }
      set { ( (Agilent.Vee.Contract.ICommandContract) m_contract ).ToolTipEnabled = value; }
    }

    public bool Enabled
    {
      get { return ( (Agilent.Vee.Contract.ICommandContract) m_contract ).Enabled; }
      set { ( (Agilent.Vee.Contract.ICommandContract) m_contract ).Enabled = value; }
    }

    public System.Drawing.Image Image
    {
      get { return ( (Agilent.Vee.Contract.ICommandContract) m_contract ).Image; }
      set { ( (Agilent.Vee.Contract.ICommandContract) m_contract ).Image = value; }
    }

    public System.Windows.Forms.Keys KeyBinding
    {
      get { return ( (Agilent.Vee.Contract.ICommandContract) m_contract ).KeyBinding; }
      set { ( (Agilent.Vee.Contract.ICommandContract) m_contract ).KeyBinding = value; }
    }

    public void UpdateState()
    {
      ( (Agilent.Vee.Contract.ICommandContract) m_contract ).UpdateState();
    }

    #endregion

    //
    // marshaling of UpdatingState (System.ComponentModel.CancelEventHandler) event (ICommand view -> ICommandContract Contract)
    //

    ICancelEventHandlerViewToContractHostAdapter m_updatingStateHandler;

    /// <summary>
    /// Protected methods need NonPublic | Instance; without NonPublic the lookup returns null.
    /// </summary>
    private static MethodInfo s_updatingStateEventAddFire = typeof ( ICommandExpanderButtonContractToViewHostAdapter ).GetMethod ( "FireUpdatingState", BindingFlags.NonPublic | BindingFlags.Instance );

    public event System.ComponentModel.CancelEventHandler UpdatingState
    {
      add
      {
        // The first subscriber registers the handler adapter with the contract, so two += calls
        // produce one UpdatingStateEventAdd.
        if ( m_UpdatingState == null )
        {
          ( ( Agilent.Vee.Contract.ICommandContract ) m_contract ).UpdatingStateEventAdd ( m_updatingStateHandler );
        }

        m_UpdatingState += value;
      }

      remove
      {
        m_UpdatingState -= value;

        // Once the last subscriber has left, the list is null and the contract registration is
        // dropped.
        if ( m_UpdatingState == null )
        {
          ( ( Agilent.Vee.Contract.ICommandContract ) m_contract ).UpdatingStateEventRemove ( m_updatingStateHandler );
        }
      }
    }

    System.ComponentModel.CancelEventHandler m_UpdatingState;

    /// <summary>
    /// Edits the same delegate list as UpdatingState but skips the contract registration logic.
    /// </summary>
    event CancelEventHandler m_updatingState
    {
      add { m_UpdatingState += value; }
      remove { m_UpdatingState -= value; }
    }

    /// <summary>
    /// The same CancelEventArgs goes to every subscriber in turn, so a Cancel set earlier is
    /// visible to later handlers and to the caller.
    /// </summary>
    protected void FireUpdatingState ( System.ComponentModel.CancelEventArgs args )
    {
      if ( m_UpdatingState != null )
      {
        m_UpdatingState ( this, args );
      }
    }

    //
    // marshaling of UpdatedState (System.EventHandler) event (ICommand view -> ICommandContract Contract)
    //

    IEventHandlerViewToContractHostAdapter m_updatedStateHandler;

    private static MethodInfo s_updatedStateEventAddFire = typeof ( ICommandExpanderButtonContractToViewHostAdapter ).GetMethod ( "FireUpdatedState", BindingFlags.NonPublic | BindingFlags.Instance );

    public event System.EventHandler UpdatedState
    {
      add
      {
        // Same rule for UpdatedState: one contract registration while any local subscriber exists,
        // none after the last one leaves.
        if ( m_UpdatedState == null )
        {
          ( ( Agilent.Vee.Contract.ICommandContract ) m_contract ).UpdatedStateEventAdd ( m_updatedStateHandler );
        }

        m_UpdatedState += value;
      }

      remove
      {
        m_UpdatedState -= value;

        if ( m_UpdatedState == null )
        {
          ( ( Agilent.Vee.Contract.ICommandContract ) m_contract ).UpdatedStateEventRemove ( m_updatedStateHandler );
        }
      }
    }

    System.EventHandler m_UpdatedState;

    event System.EventHandler m_updatedState
    {
      add { m_UpdatedState += value; }
      remove { m_UpdatedState -= value; }
    }

    protected void FireUpdatedState ( System.EventArgs args )
    {
      if ( m_UpdatedState != null )
      {
        m_UpdatedState ( this, args );
      }
    }

    //
    // marshaling of PropertyChanged (System.ComponentModel.PropertyChangedEventHandler) event (ICommand view -> ICommandContract Contract)
    //

    IPropertyChangedEventHandlerViewToContractHostAdapter m_propertyChangedHandler;

    private static MethodInfo s_propertyChangedEventAddFire = typeof ( ICommandExpanderButtonContractToViewHostAdapter ).GetMethod ( "FirePropertyChanged", BindingFlags.NonPublic | BindingFlags.Instance );

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        // Same first-subscriber registration rule for PropertyChanged.
        if ( m_PropertyChanged == null )
        {
          ( ( Agilent.Vee.Contract.ICommandContract ) m_contract ).PropertyChangedEventAdd ( m_propertyChangedHandler );
        }

        m_PropertyChanged += value;
      }

      remove
      {
        m_PropertyChanged -= value;

        if ( m_PropertyChanged == null )
        {
          ( ( Agilent.Vee.Contract.ICommandContract ) m_contract ).PropertyChangedEventRemove ( m_propertyChangedHandler );
        }
      }
    }

    System.ComponentModel.PropertyChangedEventHandler m_PropertyChanged;

    event PropertyChangedEventHandler m_propertyChanged
    {
      add { m_PropertyChanged += value; }
      remove { m_PropertyChanged -= value; }
    }

    protected void FirePropertyChanged ( System.ComponentModel.PropertyChangedEventArgs args )
    {
      if ( m_PropertyChanged != null )
      {
        m_PropertyChanged ( this, args );
      }
    }

    /// <summary>
    /// Returns the wrapped contract so a converter can unwrap it instead of wrapping twice.
    /// </summary>
    internal Agilent.Vee.Contract.ICommandExpanderButtonContract GetSourceContract ()
    {
      return m_contract;
    }
  }
}
