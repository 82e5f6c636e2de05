using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;

/// <summary>
/// Builds, in memory, the delegate bridge class for one source type: a DelegateBridge with a
/// public constructor (managed2Vee, idNPort, evsaTroEvent) and, for each event X, a method
/// DelegateFunc_X of the event's delegate signature that hands the event on through
/// DelegateBridge.RaiseEvent.
/// </summary>
public class DelegateBridgeAssemblyGenerator
{
	private string m_assemblyVersionNumber;
	private string m_className;
	private ArrayList m_delegateTypes;
	private ArrayList m_eventNames;
	private Assembly m_compiledAssembly;
	private Exception m_generateException;

	public DelegateBridgeAssemblyGenerator(string assemblyVersionNumber, string className,
		ArrayList delegateTypes, ArrayList eventNames)
	{
		m_assemblyVersionNumber = assemblyVersionNumber;
		m_className = className;
		m_delegateTypes = delegateTypes;
		m_eventNames = eventNames;
	}

	/// <summary>
	/// Null until GenerateAndCompileInMemory has succeeded.
	/// </summary>
	public Assembly CompiledAssembly
	{
		get
		{
			return m_compiledAssembly;
		}
	}

	/// <summary>
	/// What stopped the last GenerateAndCompileInMemory, or null.
	/// </summary>
	public Exception GenerateException
	{
		get
		{
			return m_generateException;
		}
	}

	/// <summary>
	/// Failures are kept in GenerateException rather than thrown.
	/// </summary>
	public void GenerateAndCompileInMemory()
	{
		m_generateException = null;
		try
		{
			AssemblyName name = new AssemblyName(m_className);
			name.Version = new Version(m_assemblyVersionNumber);
			AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run);
			ModuleBuilder module = assembly.DefineDynamicModule(m_className);
			TypeBuilder type = module.DefineType(m_className, TypeAttributes.Public | TypeAttributes.Class, typeof(DelegateBridge));

			DefineConstructor(type);
			for (int i = 0; i < m_delegateTypes.Count; i++)
			{
				DefineDelegateFunc(type, (Type)m_delegateTypes[i], (string)m_eventNames[i]);
			}

			type.CreateType();
			m_compiledAssembly = assembly;
		}
		catch (Exception e)
		{
			m_generateException = e;
		}
	}

	private static void DefineConstructor(TypeBuilder type)
	{
		Type[] args = new Type[] { typeof(object), typeof(IntPtr), typeof(EvsaTroEvent) };
		ConstructorInfo baseConstructor = typeof(DelegateBridge).GetConstructor(
			BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args, null);
		ILGenerator il = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, args).GetILGenerator();

		il.Emit(OpCodes.Ldarg_0);
		il.Emit(OpCodes.Ldarg_1);
		il.Emit(OpCodes.Ldarg_2);
		il.Emit(OpCodes.Ldarg_3);
		il.Emit(OpCodes.Call, baseConstructor);
		il.Emit(OpCodes.Ret);
	}

	/// <summary>
	/// The method boxes its arguments into an object array, by-ref ones by their current value,
	/// and returns RaiseEvent's result converted to the delegate's return type.
	/// </summary>
	private static void DefineDelegateFunc(TypeBuilder type, Type delegateType, string eventName)
	{
		MethodInfo invoke = delegateType.GetMethod("Invoke");
		ParameterInfo[] ps = invoke.GetParameters();
		Type[] paramTypes = new Type[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			paramTypes[i] = ps[i].ParameterType;
		}

		MethodBuilder method = type.DefineMethod("DelegateFunc_" + eventName, MethodAttributes.Public,
			invoke.ReturnType, paramTypes);
		ILGenerator il = method.GetILGenerator();

		il.Emit(OpCodes.Ldarg_0);
		il.Emit(OpCodes.Ldstr, eventName);
		il.Emit(OpCodes.Ldc_I4, ps.Length);
		il.Emit(OpCodes.Newarr, typeof(object));
		for (int i = 0; i < ps.Length; i++)
		{
			Type paramType = paramTypes[i];

			il.Emit(OpCodes.Dup);
			il.Emit(OpCodes.Ldc_I4, i);
			il.Emit(OpCodes.Ldarg, (short)(i + 1));
			if (paramType.IsByRef)
			{
				paramType = paramType.GetElementType();
				il.Emit(OpCodes.Ldobj, paramType);
			}
			if (paramType.IsPointer)
			{
				paramType = typeof(IntPtr);
			}
			if (paramType.IsValueType)
			{
				il.Emit(OpCodes.Box, paramType);
			}
			il.Emit(OpCodes.Stelem_Ref);
		}
		il.Emit(OpCodes.Call, typeof(DelegateBridge).GetMethod("RaiseEvent"));

		if (invoke.ReturnType == typeof(void))
		{
			il.Emit(OpCodes.Pop);
		}
		else
		{
			il.Emit(OpCodes.Ldtoken, invoke.ReturnType);
			il.Emit(OpCodes.Call, typeof(Type).GetMethod("GetTypeFromHandle"));
			il.Emit(OpCodes.Call, typeof(DelegateBridge).GetMethod("ToReturnType"));
			il.Emit(OpCodes.Unbox_Any, invoke.ReturnType);
		}
		il.Emit(OpCodes.Ret);
	}
}

/// <summary>
/// Base of the generated delegate bridges: hands each event of a hooked .NET object to the engine
/// side's Managed2Vee, which runs the user function bound to the event on the object's port.
/// </summary>
public class DelegateBridge
{
	private object m_managed2Vee;
	private IntPtr m_idNPort;
	private EvsaTroEvent m_evsaTroEvent;

	protected DelegateBridge(object managed2Vee, IntPtr idNPort, EvsaTroEvent evsaTroEvent)
	{
		m_managed2Vee = managed2Vee;
		m_idNPort = idNPort;
		m_evsaTroEvent = evsaTroEvent;
	}

	/// <summary>
	/// Calls Managed2Vee.FireEvent(idNPort, eventName, args) by name and returns its result.
	/// </summary>
	public object RaiseEvent(string eventName, object[] args)
	{
		object[] parameters = new object[] { m_idNPort, eventName, args };

		return m_managed2Vee.GetType().InvokeMember(
			"FireEvent",
			BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.InvokeMethod,
			null,
			m_managed2Vee,
			parameters);
	}

	/// <summary>
	/// The handler's result as the delegate's return type; none gives the type's default.
	/// </summary>
	public static object ToReturnType(object value, Type returnType)
	{
		if (value == null)
		{
			return returnType.IsValueType ? Activator.CreateInstance(returnType) : null;
		}
		return returnType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, returnType);
	}
}
