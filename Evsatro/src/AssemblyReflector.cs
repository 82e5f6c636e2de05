using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;


/// <summary>
/// Derives from MarshalByRefObject so a caller in another AppDomain works through a proxy to this
/// one instance. Implementing ITypeLibImporterNotifySink lets the instance pass itself to
/// TypeLibConverter, so references from a library being converted come back through ResolveRef.
/// </summary>
public class AssemblyReflector : MarshalByRefObject, ITypeLibImporterNotifySink
{
    /// <summary>
    /// Cached Type objects that QueryAdvancedAssemblyInfo uses to decide which classes count as
    /// placeable controls: anything assignable to Control, except forms and these three exact base
    /// types.
    /// </summary>
    private static Type m_tControl = typeof (Control);
    private static Type m_tForm = typeof (Form);
    private static Type m_tUserControl = typeof (UserControl);
    private static Type m_tMdiClient = typeof (MdiClient);

    //hash table of loaded assemblies, key = type library guid and version
    private Hashtable m_loadedAssemblies;
    //hash table of loaded assemblies, key = type library name
    private Hashtable m_loadedAssembliesByName;
    //TLB importer
    private TypeLibConverter m_typeLibConverter;
    //collection of the CLR interop assemblies generated during the last run;
    private ArrayList m_generatedAssemblyFiles;
    //collection of the CLR interop assemblies unresolved during the last run;
    private ArrayList m_unresolvedAssemblies;
    //COM interop assemblies that we are about to generate
    private string m_skippedAssembly;

    /// <summary>
    /// Only the two caches and the converter are created here. The unresolved list is not created
    /// until InstallResolveEventHandler runs.
    /// </summary>
    public AssemblyReflector()
    {
        m_loadedAssemblies = new Hashtable();
        m_loadedAssembliesByName = new Hashtable();
        m_typeLibConverter = new TypeLibConverter();
    }

    /// <summary>
    /// Without this override the default remoting lease would expire after a period of idleness,
    /// disconnecting the instance and making the host's proxy fail.
    /// </summary>
    public override object InitializeLifetimeService()
    {
        //return null to indicate an infinite lease time
        object result = null;
        return result;
    }

    /// <summary>
    /// Returns the field itself, so the caller sees the same list object this instance holds.
    /// </summary>
    public ArrayList GeneratedAssemblyFiles
    {
        get
        {
            ArrayList result = m_generatedAssemblyFiles;
            return result;
        }
    }


    /// <summary>
    /// Returns the live list filled by AssemblyResolveEventHandler. Read it before
    /// UninstallResolveEventHandler, which sets the field to null.
    /// </summary>
    public ArrayList UnresolvedAssemblies
    {
        get
        {
            ArrayList result = m_unresolvedAssemblies;
            return result;
        }
    }

    //===================================
    // QueryBasicAssemblyInfoFromFile
    //===================================
    public ManagedAssemblyInfo QueryBasicAssemblyInfoFromFile(string fileName)
    {
        // Loads the file in the LoadFrom context, reuses QueryBasicAssemblyInfo and stamps the
        // path on the result. Any load failure, such as a missing file or a file that is not a
        // managed assembly, gives null instead of an exception, and
        // QueryBasicAssemblyInfosFromDirectory relies on that to skip such files.
        ManagedAssemblyInfo result = null;
        Assembly asm = null;

        try
        {
            asm = System.Reflection.Assembly.LoadFrom(fileName);
        }
        catch (Exception)
        {
            return null;
        }

        //Cache the assembly info
        result = QueryBasicAssemblyInfo(asm);
        // Only this method sets FileName; a direct call to QueryBasicAssemblyInfo leaves it at
        // ManagedAssemblyInfo's default.
        result.FileName = fileName;

        return result;
    }

    //===================================
    // QueryBasicAssemblyInfo
    //===================================
    public ManagedAssemblyInfo QueryBasicAssemblyInfo(Assembly assembly)
    {
        //Custom attribute array
        object[] attrGen = null;
        ManagedAssemblyInfo aip = null;


        // Reads only assembly-level attributes and names, never types, which keeps the cost low
        // enough to run on every file of a directory. Title and Description keep their defaults
        // when the attribute is absent.
        aip = new ManagedAssemblyInfo();
        aip.IsInGAC = assembly.GlobalAssemblyCache;

        //Cache the assembly title
        attrGen = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
        if (attrGen.Length > 0)
            aip.Title = ((AssemblyTitleAttribute)attrGen[0]).Title;

        //Cache the assembly description
        attrGen = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
        if (attrGen.Length > 0)
            aip.Description = ((AssemblyDescriptionAttribute)attrGen[0]).Description;


        //Cache the assembly name
        aip.Name = assembly.GetName().Name;

        aip.DisplayName = assembly.FullName;

        //Check if this is an interop assembly
        attrGen = assembly.GetCustomAttributes(typeof(ImportedFromTypeLibAttribute), false);
        // The GUID is recorded only for assemblies carrying ImportedFromTypeLibAttribute. On any
        // other assembly a GuidAttribute is ignored and Guid keeps its default.
        if (attrGen.Length > 0)
        {
            //Cache the type lib guid
            attrGen = assembly.GetCustomAttributes(typeof(GuidAttribute), false);
            if (attrGen.Length > 0)
            {
                // GuidAttribute.Value holds the GUID without braces, so the two steps wrap it to
                // give the braced form.
                aip.Guid = "{" + ((GuidAttribute)attrGen[0]).Value;
                aip.Guid = aip.Guid + "}";
            }
        }

        //Check if this is Primary Interop
        attrGen = assembly.GetCustomAttributes(typeof(PrimaryInteropAssemblyAttribute), false);
        // This is independent of the Guid check above, so an assembly can be flagged as primary
        // interop even though no Guid was recorded.
        if (attrGen.Length > 0)
        {
            //This is Primary Interop Assembly
            aip.IsPrimaryInterop = true;
        }

        return aip;
    }

    //===================================
    // QueryBasicAssemblyInfosFromDirectory
    //===================================
    public ArrayList QueryBasicAssemblyInfosFromDirectory(string directoryPath)
    {
        // Scans only the top level of the directory. Directory.GetFiles throws for a missing or
        // inaccessible path, and that exception reaches the caller.
        int i = 0;
        string[] fileNames = null;
        string curFileName = null;

        ManagedAssemblyInfo aip = null;
        ArrayList aips = null;


        aips = new ArrayList();
        fileNames = Directory.GetFiles(directoryPath);

        for (i = 0; i < fileNames.Length; i++)
        {
            // The name is lower-cased once so that the extension test and the prefix exclusions
            // are both case-insensitive, e.g. "Tools.EXE" becomes "tools.exe" and passes.
            curFileName = Path.GetFileName(fileNames[i]).ToLower();
            if (curFileName.EndsWith(".dll") || curFileName.EndsWith(".exe"))
            {
                // exclude EvsaTro and VeeRun assemblies
                if (!curFileName.StartsWith("evsatro") &&
                    !curFileName.StartsWith("veerun") &&
                    !curFileName.StartsWith("veegen"))
                {
                    // The full path, not the lower-cased name, is passed so LoadFrom can find the
                    // file. Files that fail to load give null and are dropped, so the list can be
                    // shorter than the number of matching files.
                    aip = QueryBasicAssemblyInfoFromFile(fileNames[i]);
                    if (aip != null)
                        aips.Add(aip);
                }
            }
        }

        return aips;
    }

    //===================================
    // QueryBasicReferencedAssemblyInfos
    //===================================
    public ManagedAssemblyInfo[] QueryBasicReferencedAssemblyInfos(string displayName, [MarshalAs(UnmanagedType.U1)] bool isIVICOM)
    {
        // Loads the named assembly and returns basic info for each assembly it references, in
        // GetReferencedAssemblies order. With isIVICOM the array has one extra slot at the end for
        // the session factory assembly of IviSharedComponent. Any failure along the way, including
        // a single referenced assembly that cannot be loaded, turns the whole result into null
        // rather than a partial array.
        int i = 0;
        //The referenced assemblies of the display name
        AssemblyName[] assemblyRefs;

        ManagedAssemblyInfo[] infos = null;
        Assembly asm, refAsm;
        Assembly applicationAssembly = null;

        assemblyRefs = null;
        infos = null;

        try
        {
            // When the extra slot is requested but the shared component is not available, null is
            // returned before anything is loaded.
            if (isIVICOM && IviSharedComponent.Instance == null)
            {
                return null;
            }

            // Load by display name follows the normal binding rules, so the assembly must be in
            // the GAC or on the domain's probing path.
            applicationAssembly = Assembly.Load(displayName);

            assemblyRefs = applicationAssembly.GetReferencedAssemblies();

            if (!isIVICOM)
            {
                infos = new ManagedAssemblyInfo[assemblyRefs.Length];
            }
            else
            {
                infos = new ManagedAssemblyInfo[assemblyRefs.Length + 1];
            }

            // After this loop i equals assemblyRefs.Length, which is exactly the index of the
            // extra slot used below. For example, with 3 references the factory info goes into
            // infos[3] of a 4-element array.
            for (i = 0; i < assemblyRefs.Length; i++)
            {
                refAsm = System.Reflection.Assembly.Load(assemblyRefs[i].FullName);
                infos[i] = QueryBasicAssemblyInfo(refAsm);
            }


            if (isIVICOM)
            {
                asm = IviSharedComponent.Instance.IviSessionFactoryAssembly;
                infos[i] = QueryBasicAssemblyInfo(asm);
            }
        }
        catch (Exception ex)
        {
            return null;
        }

        return infos;
    }

    /// <summary>
    /// Never resolves anything. It records each distinct failing name once, leaves out the skipped
    /// name, and returns null so the runtime reports the load failure as usual. ArrayList.IndexOf
    /// compares with string equality, so names that differ only in case are recorded separately.
    /// </summary>
    public Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
    {
        if (m_unresolvedAssemblies.IndexOf(args.Name) < 0 &&
            string.Compare(args.Name, m_skippedAssembly) != 0)
        {
            m_unresolvedAssemblies.Add(args.Name);
        }
        Assembly result = null;
        return result;
    }

    /// <summary>
    /// Each call discards the names gathered by the previous pass before subscribing the handler to
    /// the current domain.
    /// </summary>
    public void InstallResolveEventHandler(string skippedAssembly)
    {
        AppDomain curDomain = null;

        m_unresolvedAssemblies = new ArrayList();

        //COM interop assemblies that we are about to generate
        m_skippedAssembly = skippedAssembly;
        curDomain = AppDomain.CurrentDomain;
        curDomain.AssemblyResolve += new ResolveEventHandler(this.AssemblyResolveEventHandler);
    }

