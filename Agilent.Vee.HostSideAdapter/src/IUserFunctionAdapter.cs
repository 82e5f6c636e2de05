/*
 * Bridges user-function objects across the add-in pipeline boundary on the host side, in both
 * directions. IUserFunctionContractToViewHostAdapter presents an IUserFunctionContract as an
 * IUserFunction. It forwards each property to the contract and wraps object-valued results with
 * the matching host adapter's ContractToViewAdapter. IUserFunctionViewToContractHostAdapter does
 * the reverse: it exposes an IUserFunction as a contract and wraps results with
 * ViewToContractAdapter. Events cross the boundary as handler contracts. The view-side adapter
 * registers its handler contract for an event only while that event has local subscribers, and the
 * contract-side adapter turns each incoming handler contract into a delegate on the view's event.
 * Each adapter keeps what it wraps, so converters can unwrap a round trip through
 * GetSourceContract or GetSourceView instead of stacking adapters.
 */
using System;
using System.Collections.Generic;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using Agilent.Vee;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Reflection;

namespace Agilent.Vee.HostSideAdapter
{
    /// <summary>
    /// Every property reads from the contract on each call and nothing is cached, so values always
    /// reflect the contract's current state.
    /// </summary>
    public class IUserFunctionContractToViewHostAdapter : IUserFunction
    {
		/// <summary>
		/// The wrapped contract, set once in the constructor and handed back unchanged by
		/// GetSourceContract.
		/// </summary>
		private IUserFunctionContract m_contract;
        /// <summary>
        /// System.AddIn's ContractHandle acquires a lifetime token on the contract, keeping it
        /// alive for as long as this adapter holds the handle. This field exists to keep that token
        /// held.
        /// </summary>
        private ContractHandle m_handle;
        /// <summary>
        /// One handler contract per event, built once in the constructor and reused. The same
        /// object is therefore passed to both the Add and the Remove call for an event, and the
        /// contract-side adapter in this file looks handlers up by that object.
        /// </summary>
        private IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectAddedHandler;
        private IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectDeletedHandler;
        private IVariableEventHandlerViewToContractHostAdapter m_contextVariableAddedHandler;
        private IVariableEventHandlerViewToContractHostAdapter m_contextVariableDeletedHandler;
        private IVeeObjectEventHandlerViewToContractHostAdapter m_veeObjectTitleChangedHandler;
        /// <summary>
        /// Each Fire method is looked up by name once for the type, and the Fire methods are
        /// reached only through these values; nothing else in this class calls them. NonPublic is
        /// needed because they are protected. Renaming a Fire method makes GetMethod return null
        /// here.
        /// </summary>
        private static MethodInfo s_veeObjectAddedEventAddFire = typeof(IUserFunctionContractToViewHostAdapter).GetMethod("FireVeeObjectAdded", BindingFlags.Instance | BindingFlags.NonPublic);
        private static MethodInfo s_veeObjectDeletedEventAddFire = typeof(IUserFunctionContractToViewHostAdapter).GetMethod("FireVeeObjectDeleted", BindingFlags.Instance | BindingFlags.NonPublic);
        private static MethodInfo s_contextVariableAddedEventAddFire = typeof(IUserFunctionContractToViewHostAdapter).GetMethod("FireContextVariableAdded", BindingFlags.Instance | BindingFlags.NonPublic);
        private static MethodInfo s_contextVariableDeletedEventAddFire = typeof(IUserFunctionContractToViewHostAdapter).GetMethod("FireContextVariableDeleted", BindingFlags.Instance | BindingFlags.NonPublic);
        private static MethodInfo s_veeObjectTitleChangedEventAddFire = typeof(IUserFunctionContractToViewHostAdapter).GetMethod("FireVeeObjectTitleChanged", BindingFlags.Instance | BindingFlags.NonPublic);
        /// <summary>
        /// Local subscriber lists. Null means no subscribers, and the event accessors use that as
        /// the signal to register with or unregister from the contract.
        /// </summary>
        private event EventHandler<VeeObjectEventArgs> m_veeObjectAdded;
        private event EventHandler<VeeObjectEventArgs> m_veeObjectDeleted;
        private event EventHandler<VariableEventArgs> m_contextVariableAdded;
        private event EventHandler<VariableEventArgs> m_contextVariableDeleted;
        private event EventHandler<VeeObjectEventArgs> m_veeObjectTitleChanged;
       
