using System;
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Agilent.Vee.Contract;
using Agilent.Vee.Extensibility;

namespace Agilent.Vee.AddInSideAdapter
{
    /// <summary>
    /// Presents a host contract to the add-in as the view interface of the same name (IX for
    /// IXContract, enum X for XContract): each call goes to the contract member of that name, an
    /// event's add and remove to its XEventAdd and XEventRemove, with the arguments turned into
    /// contracts and the result into a view. Holds a lifetime token on the contract.
    /// </summary>
    internal sealed class ContractToViewAddInAdapter : RealProxy
    {
        private static readonly Dictionary<MethodInfo, MethodInfo> s_contractMethods = new Dictionary<MethodInfo, MethodInfo>();
        private static readonly Type[] s_views = typeof(IApplication).Assembly.GetTypes();

        private readonly Type m_view;
        private readonly IContract m_contract;
        private readonly ContractHandle m_handle;
        private readonly Dictionary<KeyValuePair<string, Delegate>, EventHandlerViewToContractAddInAdapter> m_handlers =
            new Dictionary<KeyValuePair<string, Delegate>, EventHandlerViewToContractAddInAdapter>();

        private ContractToViewAddInAdapter(Type view, IContract contract)
            : base(view)
        {
            m_view = view;
            m_contract = contract;
            m_handle = new ContractHandle(contract);
        }

        /// <summary>
        /// The view of a contract for the given view type: an enum, a list, event arguments, a
        /// control, or the most derived view interface whose contract the object implements. A
        /// contract that an add-in-side adapter made of a view gives that view back.
        /// </summary>
        internal static object ToView(object contract, Type view)
        {
            if (contract == null || view.IsInstanceOfType(contract))
            {
                return contract;
            }
            ISourceView source = contract as ISourceView;
            if (source != null && !RemotingServices.IsObjectOutOfAppDomain(contract))
            {
                return source.GetSourceView();
            }
            if (view.IsEnum)
            {
                return Enum.ToObject(view, Convert.ToInt32(contract));
            }
            if (view.IsGenericType && view.GetGenericTypeDefinition() == typeof(IList<>))
            {
                Type item = view.GetGenericArguments()[0];
                Type itemContract = ContractOf(item);
                return typeof(ContractToViewAddInAdapter).GetMethod("ToIList", BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(itemContract, item).Invoke(null, new object[] { contract });
            }
            if (typeof(EventArgs).IsAssignableFrom(view))
            {
                return EventArgsContractToViewAddInAdapter.ToView((IContract)contract, view);
            }
            if (view == typeof(Control))
            {
                return Control.FromHandle(((INativeHandleContract)contract).GetHandle());
            }
            Type most = view;
            foreach (Type candidate in s_views)
            {
                if (candidate.IsInterface && candidate != most && most.IsAssignableFrom(candidate)
                    && ContractOf(candidate) != null && ContractOf(candidate).IsInstanceOfType(contract))
                {
                    most = candidate;
                }
            }
            return new ContractToViewAddInAdapter(most, (IContract)contract).GetTransparentProxy();
        }

        /// <summary>
        /// The contract of a view: the one this adapter presents, a contract of the given type as
        /// it is, an enum cast, and a control by its window handle.
        /// </summary>
        internal static object ToContract(object view, Type contract)
        {
            if (view == null)
            {
                return null;
            }
            if (RemotingServices.IsTransparentProxy(view))
            {
                ContractToViewAddInAdapter adapter = RemotingServices.GetRealProxy(view) as ContractToViewAddInAdapter;
                if (adapter != null)
                {
                    return adapter.m_contract;
                }
            }
            if (contract.IsEnum)
            {
                return Enum.ToObject(contract, Convert.ToInt32(view));
            }
            Control control = view as Control;
            if (control != null && !contract.IsInstanceOfType(view))
            {
                return new ControlViewToContractAddInAdapter(control);
            }
            return view;
        }

        /// <summary>The contract type named after the view type, or null when there is none.</summary>
        private static Type ContractOf(Type view)
        {
            string name = view.IsInterface ? view.Name.Substring(1) : view.Name;
            return typeof(IApplicationContract).Assembly.GetType(
                typeof(IApplicationContract).Namespace + "." + (view.IsEnum ? name : "I" + name) + "Contract", false);
        }

        private static IList<TView> ToIList<TContract, TView>(IListContract<TContract> contract)
        {
            return CollectionAdapters.ToIList<TContract, TView>(contract,
                item => (TView)ToView(item, typeof(TView)), item => (TContract)ToContract(item, typeof(TContract)));
        }

