/*
 * Presents an IExtensibleVeeObjectContract from an add-in as a Windows Forms control that the host
 * can place and drive. The constructor takes a lifetime handle on the contract, asks the contract
 * for its WPF element and hosts that element as this ElementHost's child, then builds the handlers
 * for the ModifiedSet and TerminalChanged events. Object members forward to the contract, and
 * terminal lists and the application are converted at the boundary. For each event, the first
 * local subscriber registers with the contract and the last one unregisters. The Fire methods
 * raise the events locally with this adapter as sender.
 */
using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;
using EventHandler = System.EventHandler;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary>
    /// The attribute lets the System.AddIn pipeline discover this type as a host-side adapter.
    /// </summary>
    [HostAdapter]
    class IExtensibleVeeObjectContractToViewHostAdapter : System.Windows.Forms.Integration.ElementHost, IExtensibleVeeObject
    {
        IExtensibleVeeObjectContract m_contract;

        ContractHandle m_handle;


        public IExtensibleVeeObjectContractToViewHostAdapter(IExtensibleVeeObjectContract contract)
        {
            m_contract = contract;
            m_handle =
                new System.AddIn.Pipeline.ContractHandle(m_contract);


            // The contract's control arrives as an element contract; FrameworkElementAdapters
            // turns it back into a framework element, and the cast gives the UIElement that
            // ElementHost.Child takes.
            this.Child = (System.Windows.UIElement)FrameworkElementAdapters.ContractToViewAdapter(contract.GetControl());

            // Each handler pairs this instance with a Fire method's MethodInfo; the static fields
            // are set before this constructor runs, so those values are already available.
            ModifiedSet_Handler = new IEventHandlerViewToContractHostAdapter(
                this,
                s_ModifiedSetEventAddFire
            );

            m_terminalChangedHandler = new IEventHandlerViewToContractHostAdapter(
                this,
                s_terminalChangedEventAddFire
            );
        }

        #region IViewObject Members
        /// <summary>
        /// Read from the contract on every access; the view keeps no copy.
        /// </summary>
        public string Title
        {
            get
            {
                return (m_contract.GetTitle());
            }
        }

        public string ErrorOutput
        {
            get
            {
                return m_contract.GetErrorOutput();
            }
            set
            {
                m_contract.SetErrorOutput(value);
            }
        }

        public void SetObjectData(string data)
        {
            m_contract.SetObjectData(data);
        }

        public string GetObjectData()
        {
            return (m_contract.GetObjectData());
        }


        public void ShowHelp()
        {
            m_contract.ShowHelp();
        }


        /// <summary>
        /// Each read builds a new list adapter over the contract's current list. Items are
        /// converted to EvoTerminal on the way out and back to IEvoTerminalContract on the way in,
        /// so the host can both read and write the list.
        /// </summary>
        public IList<EvoTerminal> DataOutputs
        {
            get
            {
                return CollectionAdapters.ToIList(
                    m_contract.GetDataOutputs(),
                    new Converter<IEvoTerminalContract, EvoTerminal>(
                        EvoTerminalContractToViewHostAdapter.ContractToViewAdapater
                    ),
                    new Converter<EvoTerminal, IEvoTerminalContract>(
                        EvoTerminalContractToViewHostAdapter.ViewToContractAdapater
                    )
                );
            }
        }

        /// <summary>
        /// Uses the same conversion as DataOutputs, applied to the contract's data inputs.
        /// </summary>
        public IList<EvoTerminal> DataInputs
        {
            get
            {
                return CollectionAdapters.ToIList(
                    m_contract.GetDataInputs(),
                    new Converter<IEvoTerminalContract, EvoTerminal>(
                        EvoTerminalContractToViewHostAdapter.ContractToViewAdapater
                    ),
                    new Converter<EvoTerminal, IEvoTerminalContract>(
                        EvoTerminalContractToViewHostAdapter.ViewToContractAdapater
                    )
                );
            }
        }

        /// <summary>
        /// Uses the same conversion for control inputs.
        /// </summary>
        public IList<EvoTerminal> ControlInputs
        {
            get
            {
                return CollectionAdapters.ToIList(
                    m_contract.GetControlInputs(),
                    new Converter<IEvoTerminalContract, EvoTerminal>(
                        EvoTerminalContractToViewHostAdapter.ContractToViewAdapater
                    ),
                    new Converter<EvoTerminal, IEvoTerminalContract>(
                        EvoTerminalContractToViewHostAdapter.ViewToContractAdapater
                    )
                );
            }
        }

        public void PreRun()
        {
            m_contract.PreRun();
        }

        public void PostRun()
        {
            m_contract.PostRun();
        }

        public void Execute()
        {
            m_contract.Execute();
        }

        /// <summary>
        /// The control handed out is this ElementHost, which carries the add-in's element as its
        /// child.
        /// </summary>
        public System.Windows.Forms.Control GetControl()
        {
            return this;
        }

        public int DefaultWidth
        {
            get { return m_contract.GetDefaultWidth(); }
        }

        public int DefaultHeight
        {
            get { return m_contract.GetDefaultHeight(); }
        }

        /// <summary>
        /// Terminal added and removed notifications pass the terminal name to the contract
        /// unchanged.
        /// </summary>
        public void InputEvoTerminalAdded(string name)
        {
            m_contract.InputEvoTerminalAdded(name);
        }

        public void InputEvoTerminalRemoved(string name)
        {
            m_contract.InputEvoTerminalRemoved(name);
        }

        public void ControlEvoTerminalAdded(string name)
        {
            m_contract.ControlEvoTerminalAdded(name);
        }

        public void ControlEvoTerminalRemoved(string name)
        {
            m_contract.ControlEvoTerminalRemoved(name);
        }

        /// <summary>
        /// Converts the host application view to a contract through IApplicationHostAdapter before
        /// passing it across.
        /// </summary>
        public void GetCurrentApplication(IApplication application)
        {
            m_contract.GetCurrentApplication(
                IApplicationHostAdapter.ViewToContractAdapter(
                    application
                )
            );
        }
        #endregion
        #region IViewObject Event Members
        /// <summary>
        /// The single ModifiedSet_Handler is added to the contract when m_ModifiedSet goes from
        /// null to one subscriber and is removed once the last subscriber leaves. The contract
        /// therefore sees one registration however many local subscribers there are.
        /// </summary>
        public event EventHandler ModifiedSet
        {
            add
            {
                if (this.m_ModifiedSet == null)
                {
                    m_contract.ModifiedSetEventAdd(ModifiedSet_Handler);
                }
                m_ModifiedSet += value;
            }
            remove
            {
                m_ModifiedSet -= value;
                if (this.m_ModifiedSet == null)
                {
                    m_contract.ModifiedSetEventRemove(ModifiedSet_Handler);
                }
            }
        }
     
        private event EventHandler m_ModifiedSet;
        /// <summary>
        /// Resolved by name among non-public instance methods; Fire_ModifiedSet is internal, so it
        /// falls under NonPublic.
        /// </summary>
        static MethodInfo s_ModifiedSetEventAddFire = typeof(IExtensibleVeeObjectContractToViewHostAdapter).GetMethod(
            "Fire_ModifiedSet",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        IEventHandlerViewToContractHostAdapter ModifiedSet_Handler;
        
        /// <summary>
        /// Raises ModifiedSet to local subscribers with this adapter as sender; with no subscribers
        /// it returns without doing anything.
        /// </summary>
        internal virtual void Fire_ModifiedSet(EventArgs args)
        {
            if (m_ModifiedSet == null)
                return;

            m_ModifiedSet(this,  args);
        }
        
        #endregion
        #region IExtensibleVeeObject Content Members
        /// <summary>
        /// Uses the same registration scheme as ModifiedSet, with m_terminalChangedHandler.
        /// </summary>
        public event EventHandler TerminalChanged
        {
            add
            {
                if (this.m_terminalChanged == null)
                {
                    m_contract.TerminalChangedEventAdd(m_terminalChangedHandler);
                }
                m_terminalChanged += value;
            }
            remove
            {
                m_terminalChanged -= value;
                if (this.m_terminalChanged == null)
                {
                    m_contract.TerminalChangedEventRemove(m_terminalChangedHandler);
                }
            }
        }
     
        private event EventHandler m_terminalChanged;
        static MethodInfo s_terminalChangedEventAddFire = typeof(IExtensibleVeeObjectContractToViewHostAdapter).GetMethod(
            "Fire_TerminalChanged",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        IEventHandlerViewToContractHostAdapter m_terminalChangedHandler;
        
        /// <summary>
        /// Has the same effect as Fire_ModifiedSet, written as a non-null test instead of an early
        /// return.
        /// </summary>
        internal virtual void Fire_TerminalChanged(EventArgs args)
        {
            if (m_terminalChanged != null)
            {
                m_terminalChanged(this, args);
            }
        }
        
        #endregion
    }
}