        /// <summary>
        /// Subscribes to the contract lazily. For example, adding A and then B calls
        /// VeeObjectAddedEventAdd once. Removing A leaves B and makes no contract call. Removing B
        /// leaves null and calls VeeObjectAddedEventRemove.
        /// </summary>
        public event EventHandler<VeeObjectEventArgs> VeeObjectAdded
        {
            add
            {
                // The null test must come before the +=. If it came after, the list would never be
                // null at the test and the contract registration would be skipped.
                if(m_veeObjectAdded == null)
                {
                    m_contract.VeeObjectAddedEventAdd(m_veeObjectAddedHandler);
                }
                m_veeObjectAdded += value;
            }
            remove
            {
                m_veeObjectAdded -= value;
                // Tested after the -=, so the contract is released only once the last local
                // subscriber is gone.
                if(m_veeObjectAdded == null)
                {
                    m_contract.VeeObjectAddedEventRemove(m_veeObjectAddedHandler);
                }
            }            
        }
        /// <summary>
        /// Same first-in, last-out registration with the contract as VeeObjectAdded, using its own
        /// handler contract and subscriber list.
        /// </summary>
        public event EventHandler<VeeObjectEventArgs> VeeObjectDeleted
        {
            add
            {
                if(m_veeObjectDeleted == null)
                {
                    m_contract.VeeObjectDeletedEventAdd(m_veeObjectDeletedHandler);
                }
                m_veeObjectDeleted += value;
            }
            remove
            {
                m_veeObjectDeleted -= value;
                if(m_veeObjectDeleted == null)
                {
                    m_contract.VeeObjectDeletedEventRemove(m_veeObjectDeletedHandler);
                }
            }            
        }
        /// <summary>
        /// Same lazy registration pattern, with a variable handler contract carrying
        /// VariableEventArgs.
        /// </summary>
        public event EventHandler<VariableEventArgs> ContextVariableAdded
        {
            add
            {
                if(m_contextVariableAdded == null)
                {
                    m_contract.ContextVariableAddedEventAdd(m_contextVariableAddedHandler);
                }
                m_contextVariableAdded += value;
            }
            remove
            {
                m_contextVariableAdded -= value;
                if(m_contextVariableAdded == null)
                {
                    m_contract.ContextVariableAddedEventRemove(m_contextVariableAddedHandler);
                }
            }            
        }
        /// <summary>
        /// Same lazy registration pattern; it unregisters from the contract when the last local
        /// subscriber leaves.
        /// </summary>
        public event EventHandler<VariableEventArgs> ContextVariableDeleted
        {
            add
            {
                if(m_contextVariableDeleted == null)
                {
                    m_contract.ContextVariableDeletedEventAdd(m_contextVariableDeletedHandler);
                }
                m_contextVariableDeleted += value;
            }
            remove
            {
                m_contextVariableDeleted -= value;
                if(m_contextVariableDeleted == null)
                {
                    m_contract.ContextVariableDeletedEventRemove(m_contextVariableDeletedHandler);
                }
            }            
        }
        /// <summary>
        /// Same lazy registration pattern as the other events, for title changes of objects.
        /// </summary>
        public event EventHandler<VeeObjectEventArgs> VeeObjectTitleChanged
        {
            add
            {
                if(m_veeObjectTitleChanged == null)
                {
                    m_contract.VeeObjectTitleChangedEventAdd(m_veeObjectTitleChangedHandler);
                }
                m_veeObjectTitleChanged += value;
            }
            remove
            {
                m_veeObjectTitleChanged -= value;
                if(m_veeObjectTitleChanged == null)
                {
                    m_contract.VeeObjectTitleChangedEventRemove(m_veeObjectTitleChangedHandler);
                }
            }            
        }
        
