/*
 * Exposes a host-side ICommandExpanderButton view as an ICommandExpanderButtonContract so it can
 * be passed across the add-in boundary. ContractBase supplies the contract plumbing and lifetime
 * handling. Property and method calls go to the view through its ICommand interface, and
 * CommandLinks is converted with ICommandLinkCollectionHostAdapter each time it is read. For each
 * event, an incoming handler contract is wrapped in a contract-to-view adapter whose delegate is
 * subscribed to the view. A dictionary keyed by the handler contract keeps that delegate so a
 * later remove detaches exactly that one.
 */
namespace Agilent.Vee.HostSideAdapter
{
  using System.AddIn.Pipeline;
  using System.AddIn.Contract;
  using System.Collections.Generic;
  using System.ComponentModel;

  public class ICommandExpanderButtonViewToContractHostAdapter :
    ContractBase,
    Agilent.Vee.Contract.ICommandExpanderButtonContract
  {
    Agilent.Vee.ObjectModel.ICommandExpanderButton m_view;
    /// <summary>
    /// Keyed by the handler contract from the add call, holding the delegate actually subscribed to
    /// the view. Remove looks it up here because a delegate from a new adapter has a different
    /// target and would not match on -=.
    /// </summary>
    Dictionary<Agilent.Vee.Contract.ICancelEventHandlerContract, CancelEventHandler> m_updatingStateHandlers;
    Dictionary<Agilent.Vee.Contract.IEventHandlerContract, System.EventHandler> m_updatedStateHandlers;
    Dictionary<Agilent.Vee.Contract.IPropertyChangedEventHandlerContract, PropertyChangedEventHandler> m_propertyChangedHandlers;

    public ICommandExpanderButtonViewToContractHostAdapter ( Agilent.Vee.ObjectModel.ICommandExpanderButton view )
    {
      m_view = view;
      m_updatingStateHandlers = new Dictionary<Agilent.Vee.Contract.ICancelEventHandlerContract, System.ComponentModel.CancelEventHandler> ();
      m_updatedStateHandlers = new Dictionary<Agilent.Vee.Contract.IEventHandlerContract, System.EventHandler> ();
      m_propertyChangedHandlers = new Dictionary<Agilent.Vee.Contract.IPropertyChangedEventHandlerContract, System.ComponentModel.PropertyChangedEventHandler> ();
    }

    #region DataConversions

    /// <summary>
    /// Builds a contract for the view's link collection on every read.
    /// </summary>
    public Agilent.Vee.Contract.ICommandLinkCollectionContract CommandLinks
    {
      get { return ICommandLinkCollectionHostAdapter.ViewToContractAdapter( m_view.CommandLinks ); }
    }

    public string Category
    {
      // Inherited command members are reached through the view's ICommand interface.
      get { return (m_view as Agilent.Vee.ObjectModel.ICommand).Category ; }
    }
    
    public string Name
    {
      get { return ( m_view as Agilent.Vee.ObjectModel.ICommand ).Name; }
    }

    public string FullName
    {
      get { return ( m_view as Agilent.Vee.ObjectModel.ICommand ).FullName; }
    }

    public string Caption
    {
      get { return ( m_view as Agilent.Vee.ObjectModel.ICommand ).Caption; }
      set { ( m_view as Agilent.Vee.ObjectModel.ICommand ).Caption = value; }
    }

    public string ToolTipText
    {
      get { return ( m_view as Agilent.Vee.ObjectModel.ICommand ).ToolTipText; }
      set { ( m_view as Agilent.Vee.ObjectModel.ICommand ).ToolTipText = value; }
    }

    public bool ToolTipEnabled
    {
      get { return ( m_view as Agilent.Vee.ObjectModel.ICommand ).ToolTipEnabled; }
      set { ( m_view as Agilent.Vee.ObjectModel.ICommand ).ToolTipEnabled = value; }
    }

    public bool Enabled
    {
      get { return ( m_view as Agilent.Vee.ObjectModel.ICommand ).Enabled; }
      set { ( m_view as Agilent.Vee.ObjectModel.ICommand ).Enabled = value; }
    }

    public System.Drawing.Image Image
    {
      get { return ( m_view as Agilent.Vee.ObjectModel.ICommand ).Image; }
      set { ( m_view as Agilent.Vee.ObjectModel.ICommand ).Image = value; }
    }

    public System.Windows.Forms.Keys KeyBinding
    {
      get { return ( m_view as Agilent.Vee.ObjectModel.ICommand ).KeyBinding; }
      set { ( m_view as Agilent.Vee.ObjectModel.ICommand ).KeyBinding = value; }
    }

    public void UpdateState()
    {
      ( m_view as Agilent.Vee.ObjectModel.ICommand ).UpdateState();
    }

    #endregion

    //
    // marshaling of UpdatingState (System.ComponentModel.CancelEventHandler) event (ICommand view -> ICommandContract Contract)
    //

    public void UpdatingStateEventAdd ( Agilent.Vee.Contract.ICancelEventHandlerContract handler )
    {
      // Wraps the remote handler so the view's event can call it as an ordinary
      // CancelEventHandler.
      System.ComponentModel.CancelEventHandler viewHandler = new ICancelEventHandlerContractToViewHostAdapter( handler ).Handler;
      ( m_view as Agilent.Vee.ObjectModel.ICommand ).UpdatingState += viewHandler;
      // The indexer overwrites a repeated key. Adding the same handler twice subscribes two
      // delegates but keeps only the second here, so one remove detaches only that one.
      m_updatingStateHandlers[handler] = viewHandler;
    }

    public void UpdatingStateEventRemove ( Agilent.Vee.Contract.ICancelEventHandlerContract handler )
    {
      System.ComponentModel.CancelEventHandler viewHandler;

      // A handler that was never added, or was already removed, is ignored.
      if ( m_updatingStateHandlers.TryGetValue ( handler, out viewHandler ) )
      {
        // The entry is dropped from the map before unsubscribing, and both steps use the delegate
        // found by the lookup.
        m_updatingStateHandlers.Remove ( handler );
        ( m_view as Agilent.Vee.ObjectModel.ICommand ).UpdatingState -= viewHandler;
      }
    }

    //
    // marshaling of UpdatedState (System.EventHandler) event (ICommand view -> ICommandContract Contract)
    //

    public void UpdatedStateEventAdd ( Agilent.Vee.Contract.IEventHandlerContract handler )
    {
      // Same steps as UpdatingState: wrap the handler, subscribe its delegate, remember it by
      // handler.
      System.EventHandler viewHandler = new IEventHandlerContractToViewHostAdapter( handler ).Handler;
      ( m_view as Agilent.Vee.ObjectModel.ICommand ).UpdatedState += viewHandler;
      m_updatedStateHandlers[handler] = viewHandler;
    }

    public void UpdatedStateEventRemove ( Agilent.Vee.Contract.IEventHandlerContract handler )
    {
      System.EventHandler viewHandler;

      if ( m_updatedStateHandlers.TryGetValue ( handler, out viewHandler ) )
      {
        m_updatedStateHandlers.Remove ( handler );
        ( m_view as Agilent.Vee.ObjectModel.ICommand ).UpdatedState -= viewHandler;
      }
    }

    //
    // marshaling of PropertyChanged (System.ComponentModel.PropertyChangedEventHandler) event (ICommand view -> ICommandContract Contract)
    //

    public void PropertyChangedEventAdd ( Agilent.Vee.Contract.IPropertyChangedEventHandlerContract handler )
    {
      // Same wrap, subscribe and remember steps for PropertyChanged.
      System.ComponentModel.PropertyChangedEventHandler viewHandler = new IPropertyChangedEventHandlerContractToViewHostAdapter( handler ).Handler;
      ( m_view as Agilent.Vee.ObjectModel.ICommand ).PropertyChanged += viewHandler;
      m_propertyChangedHandlers[handler] = viewHandler;
    }

    public void PropertyChangedEventRemove ( Agilent.Vee.Contract.IPropertyChangedEventHandlerContract handler )
    {
      System.ComponentModel.PropertyChangedEventHandler viewHandler;

      if ( m_propertyChangedHandlers.TryGetValue ( handler, out viewHandler ) )
      {
        m_propertyChangedHandlers.Remove ( handler );
        ( m_view as Agilent.Vee.ObjectModel.ICommand ).PropertyChanged -= viewHandler;
      }
    }

    /// <summary>
    /// Returns the wrapped view so a converter can unwrap instead of wrapping twice.
    /// </summary>
    internal Agilent.Vee.ObjectModel.ICommandExpanderButton GetSourceView ()
    {
      return m_view;
    }
  }
}