    /// <summary>
    /// Removing with a new delegate works because delegate equality compares the target and the
    /// method, so this removes a subscription that InstallResolveEventHandler made on this same
    /// instance.
    /// </summary>
    public void UninstallResolveEventHandler()
    {
        AppDomain curDomain = null;

        m_unresolvedAssemblies = null;
        m_skippedAssembly = null;
        curDomain = AppDomain.CurrentDomain;

        curDomain.AssemblyResolve -= new ResolveEventHandler(this.AssemblyResolveEventHandler);
    }

    /// <summary>
    /// Makes sure an assembly can be loaded by display name. When the first load fails with
    /// FileNotFoundException, it copies the file into the application base directory and loads
    /// again. Errors from the copy are swallowed. Any exception from the retry reaches the caller:
    /// FileLoadException through the explicit rethrow, and others, such as a second
    /// FileNotFoundException, because they are not caught. Nothing is returned; the assembly stays
    /// loaded in the domain for later Assembly.Load calls.
    /// </summary>
    public void LoadAssembly(string displayName, string assemblyFileName)
    {
        Exception copyEx = null;

        try
        {
            System.Reflection.Assembly.Load(displayName);
        }
        catch (System.IO.FileNotFoundException ex)
        {
            // Assembly is not in GAC.  Copy the assembly into the directory of the VBALiteIDE.exe,
            // and try to load it again.
            try
            {
                // The base directory is on the default probing path, so a copy placed there lets
                // the plain Load by display name succeed.
                EvsaTroUtils.CopyAssemblyToDirectory(AppDomain.CurrentDomain.BaseDirectory, assemblyFileName);
            }
            catch (Exception ex2)
            {
                copyEx = ex2;
            }

            try
            {
                System.Reflection.Assembly.Load(displayName);
            }
            catch (System.IO.FileLoadException ex2)
            {
                throw;
            }
        }
    }

    //===================================
    // QueryAdvancedAssemblyInfo
    //===================================
    public ManagedAssemblyInfo QueryAdvancedAssemblyInfo(string displayName, string assemblyFileName)
    {
        // Does a full load and type scan of one assembly. The result is a ManagedAssemblyInfo with
        // its namespace lists and a sorted table of public non-generic classes, structs,
        // interfaces and enums keyed by full name. Each table entry carries a GCHandle to its
        // Type, which the host can later pass to QueryAssemblyBrowseInfo or
        // GetTypeNameFromTypeIntPtr and must release with FreeGCHandle.
        int i = 0;
        Assembly asm = null;
        Type[] types;
        string namespaceName = null;
        object[] attrGen = null;
        string[] namespaceParts = null;

        ManagedTypeInfo app = null;
        ManagedTypeInfo app2 = null;
        EventInfo[] events = null;
        ManagedClassInfo classInfo = null;
        string[] eventNames = null;

        ManagedAssemblyInfo asmInfoPair = null;
        string fullAsmFileName = null;

        try
        {
            // Loading goes through three steps. First it loads by display name. If that fails, it
            // copies the file into the base directory and tries again. If the name still cannot be
            // found, it loads the copied file's path directly with LoadFile. A FileLoadException
            // on the second attempt removes the copy before rethrowing, so a file that was found
            // but cannot be loaded is not left in the base directory.
            asm = Assembly.Load(displayName);
        }
        catch (System.IO.FileNotFoundException ex)
        {
            // Assembly is not in GAC.  Copy the assembly into the directory of the VBALiteIDE.exe,
            // and try to load it again.
            try
            {
                EvsaTroUtils.CopyAssemblyToDirectory(AppDomain.CurrentDomain.BaseDirectory, assemblyFileName);
            }
            catch (Exception ex2)
            {
                ;
            }

            try
            {
                asm = Assembly.Load(displayName);
            }
            catch (System.IO.FileLoadException ex2)
            {
                EvsaTroUtils.RemoveAssemblyFromDirectory(AppDomain.CurrentDomain.BaseDirectory, assemblyFileName);

                throw;
            }
            catch (System.IO.FileNotFoundException exIO)
            {
                // Only the file-name part of assemblyFileName is kept and joined to the base
                // directory, e.g. "lib\X.dll" becomes "X.dll" under the base directory, the same
                // directory the copy targets.
                fullAsmFileName = Path.GetFileName(assemblyFileName);
                fullAsmFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fullAsmFileName);
                if (File.Exists(fullAsmFileName))
                {
                    // LoadFile loads from that exact path without probing or matching against
                    // displayName.
                    asm = Assembly.LoadFile(fullAsmFileName);
                }
                else
                {
                    throw;
                }
            }
        }


        asmInfoPair = new ManagedAssemblyInfo();

        // DisplayName stays exactly the string the caller passed, not the loaded assembly's full
        // name.
        asmInfoPair.DisplayName = displayName;
        asmInfoPair.Name = asm.GetName().Name;

        //Cache the assembly title
        attrGen = asm.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
        if (attrGen.Length > 0)
            asmInfoPair.Title = ((AssemblyTitleAttribute)attrGen[0]).Title;

        //Cache the assembly description
        attrGen = asm.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
        if (attrGen.Length > 0)
            asmInfoPair.Description = ((AssemblyDescriptionAttribute)attrGen[0]).Description;

        // GetTypes throws ReflectionTypeLoadException when any type in the assembly cannot be
        // loaded, and that exception reaches the caller.
        types = asm.GetTypes();
        if (types == null)
            return asmInfoPair;

        // The SortedList orders entries by full type name with the default comparer and throws on
        // a duplicate key. Full names are unique within one assembly.
        asmInfoPair.ManagedTypeInfos = new System.Collections.SortedList();

        for (i = 0; i < types.Length; i++)
        {
            // Generic types are dropped, as are non-public top-level and nested types. A public
            // nested type is kept only when its declaring type is itself public or nested public.
            if (types[i].IsGenericType)
            {
                continue;
            }

            if (!types[i].IsPublic &&
                !types[i].IsNestedPublic)
            {
                continue;
            }

            // We process only the public visible types inside of their public declaring type
            // to avoid conflicts with flatten namespaces
            if (types[i].IsNestedPublic &&
                !types[i].DeclaringType.IsPublic &&
                !types[i].DeclaringType.IsNestedPublic)
            {
                continue;
            }

            // We do not process private type names with leading underscore
            if (types[i].Name.StartsWith("_"))
            {
                // For example, a type named "_Helper" is skipped along with everything else whose
                // name starts with "_".
                continue;
            }

            // Namespaces are gathered only from types that passed the filters above, so a
            // namespace holding only generic or non-public types is not listed. Types without a
            // namespace, and namespaces starting with "_", add nothing. For "A.B.C" the top-level
            // list receives "A" and the namespace list receives "A.B.C", each only once.
            namespaceName = types[i].Namespace;
            if (namespaceName != null)
            {
                if (!namespaceName.StartsWith("_"))
                {
                    namespaceParts = namespaceName.Split(new Char[] { '.' });
                    if (namespaceParts != null && namespaceParts.Length > 0 && !asmInfoPair.TopLevelNamespaces.Contains(namespaceParts[0]))
                    {
                        asmInfoPair.TopLevelNamespaces.Add(namespaceParts[0]);
                    }

                    if (!asmInfoPair.Namespaces.Contains(namespaceName))
                    {
                        asmInfoPair.Namespaces.Add(namespaceName);
                    }
                }
            }


            // Classes and structs land in this branch. Enums are value types, so !IsEnum is what
            // keeps them out; the separate System.Enum test only matters when the scanned assembly
            // defines that type.
            if (((types[i].IsClass || types[i].IsValueType) && !types[i].IsEnum) ||
                types[i].Equals(Type.GetType("System.Enum")))
            {
                // Structs get TypeValue and classes get TypeClass. Delegates are classes, so they
                // are listed here as well.
                if (types[i].IsValueType)
                    app = new ManagedTypeInfo(TypeKind.TypeValue);
                else
                    app = new ManagedTypeInfo(TypeKind.TypeClass);

                classInfo = new ManagedClassInfo();
                app.Name = types[i].FullName;
                // GCHandle.Alloc makes a normal handle that keeps the Type reachable. The IntPtr
                // cast gives the opaque value the host stores and later turns back into the Type
                // with a GCHandle cast.
                app.Type = (IntPtr)GCHandle.Alloc(types[i]);
                app.ClassInfo = classInfo;
                // A type counts as a control only if it can be created and placed. It must not be
                // abstract, must derive from Control, must not be a Form or derive from one, must
                // not be exactly Control, UserControl or MdiClient, and must have a public
                // parameterless constructor. A class derived from UserControl still qualifies,
                // since only the exact UserControl type is excluded.
                if (!types[i].IsAbstract &&
                    m_tControl.IsAssignableFrom(types[i]) &&
                    !m_tForm.IsAssignableFrom(types[i]) &&
                    !types[i].Equals(m_tControl) &&
                    !types[i].Equals(m_tUserControl) &&
                    !types[i].Equals(m_tMdiClient) &&
                    types[i].GetConstructor(Type.EmptyTypes) != null)
                {
                    classInfo.IsControl = true;
                }
                else
                {
                    classInfo.IsControl = false;
                }

                // GetEvents returns public events including inherited ones, so a control class
                // lists all the events it inherits from Control. When there are none, EventNames
                // is set to null rather than to an empty array.
                events = types[i].GetEvents();

                if (events.Length > 0)
                {
                    eventNames = new string[events.Length];
                    for (int j = 0; j < events.Length; j++)
                    {
                        eventNames[j] = events[j].Name;
                    }
                    classInfo.EventNames = eventNames;
                }
                else
                {
                    classInfo.EventNames = null;
                }

                asmInfoPair.ManagedTypeInfos.Add(app.Name, app);
            }
            else if (types[i].IsInterface)
            {
                // Interface and enum entries are not given a ManagedClassInfo here; only the class
                // and struct branch builds one.
                app = new ManagedTypeInfo(TypeKind.TypeInterface);
                app.Name = types[i].FullName;
                app.Type = (IntPtr)GCHandle.Alloc(types[i]);
                asmInfoPair.ManagedTypeInfos.Add(app.Name, app);
            }
            else if (types[i].IsEnum)
            {
                app2 = new ManagedTypeInfo(TypeKind.TypeEnum);
                app2.Name = types[i].FullName;
                app2.Type = (IntPtr)GCHandle.Alloc(types[i]);
                asmInfoPair.ManagedTypeInfos.Add(app2.Name, app2);
            }
        }