        /// <summary>
        /// No contract subscription happens here. Registration for each event waits for its first
        /// local subscriber.
        /// </summary>
        public IUserFunctionContractToViewHostAdapter(IUserFunctionContract contract)
		{
			m_contract = contract;
			m_handle = new ContractHandle(m_contract);
            // Each handler gets this instance plus the reflected Fire method for the same event,
            // so the pairs must match event by event.
            m_veeObjectAddedHandler = new IVeeObjectEventHandlerViewToContractHostAdapter(this, s_veeObjectAddedEventAddFire);
            m_veeObjectDeletedHandler = new IVeeObjectEventHandlerViewToContractHostAdapter(this, s_veeObjectDeletedEventAddFire);
            m_contextVariableAddedHandler = new IVariableEventHandlerViewToContractHostAdapter(this, s_contextVariableAddedEventAddFire);
            m_contextVariableDeletedHandler = new IVariableEventHandlerViewToContractHostAdapter(this, s_contextVariableDeletedEventAddFire);
            m_veeObjectTitleChangedHandler = new IVeeObjectEventHandlerViewToContractHostAdapter(this, s_veeObjectTitleChangedEventAddFire);
		}
        public System.Boolean IsPrivate
        {
            get
            {
                return m_contract.IsPrivate;
			}
		}

		public System.Boolean IsImported
        {
            get
            {
                return m_contract.IsImported;
			}
		}

		public ILibrary Library
        {
            get
            {
                // Wrapped on every read by ILibraryHostAdapter.ContractToViewAdapter. No wrapper
                // is cached, so two reads need not return the same object.
                return ILibraryHostAdapter.ContractToViewAdapter(m_contract.Library);
			}
		}

		public System.Boolean IsUserFunction
        {
            get
            {
                return m_contract.IsUserFunction;
			}
		}

		public System.Boolean IsCompiledFunction
        {
            get
            {
                return m_contract.IsCompiledFunction;
			}
		}

		public System.Boolean IsRemoteFunction
        {
            get
            {
                return m_contract.IsRemoteFunction;
			}
		}

		public System.String Name
        {
            get
            {
                return m_contract.Name;
			}
		}

		public System.String CallingName
        {
            get
            {
                return m_contract.CallingName;
			}
		}

		public System.String CallingNameWithInputParameters
        {
            get
            {
                return m_contract.CallingNameWithInputParameters;
			}
		}

		public IContextWindow ContextWindow
        {
            get
            {
                // Object-valued properties such as this one are converted on each read through the
                // matching host adapter, never stored.
                return IContextWindowHostAdapter.ContractToViewAdapter(m_contract.ContextWindow);
			}
		}

		public System.Boolean IsSecured
        {
            get
            {
                return m_contract.IsSecured;
			}
		}

		public IList<IVeeObject> VeeObjects
        {
            get
            {
                // CollectionAdapters.ToIList gives an IList view over the contract's list. The
                // first converter maps items contract-to-view when read, and the second maps
                // view-to-contract when items are written back, so both directions must be
                // supplied.
                return CollectionAdapters.ToIList<IVeeObjectContract, IVeeObject>(m_contract.VeeObjects, IVeeObjectHostAdapter.ContractToViewAdapter, IVeeObjectHostAdapter.ViewToContractAdapter); 
			}
		}

		public IList<IContextVariable> ContextVariables
        {
            get
            {
                // Same two-way item conversion as VeeObjects, using the context-variable adapters.
                return CollectionAdapters.ToIList<IContextVariableContract, IContextVariable>(m_contract.ContextVariables, IContextVariableHostAdapter.ContractToViewAdapter, IContextVariableHostAdapter.ViewToContractAdapter); 
			}
		}

