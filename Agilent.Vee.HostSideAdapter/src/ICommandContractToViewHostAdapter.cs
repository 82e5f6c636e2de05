/*
 * Presents a remote or local ICommandContract as the host-side ICommand view, so host code can
 * read and set command properties and subscribe to its three events without touching the contract.
 * Property reads, writes and UpdateState pass straight to the contract. Each event keeps a local
 * delegate list. One handler adapter is registered with the contract only while that list has
 * subscribers, so many host handlers cost a single contract registration. The handler adapters are
 * built in the constructor from this instance and a reflected Fire method, and each Fire method
 * raises its local event to the current subscribers.
 */
namespace Agilent.Vee.HostSideAdapter
{
  using System.AddIn.Pipeline;
  using System.ComponentModel;
  using System.Reflection;
  using System.Runtime.Remoting.Lifetime;

  public class ICommandContractToViewHostAdapter :
        Agilent.Vee.ObjectModel.ICommand
  {

    Agilent.Vee.Contract.ICommandContract m_contract;
    /// <summary>
    /// Holding a ContractHandle takes a lifetime token on the contract, keeping it alive across the
    /// add-in boundary while this adapter exists.
    /// </summary>
    ContractHandle m_handle;

    public ICommandContractToViewHostAdapter ( Agilent.Vee.Contract.ICommandContract contract )
    {
      m_contract = contract;
      m_handle = new ContractHandle ( m_contract );

      // The static MethodInfo fields are initialized before any instance constructor runs, so they
      // are already set here. Each handler adapter is created once, so the contract gets the same
      // object in both the add and the remove call.
      m_updatingStateHandler = new ICancelEventHandlerViewToContractHostAdapter ( this, s_updatingStateEventAddFire );
      m_updatedStateHandler = new IEventHandlerViewToContractHostAdapter ( this, s_updatedStateEventAddFire );
      m_propertyChangedHandler = new IPropertyChangedEventHandlerViewToContractHostAdapter ( this, s_propertyChangedEventAddFire );
    }

    #region DataConversions

    public string Category
    {
      get { return m_contract.Category; }
    }

    public string Name
    {
      get { return m_contract.Name; }
    }

    public string FullName
    {
      get { return m_contract.FullName; }
    }

    public string Caption
    {
      get { return m_contract.Caption; }
      set { m_contract.Caption = value; }
    }

    public string ToolTipText
    {
      get { return m_contract.ToolTipText; }
      set { m_contract.ToolTipText = value; }
    }

    public bool ToolTipEnabled
    {
      get { return m_contract.ToolTipEnabled; }
      set { m_contract.ToolTipEnabled = value; }
    }

    public bool Enabled
    {
      get { return m_contract.Enabled; }
      set { m_contract.Enabled = value; }
    }

    public System.Drawing.Image Image
    {
      get { return m_contract.Image; }
      set { m_contract.Image = value; }
    }

    public System.Windows.Forms.Keys KeyBinding
    {
      get { return m_contract.KeyBinding; }
      set { m_contract.KeyBinding = value; }
    }

    public void UpdateState()
    {
      m_contract.UpdateState();
    }

    #endregion

    //
    // marshaling of UpdatingState (System.ComponentModel.CancelEventHandler) event (ICommand view -> ICommandContract Contract)
    //

    ICancelEventHandlerViewToContractHostAdapter m_updatingStateHandler;

    /// <summary>
    /// NonPublic | Instance is needed because FireUpdatingState is protected; a public-only lookup
    /// would return null.
    /// </summary>
    private static MethodInfo s_updatingStateEventAddFire = typeof ( ICommandContractToViewHostAdapter ).GetMethod ( "FireUpdatingState", BindingFlags.NonPublic | BindingFlags.Instance );

    public event System.ComponentModel.CancelEventHandler UpdatingState
    {
      add
      {
        // Only the first subscriber registers with the contract, and later ones just join the
        // local list. For example, three += calls send one UpdatingStateEventAdd.
        if ( m_UpdatingState == null )
        {
          m_contract.UpdatingStateEventAdd ( m_updatingStateHandler );
        }

        m_UpdatingState += value;
      }

      remove
      {
        m_UpdatingState -= value;

        // The contract registration is dropped only when the last local subscriber is gone,
        // mirroring the add accessor.
        if ( m_UpdatingState == null )
        {
          m_contract.UpdatingStateEventRemove ( m_updatingStateHandler );
        }
      }
    }

    System.ComponentModel.CancelEventHandler m_UpdatingState;

    /// <summary>
    /// Private event whose accessors edit the same delegate list as UpdatingState but never touch
    /// the contract registration.
    /// </summary>
    event CancelEventHandler m_updatingState
    {
      add { m_UpdatingState += value; }
      remove { m_UpdatingState -= value; }
    }

    /// <summary>
    /// Every subscriber gets the same args object, so a Cancel set by one handler is seen by later
    /// handlers and by the caller holding the args.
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

    private static MethodInfo s_updatedStateEventAddFire = typeof ( ICommandContractToViewHostAdapter ).GetMethod ( "FireUpdatedState", BindingFlags.NonPublic | BindingFlags.Instance );

    public event System.EventHandler UpdatedState
    {
      add
      {
        if ( m_UpdatedState == null )
        {
          m_contract.UpdatedStateEventAdd ( m_updatedStateHandler );
        }

        m_UpdatedState += value;
      }

      remove
      {
        m_UpdatedState -= value;

        if ( m_UpdatedState == null )
        {
          m_contract.UpdatedStateEventRemove ( m_updatedStateHandler );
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

    private static MethodInfo s_propertyChangedEventAddFire = typeof ( ICommandContractToViewHostAdapter ).GetMethod ( "FirePropertyChanged", BindingFlags.NonPublic | BindingFlags.Instance );

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        // Same rule: the contract holds the handler adapter only while at least one
        // PropertyChanged subscriber is attached.
        if ( m_PropertyChanged == null )
        {
          m_contract.PropertyChangedEventAdd ( m_propertyChangedHandler );
        }

        m_PropertyChanged += value;
      }

      remove
      {
        m_PropertyChanged -= value;

        if ( m_PropertyChanged == null )
        {
          m_contract.PropertyChangedEventRemove ( m_propertyChangedHandler );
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
    /// Lets ICommandHostAdapter.ViewToContractAdapter return the original contract instead of
    /// wrapping this adapter again.
    /// </summary>
    internal Agilent.Vee.Contract.ICommandContract GetSourceContract ()
    {
      return m_contract;
    }
  }
}
