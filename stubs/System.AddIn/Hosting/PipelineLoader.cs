// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
using System.AddIn.Contract;
using System.AddIn.Pipeline;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace System.AddIn.Hosting
{
    /// <summary>
    /// Loads pipeline assemblies in the domain it lives in: inspects segment files for the store and
    /// creates the add-in side of an activation. Assemblies the segments reference are found in the
    /// pipeline folders it has been given.
    /// </summary>
    internal sealed class PipelineLoader : MarshalByRefObject
    {
        private static readonly List<string> s_folders = new List<string>();
        private static bool s_hooked;

        /// <summary>A loader in the given domain: a plain object in this one, a proxy otherwise.</summary>
        public static PipelineLoader In(AppDomain domain)
        {
            if (domain == AppDomain.CurrentDomain)
            {
                return new PipelineLoader();
            }
            return (PipelineLoader)domain.CreateInstanceAndUnwrap(typeof(PipelineLoader).Assembly.FullName,
                typeof(PipelineLoader).FullName, false, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, null, null, null);
        }

        /// <summary>A new domain with this one's application folder, where the stand-ins are.</summary>
        public static AppDomain CreateDomain(string name)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            return AppDomain.CreateDomain(name, null, setup);
        }

        /// <summary>Runs the work on a loader in a domain that is unloaded afterwards.</summary>
        public static T InTemporaryDomain<T>(Func<PipelineLoader, T> work)
        {
            AppDomain domain = CreateDomain("AddInStore");
            try
            {
                return work(In(domain));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>Lets assemblies in the given folders resolve by name in this domain.</summary>
        public void AddProbeFolders(string[] folders)
        {
            lock (s_folders)
            {
                foreach (string folder in folders)
                {
                    if (!s_folders.Contains(folder))
                    {
                        s_folders.Add(folder);
                    }
                }
                if (!s_hooked)
                {
                    AppDomain.CurrentDomain.AssemblyResolve += Resolve;
                    s_hooked = true;
                }
            }
        }

        private static Assembly Resolve(object sender, ResolveEventArgs args)
        {
            AssemblyName name = new AssemblyName(args.Name);
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (AssemblyName.ReferenceMatchesDefinition(name, loaded.GetName()))
                {
                    return loaded;
                }
            }
            string[] folders;
            lock (s_folders)
            {
                folders = s_folders.ToArray();
            }
            foreach (string folder in folders)
            {
                string path = Path.Combine(folder, name.Name + ".dll");
                if (File.Exists(path))
                {
                    return Assembly.LoadFrom(path);
                }
            }
            return null;
        }

        /// <summary>Loads an assembly file, or takes the one of the same name already loaded.</summary>
        public static Assembly LoadFile(string path)
        {
            string fullName = AssemblyName.GetAssemblyName(path).FullName;
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (loaded.FullName == fullName)
                {
                    return loaded;
                }
            }
            return Assembly.LoadFrom(path);
        }

        /// <summary>Calls the type's public constructor whose one parameter has the given type.</summary>
        public static object Construct(Type type, string parameterTypeId, object argument)
        {
            foreach (ConstructorInfo constructor in type.GetConstructors())
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType.AssemblyQualifiedName == parameterTypeId)
                {
                    return constructor.Invoke(new object[] { argument });
                }
            }
            throw new MissingMethodException(type.FullName, ".ctor(" + parameterTypeId + ")");
        }

        /// <summary>
        /// Finds the segments of the given kind in each file. Files that fail to load or hold no
        /// segment of their kind come back as warnings.
        /// </summary>
        public PipelineSegment[] Scan(string[] files, SegmentKind[] kinds, string[] folders, out string[] warnings)
        {
            AddProbeFolders(folders);
            List<PipelineSegment> found = new List<PipelineSegment>();
            List<string> problems = new List<string>();
            for (int i = 0; i < files.Length; i++)
            {
                int before = found.Count;
                try
                {
                    foreach (Type type in TypesOf(LoadFile(files[i])))
                    {
                        if (IsSegment(type, kinds[i]))
                        {
                            found.Add(Describe(type, kinds[i], files[i]));
                        }
                    }
                }
                catch (Exception e)
                {
                    problems.Add(string.Format("Could not inspect '{0}': {1}", files[i], e.Message));
                    continue;
                }
                if (found.Count == before)
                {
                    problems.Add(string.Format("'{0}' holds no {1} segment.", files[i], kinds[i]));
                }
            }
            warnings = problems.ToArray();
            return found.ToArray();
        }

        /// <summary>Describes the named class in the add-in file, or returns null when it is not there.</summary>
        public PipelineSegment ScanAddIn(string file, string typeName, string[] folders)
        {
            AddProbeFolders(folders);
            Type type = LoadFile(file).GetType(typeName, false);
            if (type == null || !type.IsClass || type.IsAbstract)
            {
                return null;
            }
            return Describe(type, SegmentKind.AddIn, file);
        }

        /// <summary>
        /// Creates the add-in and wraps it in the add-in-side adapter, whose constructor takes the
        /// add-in view; returns the adapter as the contract that crosses to the host.
        /// </summary>
        public IContract ActivateAddIn(string[] folders, string addInFile, string addInType, string adapterFile,
            string adapterType, string viewTypeId)
        {
            AddProbeFolders(folders);
            object addIn = Activator.CreateInstance(LoadFile(addInFile).GetType(addInType, true));
            return (IContract)Construct(LoadFile(adapterFile).GetType(adapterType, true), viewTypeId, addIn);
        }

        /// <summary>
        /// The assembly's types, leaving out those this runtime cannot load (their base type is in
        /// an assembly it lacks), so that the file's other segments are still found.
        /// </summary>
        private static Type[] TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, type => type != null);
            }
        }

        private static bool IsSegment(Type type, SegmentKind kind)
        {
            switch (kind)
            {
                case SegmentKind.HostAdapter:
                    return type.IsClass && type.IsDefined(typeof(HostAdapterAttribute), false);
                case SegmentKind.Contract:
                    return type.IsInterface && type.IsDefined(typeof(AddInContractAttribute), false);
                case SegmentKind.AddInAdapter:
                    return type.IsClass && type.IsDefined(typeof(AddInAdapterAttribute), false);
                default:
                    return type.IsDefined(typeof(AddInBaseAttribute), false);
            }
        }

        private static PipelineSegment Describe(Type type, SegmentKind kind, string file)
        {
            List<string> bases = new List<string>();
            for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
            {
                bases.Add(baseType.AssemblyQualifiedName);
            }
            foreach (Type contract in type.GetInterfaces())
            {
                bases.Add(contract.AssemblyQualifiedName);
            }
            List<string> parameters = new List<string>();
            foreach (ConstructorInfo constructor in type.GetConstructors())
            {
                ParameterInfo[] constructorParameters = constructor.GetParameters();
                if (constructorParameters.Length == 1)
                {
                    parameters.Add(constructorParameters[0].ParameterType.AssemblyQualifiedName);
                }
            }
            PipelineSegment segment = new PipelineSegment();
            segment.Kind = kind;
            segment.File = file;
            segment.TypeName = type.FullName;
            segment.TypeId = type.AssemblyQualifiedName;
            segment.Bases = bases.ToArray();
            segment.Parameters = parameters.ToArray();
            return segment;
        }
    }
}