		public IConnections Connections
        {
            get
            {
                return IConnectionsHostAdapter.ContractToViewAdapter(m_contract.Connections);
			}
		}

		public System.String Id
        {
            get
            {
                return m_contract.Id;
			}
		}

		public ICodeModel CodeModel
        {
            get
            {
                return ICodeModelHostAdapter.ContractToViewAdapter(m_contract.CodeModel);
			}
		}

		public System.String Title
        {
            get
            {
                return m_contract.Title;
			}
		}

		public System.String FullName
        {
            get
            {
                return m_contract.FullName;
			}
		}

		public System.String DeviceName
        {
            get
            {
                return m_contract.DeviceName;
			}
		}

		public IContext Context
        {
            get
            {
                return IContextHostAdapter.ContractToViewAdapter(m_contract.Context);
			}
		}

		public System.String Description
        {
            get
            {
                return m_contract.Description;
			}
		}
		
		public void MakeVisible()
        {
            m_contract.MakeVisible();
		}
		
        /// <summary>
        /// Raises the local event with this adapter as sender, not the contract. The null test
        /// covers a notification arriving while nobody is subscribed locally.
        /// </summary>
        protected void FireVeeObjectAdded(VeeObjectEventArgs args)
        {
            if(m_veeObjectAdded != null)
            {
                m_veeObjectAdded(this, args);
            }
        }
        /// <summary>
        /// Reached only through s_veeObjectDeletedEventAddFire; does nothing when no one is
        /// subscribed.
        /// </summary>
        protected void FireVeeObjectDeleted(VeeObjectEventArgs args)
        {
            if(m_veeObjectDeleted != null)
            {
                m_veeObjectDeleted(this, args);
            }
        }
        /// <summary>
        /// Reached only through s_contextVariableAddedEventAddFire; sender is this adapter.
        /// </summary>
        protected void FireContextVariableAdded(VariableEventArgs args)
        {
            if(m_contextVariableAdded != null)
            {
                m_contextVariableAdded(this, args);
            }
        }
        /// <summary>
        /// Reached only through s_contextVariableDeletedEventAddFire; does nothing when no one is
        /// subscribed.
        /// </summary>
        protected void FireContextVariableDeleted(VariableEventArgs args)
        {
            if(m_contextVariableDeleted != null)
            {
                m_contextVariableDeleted(this, args);
            }
        }
        /// <summary>
        /// Reached only through s_veeObjectTitleChangedEventAddFire; sender is this adapter.
        /// </summary>
        protected void FireVeeObjectTitleChanged(VeeObjectEventArgs args)
        {
            if(m_veeObjectTitleChanged != null)
            {
                m_veeObjectTitleChanged(this, args);
            }
        }
        /// <summary>
        /// Lets a converter unwrap this adapter back to its contract instead of layering a
        /// view-to-contract adapter over it. IUserFunctionLibraryHostAdapter does the same kind of
        /// round-trip unwrapping for library objects.
        /// </summary>
        internal IUserFunctionContract GetSourceContract()
        {
            return m_contract;
        }
    }
}

namespace Agilent.Vee.HostSideAdapter
{
	/// <summary>
	/// ContractBase supplies the IContract plumbing such as lifetime tokens. Every property reads
	/// through to the view on each call and wraps object values with a ViewToContractAdapter
	/// converter.
	/// </summary>
	public class IUserFunctionViewToContractHostAdapter : ContractBase, IUserFunctionContract
	{
		private IUserFunction m_view;
        /// <summary>
        /// Each map links an incoming handler contract to the delegate built for it, because
        /// removal needs that exact delegate instance. A fresh adapter's Handler would not match
        /// the one already subscribed.
        /// </summary>
        private Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> m_veeObjectAddedHandlers;
        private Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> m_veeObjectDeletedHandlers;
        private Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> m_contextVariableAddedHandlers;
        private Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>> m_contextVariableDeletedHandlers;
        private Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>> m_veeObjectTitleChangedHandlers;