        return asmInfoPair;
    }


    //===================================
    // QueryAssemblyBrowseInfo
    //===================================

    public ArrayList QueryAssemblyBrowseInfo(Type type, DetailLevel detailLevel, [MarshalAs(UnmanagedType.U1)] bool editorBrowsableOnly)
    {
        // Lists the public members of one type as ManagedBrowseInfo entries in a fixed order:
        // constructors, instance methods, static methods, instance properties, static properties,
        // instance events, instance fields, then static fields. DetailLevelBrief stops after
        // constructors. DetailLevelDeclared skips constructors and limits the other groups to
        // members declared on the type itself. Any other level returns everything, including
        // inherited members. Every entry holds a new GCHandle to its reflection object, so each
        // call allocates fresh handles that the caller must free.
        int i, j;
        BindingFlags bfs;
        ArrayList memberInfos = null;
        MethodInfo[] methodInfos;
        ManagedBrowseInfo member;
        ConstructorInfo[] constructorInfos = null;
        PropertyInfo[] propertyInfos;
        object[] objAttrs;
        ManagedBrowseInfo propertyMember;
        ManagedBrowseInfo staticPropertyMember;
        EventInfo[] eventInfos;
        ManagedBrowseInfo eventMember;
        FieldInfo[] fieldInfos;
        ManagedBrowseInfo fieldMember;
        ManagedBrowseInfo staticFieldMember;

        methodInfos = null;
        objAttrs = null;
        constructorInfos = null;
        staticFieldMember = null;
        fieldInfos = null;
        staticPropertyMember = null;
        propertyInfos = null;
        propertyMember = null;
        memberInfos = null;
        eventInfos = null;
        eventMember = null;
        fieldMember = null;
        member = null;


        memberInfos = new ArrayList();



        if (detailLevel != DetailLevel.DetailLevelDeclared)
        {
            // we do not process type constructors in declared mode
            //Process public instance constructors
            bfs = BindingFlags.Instance | BindingFlags.Public;

            // Instance | Public returns only public instance constructors, so a static constructor
            // is never listed.
            constructorInfos = type.GetConstructors(bfs);

            //Cache the constructor info
            for (i = 0; i < constructorInfos.Length; i++)
            {
                // we do not process constructor names with leading underscore
                if (constructorInfos[i].Name.StartsWith("_"))
                {
                    continue;
                }

                if (constructorInfos[i].IsGenericMethod || constructorInfos[i].IsGenericMethodDefinition)
                {
                    continue;
                }

                // With editorBrowsableOnly set, a member is hidden only when it is marked
                // EditorBrowsableState.Never; Advanced and Always members are still listed. The
                // same test is repeated for every member group below.
                if (editorBrowsableOnly)
                {
                    objAttrs = constructorInfos[i].GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
                    if (objAttrs.Length > 0 &&
                        ((EditorBrowsableAttribute)objAttrs[0]).State == EditorBrowsableState.Never)
                    {
                        continue;
                    }
                }


                member = new ManagedBrowseInfo();
                member.Name = constructorInfos[i].Name;
                member.MemberInfo = (IntPtr)GCHandle.Alloc(constructorInfos[i]);
                member.MemberKind = MemberKind.MemberConstructor;
                memberInfos.Add(member);
            }
        }

        if (detailLevel == DetailLevel.DetailLevelBrief)
        {
            // Brief mode
            return memberInfos;
        }

        //Process public instance methods
        bfs = BindingFlags.Instance | BindingFlags.Public;
        if (detailLevel == DetailLevel.DetailLevelDeclared)
        {
            bfs = bfs | BindingFlags.DeclaredOnly;
        }

        // GetMethods also returns property accessors and event add and remove methods. Those are
        // special-name methods and are filtered out below.
        methodInfos = type.GetMethods(bfs);

        //Cache the method info
        for (i = 0; i < methodInfos.Length; i++)
        {
            // we do not process method names with leading underscore
            if (methodInfos[i].Name.StartsWith("_"))
            {
                continue;
            }

            if (methodInfos[i].IsGenericMethod || methodInfos[i].IsGenericMethodDefinition)
            {
                continue;
            }

            if (editorBrowsableOnly)
            {
                objAttrs = methodInfos[i].GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
                if (objAttrs.Length > 0 &&
                    ((EditorBrowsableAttribute)objAttrs[0]).State == EditorBrowsableState.Never)
                {
                    continue;
                }
            }

            // Special-name methods such as get_X, set_X, add_E and remove_E are left out because
            // their properties and events are listed separately. Operator methods such as
            // op_Addition are also special-name, and the op_ test keeps them.
            if (!(methodInfos[i].IsSpecialName) || methodInfos[i].Name.StartsWith("op_"))
            {
                member = new ManagedBrowseInfo();
                member.Name = methodInfos[i].Name;
                member.MemberInfo = (IntPtr)GCHandle.Alloc(methodInfos[i]);
                member.MemberKind = MemberKind.MemberMethod;
                memberInfos.Add(member);
            }
        }

        //Process public shared methods
        bfs = BindingFlags.Static | BindingFlags.Public;
        if (detailLevel == DetailLevel.DetailLevelDeclared)
        {
            bfs = bfs | BindingFlags.DeclaredOnly;
        }

        methodInfos = type.GetMethods(bfs);

        //Cache the method info
        for (i = 0; i < methodInfos.Length; i++)
        {
            // we do not process method names with leading underscore
            if (methodInfos[i].Name.StartsWith("_"))
            {
                continue;
            }

            if (methodInfos[i].IsGenericMethod || methodInfos[i].IsGenericMethodDefinition)
            {
                continue;
            }

            if (editorBrowsableOnly)
            {
                objAttrs = methodInfos[i].GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
                if (objAttrs.Length > 0 &&
                    ((EditorBrowsableAttribute)objAttrs[0]).State == EditorBrowsableState.Never)
                {
                    continue;
                }
            }

            if (!(methodInfos[i].IsSpecialName) || methodInfos[i].Name.StartsWith("op_"))
            {
                // Static methods reuse the staticPropertyMember variable. Their kind combines
                // MemberShared with MemberMethod, so callers test bits rather than compare whole
                // values.
                staticPropertyMember = new ManagedBrowseInfo();
                staticPropertyMember.Name = methodInfos[i].Name;
                staticPropertyMember.MemberInfo = (IntPtr)GCHandle.Alloc(methodInfos[i]);
                staticPropertyMember.MemberKind = MemberKind.MemberShared | MemberKind.MemberMethod;
                memberInfos.Add(staticPropertyMember);
            }
        }


        //Process public instance properties
        bfs = BindingFlags.Instance | BindingFlags.Public;
        if (detailLevel == DetailLevel.DetailLevelDeclared)
        {
            bfs = bfs | BindingFlags.DeclaredOnly;
        }

        propertyInfos = type.GetProperties(bfs);

        //Cache the property info
        for (i = 0; i < propertyInfos.Length; i++)
        {
            // we do not process property names with leading underscore
            if (propertyInfos[i].Name.StartsWith("_"))
            {
                continue;
            }

            if (editorBrowsableOnly)
            {
                objAttrs = propertyInfos[i].GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
                if (objAttrs.Length > 0 &&
                    ((EditorBrowsableAttribute)objAttrs[0]).State == EditorBrowsableState.Never)
                {
                    continue;
                }
            }

            // A read-only property gets MemberRead and a read-write one gets MemberRead |
            // MemberWrite. QueryMemberString and QueryParametersString recognise properties by
            // these bits. Indexers come through GetProperties too, and their index parameters are
            // formatted later by QueryParametersString.
            propertyMember = new ManagedBrowseInfo();
            propertyMember.Name = propertyInfos[i].Name;
            propertyMember.MemberInfo = (IntPtr)GCHandle.Alloc(propertyInfos[i]);
            if (propertyInfos[i].CanRead)
            {
                propertyMember.MemberKind = MemberKind.MemberRead;
            }

            if (propertyInfos[i].CanWrite)
            {
                propertyMember.MemberKind = propertyMember.MemberKind | MemberKind.MemberWrite;
            }

            memberInfos.Add(propertyMember);
        }


        //Process public shared properties
        bfs = BindingFlags.Static | BindingFlags.Public;
        if (detailLevel == DetailLevel.DetailLevelDeclared)
        {
            bfs = bfs | BindingFlags.DeclaredOnly;
        }

        propertyInfos = type.GetProperties(bfs);

        //Cache the properties info
        for (i = 0; i < propertyInfos.Length; i++)
        {
            // we do not process property names with leading underscore
            if (propertyInfos[i].Name.StartsWith("_"))
            {
                continue;
            }

            if (editorBrowsableOnly)
            {
                objAttrs = propertyInfos[i].GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
                if (objAttrs.Length > 0 &&
                    ((EditorBrowsableAttribute)objAttrs[0]).State == EditorBrowsableState.Never)
                {
                    continue;
                }
            }

            staticPropertyMember = new ManagedBrowseInfo();
            staticPropertyMember.Name = propertyInfos[i].Name;
            staticPropertyMember.MemberInfo = (IntPtr)GCHandle.Alloc(propertyInfos[i]);
            // Static properties start from MemberShared and then add their read and write bits,
            // e.g. a static read-only property ends up as MemberShared | MemberRead.
            staticPropertyMember.MemberKind = MemberKind.MemberShared;
            if (propertyInfos[i].CanRead)
            {
                staticPropertyMember.MemberKind = staticPropertyMember.MemberKind | MemberKind.MemberRead;
            }

            if (propertyInfos[i].CanWrite)
            {
                staticPropertyMember.MemberKind = staticPropertyMember.MemberKind | MemberKind.MemberWrite;
            }

            memberInfos.Add(staticPropertyMember);
        }


        //Process public events
        bfs = BindingFlags.Instance | BindingFlags.Public;
        if (detailLevel == DetailLevel.DetailLevelDeclared)
        {
            bfs = bfs | BindingFlags.DeclaredOnly;
        }

        // Only instance events are listed; no pass collects static events.
        eventInfos = type.GetEvents(bfs);

        // Cache the event info
        for (i = 0; i < eventInfos.Length; i++)
        {
            // we do not process event names with leading underscore
            if (eventInfos[i].Name.StartsWith("_"))
            {
                continue;
            }

            if (editorBrowsableOnly)
            {
                objAttrs = eventInfos[i].GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
                if (objAttrs.Length > 0 &&
                    ((EditorBrowsableAttribute)objAttrs[0]).State == EditorBrowsableState.Never)
                {
                    continue;
                }
            }

            eventMember = new ManagedBrowseInfo();
            eventMember.Name = eventInfos[i].Name;
            eventMember.MemberInfo = (IntPtr)GCHandle.Alloc(eventInfos[i]);
            eventMember.MemberKind = MemberKind.MemberEvent;
            memberInfos.Add(eventMember);
        }


        //Process public instance fields
        bfs = BindingFlags.Instance | BindingFlags.Public;
        if (detailLevel == DetailLevel.DetailLevelDeclared)
        {
            bfs = bfs | BindingFlags.DeclaredOnly;
        }

        fieldInfos = type.GetFields(bfs);

        //Cache the field info
        for (j = 0; j < fieldInfos.Length; j++)
        {
            // we do not process field names with leading underscore
            if (fieldInfos[j].Name.StartsWith("_"))
            {
                continue;
            }

            if (editorBrowsableOnly)
            {
                objAttrs = fieldInfos[j].GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
                if (objAttrs.Length > 0 &&
                    ((EditorBrowsableAttribute)objAttrs[0]).State == EditorBrowsableState.Never)
                {
                    continue;
                }
            }

            fieldMember = new ManagedBrowseInfo();
            fieldMember.Name = fieldInfos[j].Name;
            fieldMember.MemberInfo = (IntPtr)GCHandle.Alloc(fieldInfos[j]);
            // Readonly fields and literal constants are both reported as MemberConstant, so
            // QueryMemberString shows them the same way.
            if (fieldInfos[j].IsInitOnly || fieldInfos[j].IsLiteral)
            {
                fieldMember.MemberKind = MemberKind.MemberConstant;
            }
            else
            {
                fieldMember.MemberKind = MemberKind.MemberField;
            }

            // After the underscore-prefix test, instance fields whose names end in "_" are also
            // dropped. This also keeps out the value__ instance field that every enum has. Static
            // fields have no such suffix test.
            if (!(fieldMember.Name.EndsWith("_")))
            {
                memberInfos.Add(fieldMember);
            }
        }


        //Process public shared fields
        bfs = BindingFlags.Static | BindingFlags.Public;
        if (detailLevel == DetailLevel.DetailLevelDeclared)
        {
            bfs = bfs | BindingFlags.DeclaredOnly;
        }

        fieldInfos = type.GetFields(bfs);

        //Cache the field info
        for (j = 0; j < fieldInfos.Length; j++)
        {
            // we do not process field names with leading underscore
            if (fieldInfos[j].Name.StartsWith("_"))
            {
                continue;
            }

            if (editorBrowsableOnly)
            {
                objAttrs = fieldInfos[j].GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
                if (objAttrs.Length > 0 &&
                    ((EditorBrowsableAttribute)objAttrs[0]).State == EditorBrowsableState.Never)
                {
                    continue;
                }
            }

            staticFieldMember = new ManagedBrowseInfo();
            staticFieldMember.Name = fieldInfos[j].Name;
            staticFieldMember.MemberInfo = (IntPtr)GCHandle.Alloc(fieldInfos[j]);
            // On an enum type the public static fields are the named values, so they get
            // MemberEnum without the MemberShared bit. On other types, static fields get
            // MemberConstant or MemberField combined with MemberShared.
            if (type.IsEnum)
            {
                staticFieldMember.MemberKind = MemberKind.MemberEnum;
            }
            else
            {
                if (fieldInfos[j].IsInitOnly || fieldInfos[j].IsLiteral)
                {
                    staticFieldMember.MemberKind = MemberKind.MemberConstant;
                }
                else
                {
                    staticFieldMember.MemberKind = MemberKind.MemberField;
                }

                staticFieldMember.MemberKind = staticFieldMember.MemberKind | MemberKind.MemberShared;
            }

            memberInfos.Add(staticFieldMember);
        }

        return memberInfos;
    }

    //===================================
    // Overload with an IntPtr for Type
    // QueryAssemblyBrowseInfo
    //===================================

    public ArrayList QueryAssemblyBrowseInfo(IntPtr intPtrType)
    {
        // Turns a handle from QueryAdvancedAssemblyInfo back into its Type and lists all members
        // at full detail, without the editor-browsable filter. A zero handle returns null rather
        // than an empty list. A handle already released by FreeGCHandle cannot be used here.
        Type t = null;
        ArrayList memberInfos = null;
        object o = null;

        t = null;

        // NULL IntPtr indicates top level
        if (intPtrType == IntPtr.Zero)
        {
            memberInfos = null;
        }
        else
        {
            GCHandle gch = (GCHandle)intPtrType;
            o = gch.Target;
            t = (Type)o;
            memberInfos = QueryAssemblyBrowseInfo(t, DetailLevel.DetailLevelFull, false);
        }


        return memberInfos;
    }

    //===================================
    // QueryMemberString
    //===================================

    public string QueryMemberString(MemberInfo memberInfo, MemberKind memberKind, [MarshalAs(UnmanagedType.U1)] bool withTypes)
    {
        // Builds a one-line signature from the kind bits. With withTypes the text is the return
        // type, the name, the parameters, and " As " plus a type for properties and fields, e.g.
        // an Int32 method Add(Double x) becomes "Int32 Add(Real64 x)". Without types it is the
        // name and parameters followed by a semicolon, e.g. "Add(x);". Constructors are named
        // CreateInstance, and enum values get " = " and their numeric value.
        StringBuilder msgString = null;
        MethodInfo methodInfo = null;
        FieldInfo fieldInfo;
        string parameterString;
        Type memberInfoType;
        FieldInfo parentFieldInfo;
        PropertyInfo propertyInfo;
        Type handlerType;
        EventInfo eventInfo = null;
        handlerType = null;
        parameterString = null;
        propertyInfo = null;
        parentFieldInfo = null;
        memberInfoType = null;
        fieldInfo = null;

        msgString = new StringBuilder();
        methodInfo = null;

        if (withTypes)
        {
            // Methods and events get a return-type prefix. For an event that is the return type of
            // its delegate's Invoke method, so a void handler gives "System.Void", because
            // GetStringForKnownType falls back to FullName.
            if ((memberKind & (MemberKind.MemberMethod)) != 0)
            {
                methodInfo = (MethodInfo)memberInfo;

                msgString.Append((GetStringForKnownType(methodInfo.ReturnType)));
                msgString.Append(" ");
            }
            else if ((memberKind & (MemberKind.MemberEvent)) != 0)
            {
                eventInfo = (EventInfo)memberInfo;

                handlerType = eventInfo.EventHandlerType;
                methodInfo = handlerType.GetMethod("Invoke");

                msgString.Append((GetStringForKnownType(methodInfo.ReturnType)));
                msgString.Append(" ");
            }
        }

        // append member name part
        if ((memberKind & (MemberKind.MemberConstructor)) != 0)
        {
            msgString.Append("CreateInstance");
        }
        else
        {
            msgString.Append(memberInfo.Name);
        }

        // Parameters are added for every kind that is not a field, constant or enum value, which
        // covers methods, constructors, events and properties. For a property without index
        // parameters QueryParametersString returns an empty string, so nothing is added.
        if (((memberKind & MemberKind.MemberField) == 0) &&
            ((memberKind & MemberKind.MemberConstant) == 0) &&
            ((memberKind & MemberKind.MemberEnum) == 0))
        {
            // append parameters part
            parameterString = QueryParametersString(memberInfo, memberKind, withTypes);
            if (parameterString != null)
            {
                msgString.Append(parameterString);
            }

            // The semicolon is added only in the untyped form and only after a parameter part, so
            // untyped fields and constants are just the bare name.
            if (withTypes == false)
            {
                msgString.Append(";");
            }
        }

        if (withTypes)
        {
            // A property is recognised by its read or write bit and gets " As " and its type, e.g.
            // a read-write String property Name becomes "Name As Text".
            if ((((memberKind & MemberKind.MemberRead) != 0) || ((memberKind & MemberKind.MemberWrite) != 0)))
            {
                propertyInfo = (PropertyInfo)memberInfo;
                msgString.Append(" As ");
                msgString.Append(GetStringForKnownType(propertyInfo.PropertyType));
            }
            else if ((((memberKind & MemberKind.MemberField) != 0) || ((memberKind & MemberKind.MemberConstant) != 0)))
            {
                fieldInfo = (FieldInfo)memberInfo;
                msgString.Append(" As ");
                msgString.Append(GetStringForKnownType(fieldInfo.FieldType));
            }
        }

        // For an enum value the field is looked up again on the declaring type and its value is
        // converted with Convert.ToInt32, e.g. Red = 2 becomes "Red = 2". An enum value that does
        // not fit in Int32 makes Convert throw OverflowException.
        if (withTypes && (((memberKind & MemberKind.MemberEnum) != 0)))
        {
            memberInfoType = memberInfo.DeclaringType;
            parentFieldInfo = memberInfoType.GetField(memberInfo.Name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetField);
            if (parentFieldInfo != null)
            {
                msgString.Append(" = " + Convert.ToInt32(parentFieldInfo.GetValue(null)));
            }
        }

        string message = msgString.ToString();

        return message;
    }

    //Overload with an IntPtr for the member

    public string QueryMemberString(IntPtr pMemberInfo, MemberKind memberKind, [MarshalAs(UnmanagedType.U1)] bool withTypes)
    {
        // Unwraps a member handle from QueryAssemblyBrowseInfo. memberKind must be the kind
        // recorded with that handle, because the casts in the typed overload follow the kind bits;
        // passing MemberMethod for a property handle, for example, throws InvalidCastException.
        MemberInfo memberInfo = null;
        object o = null;

        memberInfo = null;

        GCHandle gch = (GCHandle)pMemberInfo;
        o = gch.Target;
        memberInfo = (MemberInfo)o;


        string message = QueryMemberString(memberInfo, memberKind, withTypes);

        return message;
    }

    public string QueryMemberTypeString(IntPtr pMemberInfo, MemberKind memberKind)
    {
        // Expects the handle to refer to a property; any other member fails the PropertyInfo cast.
        // The type is rendered by GetStringForKnownType, so Double gives "Real64" and Int32[]
        // gives "Int32[ ]".
        MemberInfo memberInfo = null;
        PropertyInfo propertyInfo;
        object o = null;

        propertyInfo = null;
        memberInfo = null;


        GCHandle gch = (GCHandle)pMemberInfo;
        o = gch.Target;
        memberInfo = (MemberInfo)o;

        propertyInfo = (PropertyInfo)memberInfo;

        string message = GetStringForKnownType(propertyInfo.PropertyType);

        return message;
    }

    //=========================================================================
    // public sub QueryEventParameters
    //=========================================================================
    public unsafe ArrayList QueryEventParameters(IntPtr pMemberInfo, MemberKind memberKind, IntPtr hasRetValIntPtr)
    {
        // Describes the parameters of an event's delegate Invoke method, in order. A parameter is
        // marked IsOut when it is passed by reference or as an out parameter. Through the native
        // bool that hasRetValIntPtr points to, it reports whether the delegate returns something
        // other than void. The flag is cleared before any other work, so it still reads false if a
        // later step throws. The pointer must refer to at least one writable byte, since a C# bool
        // is written as one byte.
        int i;
        ParameterInfo[] parameterInfo;
        ManagedParameterInfo managedParameterInfo = null;
        MethodInfo methodInfo = null;
        ArrayList arrayList;
        bool* hasRetVal;
        Type type = null;
        EventInfo eventInfo;
        MemberInfo memberInfo;
        object o = null;

        eventInfo = null;
        memberInfo = null;
        o = null;
        type = null;
        methodInfo = null;
        parameterInfo = null;
        managedParameterInfo = null;
        arrayList = null;

        hasRetVal = (bool*)hasRetValIntPtr.ToPointer();
        *hasRetVal = false;


        GCHandle gch = (GCHandle)pMemberInfo;
        o = gch.Target;
        memberInfo = (MemberInfo)o;

        eventInfo = (EventInfo)memberInfo;


        type = eventInfo.EventHandlerType;
        methodInfo = type.GetMethod("Invoke");

        parameterInfo = methodInfo.GetParameters();

        arrayList = new ArrayList();

        for (i = 0; i < parameterInfo.Length; i++)
        {
            managedParameterInfo = new ManagedParameterInfo();

            if (parameterInfo[i].ParameterType.IsByRef || parameterInfo[i].IsOut)
            {
                managedParameterInfo.IsOut = true;
            }

            managedParameterInfo.Name = parameterInfo[i].Name;

            arrayList.Add(managedParameterInfo);
        }

        // Check return value
        if (methodInfo.ReturnType != null &&
            !methodInfo.ReturnType.Equals(Type.GetType("System.Void")))
        {
            *hasRetVal = true;
        }


        return arrayList;
    }


    //=========================================================================
    // public function AddVariantSupportFunctions
    //=========================================================================
    public string AddVariantSupportFunctions(IntPtr pMemberInfo)
    {
        // Generates one script line for each Boolean parameter of a method or constructor, in
        // parameter order; MethodBase covers both kinds of handle. For example, parameters (bool
        // a, int b, bool c) give "a = asVariantBool(a);\n" followed by "c = asVariantBool(c);\n".
        // By-reference Boolean parameters have type Boolean& and do not match. A member with no
        // Boolean parameters gives an empty string.
        int i;
        MemberInfo memberInfo = null;
        StringBuilder msgString = null;
        MethodBase methodBase;
        ParameterInfo[] parameterInfos;
        object o = null;

        msgString = null;
        methodBase = null;
        parameterInfos = null;
        memberInfo = null;


        GCHandle gch = (GCHandle)pMemberInfo;
        o = gch.Target;
        memberInfo = (MemberInfo)o;

        msgString = new StringBuilder();

        methodBase = (MethodBase)memberInfo;
        parameterInfos = methodBase.GetParameters();
        for (i = 0; i < parameterInfos.Length; i++)
        {
            // resolve the variant bool problem
            if (parameterInfos[i].ParameterType.Equals(typeof(System.Boolean)))
            {
                msgString.AppendFormat("{0} = asVariantBool({0});\n", parameterInfos[i].Name);
            }
        }

        string message = msgString.ToString();

        return message;
    }


    /// <summary>
    /// Returns the assembly-qualified name of the Type behind a handle. A zero handle leaves type
    /// null, and the resulting NullReferenceException is caught, so the result is null; a wrong or
    /// freed handle ends the same way.
    /// </summary>
    public string GetTypeNameFromTypeIntPtr(IntPtr intPtrType)
    {
        Type type = null;
        string message;
        object o = null;

        type = null;
        try
        {
            if (intPtrType != IntPtr.Zero)
            {
                GCHandle gch = (GCHandle)intPtrType;
                o = gch.Target;
                type = (Type)o;
            }

            message = type.AssemblyQualifiedName;
            return message;
        }
        catch (Exception ex)
        {
        }

        message = null;

        return message;
    }

    /// <summary>
    /// Loads the assembly by display name and looks the type up case-insensitively without
    /// throwing, so "ns.widget" finds Ns.Widget. An unknown type gives null, but a failure to load
    /// the assembly itself is thrown to the caller.
    /// </summary>
    public string GetAssemblyQualifiedTypeName(string typeName, string assemblyDisplayName)
    {
        Type type;
        Assembly loadedAssembly = null;

        type = null;

        // Load the assembly in order to get the type
        loadedAssembly = System.Reflection.Assembly.Load(assemblyDisplayName);
        type = loadedAssembly.GetType(typeName, false, true);
        if (type != null)
        {
            return type.AssemblyQualifiedName;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Releases a handle created by this class with GCHandle.Alloc, so the reflection object can be
    /// collected. The IntPtr must not be passed to any method here again, including this one.
    /// </summary>
    public void FreeGCHandle(IntPtr pGCHandle)
    {
        GCHandle gch = (GCHandle)pGCHandle;
        gch.Free();
    }


    //========================= ITypeLibImporterNotifySink implementation ==========================
    public virtual void ReportEvent(ImporterEventKind eventKind, int code, string msg)
    {
        // Importer notifications, including warnings, are ignored.
        return;
    }

    /// <summary>
    /// TypeLibConverter calls this for each type library that the library being converted refers
    /// to. It answers from the GUID-plus-version cache first, then from a registered primary
    /// interop assembly, and only then converts the library through ImportTypeLibrary, which can
    /// call back here for further references.
    /// </summary>
    public virtual Assembly ResolveRef(object typeLib)
    {
        Assembly result;
        UCOMITypeLib pTypeLib;
        Assembly asm = null;
        string typeLibKey = null;
        result = null;
        string asmName;
        pTypeLib = typeLib as UCOMITypeLib;
        string asmCodeBase = null;
        Guid tlbGuid = Marshal.GetTypeLibGuid(pTypeLib);
        // The key is the type library GUID text followed by "major.minor" from its attributes.
        // ImportTypeLibrary stores keys of the same shape built from Version.ToString(2), so the
        // lookup hits when the assembly version's first two parts match the library version.
        typeLibKey = tlbGuid.ToString() + GetTypeLibVersion(pTypeLib);

        asm = m_loadedAssemblies[typeLibKey] as Assembly;
        if (asm != null)
        {
            result = asm;
            return result;
        }

        // A primary interop assembly found here is returned without being added to
        // m_loadedAssemblies, so the registry lookup and load run again on the next request for
        // the same library.
        if (GetPrimaryInteropAssembly(pTypeLib, out asmName, out asmCodeBase))
        {
            asm = LoadPrimaryInteropAssembly(asmName, asmCodeBase);
            result = asm;
            return result;
        }

        {
            bool isPrimary = false;
            asmName = null;
            // Only the returned assembly is used; isPrimary and asmName from this call are not
            // read.
            result = ImportTypeLibrary(pTypeLib, out isPrimary, out asmName);
        }
        return result;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsDataTypeSupportedByVEE(Type type)
    {
        // Accepts exactly these nine types by exact Type equality. Any other type, such as UInt32,
        // UInt64, SByte, Char, Decimal or any enum, is rejected.
        bool result;
        if (type.Equals(typeof(System.Boolean)) ||
            type.Equals(typeof(System.Byte)) ||
            type.Equals(typeof(System.Double)) ||
            type.Equals(typeof(System.Int16)) ||
            type.Equals(typeof(System.Int32)) ||
            type.Equals(typeof(System.Int64)) ||
            type.Equals(typeof(System.UInt16)) ||
            type.Equals(typeof(System.Single)) ||
            type.Equals(typeof(System.String)))
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsDataTypeOrElementTypeSupportedByVEE(Type type)
    {
        // Also accepts arrays of any rank whose element type is supported. Double[] and Int32[,]
        // pass, but Int32[][] does not, because its element type is Int32[].
        bool result;
        if (IsDataTypeSupportedByVEE(type))
        {
            result = true;
        }
        else if (type.IsArray && IsDataTypeSupportedByVEE(type.GetElementType()))
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Gives Type.ToString of the member's declaring type, which is the full name with namespace,
    /// e.g. "Ns.Widget". A top-level Type handle from QueryAdvancedAssemblyInfo has no declaring
    /// type, so passing one here throws.
    /// </summary>
    public string QueryDeclaringType(IntPtr pMemberInfo)
    {
        MemberInfo memberInfo = null;
        object o = null;

        memberInfo = null;


        GCHandle gch = (GCHandle)pMemberInfo;
        o = gch.Target;
        memberInfo = (MemberInfo)o;

        string message = memberInfo.DeclaringType.ToString();

        return message;
    }

    /// <summary>
    /// Maps a member to the name of its type: the delegate type for events, the field type, the
    /// return type for methods, the type itself for types, and the property type for properties.
    /// Constructors and other kinds give null. Events and properties use ToString while the others
    /// use FullName; the two differ for constructed generic types, where FullName includes
    /// assembly-qualified type arguments.
    /// </summary>
    public string QueryMemberType(MemberInfo Info)
    {
        string result;
        PropertyInfo pri;
        Type tp;
        MethodInfo mi;
        FieldInfo fi;
        EventInfo ei = null;
        fi = null;
        mi = null;
        tp = null;
        pri = null;

        if (Info.MemberType == MemberTypes.Event)
        {
            ei = (EventInfo)Info;
            result = ei.EventHandlerType.ToString();
        }
        else if (Info.MemberType == MemberTypes.Field)
        {
            fi = (FieldInfo)Info;
            result = fi.FieldType.FullName;
        }
        else if (Info.MemberType == MemberTypes.Method)
        {
            mi = (MethodInfo)Info;
            result = mi.ReturnType.FullName;
        }
        else if (Info.MemberType == MemberTypes.NestedType ||
                 Info.MemberType == MemberTypes.TypeInfo)
        {
            tp = (Type)Info;
            result = tp.FullName;
        }
        else if (Info.MemberType == MemberTypes.Property)
        {
            pri = (PropertyInfo)Info;
            result = pri.PropertyType.ToString();
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Unwraps a member handle and applies the MemberInfo overload.
    /// </summary>
    public string QueryMemberType(IntPtr pMemberInfo)
    {
        MemberInfo memberInfo = null;
        object o = null;

        memberInfo = null;


        GCHandle gch = (GCHandle)pMemberInfo;
        o = gch.Target;
        memberInfo = (MemberInfo)o;

        string message = QueryMemberType(memberInfo);

        return message;
    }

    /// <summary>
    /// Finds the first already-loaded assembly whose simple name equals assemblyName (ordinal,
    /// case-sensitive) and looks the type up there. Nothing is loaded, so an assembly not yet in
    /// the domain gives null. Members are matched case-insensitively. Public static members are
    /// always searched, and instance members too unless isStaticOnly is set; FlattenHierarchy
    /// includes inherited static members.
    /// </summary>
    public string GetMemberTypeName(string assemblyName, string typeName, string memberName, [MarshalAs(UnmanagedType.U1)] bool isStaticOnly, [MarshalAs(UnmanagedType.U1)] bool isMethod)
    {
        Type type = null;
        string message;
        BindingFlags bindFlags;
        MemberInfo[] memberInfos;
        Assembly[] assemblies = null;
        bool isMethodMember;

        assemblies = null;
        memberInfos = null;

        PropertyInfo propertyInfo;

        propertyInfo = null;
        type = null;

        assemblies = AppDomain.CurrentDomain.GetAssemblies();

        foreach (Assembly loadedAssembly in assemblies)
        {
            if (loadedAssembly.GetName().Name == assemblyName)
            {
                type = loadedAssembly.GetType(typeName);
                break;
            }
        }


        if (type != null)
        {
            bindFlags = BindingFlags.IgnoreCase | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;
            if (!isStaticOnly)
            {
                bindFlags = bindFlags | BindingFlags.Instance;
            }

            memberInfos = type.GetMember(memberName, bindFlags);

            foreach (MemberInfo memberInfo in memberInfos)
            {
                // isMethod chooses between methods and all other members, except that a property
                // named Item, in any case, counts as a method. Asking for "item" with isMethod
                // true therefore returns an indexer's property type.
                isMethodMember = memberInfo.MemberType == MemberTypes.Method || (memberInfo.MemberType == MemberTypes.Property && string.Compare(memberName, "item", true) == 0);
                if (isMethod == isMethodMember)
                {
                    // A matching property without a getter ends the search with null; later
                    // members of the same name are not tried.
                    if (memberInfo.MemberType == MemberTypes.Property)
                    {
                        propertyInfo = memberInfo as PropertyInfo;

                        if (!propertyInfo.CanRead)
                        {
                            message = null;
                            return message;
                        }
                    }

                    // The first member in GetMember's order that passes decides the answer, so
                    // among overloads with different return types the result follows that order.
                    message = QueryMemberType(memberInfo);
                    return message;
                }
            }
        }

        message = null;

        return message;
    }

    /// <summary>
    /// Looks up an event on a type from an already-loaded assembly, by exact case-sensitive name
    /// among public events. It returns one "AssemblySimpleName,TypeName" string per Invoke
    /// parameter, e.g. a parameter of type Ns.Args from assembly Lib gives "Lib,Ns.Args". An
    /// unknown assembly, type or event gives null; a delegate with no parameters gives an empty
    /// collection.
    /// </summary>
    public StringCollection GetEventParameters(string assemblyName, string typeName, string eventName)
    {
        Type type = null;
        ParameterInfo[] parameterInfos;
        StringCollection parameterStrings;
        EventInfo eventInfo;
        Assembly[] assemblies = null;

        assemblies = null;

        eventInfo = null;
        Type eventType;
        parameterInfos = null;
        MethodInfo methodInfo;
        parameterStrings = null;


        type = null;

        assemblies = AppDomain.CurrentDomain.GetAssemblies();

        foreach (Assembly loadedAssembly in assemblies)
        {
            if (loadedAssembly.GetName().Name == assemblyName)
            {
                type = loadedAssembly.GetType(typeName);
                break;
            }
        }

        if (type != null)
        {
            eventInfo = type.GetEvent(eventName);

            if (eventInfo != null)
            {
                eventType = eventInfo.EventHandlerType;

                methodInfo = eventType.GetMethod("Invoke");

                parameterInfos = methodInfo.GetParameters();

                parameterStrings = new StringCollection();

                foreach (ParameterInfo parameterInfo in parameterInfos)
                {
                    parameterStrings.Add(parameterInfo.ParameterType.Assembly.GetName().Name + "," + parameterInfo.ParameterType.ToString());
                }


                return parameterStrings;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds watch-window rows for the object behind an IUnknown pointer. The first row is named
    /// "Root" and holds the object's ToString text and type; one row follows for each readable
    /// public property and one for each public field, both instance and static. For property rows
    /// the fourth constructor argument is true when there is no setter or the read failed, and the
    /// fifth is false. Field rows pass false and true in those places, and the fourth turns true
    /// when the read fails.
    /// </summary>
    public ArrayList GetDotNetObjectPropertiesFromNativeInterface(IntPtr pUnkIntPtr)
    {
        object a = null;
        int i;
        WatchWindowDotNetItemInfo itemInfo = null;
        ArrayList infoArray = null;
        string errTxt = null;
        PropertyInfo[] propertyInfoArr;
        FieldInfo[] fieldInfoArr;

        byte readOnlyFlag;
        BindingFlags bindingFlgs;
        WatchWindowDotNetItemInfo itemInfo1 = null;
        itemInfo = null;
        propertyInfoArr = null;
        object val;
        fieldInfoArr = null;
        a = null;
        val = null;
        infoArray = new ArrayList();
        errTxt = "Error: can not obtain value";

        // For a managed object exposed through COM this returns the original object, so the
        // reflection below sees its real type.
        a = Marshal.GetObjectForIUnknown(pUnkIntPtr);

        if (a == null)
        {
            return infoArray;
        }
        else if (a.GetType().IsEnum ||
            a.GetType().Equals(typeof(System.String)) ||
            a.GetType().Equals(typeof(System.Decimal)) ||
            a.GetType().Equals(typeof(System.DateTime)) ||
            a.GetType().IsPrimitive)
        {
            // Simple values are leaves, so no properties or fields are listed. For example, a
            // boxed Int32 5 gives the single row ("Root", "5", "System.Int32", false, false).
            itemInfo1 = new WatchWindowDotNetItemInfo("Root", a.ToString(), a.GetType().ToString(), false, false);
            infoArray.Add(itemInfo1);
            return infoArray;
        }

        itemInfo = new WatchWindowDotNetItemInfo("Root", a.ToString(), a.GetType().ToString(), true, false);
        infoArray.Add(itemInfo);

        // Specify BindingFlags
        bindingFlgs = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;

        propertyInfoArr = a.GetType().GetProperties(bindingFlgs);

        for (i = 0; i < propertyInfoArr.Length; i++)
        {
            // Write-only properties are skipped. A getter that throws, or an indexer, whose
            // GetValue without arguments throws, still gets a row showing the error text.
            if (propertyInfoArr[i].CanRead)
            {
                try
                {
                    val = propertyInfoArr[i].GetValue(a, null);

                    if (!propertyInfoArr[i].CanWrite)
                    {
                        readOnlyFlag = 1;
                    }
                    else
                    {
                        readOnlyFlag = 0;
                    }

                    // A null value is shown as an empty string, so a null reference and an empty
                    // string look the same in the row.
                    if (val != null)
                    {
                        // this function is used for enum type, so use ToString() instead of CompareTo()
                        itemInfo = new WatchWindowDotNetItemInfo(propertyInfoArr[i].Name, val.ToString(), propertyInfoArr[i].PropertyType.ToString(), readOnlyFlag != 0, false);
                        infoArray.Add(itemInfo);
                    }
                    else
                    {
                        itemInfo = new WatchWindowDotNetItemInfo(propertyInfoArr[i].Name, "", propertyInfoArr[i].PropertyType.ToString(), readOnlyFlag != 0, false);
                        infoArray.Add(itemInfo);
                    }
                }
                catch (Exception ex1)
                {
                    itemInfo = new WatchWindowDotNetItemInfo(propertyInfoArr[i].Name, errTxt, propertyInfoArr[i].PropertyType.ToString(), true, false);
                    infoArray.Add(itemInfo);
                }
            }
        }

        // Fields use the same flags, so public static fields appear too. A field whose read fails
        // gets a row with the error text.
        fieldInfoArr = a.GetType().GetFields(bindingFlgs);

        for (i = 0; i < fieldInfoArr.Length; i++)
        {
            try
            {
                val = fieldInfoArr[i].GetValue(a);
                if (val != null)
                {
                    // this function is used for enum type, so use ToString() instead of CompareTo()
                    itemInfo = new WatchWindowDotNetItemInfo(fieldInfoArr[i].Name, val.ToString(), fieldInfoArr[i].FieldType.ToString(), false, true);
                    infoArray.Add(itemInfo);
                }
                else
                {
                    itemInfo = new WatchWindowDotNetItemInfo(fieldInfoArr[i].Name, "", fieldInfoArr[i].FieldType.ToString(), false, true);
                    infoArray.Add(itemInfo);
                }
            }
            catch (Exception ex2)
            {
                itemInfo = new WatchWindowDotNetItemInfo(fieldInfoArr[i].Name, errTxt, fieldInfoArr[i].FieldType.ToString(), true, true);
                infoArray.Add(itemInfo);
            }
        }

        return infoArray;
    }

    /// <summary>
    /// Writes newValue into the object behind an IUnknown pointer. It returns the length in bytes
    /// of the resulting value's ANSI text, or -1 when nothing was set: a null object, an empty
    /// fieldName on a non-enum, or no matching property or field. An empty fieldName means the
    /// object itself is an enum to change. Otherwise a public property of that exact name is tried
    /// first, then a public field. Parse and conversion errors such as FormatException are not
    /// caught and reach the caller.
    /// </summary>
    public unsafe int SetValueToDotNetObject(IntPtr pUnkIntPtr, string fieldName, string newValue)
    {
        object a = null;
        object val = null;
        FieldInfo fieldInfoD;
        PropertyInfo propertyInfoD;
        string curValue = null;

        // Specify BindingFlags
        BindingFlags bindingFlgs;
        FieldInfo parentFieldInfo = null;
        propertyInfoD = null;

        fieldInfoD = null;

        a = Marshal.GetObjectForIUnknown(pUnkIntPtr);
        IntPtr strPtr;
        int status = -1;


        val = null;
        bindingFlgs = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;

        curValue = null;

        if (a != null)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                // we use this function for an enum type
                if (a.GetType().IsEnum)
                {
                    // Enum.Parse accepts a member name or a numeric string, case-sensitively, so
                    // "Green" and "1" both parse, while a name in the wrong case throws
                    // ArgumentException.
                    val = Enum.Parse(a.GetType(), newValue);

                    if (val != null)
                    {
                        // Get "value__" field and add the new value, i.e. as if we set a.value_ _=val
                        parentFieldInfo = a.GetType().GetField("value__", bindingFlgs);

                        if (parentFieldInfo != null)
                        {
                            parentFieldInfo.SetValue(a, val);
                        }

                        // curValue comes from a.ToString() after the write, so the returned length
                        // reflects whatever the object reports at that point.
                        curValue = a.ToString();
                    }
                }
            }
            else
            {
                // The lookup uses exact case and covers public instance and static properties;
                // when a property and a field share the name, the property wins.
                propertyInfoD = a.GetType().GetProperty(fieldName, bindingFlgs);

                if (propertyInfoD != null)
                {
                    // Enum-typed members are parsed by name or number. Every other type goes
                    // through Convert.ChangeType with the current culture, so "3.5" fits a Double
                    // property, while "abc" for an Int32 throws FormatException. A type that does
                    // not implement IConvertible cannot be set this way.
                    if (propertyInfoD.PropertyType.IsEnum)
                    {
                        val = Enum.Parse(propertyInfoD.PropertyType, newValue);
                    }
                    else
                    {
                        // Change the new value to a converted type so that SetValue can use it correctly
                        val = Convert.ChangeType(newValue, propertyInfoD.PropertyType);
                    }

                    // Set the value to the old object
                    propertyInfoD.SetValue(a, val, null);

                    // The value is read back after the write and its text is measured, so a setter
                    // that adjusts the value, e.g. clamping 150 to 100, produces the length of
                    // "100".
                    curValue = propertyInfoD.GetValue(a, null).ToString();
                }
                else
                {
                    fieldInfoD = a.GetType().GetField(fieldName, bindingFlgs);
                    if (fieldInfoD != null)
                    {
                        if (fieldInfoD.FieldType.IsEnum)
                        {
                            val = Enum.Parse(fieldInfoD.FieldType, newValue);
                        }
                        else
                        {
                            // Change the new value to a converted type so that SetValue can use it correctly
                            val = Convert.ChangeType(newValue, fieldInfoD.FieldType);
                        }

                        fieldInfoD.SetValue(a, val);

                        curValue = fieldInfoD.GetValue(a).ToString();
                    }
                }
            }
        }

        if (curValue != null)
        {
            // Convert the string to an ANSI C string in order to determine its length
            strPtr = Marshal.StringToHGlobalAnsi(curValue);

            // The loop counts bytes up to the terminating zero that StringToHGlobalAnsi adds, so
            // "Blue" gives 4, and the unmanaged buffer is freed once counting is done. Under a
            // multibyte ANSI code page the count can differ from curValue.Length.
            if (strPtr != (IntPtr)(0))
            {
                sbyte* c_str;
                c_str = (sbyte*)strPtr.ToPointer();
                status = 0;
                while (c_str[status] != 0)
                {
                    status++;
                }
                Marshal.FreeHGlobal(strPtr);
            }
        }
        return status;
    }

    public string GetValueFromDotNetObject(IntPtr pUnkIntPtr, string restOfPath, string pathSeparator)
    {
        object a = null;
        string varTxt;
        FieldInfo fieldInfo;
        PropertyInfo propertyInfo = null;
        fieldInfo = null;

        // Returns the object's own text when restOfPath is empty. Otherwise it returns the text of
        // the public property named restOfPath, or failing that the public field of that name;
        // "Width" on a control, for example, gives its width as text. restOfPath is treated as one
        // member name, so a dotted path such as "A.B", like any unknown name, gives null.
        a = Marshal.GetObjectForIUnknown(pUnkIntPtr);

        if (a != null)
        {
            // If there is nothing left on the path, we can determine what it is.
            if (string.IsNullOrEmpty(restOfPath))
            {
                varTxt = a.ToString();
                return varTxt;
            }


            // Specify BindingFlags
            BindingFlags bindingFlgs = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;

            // See if there is a property with that name
            propertyInfo = a.GetType().GetProperty(restOfPath, bindingFlgs);

            if (propertyInfo != null)
            {
                // A null property or field value yields empty text. Note
                // that the field lookup uses GetField's default flags.
                object propValue = propertyInfo.GetValue(a, null);
                varTxt = propValue != null ? propValue.ToString() : "";
                return varTxt;
            }

            // See if there is a field with that name
            fieldInfo = a.GetType().GetField(restOfPath);
            if (fieldInfo != null)
            {
                object fieldValue = fieldInfo.GetValue(a);
                varTxt = fieldValue != null ? fieldValue.ToString() : "";
                return varTxt;
            }
        }

        varTxt = null;
        return varTxt;
    }

    public string[] GetEnumNames(IntPtr pUnkIntPtr, string typeName)
    {
        object a = null;
        string[] retNames;

        PropertyInfo propertyInfo = null;
        // Returns the member names of an enum, sorted by value: the object's own type when the
        // object is an enum, otherwise the type of the public property named typeName when that
        // property is enum-typed. A missing or non-enum property gives null, as does a null
        // object.
        a = Marshal.GetObjectForIUnknown(pUnkIntPtr);

        if (a != null)
        {
            // are we doing this for an enum member itself?
            if (a.GetType().IsEnum)
            {
                retNames = System.Enum.GetNames(a.GetType());
            }
            else
            {
                // Specify BindingFlags
                BindingFlags bindingFlgs = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;

                // See if there is an enum property on this object
                propertyInfo = a.GetType().GetProperty(typeName, bindingFlgs);

                if (propertyInfo == null || !propertyInfo.PropertyType.IsEnum)
                {
                    retNames = null;
                }
                else
                {
                    retNames = System.Enum.GetNames(propertyInfo.PropertyType);
                }
            }
        }
        else
        {
            retNames = null;
        }

        return retNames;
    }

    /// <summary>
    /// Produces an assembly for a COM type library and records it in both caches. It uses a
    /// registered primary interop assembly when one exists; otherwise an assembly with the
    /// library's name that Assembly.Load can already find; otherwise a new one from
    /// TypeLibConverter with this object as the sink. isPrimary tells which path was taken. asmName
    /// is the primary interop code base in the first case and, in the others, the file name the
    /// conversion would use.
    /// </summary>
    private Assembly ImportTypeLibrary(UCOMITypeLib typeLib, out bool isPrimary, out string asmName)
    {
        Assembly result;
        string assemblyName;
        Assembly asm;
        String key;
        string piaName = null;
        string piaCodeBase = null;
        result = null;
        assemblyName = null;
        Exception unmanagedException = null;
        key = null;
        isPrimary = false;
        if (GetPrimaryInteropAssembly(typeLib, out piaName, out piaCodeBase))
        {
            asm = LoadPrimaryInteropAssembly(piaName, piaCodeBase);
            Guid typeLibGuid = Marshal.GetTypeLibGuidForAssembly(asm);
            // Hashtable.Add throws ArgumentException when the key is already present; ResolveRef
            // checks this cache before calling here.
            m_loadedAssemblies.Add(typeLibGuid.ToString() + asm.GetName().Version.ToString(2), asm);
            m_loadedAssembliesByName[Marshal.GetTypeLibName(typeLib)] = asm;
            isPrimary = true;
            asmName = piaCodeBase;
            result = asm;
        }
        else
        {
            assemblyName = Marshal.GetTypeLibName(typeLib);
            // When a library of the same name was imported before, the version goes into the file
            // name: "Lib.dll" for the first import, "Lib.2.0.dll" for another with version 2.0,
            // which keeps the two file names apart.
            if (m_loadedAssembliesByName[assemblyName] != null)
            {
                asmName = string.Format("{0}.{1}.dll", assemblyName, GetTypeLibVersion(typeLib));
            }
            else
            {
                asmName = string.Format("{0}.dll", assemblyName);
            }
            try
            {
                // Loading by the library's name finds an interop assembly already generated or
                // installed under that simple name; the library is converted only when that load
                // fails. SafeArrayAsSystemArray is tried first, and on TypeLoadException the
                // conversion is repeated with no flags. Other conversion errors reach the caller.
                asm = Assembly.Load(assemblyName);
            }
            catch (Exception ex)
            {
                unmanagedException = ex;
                try
                {
                    // Passing this as the sink makes the converter call ResolveRef for referenced
                    // libraries, which can import them and add them to the caches before this call
                    // returns.
                    asm = m_typeLibConverter.ConvertTypeLibToAssembly(typeLib, asmName, TypeLibImporterFlags.SafeArrayAsSystemArray, this, null, null, null, null);
                }
                catch (TypeLoadException ex2)
                {
                    asm = m_typeLibConverter.ConvertTypeLibToAssembly(typeLib, asmName, TypeLibImporterFlags.None, this, null, null, null, null);
                }
            }
            Guid asmTypeLibGuid = Marshal.GetTypeLibGuidForAssembly(asm);
            key = asmTypeLibGuid.ToString() + asm.GetName().Version.ToString(2);
            m_loadedAssemblies.Add(key, asm);
            m_loadedAssembliesByName[Marshal.GetTypeLibName(typeLib)] = asm;
            result = asm;
        }
        return result;
    }

    /// <summary>
    /// Reads the library attributes through an unmanaged TYPELIBATTR pointer and copies them into a
    /// managed struct. The finally block releases the pointer whenever one was returned, even if
    /// the copy throws. The result is "major.minor" in decimal, e.g. 1 and 3 give "1.3".
    /// </summary>
    private string GetTypeLibVersion(UCOMITypeLib typeLib)
    {
        IntPtr pTypeAttr;
        object o = null;
        string result;
        TYPELIBATTR typeLibAttr = default(TYPELIBATTR);
        pTypeAttr = IntPtr.Zero;
        try
        {
            typeLib.GetLibAttr(out pTypeAttr);
            o = Marshal.PtrToStructure(pTypeAttr, typeof(TYPELIBATTR));
            typeLibAttr = (TYPELIBATTR)o;
        }
        finally
        {
            if (pTypeAttr != IntPtr.Zero)
            {
                typeLib.ReleaseTLibAttr(pTypeAttr);
            }
        }
        result = string.Format("{0}.{1}", typeLibAttr.wMajorVerNum, typeLibAttr.wMinorVerNum);
        return result;
    }

    /// <summary>
    /// Reads the GUID, version and locale from the library attributes, releasing them in finally as
    /// GetTypeLibVersion does. It then asks TypeLibConverter whether a primary interop assembly is
    /// registered for exactly that combination.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private bool GetPrimaryInteropAssembly(UCOMITypeLib typeLib, out string name, out string codebase)
    {
        IntPtr pTypeAttr;
        object o = null;
        TYPELIBATTR typeLibAttr = default(TYPELIBATTR);
        pTypeAttr = IntPtr.Zero;
        try
        {
            typeLib.GetLibAttr(out pTypeAttr);
            o = Marshal.PtrToStructure(pTypeAttr, typeof(TYPELIBATTR));
            typeLibAttr = (TYPELIBATTR)o;
        }
        finally
        {
            if (pTypeAttr != IntPtr.Zero)
            {
                typeLib.ReleaseTLibAttr(pTypeAttr);
            }
        }
        return m_typeLibConverter.GetPrimaryInteropAssembly(typeLibAttr.guid, typeLibAttr.wMajorVerNum, typeLibAttr.wMinorVerNum, typeLibAttr.lcid, out name, out codebase);
    }

    /// <summary>
    /// Loads by the registered name first and falls back to LoadFrom on the registered code base
    /// only after FileNotFoundException; with no code base the original exception is rethrown. The
    /// loaded assembly must carry PrimaryInteropAssemblyAttribute. If it does not, an
    /// ApplicationException naming the assembly is thrown, so a registration that points at an
    /// ordinary interop assembly is refused.
    /// </summary>
    private Assembly LoadPrimaryInteropAssembly(string name, string codebase)
    {
        Assembly asm = null;
        try
        {
            asm = Assembly.Load(name);
        }
        catch (FileNotFoundException ex)
        {
            if (codebase != null)
            {
                asm = Assembly.LoadFrom(codebase);
            }
            else
            {
                throw;
            }
        }
        object[] tempArray = asm.GetCustomAttributes(typeof(PrimaryInteropAssemblyAttribute), false);
        if (tempArray.Length == 0)
        {
            throw (new ApplicationException(string.Format("The assembly '{0}' is registered as a Primary Interop Assembly, but is not marked with the PrimaryInteropAssembly custom attribute.  Please check your registration settings.", name)));
        }
        Assembly result = asm;
        return result;
    }

    /// <summary>
    /// Turns a type into the name scripts see. Eight types map to short names, e.g. Double to
    /// "Real64", Byte to "UInt8" and String to "Text". Any other type without an element type uses
    /// FullName, so Boolean gives "System.Boolean". Types with an element type are rendered from
    /// that element.
    /// </summary>
    private string GetStringForKnownType(Type type)
    {
        string resultString;
        int startIndex;
        string typeString;
        int endIndex;
        Type elementType = null;
        resultString = null;
        typeString = null;
        if (!type.HasElementType)
        {
            if (type.Equals(typeof(System.Int16)))
            {
                resultString = "Int16";
            }
            else if (type.Equals(typeof(System.Int32)))
            {
                resultString = "Int32";
            }
            else if (type.Equals(typeof(System.Single)))
            {
                resultString = "Real32";
            }
            else if (type.Equals(typeof(System.Double)))
            {
                resultString = "Real64";
            }
            else if (type.Equals(typeof(System.Byte)))
            {
                resultString = "UInt8";
            }
            else if (type.Equals(typeof(System.String)))
            {
                resultString = "Text";
            }
            else if (type.Equals(typeof(System.Int64)))
            {
                resultString = "Int64";
            }
            else if (type.Equals(typeof(System.UInt16)))
            {
                resultString = "UInt16";
            }
            else
            {
                resultString = type.FullName;
            }
        }
        else
        {
            // Arrays, by-ref types and pointer types all have an element type and are rendered
            // from it recursively. A bracket suffix is added only for arrays, so Int32& gives just
            // "Int32".
            elementType = type.GetElementType();
            if (elementType != null)
            {
                resultString = GetStringForKnownType(elementType);
                // An element type that is still open, such as T[] inside a generic method, gives
                // null instead of a name.
                if (type.ContainsGenericParameters)
                {
                    // we do not handle generics (not valid cases for IAT type library)
                    resultString = null;
                }
                else
                {
                    // find the brackets and check between them.
                    if (type.IsArray)
                    {
                        // The suffix copies the text between the first "[" and the first "]" of
                        // FullName. Double[] gives "Real64[ ]" and Double[,] gives "Real64[ , ]".
                        // For the jagged Double[][] the inner array is rendered first, giving
                        // "Real64[ ][ ]".
                        typeString = type.FullName;
                        startIndex = typeString.IndexOf("[");
                        endIndex = typeString.IndexOf("]");
                        if (endIndex == startIndex + 1)
                        {
                            resultString = resultString + "[ ]";
                        }
                        else if (endIndex > startIndex)
                        {
                            resultString = resultString + "[ ";
                            resultString = resultString + typeString.Substring(startIndex + 1, endIndex - startIndex - 1);
                            resultString = resultString + " ]";
                        }
                    }
                }
            }
            else
            {
                resultString = type.FullName;
            }
        }
        return resultString;
    }

    //=========================================================================
    // private function QueryParametersString
    //=========================================================================

    private string QueryParametersString(MemberInfo memberInfo, MemberKind memberKind, [MarshalAs(UnmanagedType.U1)] bool withTypes)
    {
        // Formats the parameter list that QueryMemberString appends. Constructors and methods use
        // their MethodBase parameters, events the parameters of their delegate's Invoke, and
        // properties their index parameters. A property gets parentheses only when it has index
        // parameters. Methods and constructors always open "(", so with no parameters they end in
        // " )", e.g. "Refresh( )".
        StringBuilder msgString = null;
        ParameterInfo[] parameterInfos;
        ParameterInfo parameterInfo;
        Type declType = null;
        int i;
        object[] attr = null;
        bool isIUnknown;
        string declInterfaceName;
        PropertyInfo propertyInfo;
        MethodInfo methodInfo;
        Type type;
        EventInfo eventInfo;
        MethodBase methodBase;
        InterfaceTypeAttribute typeAttrs = null;
        msgString = null;
        parameterInfos = null;
        methodBase = null;
        declInterfaceName = null;
        eventInfo = null;
        type = null;
        methodInfo = null;
        propertyInfo = null;
        parameterInfo = null;
        isIUnknown = false;

        // Look for the attribute of declaring type
        declType = memberInfo.DeclaringType;

        // isIUnknown is set only for imported COM interfaces declared as IUnknown-based, and for
        // them optional parameters are not bracketed. Any other declaring type, including a class,
        // leaves it false.
        if (declType.IsInterface && declType.IsImport)
        {
            attr = declType.GetCustomAttributes(typeof(InterfaceTypeAttribute), false);
            if (attr != null && attr.Length > 0)
            {
                typeAttrs = (InterfaceTypeAttribute)(attr[0]);
                if (typeAttrs.Value == System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)
                {
                    isIUnknown = true;
                }
            }
        }

        msgString = new StringBuilder();
        parameterInfos = null;
        if ((memberKind & (MemberKind.MemberConstructor)) != 0 ||
            (memberKind & (MemberKind.MemberMethod)) != 0)
        {
            methodBase = (MethodBase)memberInfo;
            parameterInfos = methodBase.GetParameters();
            msgString.Append("(");

            // add the CreateInstance as first parameter here
            if ((memberKind & (MemberKind.MemberConstructor)) != 0)
            {
                declInterfaceName = null;
                declInterfaceName = declType.FullName;
                // A constructor's list starts with the declaring assembly's simple name and the
                // type's full name, both quoted. For example, Widget(int size) on Ns.Widget in Lib
                // becomes CreateInstance("Lib", "Ns.Widget", Int32 size) with types. A
                // parameterless constructor in the untyped form gives CreateInstance("Lib",
                // "Ns.Widget" );.
                msgString.AppendFormat("\"{0}\", \"{1}\"", declType.Assembly.GetName().Name, declInterfaceName);
                if (parameterInfos.Length > 0)
                {
                    msgString.Append(", ");
                }
            }
        }
        else if ((memberKind & (MemberKind.MemberEvent)) != 0)
        {
            eventInfo = (EventInfo)memberInfo;
            type = eventInfo.EventHandlerType;
            methodInfo = type.GetMethod("Invoke");
            parameterInfos = methodInfo.GetParameters();
            msgString.Append("(");
        }
        else if ((((memberKind & MemberKind.MemberRead) != 0)) ||
            (((memberKind & MemberKind.MemberWrite) != 0)))
        {
            propertyInfo = (PropertyInfo)memberInfo;
            parameterInfos = propertyInfo.GetIndexParameters();
            if (parameterInfos != null && parameterInfos.Length > 0)
            {
                msgString.Append("(");
            }
        }

        // append parameters in parameter string
        parameterInfo = null;
        for (i = 0; i < parameterInfos.Length; i++)
        {
            if (i != 0)
            {
                msgString.Append(", ");
            }

            parameterInfo = parameterInfos[i];

            // When types are shown, optional parameters are wrapped in brackets, e.g. [Int32
            // count], except on IUnknown-based imported interfaces. Untyped lists never add
            // brackets.
            if (parameterInfo.IsOptional && withTypes && !isIUnknown)
            {
                msgString.Append("[");
            }

            // for one time wrapper generator
            if (parameterInfo.IsOut)
            {
                msgString.Append("ByRef" + " ");
                // for one time wrapper generator
            }
            else if (parameterInfo.ParameterType.IsByRef)
            {
                msgString.Append("ByRef" + " ");
            }

            if (withTypes)
            {
                msgString.Append(GetStringForKnownType(parameterInfo.ParameterType));
                msgString.Append(" ");
            }

            // for one time wrapper generator
            msgString.Append(parameterInfo.Name);

            if (parameterInfo.IsOptional && withTypes && !isIUnknown)
            {
                msgString.Append("]");
            }
        }

        // append right enclosing parenthesis
        if ((memberKind & (MemberKind.MemberRead)) != 0 ||
            (memberKind & (MemberKind.MemberWrite)) != 0)
        {
            if (parameterInfos.Length > 0)
            {
                msgString.Append(")");
            }
        }
        else
        {
            // An event whose delegate takes no parameters also ends in " )", giving "System.Void
            // Closed( )" with types and "Closed( );" without.
            if (parameterInfos.Length > 0)
            {
                msgString.Append(")");
            }
            else
            {
                msgString.Append(" )");
            }
        }

        string message = msgString.ToString();

        return message;
    }
}
