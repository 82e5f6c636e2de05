/*
 * Attaches runtime-generated handler objects to the .NET events of a source object obtained from
 * an IUnknown pointer, and keys all bookkeeping by that pointer. AddToEvent resolves the Type from
 * a GCHandle pointer and records the object, type, port pointer and user function names in
 * parallel hashtables. It then builds a bridge assembly through DelegateBridgeAssemblyGenerator,
 * once per type, instantiates it, and binds one DelegateFunc_ method per requested event.
 * RemoveFromEvent detaches those delegates in the same order and drops the entries, and
 * AddEventHandlers chains removal and re-adding to swap function names. Because
 * InitializeLifetimeService returns null, the remoted instance does not expire.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

public class EvsaTroEvent : MarshalByRefObject
{
    /// <summary>
    /// Passed unchanged as the first constructor argument to every bridge instance.
    /// </summary>
    private object m_managed2Vee;
    /// <summary>
    /// These five tables are keyed by the source object's IUnknown pointer as a boxed IntPtr.
    /// AddToEvent fills them together and RemoveFromEvent empties them together.
    /// </summary>
    private Hashtable m_userFuncNamesTab;
    private Hashtable m_idNPortIntPtrTab;
    private Hashtable m_delegatesTab;
    /// <summary>
    /// Keyed by bridge class name instead, and entries are only ever added, so a bridge is
    /// generated once per source type for the life of this instance.
    /// </summary>
    private Hashtable m_compiledAssemblies;
    private Hashtable m_sourceTypes;
    private Hashtable m_sourceObjects;
    public EvsaTroEvent(object managed2Vee, string assemblyPathOfManaged2Vee)
    {
        m_managed2Vee = managed2Vee;
        m_userFuncNamesTab = new Hashtable();
        m_idNPortIntPtrTab = new Hashtable();
        m_delegatesTab = new Hashtable();
        m_compiledAssemblies = new Hashtable();
        m_sourceTypes = new Hashtable();
        m_sourceObjects = new Hashtable();
    }
    //----------------------------------------------------------------------
    //
    // The object never expires
    //
    //----------------------------------------------------------------------
    public override object InitializeLifetimeService()
    {
        // A null lease means the remoting infrastructure never expires this object between calls.
        object ret = null;
        return ret;
    }
    //----------------------------------------------------------------------
    //
    // Hook the user functions to the events of the source object
    //
    //----------------------------------------------------------------------
    public bool AddToEvent(IntPtr pType, IntPtr pUnkSourceObjectIntPtr, IntPtr idNPortIntPtr, string[] userFuncNames)
    {
        Type pInSourceType = null;
        object pSourceObject = null;
        Type pSourceType = null;
        string eventName = null;
        string delegateBridgeClassName = null;
        string sourceFileName = null;
        string compiledFileName = null;
        int i = 0;
        ArrayList delegateTypes = null;
        ArrayList eventNames = null;
        ArrayList events = null;
        string userFuncName = null;
        EventInfo eventInfo = null;
        Delegate[] delegates = null;
        ApplicationException theE = null;
        string message = "";
        Exception e = null;
        EventInfo ei = null;
        int start;
        bool retValue = true;
        pInSourceType = null;
        pSourceObject = null;
        // A zero handle pointer returns false before anything is recorded. Otherwise pType must
        // come from a GCHandle whose target is a Type, or the cast below throws.
        if ((long)pType == 0)
            return false;
        GCHandle gch = (GCHandle)pType;
        object o = gch.Target;
        // Prepare: determine the delegates which has to be visited
        // from the source object
        pInSourceType = (Type)o;
        pSourceObject = Marshal.GetObjectForIUnknown(pUnkSourceObjectIntPtr);
        pSourceType = pInSourceType;
        // Hashtable.Add throws on a duplicate key, so hooking the same IUnknown pointer twice
        // fails unless RemoveFromEvent ran in between.
        m_sourceTypes.Add(pUnkSourceObjectIntPtr, pSourceType);
        m_sourceObjects.Add(pUnkSourceObjectIntPtr, pSourceObject);
        m_idNPortIntPtrTab.Add(pUnkSourceObjectIntPtr, idNPortIntPtr);
        m_userFuncNamesTab.Add(pUnkSourceObjectIntPtr, userFuncNames);
        // Example: a source type A.B.Widget gives the class VEEGen_A_B_Widget, the source file
        // VEEGen_A_B_Widget.cs and the library VEEGen_A_B_Widget.dll.
        delegateBridgeClassName = string.Format("VEEGen_{0}",pSourceType.FullName);
        delegateBridgeClassName = delegateBridgeClassName.Replace('.', '_');
        // Names of the generated source and compiled assembly
        sourceFileName = string.Format("{0}.cs",delegateBridgeClassName);
        compiledFileName = string.Format("{0}.dll",delegateBridgeClassName);
        // Step 0 - Create Delegate Bridge Prototype
        CreateDelegateBridge(pSourceType, delegateBridgeClassName, sourceFileName, compiledFileName);
        // Step 1 - Obtain the delegate types and event names
        delegateTypes = new ArrayList();
        eventNames = new ArrayList();
        events = new ArrayList();
        i = 0;
        while (i < userFuncNames.Length)
        {
            userFuncName = userFuncNames[i];
            // The event name is the text after the last underscore, so Button1_Click gives Click.
            // A name with no underscore is used whole, because LastIndexOf returns -1 and
            // Substring(0) keeps everything.
            start = userFuncName.LastIndexOf('_');
            eventName = userFuncName.Substring(start + 1);
            // Find the original Event with this name
            eventInfo = pSourceType.GetEvent(eventName);
            // Names whose event the type lacks are skipped. Index i of delegateTypes, eventNames
            // and events therefore refers to the same event, and the delegates built from them
            // keep that order.
            if (eventInfo != null)
            {
                // Add the delegate type to the arrays
                delegateTypes.Add(eventInfo.EventHandlerType);
                // Add the event name to the arrays
                eventNames.Add(eventName);
                // Add the event info too
                events.Add(eventInfo);
            }
            i = (i + 1);
        }
        // Step 2 - Instantiate the Delegate Bridge
        delegates = null;
        try
        {
            // Any failure in instantiation or delegate binding is rethrown as an
            // ApplicationException with the original exception as its inner exception.
            delegates = InstantiateDelegateBridge(delegateBridgeClassName, idNPortIntPtr, delegateTypes, eventNames);
        }
        catch (Exception exp)
        {
            e = exp;
            message = "Failed to instantiate delegates.";
            theE = new ApplicationException(message, e);
            throw theE;
        }
        // Step 5 - Store the delegates
        m_delegatesTab.Add(pUnkSourceObjectIntPtr, delegates);
        // Step 6 - Assign the Delegates to the Source (Native) Object
        i = 0;
        // Each delegate is attached to the event at the same index. RemoveFromEvent later relies
        // on this order.
        while (i < delegates.Length)
        {
            ei = (EventInfo)(events[i]);
            // Assign the delegates to the event
            ei.AddEventHandler(pSourceObject, delegates[i]);
            i = (i + 1);
        }
        return retValue;
    }
    //----------------------------------------------------------------------
    // Remove the event handlers
    //----------------------------------------------------------------------
    public bool RemoveFromEvent(IntPtr pUnkSourceObjectIntPtr)
    {
        object theKeyObject = null;
        string[] userFuncNames = null;
        EventInfo eventInfo = null;
        string userFuncName = null;
        Type sourceType = null;
        object sourceObject = null;
        Delegate[] delegates = null;
        int start;
        string eventName = null;
        int i;
        int delegateIndex = 0;
        bool retVal = true;
        sourceObject = null;
        delegates = null;
        userFuncName = null;
        // The IntPtr is boxed as the key. Boxed IntPtrs with equal values hash and compare equal,
        // so the lookups find the entries AddToEvent made.
        theKeyObject = pUnkSourceObjectIntPtr;
        userFuncNames = (string[])m_userFuncNamesTab[theKeyObject];
        sourceType = (Type)m_sourceTypes[theKeyObject];
        sourceObject = m_sourceObjects[theKeyObject];
        delegates = (Delegate[])m_delegatesTab[theKeyObject];
        // An unknown pointer, or one already removed, yields nulls here, and the method returns
        // false without changing anything.
        if ((userFuncNames == null) || (sourceType == null) || (sourceObject == null) || (delegates == null))
        {
            return false;
        }
        // Event names are recomputed as in AddToEvent, and delegateIndex advances only for events
        // that are found, which reproduces the order the delegates were created in.
        for (i = 0; (i < userFuncNames.Length); i++)
        {
            userFuncName = userFuncNames[i];
            start = userFuncName.LastIndexOf('_');
            eventName = userFuncName.Substring(start + 1);
            eventInfo = sourceType.GetEvent(eventName);
            if (eventInfo != null)
            {
                // Remove the delegates from the event
                eventInfo.RemoveEventHandler(sourceObject, delegates[delegateIndex]);
                delegateIndex++;
            }
        }
        // Step 5 - Remove the delegates and the userFuncNames
        m_userFuncNamesTab.Remove(pUnkSourceObjectIntPtr);
        m_sourceTypes.Remove(pUnkSourceObjectIntPtr);
        m_sourceObjects.Remove(pUnkSourceObjectIntPtr);
        m_delegatesTab.Remove(pUnkSourceObjectIntPtr);
        m_idNPortIntPtrTab.Remove(pUnkSourceObjectIntPtr);
        return retVal;
    }
    //----------------------------------------------------------------------
    // Replace the user functions hooked to a source object
    //----------------------------------------------------------------------
    public bool AddEventHandlers(IntPtr pUnkSourceObjectIntPtr, string[] userFuncNames)
    {
        // The object keeps its type and port; only the handler names change.
        Type sourceType = (Type)m_sourceTypes[pUnkSourceObjectIntPtr];
        object idNPort = m_idNPortIntPtrTab[pUnkSourceObjectIntPtr];
        // Removal must succeed first because AddToEvent adds fresh table entries under the same
        // key.
        if ((sourceType == null) || (idNPort == null) || !RemoveFromEvent(pUnkSourceObjectIntPtr))
        {
            return false;
        }
        // AddToEvent expects the Type through a GCHandle pointer, so a temporary handle is made.
        // AddToEvent reads the target only during the call, so freeing the handle in finally
        // afterwards is enough.
        GCHandle typeHandle = GCHandle.Alloc(sourceType);
        try
        {
            return AddToEvent(GCHandle.ToIntPtr(typeHandle), pUnkSourceObjectIntPtr, (IntPtr)idNPort, userFuncNames);
        }
        finally
        {
            typeHandle.Free();
        }
    }
    // This function generates the Delegate Bridge
    private void CreateDelegateBridge(Type sourceType, string delegateBridgeClassName, string sourceFileName, string compiledFileName)
    {
        DelegateBridgeAssemblyGenerator generator = null;
        EventInfo[] eventInfos = null;
        ArrayList delegateTypes = null;
        ArrayList eventNames = null;
        Assembly compiledAssembly = null;
        int i;
        string assemblyVersionNumber = null;
        assemblyVersionNumber = sourceType.Assembly.GetName().Version.ToString();
        // Check if the Delegate Class has been created in this domain.
        compiledAssembly = (Assembly)m_compiledAssemblies[delegateBridgeClassName];
        // Cache hit by class name: the bridge for this type already exists, so nothing is
        // generated.
        if (compiledAssembly != null)
        {
            return; // Do Nothing
        }
        // Prepare meta information for assemblyGenerator
        delegateTypes = new ArrayList();
        eventNames = new ArrayList();
        // All events of the type go into the bridge, not just the requested ones, so one cached
        // assembly serves any later set of function names.
        eventInfos = sourceType.GetEvents();
        i = 0;
        while (i < eventInfos.Length)
        {
            delegateTypes.Add(eventInfos[i].EventHandlerType);
            eventNames.Add(eventInfos[i].Name);
            i = (i + 1);
        }
        // Generate and compile the class.
        // the new class will have this name
        generator = new DelegateBridgeAssemblyGenerator(assemblyVersionNumber, delegateBridgeClassName, delegateTypes, eventNames);
        generator.GenerateAndCompileInMemory();
        // Check for exceptions.
        if (generator.GenerateException != null)
            throw generator.GenerateException;
        m_compiledAssemblies.Add(delegateBridgeClassName, generator.CompiledAssembly);
    }
    // This function instantiates the Delegate Bridge
    private Delegate[] InstantiateDelegateBridge(string delegateBridgeClassName, IntPtr idNPortIntPtr, ArrayList delegateTypes, ArrayList eventNames)
    {
        object[] args = null;
        Delegate[] delegates = null;
        object obj = null;
        int i;
        string delegateName = null;
        Assembly assembly = null;
        assembly = (Assembly)m_compiledAssemblies[delegateBridgeClassName];
        // Create the arguments.
        args = new object[3];
        // Constructor arguments in order: the managed2Vee object, the port pointer, and this
        // instance. The generated class must have a constructor that accepts these.
        args[0] = m_managed2Vee;
        args[1] = idNPortIntPtr;
        args[2] = this;
        obj = null;
        // We now have the type so create an instance.
        obj = assembly.CreateInstance(delegateBridgeClassName, true, BindingFlags.Default | BindingFlags.CreateInstance, null, args, null, null);
        // Setup the delegates.
        delegates = new Delegate[delegateTypes.Count];
        i = 0;
        while (i < delegateTypes.Count)
        {
            // Each handler is the bridge method named DelegateFunc_ plus the event name, for
            // example DelegateFunc_Click. It is bound to the bridge instance using the event's own
            // delegate type.
            delegateName = ("DelegateFunc_" + (string)(eventNames[i]));
            delegates[i] = Delegate.CreateDelegate((Type)delegateTypes[i], obj, delegateName);
            if (delegates[i] == null)
                throw new ApplicationException();
            i = (i + 1);
        }
        return delegates;
    }
    // This function checks whether this data type is supported by VEE.
    private bool IsDataTypeSupportedByVEE(Type type)
    {
        // Uses exact type equality: only bool, byte, double, short, int, float and string pass.
        // Types such as long, enums or arrays of these return false.
        if ((type.Equals(typeof(bool))) || (type.Equals(typeof(byte))) || (type.Equals(typeof(double))) || (type.Equals(typeof(short))) || (type.Equals(typeof(int))) || (type.Equals(typeof(float))) || (type.Equals(typeof(string))))
            return true;
        else
            return false;
    }
}