		public IUserFunctionViewToContractHostAdapter(IUserFunction view)
		{
			m_view = view;
            // All five maps are created up front, so the Add and Remove methods never meet a null
            // map.
            m_veeObjectAddedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
            m_veeObjectDeletedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
            m_contextVariableAddedHandlers = new Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>>();
            m_contextVariableDeletedHandlers = new Dictionary<IVariableEventHandlerContract, EventHandler<VariableEventArgs>>();
            m_veeObjectTitleChangedHandlers = new Dictionary<IVeeObjectEventHandlerContract, EventHandler<VeeObjectEventArgs>>();
		}

		public System.Boolean IsPrivate
        {
            get
            {
                return m_view.IsPrivate;
			}
		}

		public System.Boolean IsImported
        {
            get
            {
                return m_view.IsImported;
			}
		}

		public ILibraryContract Library
        {
            get
            {
                return ILibraryHostAdapter.ViewToContractAdapter(m_view.Library);
			}
		}

		public System.Boolean IsUserFunction
        {
            get
            {
                return m_view.IsUserFunction;
			}
		}

		public System.Boolean IsCompiledFunction
        {
            get
            {
                return m_view.IsCompiledFunction;
			}
		}

		public System.Boolean IsRemoteFunction
        {
            get
            {
                return m_view.IsRemoteFunction;
			}
		}

		public System.String Name
        {
            get
            {
                return m_view.Name;
			}
		}

		public System.String CallingName
        {
            get
            {
                return m_view.CallingName;
			}
		}

		public System.String CallingNameWithInputParameters
        {
            get
            {
                return m_view.CallingNameWithInputParameters;
			}
		}

		public IContextWindowContract ContextWindow
        {
            get
            {
                return IContextWindowHostAdapter.ViewToContractAdapter(m_view.ContextWindow);
			}
		}

		public System.Boolean IsSecured
        {
            get
            {
                return m_view.IsSecured;
			}
		}

		public IListContract<IVeeObjectContract> VeeObjects
        {
            get
            {
                // ToIListContract wraps the view's list for the contract side. Items going out are
                // converted view-to-contract, and items written in are converted contract-to-view.
                return CollectionAdapters.ToIListContract<IVeeObject, IVeeObjectContract>(m_view.VeeObjects, IVeeObjectHostAdapter.ViewToContractAdapter, IVeeObjectHostAdapter.ContractToViewAdapter); 
			}
		}

		public IListContract<IContextVariableContract> ContextVariables
        {
            get
            {
                return CollectionAdapters.ToIListContract<IContextVariable, IContextVariableContract>(m_view.ContextVariables, IContextVariableHostAdapter.ViewToContractAdapter, IContextVariableHostAdapter.ContractToViewAdapter); 
			}
		}

		public IConnectionsContract Connections
        {
            get
            {
                return IConnectionsHostAdapter.ViewToContractAdapter(m_view.Connections);
			}
		}

		public System.String Id
        {
            get
            {
                return m_view.Id;
			}
		}

		public ICodeModelContract CodeModel
        {
            get
            {
                return ICodeModelHostAdapter.ViewToContractAdapter(m_view.CodeModel);
			}
		}

		public System.String Title
        {
            get
            {
                return m_view.Title;
			}
		}

		public System.String FullName
        {
            get
            {
                return m_view.FullName;
			}
		}

		public System.String DeviceName
        {
            get
            {
                return m_view.DeviceName;
			}
		}

		public IContextContract Context
        {
            get
            {
                return IContextHostAdapter.ViewToContractAdapter(m_view.Context);
			}
		}

		public System.String Description
        {
            get
            {
                return m_view.Description;
			}
		}
		
		public void MakeVisible()
        {
            m_view.MakeVisible();
		}