        public override IMessage Invoke(IMessage message)
        {
            IMethodCallMessage call = (IMethodCallMessage)message;
            try
            {
                return new ReturnMessage(Call((MethodInfo)call.MethodBase, call.Args), null, 0, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }

        private object Call(MethodInfo method, object[] args)
        {
            if (method.DeclaringType == typeof(object))
            {
                if (method.Name == "Equals")
                {
                    return m_contract.Equals(ToContract(args[0], typeof(object)));
                }
                return method.Invoke(m_contract, args);
            }
            if (method.Name == "GetEnumerator")
            {
                return Enumerate();
            }
            MethodInfo target = ContractMethod(method);
            ParameterInfo[] parameters = target.GetParameters();
            object[] contractArgs = new object[args.Length];
            List<EventHandlerViewToContractAddInAdapter> created = new List<EventHandlerViewToContractAddInAdapter>();
            for (int i = 0; i < args.Length; i++)
            {
                Delegate handler = args[i] as Delegate;
                if (handler == null)
                {
                    contractArgs[i] = ToContract(args[i], parameters[i].ParameterType);
                    continue;
                }
                KeyValuePair<string, Delegate> key = new KeyValuePair<string, Delegate>(target.Name.Replace("EventRemove", "EventAdd"), handler);
                if (method.Name.StartsWith("remove_"))
                {
                    EventHandlerViewToContractAddInAdapter added;
                    if (!m_handlers.TryGetValue(key, out added))
                    {
                        // The handler was never added: there is nothing to remove.
                        return null;
                    }
                    m_handlers.Remove(key);
                    contractArgs[i] = added;
                    continue;
                }
                EventHandlerViewToContractAddInAdapter adapter = new EventHandlerViewToContractAddInAdapter(handler);
                if (method.Name.StartsWith("add_"))
                {
                    adapter.Sender = GetTransparentProxy();
                    m_handlers[key] = adapter;
                }
                created.Add(adapter);
                contractArgs[i] = adapter;
            }
            object result = ToView(target.Invoke(m_contract, contractArgs), method.ReturnType);
            foreach (EventHandlerViewToContractAddInAdapter adapter in created)
            {
                if (adapter.Sender == null)
                {
                    // A handler handed to a command's creation comes from that command.
                    adapter.Sender = result;
                }
            }
            return result;
        }

        /// <summary>The items of the enumerable contract, each as the view's item type.</summary>
        private object Enumerate()
        {
            Type item = typeof(object);
            foreach (Type implemented in m_view.GetInterfaces())
            {
                if (implemented.IsGenericType && implemented.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    item = implemented.GetGenericArguments()[0];
                }
            }
            IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
            foreach (object contract in (IEnumerable)m_contract)
            {
                items.Add(ToView(contract, item));
            }
            return items.GetEnumerator();
        }

        /// <summary>
        /// The contract member of the view member's name (add_X is XEventAdd, remove_X is
        /// XEventRemove) whose parameters take the view's arguments.
        /// </summary>
        private MethodInfo ContractMethod(MethodInfo method)
        {
            lock (s_contractMethods)
            {
                MethodInfo found;
                if (s_contractMethods.TryGetValue(method, out found))
                {
                    return found;
                }
                string name = method.Name;
                if (name.StartsWith("add_"))
                {
                    name = name.Substring(4) + "EventAdd";
                }
                else if (name.StartsWith("remove_"))
                {
                    name = name.Substring(7) + "EventRemove";
                }
                Type contract = ContractOf(m_view);
                List<Type> contracts = new List<Type>(contract.GetInterfaces());
                contracts.Insert(0, contract);
                ParameterInfo[] parameters = method.GetParameters();
                foreach (Type candidate in contracts)
                {
                    foreach (MethodInfo member in candidate.GetMethods())
                    {
                        if (member.Name == name && Fits(parameters, member.GetParameters()))
                        {
                            s_contractMethods[method] = member;
                            return member;
                        }
                    }
                }
                throw new MissingMethodException(contract.FullName, name);
            }
        }

        private static bool Fits(ParameterInfo[] view, ParameterInfo[] contract)
        {
            if (view.Length != contract.Length)
            {
                return false;
            }
            for (int i = 0; i < view.Length; i++)
            {
                Type viewType = view[i].ParameterType;
                Type contractType = contract[i].ParameterType;
                bool fits = viewType == contractType || (viewType.IsEnum && contractType.IsEnum)
                    || (typeof(IContract).IsAssignableFrom(contractType) && !viewType.IsValueType && viewType != typeof(string));
                if (!fits)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>Implemented by the adapters that make a contract of an add-in's view.</summary>
    internal interface ISourceView
    {
        object GetSourceView();
    }
}
