/*
 * Exposes a host-side ICommand view as an ICommandContract for the add-in boundary, with
 * ContractBase supplying the contract plumbing and lifetime handling. Property reads, writes and
 * UpdateState go straight to the view. For each of the three events, an incoming handler contract
 * is wrapped in a contract-to-view adapter and its delegate is subscribed to the view. A
 * dictionary keyed by the handler contract remembers that delegate so the remove call can detach
 * the same one. ICommandHostAdapter unwraps instances of this exact type through GetSourceView.
 */
namespace Agilent.Vee.HostSideAdapter
{
  using System.AddIn.Pipeline;
  using System.AddIn.Contract;
  using System.Collections.Generic;
  using System.ComponentModel;

  public class ICommandViewToContractHostAdapter :
    ContractBase,
    Agilent.Vee.Contract.ICommandContract
  {
    Agilent.Vee.ObjectModel.ICommand m_view;
    /// <summary>
    /// The value is the delegate actually subscribed. A delegate from a fresh adapter would have a
    /// different target, and -= would not match it.
    /// </summary>
    Dictionary<Agilent.Vee.Contract.ICancelEventHandlerContract, CancelEventHandler> m_updatingStateHandlers;
    Dictionary<Agilent.Vee.Contract.IEventHandlerContract, System.EventHandler> m_updatedStateHandlers;
    Dictionary<Agilent.Vee.Contract.IPropertyChangedEventHandlerContract, PropertyChangedEventHandler> m_propertyChangedHandlers;

    public ICommandViewToContractHostAdapter ( Agilent.Vee.ObjectModel.ICommand view )
    {
      m_view = view;
      m_updatingStateHandlers = new Dictionary<Agilent.Vee.Contract.ICancelEventHandlerContract, System.ComponentModel.CancelEventHandler> ();
      m_updatedStateHandlers = new Dictionary<Agilent.Vee.Contract.IEventHandlerContract, System.EventHandler> ();
      m_propertyChangedHandlers = new Dictionary<Agilent.Vee.Contract.IPropertyChangedEventHandlerContract, System.ComponentModel.PropertyChangedEventHandler> ();
    }

    #region DataConversions

    public string Category
    {
      get { return m_view.Category; }
    }

    public string Name
    {
      get { return m_view.Name; }
    }

    public string FullName
    {
      get { return m_view.FullName; }
    }

    public string Caption
    {
      get { return m_view.Caption; }
      set { m_view.Caption = value; }
    }

    public string ToolTipText
    {
      get { return m_view.ToolTipText; }
      set { m_view.ToolTipText = value; }
    }

    public bool ToolTipEnabled
    {
      get { return m_view.ToolTipEnabled; }
      set { m_view.ToolTipEnabled = value; }
    }

    public bool Enabled
    {
      get { return m_view.Enabled; }
      set { m_view.Enabled = value; }
    }

    public System.Drawing.Image Image
    {
      get { return m_view.Image; }
      set { m_view.Image = value; }
    }

    public System.Windows.Forms.Keys KeyBinding
    {
      get { return m_view.KeyBinding; }
      set { m_view.KeyBinding = value; }
    }

    public void UpdateState()
    {
      m_view.UpdateState();
    }

    #endregion

    //
    // marshaling of UpdatingState (System.ComponentModel.CancelEventHandler) event (ICommand view -> ICommandContract Contract)
    //

    public void UpdatingStateEventAdd ( Agilent.Vee.Contract.ICancelEventHandlerContract handler )
    {
      // Wraps the remote handler so the view can call it as a normal CancelEventHandler.
      System.ComponentModel.CancelEventHandler viewHandler = new ICancelEventHandlerContractToViewHostAdapter( handler ).Handler;
      m_view.UpdatingState += viewHandler;
      // A repeated handler overwrites its entry. Adding it twice leaves two subscriptions on the
      // view but only the second delegate here.
      m_updatingStateHandlers[handler] = viewHandler;
    }

    public void UpdatingStateEventRemove ( Agilent.Vee.Contract.ICancelEventHandlerContract handler )
    {
      System.ComponentModel.CancelEventHandler viewHandler;

      // Unknown or already-removed handlers are ignored.
      if ( m_updatingStateHandlers.TryGetValue ( handler, out viewHandler ) )
      {
        m_updatingStateHandlers.Remove ( handler );
        m_view.UpdatingState -= viewHandler;
      }
    }

    //
    // marshaling of UpdatedState (System.EventHandler) event (ICommand view -> ICommandContract Contract)
    //

    public void UpdatedStateEventAdd ( Agilent.Vee.Contract.IEventHandlerContract handler )
    {
      // Same wrap, subscribe and remember steps as UpdatingState.
      System.EventHandler viewHandler = new IEventHandlerContractToViewHostAdapter( handler ).Handler;
      m_view.UpdatedState += viewHandler;
      m_updatedStateHandlers[handler] = viewHandler;
    }

    public void UpdatedStateEventRemove ( Agilent.Vee.Contract.IEventHandlerContract handler )
    {
      System.EventHandler viewHandler;

      if ( m_updatedStateHandlers.TryGetValue ( handler, out viewHandler ) )
      {
        m_updatedStateHandlers.Remove ( handler );
        m_view.UpdatedState -= viewHandler;
      }
    }

    //
    // marshaling of PropertyChanged (System.ComponentModel.PropertyChangedEventHandler) event (ICommand view -> ICommandContract Contract)
    //

    public void PropertyChangedEventAdd ( Agilent.Vee.Contract.IPropertyChangedEventHandlerContract handler )
    {
      System.ComponentModel.PropertyChangedEventHandler viewHandler = new IPropertyChangedEventHandlerContractToViewHostAdapter( handler ).Handler;
      m_view.PropertyChanged += viewHandler;
      m_propertyChangedHandlers[handler] = viewHandler;
    }

    public void PropertyChangedEventRemove ( Agilent.Vee.Contract.IPropertyChangedEventHandlerContract handler )
    {
      System.ComponentModel.PropertyChangedEventHandler viewHandler;

      // Same lookup-then-detach steps; nothing happens for a handler not in the map.
      if ( m_propertyChangedHandlers.TryGetValue ( handler, out viewHandler ) )
      {
        m_propertyChangedHandlers.Remove ( handler );
        m_view.PropertyChanged -= viewHandler;
      }
    }

    /// <summary>
    /// Used by ICommandHostAdapter.ContractToViewAdapter to return the original view for a local
    /// adapter.
    /// </summary>
    internal Agilent.Vee.ObjectModel.ICommand GetSourceView ()
    {
      return m_view;
    }
  }
}