        /// <summary>
        /// Wraps the handler contract in a delegate, subscribes it to the view's event, then
        /// records it under the handler. If the same handler is added again, another delegate is
        /// subscribed and the map keeps only the newest one.
        /// </summary>
        public void VeeObjectAddedEventAdd(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> handlerEvent = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.VeeObjectAdded += handlerEvent;
            m_veeObjectAddedHandlers[handler] = handlerEvent;
        }
        /// <summary>
        /// A handler that was never added, or was already removed, is ignored. Otherwise its entry
        /// is dropped and the stored delegate is unsubscribed from the view.
        /// </summary>
        public void VeeObjectAddedEventRemove(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> handlerEvent;
            if(m_veeObjectAddedHandlers.TryGetValue(handler, out handlerEvent))
            {
                m_veeObjectAddedHandlers.Remove(handler);
                m_view.VeeObjectAdded -= handlerEvent;
            }
        }
        /// <summary>
        /// Same wrap, subscribe and record sequence as VeeObjectAddedEventAdd, for the deleted
        /// event.
        /// </summary>
        public void VeeObjectDeletedEventAdd(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> handlerEvent = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.VeeObjectDeleted += handlerEvent;
            m_veeObjectDeletedHandlers[handler] = handlerEvent;
        }
        /// <summary>
        /// Looks up the stored delegate. An unknown handler is ignored.
        /// </summary>
        public void VeeObjectDeletedEventRemove(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> handlerEvent;
            if(m_veeObjectDeletedHandlers.TryGetValue(handler, out handlerEvent))
            {
                m_veeObjectDeletedHandlers.Remove(handler);
                m_view.VeeObjectDeleted -= handlerEvent;
            }
        }
        /// <summary>
        /// Same sequence, using the variable handler adapter that produces an EventHandler of
        /// VariableEventArgs.
        /// </summary>
        public void ContextVariableAddedEventAdd(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> handlerEvent = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.ContextVariableAdded += handlerEvent;
            m_contextVariableAddedHandlers[handler] = handlerEvent;
        }
        public void ContextVariableAddedEventRemove(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> handlerEvent;
            if(m_contextVariableAddedHandlers.TryGetValue(handler, out handlerEvent))
            {
                m_contextVariableAddedHandlers.Remove(handler);
                m_view.ContextVariableAdded -= handlerEvent;
            }
        }
        /// <summary>
        /// Same wrap, subscribe and record sequence, for deleted context variables.
        /// </summary>
        public void ContextVariableDeletedEventAdd(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> handlerEvent = new IVariableEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.ContextVariableDeleted += handlerEvent;
            m_contextVariableDeletedHandlers[handler] = handlerEvent;
        }
        public void ContextVariableDeletedEventRemove(IVariableEventHandlerContract handler)
        {
            EventHandler<VariableEventArgs> handlerEvent;
            if(m_contextVariableDeletedHandlers.TryGetValue(handler, out handlerEvent))
            {
                m_contextVariableDeletedHandlers.Remove(handler);
                m_view.ContextVariableDeleted -= handlerEvent;
            }
        }
        /// <summary>
        /// Same wrap, subscribe and record sequence, for object title changes.
        /// </summary>
        public void VeeObjectTitleChangedEventAdd(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> handlerEvent = new IVeeObjectEventHandlerContractToViewHostAdapter(handler).Handler;
            m_view.VeeObjectTitleChanged += handlerEvent;
            m_veeObjectTitleChangedHandlers[handler] = handlerEvent;
        }
        public void VeeObjectTitleChangedEventRemove(IVeeObjectEventHandlerContract handler)
        {
            EventHandler<VeeObjectEventArgs> handlerEvent;
            if(m_veeObjectTitleChangedHandlers.TryGetValue(handler, out handlerEvent))
            {
                m_veeObjectTitleChangedHandlers.Remove(handler);
                m_view.VeeObjectTitleChanged -= handlerEvent;
            }
        }
        /// <summary>
        /// Returns the wrapped view, so converters can hand back the original object rather than
        /// wrapping an adapter again.
        /// </summary>
        internal IUserFunction GetSourceView()
        {
            return m_view;
        }
    }
}
