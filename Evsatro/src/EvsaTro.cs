/*
 * Bridges a native host and .NET. The host passes IUnknown pointers, GCHandle values cast to
 * IntPtr and pointers to native VARIANTs, and each public method turns these back into objects,
 * does its work through reflection or Windows Forms, and returns results as IUnknown pointers,
 * GCHandles or VARIANT writes. Member calls go through InvokeMember or InvokeStaticMember, which
 * settle the target and its static type, then through HandleInvokeMember, BindCustom and
 * HandleReturnValue. State kept across calls includes lazily built image lists and helpers, one
 * cached type dialog, one property form and a single control site shared by every hosted control.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Security.Policy;
using System.Collections.Generic;
using Evsatro;
using Microsoft.VisualBasic;

public partial class EvsaTro : 
    System.MarshalByRefObject
{
	/// <summary>
	/// Keeps the managed2Vee object and its assembly path for ShowHelp and GetEvsaTroEvent. The
	/// reflector and parser start null and are built on first request. The single ControlSite made
	/// here is given to every control that AddControlToContainer hosts, so SetControlDesignMode
	/// changes all of them at once.
	/// </summary>
	public EvsaTro(object managed2Vee, string assemblyPathOfManaged2Vee)
		{
        m_managed2Vee = managed2Vee;
        m_assemblyPathOfManaged2Vee = assemblyPathOfManaged2Vee;
        m_reflector = null;
        m_xmlParser = null;
        m_site = new ControlSite();
		}

    /// <summary>
    /// Write-only input for GetImages. Each entry must be a byte[] holding an encoded image, or the
    /// cast or the Bitmap constructor in GetImages throws.
    /// </summary>
    public ArrayList RawImages
    {
        set
        {
            m_rawImages = value;
            // Dropping the cached ImageList makes the next GetImages rebuild it from the new raw
            // list, so a new list is never hidden behind stale images.
            m_images = null;
        }
    }

    /// <summary>
    /// Builds the ImageList once from m_rawImages and then returns the same instance until
    /// RawImages is set again. It returns null when no raw list was set, and an empty ImageList for
    /// an empty raw list. Each bitmap has the Bitmap class's default transparent colour made
    /// transparent before it is added.
    /// </summary>
    public ImageList GetImages()
    {
        if (m_rawImages == null)
        {
            return null;
        }

        if (m_images != null)
        {
            return m_images;
        }
        m_images = new ImageList();

        for (int i = 0; i < m_rawImages.Count; i++)
        {
            byte[] rawBytes = (byte[])m_rawImages[i];

            MemoryStream stream = new MemoryStream(
                rawBytes);

            Bitmap bitmap = new Bitmap(stream);
            bitmap.MakeTransparent();

            m_images.Images.Add(
                (Image)bitmap);
        }
        return m_images;
    }

    public ArrayList RawToolBarImages
    {
        set
        {
            m_rawToolBarImages = value;
            m_toolBarImages = null;
        }
    }

    /// <summary>
    /// Same caching scheme as GetImages, but it uses m_rawToolBarImages and picks the transparent
    /// colour per image. Returns null when no raw list was set.
    /// </summary>
    public ImageList GetToolBarImages()
    {
        if (m_rawToolBarImages == null)
        {
            return null;
        }

        if (m_toolBarImages != null)
        {
            return m_toolBarImages;
        }
        m_toolBarImages = new ImageList();

        for (int i = 0; i < m_rawToolBarImages.Count; i++)
        {
            byte[] rawBytes = (byte[])m_rawToolBarImages[i];

            MemoryStream stream = new MemoryStream(
                rawBytes);

            Bitmap bitmap = new Bitmap(stream);

            // The pixel at (1,1) is treated as background. For example, if that pixel is magenta,
            // every magenta pixel in the bitmap becomes transparent. Images narrower or shorter
            // than 2 pixels make GetPixel throw ArgumentOutOfRangeException.
            Color c = bitmap.GetPixel(1, 1);
            bitmap.MakeTransparent(c);

            m_toolBarImages.Images.Add(
                (Image)bitmap);
        }
        return m_toolBarImages;
    }

    /// <summary>
    /// The method to be called when this MarshalByRefObject is invoked from the VEE 
    /// side. Do not allow .NET garbage collector to cleanup this instance.
    /// </summary>    
    /// <returns>null which means an infinite life time.</returns>    
    public override Object InitializeLifetimeService()
		{
        Object obj = null;
        return obj;			
		}

    /// <summary>
    /// Creates the AssemblyReflector on first call, so every caller of this instance shares the
    /// same reflector.
    /// </summary>
    public AssemblyReflector GetAssemblyReflector()
    {
        if (m_reflector == null)
        {
            m_reflector = new AssemblyReflector();
        }

        return m_reflector;
    }

    /// <summary>
    /// Lazily creates one XMLDocParser per instance and returns it on each later call.
    /// </summary>
    public XMLDocParser GetXMLDocParser()
    {
        if (m_xmlParser == null)
        {
            m_xmlParser = new XMLDocParser();
        }

        return m_xmlParser;
    }

    /// <summary>
    /// The event object is built once from the managed2Vee object and path given to the
    /// constructor, then reused.
    /// </summary>
    public EvsaTroEvent GetEvsaTroEvent()
    {
        if (m_evsaTroEvent == null)
        {   
            m_evsaTroEvent = new EvsaTroEvent(m_managed2Vee, m_assemblyPathOfManaged2Vee);
        }
        return m_evsaTroEvent;
    }

    public Object GetManaged2Vee()
    {
        Object manag2Vee = m_managed2Vee;
        return manag2Vee;
    
    }

    /// <summary>
    /// Calls a public static ShowHelp on the runtime type of m_managed2Vee through reflection. The
    /// six values are passed in this exact order, so a matching static overload must take the
    /// window handle first and then the five strings. If no overload fits, InvokeMember throws
    /// MissingMethodException. Because the method is static, the target instance passed to
    /// InvokeMember plays no part in the call.
    /// </summary>
    public void ShowHelp(IntPtr intPtrHwnd,
                        string assemblyName, 
                        string memberType,
                        string nspace,
                        string className,
                        string name)
    {
        object[] args = null;
        Type t = null;
        args = null;

        t = m_managed2Vee.GetType();
        args = new object[6];

        args[0] = intPtrHwnd;
        args[1] = assemblyName;
        args[2] = memberType;
        args[3] = nspace;
        args[4] = className;
        args[5] = name;
 
        t.InvokeMember(
              "ShowHelp", // Name of method or property
              BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod,
              null, // binder
              m_managed2Vee, // Target instance of object
              args); // Parameters to pass to the method or property
    }
    
    /// <summary>
    /// Same reflective call as the six-argument overload, but it binds to a static ShowHelp that
    /// accepts one string topic.
    /// </summary>
    public void ShowHelp(string helpTopic)
    {
        object[] args = null;
        Type t = null;
        args = null;

        t = m_managed2Vee.GetType();
        args = new object[1];

        args[0] = helpTopic;
 
        t.InvokeMember(
              "ShowHelp", // Name of method or property
              BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod,
              null, // binder
              m_managed2Vee, // Target instance of object
              args); // Parameters to pass to the method or property
    }

    /// <summary>
    /// Reinterprets the caller's pointer as a tagASSEMBLYINFO array, so the native layout must
    /// match that struct. The dialog is built once and cached. Later calls only hand it new inputs
    /// through SetInputs, so any state the dialog keeps between showings carries over. The image
    /// lists are passed only when the dialog is built.
    /// </summary>
    public unsafe DotNetSelectTypeDlg GetSelectTypeDlg(IntPtr intPtrAssemblyInfos, string selectedDotNetPath)
    {
        tagASSEMBLYINFO *assemblyInfos = (tagASSEMBLYINFO *) intPtrAssemblyInfos.ToPointer();

        if (m_selectTypeDlg == null)
        {
            m_selectTypeDlg = new DotNetSelectTypeDlg(this,
                                                    assemblyInfos, 
                                                    selectedDotNetPath,
                                                    GetImages(),
                                                    GetToolBarImages());

            m_selectTypeDlg.StartPosition = FormStartPosition.CenterScreen;
        }
        else
        {
            m_selectTypeDlg.SetInputs(assemblyInfos, selectedDotNetPath);
        }

        return m_selectTypeDlg;
    }
    
    /// <summary>
    /// Shows the cached type dialog modally. The two ref strings are overwritten only when the user
    /// confirms with OK. On any other result they keep the caller's values and the method returns
    /// false.
    /// </summary>
    public bool ShowDotNetSelectTypeDlg(IntPtr intPtrAssemblyInfos, 
                                        string  selectedDotNetPath,
                                        ref string assemblyQualifiedName,
                                        ref string assemblyFilePath)
    {
        DotNetSelectTypeDlg dlg = null;
        dlg = GetSelectTypeDlg(intPtrAssemblyInfos, selectedDotNetPath);

        if (dlg == null)
        {
            return false;
        }

        // Displays the dialog 
	    DialogResult r = dlg.ShowDialog();

        if (r == DialogResult.OK)
        {
            assemblyQualifiedName = dlg.AssemblyQualifiedName;
            assemblyFilePath = dlg.AssemblyFilePath;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Uses a GCHandle so the host can reopen the same member dialog. A zero handle makes a new
    /// dialog pinned by a fresh normal GCHandle. A non-zero handle must come from an earlier OK
    /// result of this method. On OK the selection is copied into the ref parameters and the handle
    /// is returned, and the caller then owns it. On any other result the method returns IntPtr.Zero
    /// and frees the handle only if this call created it. A handle the caller passed in is not
    /// freed here, so the caller still owns it.
    /// </summary>
    public IntPtr ShowDotNetSelectMemberDlg (
        IntPtr aGCHandle,
        string assemblyQualifiedName,
        string assemblyFilePath, 
        bool isIVICOM, 
        ref string memberInfo,
        ref string prefix,
        ref bool isSet,
        ref bool isStatic,
        string assemblyDisplayedName)
    {
        DotNetSelectMemberDlg dlg = null;
        IntPtr retGCHandle;
        bool needToCreate = false;
        object retTarget;
        Type t = null;
 
        retTarget = null;
        dlg = null;
        needToCreate = false;

        if (aGCHandle == System.IntPtr.Zero)
        {
            // Resolves the type before building the dialog. GetTypeByQualifiedName throws if the
            // assembly cannot be found, so no handle is allocated in that case.
            t = GetTypeByQualifiedName(assemblyQualifiedName, assemblyDisplayedName);
            dlg = new DotNetSelectMemberDlg(this, t, assemblyFilePath, isIVICOM, GetImages(), GetToolBarImages());
            dlg.StartPosition = FormStartPosition.CenterScreen;
            // A normal GCHandle keeps the dialog reachable while the host holds only the IntPtr.
            // Without it, the garbage collector could collect the dialog between calls.
            aGCHandle = (System.IntPtr) GCHandle.Alloc(dlg);
            needToCreate = true;
        }
        else
        {
            System.Runtime.InteropServices.GCHandle
                handle = (System.Runtime.InteropServices.GCHandle)aGCHandle;

            retTarget = handle.Target;
            dlg = (DotNetSelectMemberDlg)retTarget;
        }

        // Displays the dialog 
        DialogResult r = dlg.ShowDialog();

        if (r == DialogResult.OK)
        {
            memberInfo    = dlg.MemberInfoStr;
            prefix        = dlg.Prefix;
            isSet         = dlg.IsSet;
            isStatic      = dlg.IsStaticMember;
            retGCHandle   = aGCHandle;
        }
        else
        {
            if (needToCreate)
            {
                GCHandle free;
                free = ((GCHandle)aGCHandle);
                free.Free();
            }
            retGCHandle = System.IntPtr.Zero;
        }
        return retGCHandle;
    }

    /// <summary>
    /// Builds a new edit dialog on every call, unlike the cached type dialog. The incoming
    /// terminalNames and paramStrList seed the dialog. Only on OK are isNOPClicked, code and the
    /// four terminal lists replaced with the dialog's values.
    /// </summary>
    public bool ShowDotNetEditMemberDlg (
        string       assemblyQualifiedName,
        string       assemblyFilePath,
        string       memberInfoStr,
        ArrayList    paramStrList,
        string       prefix,
        string       addrString,
        bool         performQuery,
        bool         performReset,
        bool         isSet,
        bool         isStatic,
        ref bool     isNOPClicked,
        ref ArrayList code,
        ref ArrayList terminalNames,
        ref ArrayList terminalDirections,
        ref ArrayList terminalTypes,
        ref ArrayList terminalShapes,
        string       assemblyDisplayedName)
    {
        DotNetEditMemberDlg dlg = null;
        Type t = null;

        dlg                  = null;
        // code is cleared before anything can fail, so on cancel or on an exception the caller
        // sees null code. The other ref lists keep their incoming values.
        code                 = null;

        t = GetTypeByQualifiedName(assemblyQualifiedName, assemblyDisplayedName);

        dlg = new DotNetEditMemberDlg(this,
                                        t,
                                        assemblyFilePath, 
                                        memberInfoStr,    
                                        prefix,           
                                        addrString,       
                                        performQuery,     
                                        performReset,     
                                        isSet,
                                        isStatic);

        dlg.StartPosition =    FormStartPosition.CenterScreen;
        dlg.TerminalNames =    terminalNames;
        dlg.ParamStrList =     paramStrList;
        dlg.IsSet =            isSet;
        dlg.IsStaticMember =   isStatic;

        // Displays the dialog 
        DialogResult r = dlg.ShowDialog();

        if (r == DialogResult.OK)
        {
            isNOPClicked       = dlg.isNOPClicked;
            code               = dlg.Code;
            terminalNames      = dlg.TerminalNames;
            terminalDirections = dlg.TerminalDirections;
            terminalTypes      = dlg.TerminalTypes;
            terminalShapes     = dlg.TerminalShapes;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Converts the first numInArgs native VARIANTs in args to objects and passes them as
    /// constructor arguments. args must therefore hold at least numInArgs pointers. The type name
    /// is matched ignoring case. The result is returned as an IUnknown pointer.
    /// GetIUnknownForObject adds a reference, so the caller must release it.
    /// </summary>
    public IntPtr CreateInstance(string assemblyName, 
                                 string className,
                                 IntPtr[] args,
                                 int      numInArgs)
    {
        int i;
        Object[] constructor_params = null;
        Object target = null;
        constructor_params = null;
        target = null;

        constructor_params = new Object[numInArgs];

        for (i = 0 ; i < numInArgs ; i++)
        {
            constructor_params[i] = Marshal.GetObjectForNativeVariant(args[i]);
        }

        target = AppDomain.CurrentDomain.CreateInstanceAndUnwrap(
                                        assemblyName,       // Assembly Path
                                        className,          // Type to instantiate
                                        true,               // Ignore case of type name
                                        BindingFlags.Default, // Bind to only public constructors
                                        null,               // Use default binder
                                        constructor_params,   // Parameters to pass to the constructor
                                        null,               // Use default culture info
                                        null,               // No activation attributes
                                        null);              // No security attributes

        // The returned pointer carries a reference added by GetIUnknownForObject. Each call needs
        // a matching Release on the native side.
        System.IntPtr iunk = Marshal.GetIUnknownForObject(target);
        return iunk;
    }

    /// <summary>
    /// Settles which object and which static type a member call binds against, then delegates to
    /// HandleInvokeMember. The object comes from the IUnknown pointer, or failing that the
    /// IDispatch pointer. If both are zero, nothing is invoked and no result is written. The static
    /// type is chosen in priority order: the Type held by the pDeclaredTypeIntPtr GCHandle, then
    /// reflectionTypeName, then the object's runtime type. For COM objects, an interface marked
    /// with CoClassAttribute is swapped for its coclass.
    /// </summary>
    public void InvokeMember(
        IntPtr pDeclaredTypeIntPtr,
        string reflectionTypeName,
        IntPtr pUnkIntPtr,
        IntPtr pDispIntPtr, 
        ref short wFlags,
        string memberName, 
        IntPtr[] args, 
        int numInArgs, 
        int numOutArgs, 
        IntPtr varReturnIntPtr,
        ref string pReturnTypeName)
    {
        System.Object obj = null;
        Type declaredType, staticType;
        declaredType = null;
        staticType = null;
        bool isComObject;
        object[] attributes;
        System.Runtime.InteropServices.CoClassAttribute coClassAttr;
        Type objType = null;
        attributes = null;
        coClassAttr = null;
        obj = null;

        if (pDeclaredTypeIntPtr != System.IntPtr.Zero)
        {
            System.Runtime.InteropServices.GCHandle typeHandle = (System.Runtime.InteropServices.GCHandle)pDeclaredTypeIntPtr;
            declaredType = (Type)typeHandle.Target;
        }

        if (!String.IsNullOrEmpty(reflectionTypeName))
        {
            // The lookup ignores case and does not throw. An unknown name leaves staticType null,
            // so the choice below falls back to the object's runtime type.
            staticType = Type.GetType(reflectionTypeName, false, true);
        }

        if (pUnkIntPtr != System.IntPtr.Zero)
        {
            obj = Marshal.GetObjectForIUnknown(pUnkIntPtr);
        }
        else if (pDispIntPtr != System.IntPtr.Zero)
        {
            obj = Marshal.GetObjectForIUnknown(pDispIntPtr);
        }
        else
        {
            return;
        }

        if (obj == null)
        {
            return;
        }

        isComObject = Marshal.IsComObject(obj);

        // A plain System.__ComObject carries no interop type information. UpCastComObject tries to
        // rewrap it as a specific interop class so that reflection can find its members. If no
        // match is found, the generic wrapper is kept.
        if (isComObject && (obj.GetType() == Type.GetType("System.__ComObject")))
        {
            obj = UpCastComObject(obj);
        }

        objType = obj.GetType();

        //if an object is ado object, for example, Connection is a value type from _Connection, or Recordset.
        //then we had problem for GetMember because we relied on com.type for late binding invocation
        if (declaredType != null)
        {
            staticType = declaredType;
        }
        else if (staticType != null )
        {
            staticType = staticType;
        }
        else
        {
            staticType = objType;
        }

        //we need custom handling of cocreateable e.g. HashTable, so that explicit cast early binding works
        //the class is value type, and get def interface, and marshal, and then castback to value type.
        if (isComObject)
        {
            // Only the first CoClassAttribute is used. Example: with an interop interface whose
            // attribute names a coclass, staticType becomes that coclass and members are then
            // looked up on the class type.
            attributes = staticType.GetCustomAttributes(typeof(System.Runtime.InteropServices.CoClassAttribute), false);
            if ((attributes != null) && (attributes.Length > 0))
            {
                coClassAttr = attributes[0] as System.Runtime.InteropServices.CoClassAttribute;

                if (coClassAttr != null)
                {
                    staticType = coClassAttr.CoClass;
                }
            }
        }
        
        HandleInvokeMember(staticType, objType, obj, isComObject, ref wFlags, memberName, args, numInArgs, numOutArgs, varReturnIntPtr, ref pReturnTypeName);
        return;
    }

    /// <summary>
    /// Invokes a static member. pUnkTypeIntPtr must be the IUnknown of a System.Type, such as the
    /// pointer returned by LoadType or GetIUnknownFromType. Any other object makes the cast yield
    /// null, and the call returns without doing anything. A null target and a false COM flag steer
    /// HandleInvokeMember to static binding flags and its reflection InvokeMember paths.
    /// </summary>
    public void InvokeStaticMember(
        IntPtr pUnkTypeIntPtr,
        ref short wFlags,
        string memberName, 
        IntPtr[] args, 
        int numInArgs, 
        int numOutArgs, 
        IntPtr varReturnIntPtr,
        ref string pReturnTypeName)
    {
        Type type = null;
        type = null;

        type = Marshal.GetObjectForIUnknown(pUnkTypeIntPtr) as Type;

        if (type == null)
        {
            return;
        }

        HandleInvokeMember(type, type, null, false, ref wFlags, memberName, args, numInArgs, numOutArgs, varReturnIntPtr, ref pReturnTypeName);
            
        return;
    }

    /// <summary>
    /// Turns a GCHandle that holds a Type into an IUnknown pointer for that Type, in the form
    /// InvokeStaticMember expects. The handle must target a Type or the cast throws
    /// InvalidCastException. The handle itself is not freed here.
    /// </summary>
    public IntPtr GetIUnknownFromType(IntPtr pTypeIntPtr)
    {
        Type type;
        object obj = null;
        type = null;
        System.Runtime.InteropServices.GCHandle handle;

        handle = (System.Runtime.InteropServices.GCHandle) pTypeIntPtr;
        obj = handle.Target;
        type = (Type)obj;
        
        System.IntPtr iUnk;
        iUnk = Marshal.GetIUnknownForObject(type);

        return iUnk;
    }

    /// <summary>
    /// Tries each assembly name in list order and keeps the first type found, matching names
    /// without regard to case. Example: "Ns.Widget" with the list {"A", "B"} tries "Ns.Widget, A"
    /// and then "Ns.Widget, B". An empty list, or no match in any listed assembly, throws
    /// TypeLoadException. The returned IUnknown has a reference the caller must release.
    /// </summary>
    public IntPtr LoadType(string namespacedClassType, ArrayList assemblyNames)
    {
        int i;
        int length = assemblyNames.Count;
        Type type = null;
        string fullType = null;
        type = null;


        for (i = 0 ; i < length ; i++)
        {
            fullType = namespacedClassType + ", " + (string)assemblyNames[i];
            type = Type.GetType(fullType, false, true);

            if (type != null)
                break;
        }

        if (type == null)
        {
            throw new System.TypeLoadException(string.Format("Failed to load type: {0}", namespacedClassType));
        }

        IntPtr iUnk;
        iUnk = Marshal.GetIUnknownForObject(type);

        return iUnk;
    }

    /// <summary>
    /// Reports whether ConvertToClrType may target the given type. isType true means the pointer
    /// wraps a Type; otherwise the runtime type of the wrapped object is used. Arrays are rejected.
    /// Primitives, enums, String, Decimal, DateTime and Object are accepted. Everything else is
    /// rejected, and so are IntPtr and UIntPtr. Example: Int32 gives true, Int32[] gives false and
    /// Guid gives false. A null object gives false.
    /// </summary>
    public bool IsConvertToClrTypeSupported(IntPtr clrTypeIUnkIntPtr, bool isType)
    {
        Type typeToPerfrom;
        object objFrom = null;
        typeToPerfrom = null;
        objFrom = Marshal.GetObjectForIUnknown(clrTypeIUnkIntPtr);

        if (objFrom == null)
        {
            return false;
        }

        typeToPerfrom = null;

        if (isType)
        {
            typeToPerfrom = (Type)objFrom;
        }
        else
        {
            typeToPerfrom = objFrom.GetType();
        }

        if (typeToPerfrom.IsArray) //out from com can cause problem, jagged, SafeArray, any
        {
            return false;
        }
        else if (!typeToPerfrom.IsPrimitive 
            && !typeToPerfrom.IsEnum 
            && !typeToPerfrom.Equals(typeof(System.String))
            && !typeToPerfrom.Equals(typeof(System.Decimal))
            && !typeToPerfrom.Equals(typeof(System.DateTime))
            && !typeToPerfrom.Equals(typeof(System.Object)))
        {
            return false;
        }
        else if (typeToPerfrom.Equals(typeof(IntPtr)) || typeToPerfrom.Equals(typeof(UIntPtr)))  //we shouldn't have pointer here
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Converts the native VARIANT at vFromIntPtr to the target type and returns the result as an
    /// IUnknown pointer. The target is the wrapped Type when isTypeObject is true; otherwise it is
    /// the runtime type of the wrapped object. Arrays become arrays of the target element type with
    /// the same rank and lengths. A double becomes a DateTime through VeeTimeToDotNetTime. Enums
    /// are parsed from the value's string form. Other types use Convert.ChangeType, which throws on
    /// values it cannot convert. The VARIANT must hold a non-null value, since its type is read
    /// directly.
    /// </summary>
    public unsafe IntPtr ConvertToClrType(IntPtr clrTypeIUnkIntPtr, IntPtr vFromIntPtr, bool isTypeObject)
    {
        object obj;
        Type typeToPerform;
        object objFrom = null;
        obj = null;
        Array fromArray = null;
        int fromArrayRank; 
        int [] fromArrayLens;
        int ii, jj, elementCount;
        int[] indices = null;
        int dim;
        Array toArray = null;
        object dest;
        fromArrayLens = null;
        dest = null;
        objFrom = null;
        typeToPerform = null;
        obj = null;

        System.IntPtr intPtrVariant = (System.IntPtr)(vFromIntPtr.ToPointer());

        objFrom = Marshal.GetObjectForNativeVariant(intPtrVariant);
        obj = Marshal.GetObjectForIUnknown(clrTypeIUnkIntPtr);

        if (isTypeObject)
        {
            typeToPerform = (Type)obj;
        }
        else
        {
            typeToPerform = obj.GetType();
        }

        // Both the element count and the target array take their lengths from the source. Example:
        // a 2x3 source gives elementCount 6 and a new 2x3 array of the target type.
        if (objFrom.GetType().IsArray)
        {
            fromArray = (Array) objFrom;
            fromArrayRank = fromArray.Rank;
            fromArrayLens = new int[fromArrayRank];

            elementCount = 1;
            for (ii = 0 ; ii < fromArrayRank ; ii++)
            {
                fromArrayLens[ii] = fromArray.GetLength(ii);
                elementCount *= fromArrayLens[ii];
            }

            obj = Array.CreateInstance(typeToPerform, fromArrayLens);
            toArray = (Array) obj;
            indices = new int[fromArrayRank];

            // Walks every element through a flat index and splits it into per-dimension indices,
            // with the first dimension varying fastest. Example: lengths {2,3} and ii=4 give
            // 4%2=0, then 2%3=2, so the indices are {0,2}. A zero-length dimension makes elementCount 0, so
            // an empty array of the target type is returned.
            for (ii = 0 ; ii < elementCount ; ii++)
            {
                jj = ii;
                int interval = 1;

                for (dim = 0 ; dim < fromArrayRank ; dim++)
                {
                    interval = fromArray.GetLength(dim);

                    indices[dim] = jj % interval;
                    jj = jj / interval;
                }

                // Only double elements get the time conversion. Other element types headed for
                // DateTime go through Convert.ChangeType below.
                if (System.Type.GetTypeCode(typeToPerform) == TypeCode.DateTime)
                {
                    if (System.Type.GetTypeCode(fromArray.GetType().GetElementType()) == TypeCode.Double)
                    {
                        dest = VeeTimeToDotNetTime(fromArray.GetValue(indices));
                        toArray.SetValue(dest, indices);
                        continue;
                    }
                }

                toArray.SetValue(Convert.ChangeType(fromArray.GetValue(indices), typeToPerform), indices);
            }
        }
        else if (System.Type.GetTypeCode(typeToPerform) == TypeCode.DateTime
            && System.Type.GetTypeCode(objFrom.GetType()) == TypeCode.Double)
        {
            // Scalar counterpart of the array case: a double source for a DateTime target is read
            // as seconds by VeeTimeToDotNetTime.
            obj = VeeTimeToDotNetTime(objFrom);
        }
        else if (typeToPerform.IsEnum)
        {
            // Parsing the ToString form accepts either an enum member name or its numeric value.
            // For example, an integer 2 gives "2", which parses to the member whose value is 2. A
            // name that is not defined throws ArgumentException.
            obj = System.Enum.Parse(typeToPerform, objFrom.ToString());
        }
        else
        {
            obj = Convert.ChangeType(objFrom, typeToPerform);
        }

        IntPtr ret;
        ret = Marshal.GetIUnknownForObject(obj);
        return ret;
    }

    /// <summary>
    /// Returns the assembly-qualified name for a type name resolved ignoring case, or null when
    /// Type.GetType cannot resolve it.
    /// </summary>
    public string GetAssemblyQualifiedName(string typeName)
    {
        Type type = null;
        type = System.Type.GetType(typeName, false, true);

        if (type != null)
        {
            return type.AssemblyQualifiedName;
        }

        return null;
    }


    /// <summary>
    /// Marks the shown object as changed. ShowPropertyDialog clears this flag before showing the
    /// form and returns it afterwards.
    /// </summary>
    public void PropGrid_PropertyValueChanged(
        Object sender, 
        PropertyValueChangedEventArgs e)
    {
        m_controlIsDirty = true;
    }

    /// <summary>
    /// Clearing the remembered property name when the grid gains focus lets the save warning appear
    /// again for a property already warned about.
    /// </summary>
    public void PropGrid_Enter(object sender, EventArgs e)
    {
        m_lastControlPropName = null;
    }

    /// <summary>
    /// Warns once per property when its value cannot be kept in control state. Values are kept when
    /// the property's converter can convert both to and from String, or both to and from Byte[], or
    /// when the property type implements ISerializable. The warning does not cancel validation; it
    /// only informs the user. Example: a converter that can convert to String but not from it fails
    /// the first test, so an unserializable type triggers the message.
    /// </summary>
    public void PropGrid_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
        GridItem gridItem = null;

        System.ComponentModel.PropertyDescriptor pd = null;
        System.ComponentModel.TypeConverter cv = null;
        Type strType, objType;
        gridItem = null;
        strType = null;
        objType = null;
        string[] targs = null;
        cv = null;
        targs = null;

        gridItem = ((PropertyGrid)sender).SelectedGridItem;

        if (gridItem == null)
        {
            return;
        }
        pd = gridItem.PropertyDescriptor;

        if (pd == null)
        {
            return;
        }

        // String.Compare treats two nulls as equal and null as less than any string, so after
        // PropGrid_Enter any named property differs from the remembered one and is checked.
        if (0 != String.Compare(
                m_lastControlPropName,
                pd.Name))
        {
            cv = pd.Converter;
            bool b = false;
            strType = typeof(System.String);
            objType = typeof(Byte[]);

            if (cv.CanConvertFrom(strType) && cv.CanConvertTo(strType) ||
                cv.CanConvertFrom(objType) && cv.CanConvertTo(objType) )
            {
                b = true;
            }
            else if (typeof(System.Runtime.Serialization.ISerializable).IsAssignableFrom(pd.PropertyType))
            {
                b = true;
            }
            
            if (!b)
            {
                targs = new string[5];
                targs[0] = pd.Name;
                targs[1] = Environment.NewLine;
                targs[2] = "Only types that can be converted to Byte array or String or types that implement ISerializable can be saved to control state.";
                targs[3] = Environment.NewLine;
                targs[4] = "Please write the corresponding .NET code with Formula or .NET Operation Builder instead.";

                MessageBox.Show(String.Format("Any change to the property \"{0}\" through the Control Properties dialog will not be saved.{1}{2}{3}{4}", targs), 
                "VEE Caution");
                // Remembering the name suppresses a repeat of this message for the same property
                // until focus re-enters the grid.
                m_lastControlPropName = pd.Name;
            
            }
        }
    }

    /// <summary>
    /// Applies the same savability check as PropGrid_Validating when the user moves to another grid
    /// item, and shares the same once-per-property suppression. A change with no previous
    /// selection, such as the first selection after an object is assigned, is skipped.
    /// </summary>
    public void PropGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
    {
        GridItem gridItem = null;
        System.ComponentModel.PropertyDescriptor pd = null;
        System.ComponentModel.TypeConverter cv = null;
        Type strType, objType;

        gridItem = null;
        pd = null;
        cv = null;
        strType = null;
        objType = null;
        string[] targs = null;
        targs = null;

        if (e.OldSelection == null)
        {
            return;
        }

        gridItem = e.NewSelection;
        pd = gridItem.PropertyDescriptor;

        if (pd == null)
        {
            return;
        }

        if (m_lastControlPropName == pd.Name)
        {
            return;
        }

        cv = pd.Converter;
        bool flag = false;
        strType = typeof(System.String);
        objType = typeof(Byte[]);
    
        if (cv.CanConvertFrom(strType) && cv.CanConvertTo(strType) ||
            cv.CanConvertFrom(objType) && cv.CanConvertTo(objType) )
        {
            flag = true;
        }
        else if (typeof(System.Runtime.Serialization.ISerializable).IsAssignableFrom(pd.PropertyType))
        {
            flag = true;
        }

        if (!flag)
        {
            targs = new string[5];
            targs[0] = pd.Name;
            targs[1] = Environment.NewLine;
            targs[2] = "Only types that can be converted to Byte array or String or types that implement ISerializable can be saved to control state.";
            targs[3] = Environment.NewLine;
            targs[4] = "Please write the corresponding .NET code with Formula or .NET Operation Builder instead.";

            MessageBox.Show(String.Format("Any change to the property \"{0}\" through the Control Properties dialog will not be saved.{1}{2}{3}{4}", targs),
                "VEE Caution");

            m_lastControlPropName = pd.Name;
        }
    }

    /// <summary>
    /// Shows the modal property form for the object behind intPtrIUnk and returns whether any
    /// property value changed. The form and grid are created on the first call and reused after
    /// that. The event handlers are attached on each call. The form's size on close is saved in
    /// static fields, so the next form that CreateControlPropForm builds, in any instance, opens at
    /// that size.
    /// </summary>
    public bool ShowPropertyDialog(IntPtr intPtrIUnk, string objectName)
    {
        Object obj = null;
        m_controlIsDirty = false;

        obj = Marshal.GetObjectForIUnknown(intPtrIUnk);

        if (m_controlPropForm == null)
        {
            CreateControlPropForm();
        }

        m_controlPropGrid.SelectedObject = obj;
        m_controlPropForm.Text = objectName + " Properties";
        m_controlPropGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(PropGrid_PropertyValueChanged);
        m_controlPropGrid.SelectedGridItemChanged += new SelectedGridItemChangedEventHandler(PropGrid_SelectedGridItemChanged);
        m_controlPropGrid.Validating += new System.ComponentModel.CancelEventHandler(PropGrid_Validating);
        m_controlPropGrid.Enter += new System.EventHandler(PropGrid_Enter);
        
        m_controlPropForm.ShowDialog();
        m_propWidth = m_controlPropForm.Size.Width;
        m_propHeight = m_controlPropForm.Size.Height;
        return m_controlIsDirty;
    }

    /// <summary>
    /// Creates a bare Panel for use as a hosting container by AddControlToContainer,
    /// RemoveControlFromContainer and UpdateControlExtent. The caller owns the returned reference.
    /// </summary>
    public IntPtr CreateContainerControl()
    {
        Panel panel = null;
        IntPtr intPtrUnk = System.IntPtr.Zero;
        panel = new Panel();

        intPtrUnk = Marshal.GetIUnknownForObject(panel);
        return intPtrUnk;
    }

    /// <summary>
    /// Disposes the object only if it is a Windows Forms Control; other objects are ignored.
    /// Control implements IDisposable, so any control reaches Dispose. Exceptions thrown while
    /// disposing are discarded, so the caller always sees success.
    /// </summary>
    public void DisposeDotNetControl(IntPtr intPtrUnk)
    {
        Control control;
        IDisposable disposable;
        Object obj = null;
        control = null;

        obj = Marshal.GetObjectForIUnknown(intPtrUnk);
        control = obj as Control;

        if (control == null)
        {
            return;
        }

        try
        {
            disposable = control as IDisposable;

            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        catch (Exception)
        {
        }
    }


    /// <summary>
    /// Disposes any object implementing IDisposable and ignores all others. Unlike
    /// DisposeDotNetControl, exceptions from Dispose reach the caller.
    /// </summary>
    public void TryDisposeDotNetObject(IntPtr intPtrUnk)
    {
        IDisposable disposable;
        Object obj = null;
        disposable = null;

        obj = Marshal.GetObjectForIUnknown(intPtrUnk);
        disposable = obj as IDisposable;

        if (disposable == null)
        {
            return;
        }
        disposable = obj as IDisposable;

        if (disposable != null)
        {
            disposable.Dispose();
        }        
    }

    /// <summary>
    /// Both pointers must wrap Controls, since the casts throw InvalidCastException outside the try
    /// block. A failure while adding returns false and leaves the control without a site. On
    /// success the control gets the shared site, so SetControlDesignMode affects it.
    /// </summary>
    public bool AddControlToContainer(IntPtr intPtrIUnkContainer, 
                                        IntPtr intPtrIUnkControl)
    {
        Control control;
        Control container = null;
        control = null;

        container = (Control)Marshal.GetObjectForIUnknown(intPtrIUnkContainer);
        control = (Control)Marshal.GetObjectForIUnknown(intPtrIUnkControl);

        // This static property turns off cross-thread call checks for every control in the
        // process, not only for the one added here.
        Control.CheckForIllegalCrossThreadCalls = false;

        try
        {
            container.Controls.Add(control);
        }
        catch (Exception)
        {
            return false;
        }

        control.Site = m_site;
        return true;
    }

    /// <summary>
    /// Returns false if the container rejects the removal. The casts sit outside the try block and
    /// still throw for objects that are not Controls.
    /// </summary>
    public bool RemoveControlFromContainer(IntPtr intPtrIUnkContainer, 
                                        IntPtr intPtrIUnkControl)
    {
        Control control = null;
        Control container = null;
        control = null;

        container = (Control)Marshal.GetObjectForIUnknown(intPtrIUnkContainer);
        control = (Control)Marshal.GetObjectForIUnknown(intPtrIUnkControl);

        try
        {
            container.Controls.Remove(control);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sets design mode on the single site shared by every control that AddControlToContainer has
    /// hosted.
    /// </summary>
    public void SetControlDesignMode(bool designMode)
    {
        m_site.DesignMode = designMode;
    }

    public System.Drawing.Size GetControlExtent(IntPtr intPtrIUnkControl)
    {
        Control control = null;
        control = (Control)Marshal.GetObjectForIUnknown(intPtrIUnkControl);

        // Size is reported in the control's own pixel units, as Windows Forms keeps it.
        return control.Size;
    }

    /// <summary>
    /// Makes the control as large as its container. Only the size changes; the control's location
    /// stays where it was.
    /// </summary>
    public void UpdateControlExtent(IntPtr intPtrIUnkContainer,
                                    IntPtr intPtrIUnkControl)
    {
        Control control;
        Control container = null;
        control = null;

        container = (Control)Marshal.GetObjectForIUnknown(intPtrIUnkContainer);
        control = (Control)Marshal.GetObjectForIUnknown(intPtrIUnkControl);
        control.Size = container.Size;
    }

    /// <summary>
    /// Returns null for a zero pointer or a null object; otherwise returns the wrapped object's
    /// assembly-qualified type name.
    /// </summary>
    public string GetAssemblyQualifiedNameFromIUnknown(IntPtr intPtrIUnk)
    {
        object obj = null;

        if (intPtrIUnk == System.IntPtr.Zero)
        {
            return null;
        }

        obj = Marshal.GetObjectForIUnknown(intPtrIUnk);

        if (obj != null)
        {
            return obj.GetType().AssemblyQualifiedName;
        }

        return null;
    }

    /// <summary>
    /// Builds a PropertyGrid bound to the given object and hands the host two things. Reading
    /// Handle forces the window to be created, and its HWND is written through intPtrWindowHandle.
    /// The returned value is a normal GCHandle that keeps the grid alive. The host owns that
    /// handle, and the grid stays reachable until the handle is freed.
    /// </summary>
    public unsafe IntPtr GetPropertyGrid(IntPtr* intPtrWindowHandle, IntPtr intPtrIUnk, 
                            int x, int y, int width, int height)
    {
        PropertyGrid grid = null;
        Object obj = null;

        grid = new PropertyGrid();
        grid.SetBounds(x, y, width, height);

        obj = Marshal.GetObjectForIUnknown(intPtrIUnk);
        grid.SelectedObject = obj;

        IntPtr ptr = grid.Handle;
        *intPtrWindowHandle = ptr;
        return (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(grid);
    }


    /// <summary>
    /// Tests whether the COM object supports the interface type held in the pType GCHandle.
    /// GetComInterfaceForObject adds a reference to the interface pointer, so it is released at
    /// once, and only the yes-or-no answer is kept. An exception, such as one for an unsupported
    /// interface, gives false.
    /// </summary>
    public bool CastComObjToDotNetObj(IntPtr pIUnknown, IntPtr pType)
    {
        IntPtr ifaceval;
        bool found;
        System.Runtime.InteropServices.GCHandle typeHandle = (System.Runtime.InteropServices.GCHandle)pType;
        Type type = null;

        type = (Type)typeHandle.Target;

        found = false;
        ifaceval = System.IntPtr.Zero;
        
        try 
        {
            ifaceval = Marshal.GetComInterfaceForObject(
                Marshal.GetObjectForIUnknown(pIUnknown),
                type);
            
            if (ifaceval != System.IntPtr.Zero)
            {
                Marshal.Release(ifaceval);
                found = true;
            }
        }
        catch (Exception)
        {
            found = false;
        }

        return found;
    }

    /// <summary>
    /// Performs the actual member call. It converts the input VARIANTs to objects and records their
    /// runtime types for overload matching, with null arguments counted as object. It may rewrap
    /// generic COM objects, then dispatches on wFlags to a property set, a property get or a method
    /// call. Afterwards it copies back by-reference arguments and writes a non-null result to
    /// varReturnIntPtr. When a call falls back to a property get, wFlags is changed to
    /// INVOKE_PROPERTYGET so the caller learns what ran. A null pObj means the member is static.
    /// </summary>
    private unsafe void HandleInvokeMember(Type pType,
                                           Type pObjType,
                                           object pObj,
                                           bool isComObject,
                                           ref short          wFlags,
                                           string      memberName, 
                                           IntPtr[]    args, 
                                           int         numInArgs, 
                                           int         numOutArgs,
                                           IntPtr      varReturnIntPtr,
                                           ref string    pReturnTypeName)
    {
        object[] arg_s;
        object ppRetObj = null;
        BindingFlags bindingFlags;
        Type ppReturnType = null;
        arg_s = null;
        MemberInfo[] mis;
        MethodInfo mi;
        int i;
        PropertyInfo pi;
        string fullName;
        int offset;
        Type[] types = null;
        MethodInfo pi1, pi2, pi3, ppi1;
        PropertyInfo ppi;
        PropertyInfo ppi2, ppi3;
        Type compareTo;
        string comObjNewName = null;
        fullName = null;
        compareTo = null;
        pi = null;
        pi3 = null;
        pi2 = null;
        ppi = null;
        pi1 = null;
        mi = null;
        mis = null;
        ppi2 = null;
        int j;
        ppRetObj = null;
        ppReturnType = null;

        if (pObj != null)
        {
            bindingFlags = EvsaTro.m_instanceBindingFlags;
        }
        else 
        {
            bindingFlags = EvsaTro.m_staticBindingFlags;
        }

        // args must hold numInArgs input VARIANT pointers followed by numInArgs output slots. The
        // copy-back loop below writes by-reference results to args[numInArgs + i].
        arg_s = new Object[numInArgs];

        for (i = 0 ; i < numInArgs ; i++)
        {
            System.IntPtr intPtrVariant = (System.IntPtr)(args[i].ToPointer());
            arg_s[i] = Marshal.GetObjectForNativeVariant(intPtrVariant);
        }

        types = new Type[numInArgs];
        for (i = 0 ; i < numInArgs ; i++)
        {
            if (arg_s[i] != null)
            {
                types[i] = arg_s[i].GetType();
            }
            else
            {
                types[i] = typeof(object);
            }
        }


        //we need custom handling of cocreateable e.g. HashTable, com explicit cast so that explicit cast early binding works
        //the class is value type, and get def interface, and marshal, and then castback to value type.
        if (pObj != null && isComObject && (pObjType.Equals(Type.GetType("System.__ComObject"))))
        {
            // Interop class types end in "Class". An interface-typed name gets "Class" inserted
            // before the first comma of its assembly-qualified name and is looked up ignoring
            // case. Example: "Lib.IFoo, Lib" becomes "Lib.IFooClass, Lib". If that type exists,
            // the object is rewrapped as it; otherwise the generic wrapper stays.
            if (!pType.FullName.EndsWith("Class"))
            {
                //e.g. NetAutomationLib.IUtility
                fullName = pType.AssemblyQualifiedName;
                offset = fullName.IndexOf(",");

                comObjNewName = fullName.Substring(0, offset);
                comObjNewName += "Class";
                comObjNewName += fullName.Substring(offset);
                compareTo = Type.GetType(comObjNewName, false, true);
                if (compareTo != null)
                {
                    pObj = Marshal.CreateWrapperOfType(pObj, compareTo);
                    pObjType = compareTo;
                }
            }
            else
            {
                pObj = Marshal.CreateWrapperOfType(pObj, pType);
                pObjType = pType;
            }
        }

        // INVOKEKIND values are 1 for a function, 2 for a property get, 4 for a property put and 8
        // for a put by reference. Get and put are matched exactly, while a function call is
        // matched by its bit. So a value of 3 runs as a function, and 8 matches no branch, so
        // nothing is invoked.
        if (wFlags == (short)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_PROPERTYPUT)
        {
            pi = null;
            // More than one argument means an indexed property put, with the index arguments
            // followed by the value. Non-COM objects go through the default binder. COM objects go
            // through the property's set method, and a missing property or setter throws
            // MissingMemberException.
            if (numInArgs > 1)
            {
                if (!isComObject)
                {
                    ppRetObj = pType.InvokeMember(
                              memberName,
                              bindingFlags | BindingFlags.SetProperty,
                              null,
                              pObj,
                              arg_s,
                              null);
                }
                else
                {
                    pi = pType.GetProperty(memberName, bindingFlags | BindingFlags.SetProperty);

                    if (pi != null)
                    {
                        pi3 = pi.GetSetMethod();

                        if (pi3 != null)
                        {
                            ppRetObj = pi3.Invoke(pObj,
                                arg_s);
                            ppReturnType = pi3.ReturnType;
                        }
                        else
                        {
                            throw new MissingMemberException("There is no set method.");
                        }
                    }
                    else
                    {
                        throw new MissingMemberException();
                    }
                }
            }
            else if (!isComObject)
            {
                // A non-COM put with exactly one argument may set a property or a field. A put
                // with no arguments throws MissingMemberException.
                if (numInArgs == 1)
                {
                    ppRetObj = pType.InvokeMember(
                              memberName,
                              bindingFlags | BindingFlags.SetProperty | BindingFlags.SetField,
                              null,
                              pObj,
                              arg_s,
                              null);
                }
                else
                {
                    throw new MissingMemberException();
                }
            }
            else
            {
                pi = pType.GetProperty(memberName, bindingFlags | BindingFlags.SetProperty);

                if (pi != null)
                {
                    pi2 = pi.GetSetMethod();

                    if (pi2 != null)
                    {
                        ppRetObj = pi2.Invoke(pObj,  
                                              arg_s);
                        
                        if (isComObject)
                            ppReturnType = pi2.ReturnType;
                    }
                    else
                    {
                        throw new MissingMemberException("There is no set method.");
                    }
                }
                else
                {
                    throw new MissingMemberException();
                }
            }
        }
        else if (wFlags == (short)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_PROPERTYGET)
        {
            ppi = null;
            // Non-COM gets may read a property or a field through the default binder. COM gets
            // require a property with a get method, or MissingMemberException is thrown.
            if (!isComObject)
            {
                ppRetObj = pType.InvokeMember(
                              memberName,
                              bindingFlags | BindingFlags.GetProperty | BindingFlags.GetField,
                              null,
                              pObj,
                              arg_s,
                              null);
            }
            else
            {
                ppi = pType.GetProperty(memberName, bindingFlags | BindingFlags.GetProperty);

                if (ppi != null)
                {

                    ppi1 = ppi.GetGetMethod();

                    if (ppi1 != null)
                    {
                        ppRetObj = ppi1.Invoke(pObj,
                                              arg_s);

                        if (isComObject)
                            ppReturnType = ppi1.ReturnType;
                    }
                    else
                    {
                        throw new MissingMemberException();
                    }
                }
                else
                {
                    throw new MissingMemberException();
                }
            }
        }
        else if ((wFlags & (ushort)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_FUNC) == (ushort)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_FUNC)
        {
            // A call to "Item" with arguments, matched ignoring case, is first tried as an indexed
            // property get. On success wFlags becomes INVOKE_PROPERTYGET, which skips the method
            // lookup below. For non-COM objects a MissingMemberException is swallowed so the
            // method path still runs.
            if (numInArgs > 0 && 0 == String.Compare(memberName, "Item", true))
            {
                if (!isComObject)
                {
                    try 
                    {
                        ppRetObj = pType.InvokeMember(
                            memberName,
                            bindingFlags | BindingFlags.GetProperty,
                            null,
                            pObj,
                            arg_s,
                            null);

                        wFlags = (short)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_PROPERTYGET;
                    }
                    catch (MissingMemberException)
                    {
                    }
                }
                else
                {
                    ppi = pType.GetProperty(memberName, bindingFlags | BindingFlags.GetProperty);

                    if (ppi != null)
                    {

                        ppi1 = ppi.GetGetMethod();

                        if (ppi1 != null)
                        {
                            ppRetObj = ppi1.Invoke(pObj,
                                                  arg_s);
                            ppReturnType = ppi1.ReturnType;
                            wFlags = (short)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_PROPERTYGET;
                        }
                        else
                        {
                            throw new MissingMemberException("There is no get method.");
                        }
                    }
                }
            }

            if (wFlags != (short)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_PROPERTYGET)
            {
                // Overloads are matched against the exact runtime types of the arguments, so a
                // method whose parameters are wider types, such as Int64 when an Int32 was passed,
                // is not found here and drops to the fallbacks.
                mi = pType.GetMethod(
                              memberName,
                              bindingFlags | BindingFlags.InvokeMethod,
                              null,
                              types,
                              null);

                if (mi != null)
                {
                    ppRetObj = mi.Invoke(pObj,
                                          arg_s);
                    if (isComObject)
                        ppReturnType = mi.ReturnType;
                }
                else if (isComObject)
                {
                    mis = null;
                    mis = pType.GetMember(memberName, bindingFlags);

                    // Several members with this name go to BindCustom's exact-type matching. A
                    // single member that is a method is invoked directly; on a parameter-count
                    // mismatch the default binder retries. Otherwise the name is tried as a
                    // property get, and MissingMemberException is thrown when that also fails.
                    if (mis != null && mis.Length > 1)
                    {
                        BindCustom(mis, pObj, numInArgs, types, arg_s, ref ppRetObj, ref ppReturnType);
                    }
                    else
                    {
                        mi = null;
                        if (mis != null && mis.Length == 1)
                        {
                            mi = mis[0] as MethodInfo;
                        }

                        if (mi != null)
                        {
                            try
                            {
                                ppRetObj = mi.Invoke(pObj, arg_s);
                                ppReturnType = mi.ReturnType;
                            }
                            catch (System.Reflection.TargetParameterCountException)
                            { 
                                ppRetObj = pType.InvokeMember(
                                            memberName,
                                            bindingFlags | BindingFlags.InvokeMethod,
                                            null,
                                            pObj,
                                            arg_s,
                                            null);                         
                            }
                        }
                        else
                        {
                            ppi = pType.GetProperty(memberName, bindingFlags | BindingFlags.GetProperty);

                            if (ppi != null)
                            {

                                ppi1 = ppi.GetGetMethod();

                                if (ppi1 != null)
                                {
                                    ppRetObj = ppi1.Invoke(pObj,
                                                          arg_s);
                                    ppReturnType = ppi1.ReturnType;
                                    wFlags = (short)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_PROPERTYGET;
                                }
                                else
                                {
                                    throw new MissingMemberException("There is no get method.");
                                }
                            }
                            else
                            {
                                throw new MissingMemberException();
                            }
                        }
                    }
                }
                else if (pType.GetMember(memberName, bindingFlags) != null)
                {
                    //Throws missing method if and when we also have property.
                    try 
                    { 
                        ppRetObj = pType.InvokeMember(
                            memberName,
                            bindingFlags | BindingFlags.InvokeMethod,
                            null,
                            pObj,
                            arg_s,
                            null);
                    }
                    catch (System.MissingMethodException missingMethod)
                    {
                        // With no arguments there is nothing to read as an indexed property, so
                        // the original MissingMethodException is thrown again. With arguments the
                        // name is retried as a property get.
                        if (numInArgs == 0)
                        {
                            throw missingMethod;
                        }

                        //may also be item, but better safe than sorry                    
                        ppRetObj = pType.InvokeMember(
                            memberName,
                            bindingFlags | BindingFlags.GetProperty,
                            null,
                            pObj,
                            arg_s,
                            null);
                        wFlags = (short)System.Runtime.InteropServices.ComTypes.INVOKEKIND.INVOKE_PROPERTYGET;
                    }
                }
            }
        }

        // By-reference arguments are detected from the VARIANT type word at the start of each
        // input VARIANT. Reflection's Invoke stores updated by-reference values back into arg_s,
        // and those values are written to the matching output slot. Example: with numInArgs 2,
        // input 1 is copied to args[3].
        for (i = 0, j = numInArgs ; i < numInArgs ; i++, j++)
        {
            if ((4 << 12) == ((*(ushort*)args[i].ToPointer()) & (4 << 12))) //4 means VT_BYREF flag
            {
                HandleReturnValue(arg_s[i], args[j]);
            }
        }
        

        // A null result writes nothing to varReturnIntPtr. A return type name is reported only for
        // COM import interfaces, and the return type is only recorded on the COM paths.
        if (ppRetObj != null)
        {
            HandleReturnValue(ppRetObj, varReturnIntPtr);

            if (ppReturnType != null && ppReturnType.IsImport && ppReturnType.IsInterface)
            {
                pReturnTypeName = ppReturnType.AssemblyQualifiedName;
            }
        }
    }

    /// <summary>
    /// Picks the first method whose parameter count equals numInArgs and whose every parameter type
    /// equals the argument's runtime type, or is a by-reference form of that type. Example: Foo(ref
    /// Int32) matches an Int32 argument, but Foo(Int64) does not. A null argument, typed as object,
    /// matches only object parameters. The chosen method is invoked and its return type is
    /// recorded. If no method matches, MissingMemberException is thrown.
    /// </summary>
    void BindCustom(MemberInfo [] mis, object pObj, int numInArgs, 
            Type[] types, object[] @params, ref object ppRetObj, ref Type ppReturnType)
    {
        Type t;
        int i, j;
        ParameterInfo[] pis = null;
        MethodInfo mi = null;
        bool getit = false;
        pis = null;
        t = null;
        Type pt = null;
        getit = false;

        for (j = 0 ; j < mis.Length ; j++)
        {
            if (mis[j].MemberType == MemberTypes.Method)
            {
                mi = mis[j] as MethodInfo;
                pis = mi.GetParameters();

                if (pis != null && pis.Length == numInArgs)
                {
                    for (i = 0 ; i < numInArgs ; i++)
                    {
                        t = pis[i].ParameterType;
                        if (!t.Equals(types[i]))
                        {
                            if (t.IsByRef && t.HasElementType)
                            {
                                pt = t.GetElementType();
                                if (pt.Equals(types[i]))
                                {
                                    // getit becomes true only when the last parameter matches, so
                                    // it proves every earlier parameter matched too. Any mismatch
                                    // reaches the break first.
                                    if (i == numInArgs - 1)
                                        getit = true;
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            if (i == numInArgs - 1)
                                getit = true;
                            continue;
                        }
                        break;
                    }        
                }

                if (getit)
                {
                    ppRetObj = mi.Invoke(pObj, @params);
                    ppReturnType =  mi.ReturnType;
                    break;
                }
            }
        }

        if (!getit)
        {
            throw new MissingMemberException();
        }
    }

	/// <summary>
	/// Reads the value as whole seconds, then subtracts two days' worth, 172800 seconds, and scales
	/// by 10,000,000 ticks per second into DateTime ticks. Example: 172800 gives 0 ticks, which is
	/// DateTime.MinValue, and 259200 gives one day after it. Convert.ChangeType rounds a fractional
	/// double to a whole second. An input below 172800 produces negative ticks, and the DateTime
	/// constructor throws ArgumentOutOfRangeException.
	/// </summary>
	object VeeTimeToDotNetTime(object from)
    {
        Int64 secSinceVeeStart;
        secSinceVeeStart = (Int64) Convert.ChangeType(from, typeof(Int64));
        secSinceVeeStart = (secSinceVeeStart - EvsaTro.m_secondsPerDay * 2) * 10000000;
        object ret;
        System.DateTime dt = new System.DateTime(secSinceVeeStart);
        ret = dt;
        return ret;
    }

    /// <summary>
    /// Builds the property form once per instance. The PropertyGrid fills the form and a 40-pixel
    /// panel docked at the bottom holds one OK button. That button is both the accept and the
    /// cancel button and the form has no control box, so Enter, Escape or a click on the button are
    /// the ways to close it. A saved size is applied only when m_propWidth is non-zero.
    /// </summary>
    void CreateControlPropForm()
    {
        System.Windows.Forms.Form form = null;
        Button button;
        Panel panel = null;
        form = new System.Windows.Forms.Form();
        button = null;

        if (m_propWidth != 0)
        {
            form.Size = new Size(m_propWidth, m_propHeight);
        }

        form.StartPosition =FormStartPosition.CenterScreen;

        m_controlPropGrid = new PropertyGrid();
        m_controlPropGrid.Dock = DockStyle.Fill;

        panel = new Panel();
        panel.Size = new System.Drawing.Size(345, 40);

        button = new Button();
        button.Anchor = AnchorStyles.None;
        button.Text = "OK";
        button.Click += new System.EventHandler(ControlPropButton_Click);
        panel.Controls.Add(button);
        panel.Dock = DockStyle.Bottom;
        form.MaximizeBox = false;
        form.MinimizeBox = false;
        form.ControlBox = false;
        form.ShowInTaskbar=false;
        form.CancelButton = button;
        form.AcceptButton = button;
        form.Controls.Add(m_controlPropGrid);
        form.Controls.Add(panel);
        // The button is centred using the panel's width at this point, 345 pixels, before docking
        // resizes the panel.
        button.Location = new System.Drawing.Point((panel.Width - button.Width) / 2, 10);
        m_controlPropForm = form;
    }

    /// <summary>
    /// Closes the property form. ShowPropertyDialog ignores the dialog result and returns the dirty
    /// flag, so setting Cancel here does not undo any edits.
    /// </summary>
    void ControlPropButton_Click(object sender, EventArgs e)
    {
        m_controlPropForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        m_controlPropForm.Close();
    }

    /// <summary>
    /// Resolves the type ignoring case and throws if it cannot. On FileNotFoundException it retries
    /// with the displayed assembly name, but only when both names contain the same text from
    /// "PublicKeyToken=" to the end. Example: "Ns.T, Asm, Version=X, Culture=neutral,
    /// PublicKeyToken=K" with the displayed name "Asm, Version=Y, Culture=neutral,
    /// PublicKeyToken=K" retries as "Ns.T,Asm, Version=Y, ...". Otherwise the original exception is
    /// rethrown, and other exceptions pass through.
    /// </summary>
    Type GetTypeByQualifiedName(string assemblyQualifiedName, string assemblyDisplayedName)
    {
        Type type = null;
        int index;
        string str1 = null;
        string str2 = null;
        string str3 = null;
        str2 = null;
        str1 = null;
        type = null;

        try {
            type = Type.GetType(assemblyQualifiedName, true, true);
        }

        catch (FileNotFoundException)
        {
            index = assemblyQualifiedName.IndexOf("PublicKeyToken=");

            if (index > 0 && assemblyDisplayedName != null)
            {
                str2 = assemblyQualifiedName.Substring(index);

                if (assemblyDisplayedName.IndexOf(str2) < 0)
                {
                    throw;
                }

                int j = assemblyQualifiedName.IndexOf(',');

                // Keeps the type name up to and including its first comma and appends the whole
                // displayed assembly name in place of the original assembly part.
                str2 = assemblyQualifiedName.Substring(0, j + 1);
                str1 = str2 + assemblyDisplayedName;
                type = Type.GetType(str1, true, true);
            }
            else
            {
                throw;
            }
        }

        return type;
    }


    /// <summary>
    /// Tries to turn a generic System.__ComObject into a typed interop wrapper; any other object is
    /// returned unchanged. The COM type name from Information.TypeName is compared with the simple
    /// Name of every type in every loaded assembly. A matching COM class is tried directly. A
    /// matching non-COM type, such as an interop interface, leads to its assembly's COM classes
    /// that implement an interface of that name. The first wrapper CreateWrapperOfType manages to
    /// build is returned. Failed attempts are ignored, and with no success the original object
    /// comes back.
    /// </summary>
    object UpCastComObject(object pObj)
    {
        int i, j, k;
        Type objType, tryType;
        object wrapper;
        object obj;
        Type[] types = null;
        Assembly asmb = null;
        Assembly[] ass = null;
        string name = null;
        Assembly[] assemblies = null;

        if (pObj == null)
        {
            return null;
        }
        objType = Type.GetType("System.__ComObject");

        if (pObj.GetType() != objType)
        {
            return pObj;
        }

        name = Microsoft.VisualBasic.Information.TypeName(pObj);
        assemblies = AppDomain.CurrentDomain.GetAssemblies();
        
        foreach (Assembly a in assemblies)
        {
            asmb = a;
            types = asmb.GetTypes();

            for (j = 0 ; j < types.Length ; j++)
            {
                tryType = types[j];

                if (tryType.Name == name)
                {
                    if (!tryType.IsCOMObject)
                    {
						Type[] attTypes = a.GetTypes();
							
		                for (i = 0 ;i < attTypes.Length ; i++)
                        {
                            Type attTyp = attTypes[i];
                            if (!attTyp.IsCOMObject || (attTyp.GetInterface(name) == null))
                                continue;

                            wrapper = null;

                            try {
                            wrapper = Marshal.CreateWrapperOfType(pObj, attTyp);
                            } catch (Exception){}

                            if (wrapper != null)
                            {
                                return wrapper;
                            }
                        }
                    }
                    else
                    {
                        wrapper = null;

                        try {
                        wrapper = Marshal.CreateWrapperOfType(pObj, tryType);
                        } catch (Exception){}

                        if (wrapper != null)
                        {
                            return wrapper;
                        }
                    }
                }
            }
        }

        obj = pObj;
        return obj;
    }

    /// <summary>
    /// Object whose type supplies the static ShowHelp methods; it is also handed to EvsaTroEvent
    /// together with the path below.
    /// </summary>
    private object                      m_managed2Vee;
    private string                      m_assemblyPathOfManaged2Vee;
    private AssemblyReflector           m_reflector;
    private XMLDocParser                m_xmlParser;
    private EvsaTroEvent                m_evsaTroEvent;
    /// <summary>
    /// One site shared by every hosted control; SetControlDesignMode toggles its DesignMode for all
    /// of them.
    /// </summary>
    private ControlSite                 m_site;

    /// <summary>
    /// Raw encoded images and the ImageList built from them; setting RawImages clears the built
    /// list.
    /// </summary>
    private System.Collections.ArrayList m_rawImages;
    private ImageList m_images;
    /// <summary>
    /// Toolbar counterpart of the pair above, with the transparent colour taken from each image's
    /// pixel (1,1).
    /// </summary>
    private System.Collections.ArrayList m_rawToolBarImages;
    private ImageList m_toolBarImages;

    /// <summary>
    /// Created by the first GetSelectTypeDlg call and reused afterwards with new inputs.
    /// </summary>
    private DotNetSelectTypeDlg         m_selectTypeDlg;

    private Form                            m_controlPropForm;
    private PropertyGrid                    m_controlPropGrid;
    /// <summary>
    /// Name of the last property warned about, which suppresses a repeat warning; PropGrid_Enter
    /// resets it to null.
    /// </summary>
    private string                          m_lastControlPropName;
    /// <summary>
    /// Set by PropGrid_PropertyValueChanged, cleared at the start of ShowPropertyDialog and
    /// returned by it.
    /// </summary>
    private bool                            m_controlIsDirty;

    /// <summary>
    /// IgnoreCase lets member names from the host match in any letter case, and only public members
    /// are ever bound. HandleInvokeMember uses these flags when it has a target object.
    /// </summary>
    private static BindingFlags             m_instanceBindingFlags = BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance;
    /// <summary>
    /// Flags used by HandleInvokeMember when no target object is given, which binds public static
    /// members ignoring case.
    /// </summary>
    private static BindingFlags             m_staticBindingFlags = BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Static;

    /// <summary>
    /// 86400 seconds, used by VeeTimeToDotNetTime to subtract a two-day offset.
    /// </summary>
    static int                              m_secondsPerDay = 60 * 60 * 24;

    /// <summary>
    /// Static, so the property form size saved by ShowPropertyDialog is shared by every instance in
    /// the process. A value of zero means no size has been saved yet.
    /// </summary>
    static int                              m_propWidth;
    static int                              m_propHeight;

}
