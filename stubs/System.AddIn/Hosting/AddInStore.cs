// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;

namespace System.AddIn.Hosting
{
    /// <summary>
    /// Keeps, for each pipeline root, the segments found in its segment folders, and finds the
    /// pipelines that connect an add-in to a host view. The store is held in memory for the process.
    /// </summary>
    public static class AddInStore
    {
        /// <summary>
        /// Only these four segment folders are scanned. The public AddInStore also indexes the
        /// add-ins under the root's AddIns folder when it rebuilds or updates. Here add-ins are
        /// never stored and are found only by FindAddIn looking at the one file it is given.
        /// </summary>
        private static readonly string[] s_segmentFolders = { "HostSideAdapters", "Contracts", "AddInSideAdapters", "AddInViews" };
        private static readonly SegmentKind[] s_segmentKinds = { SegmentKind.HostAdapter, SegmentKind.Contract, SegmentKind.AddInAdapter, SegmentKind.AddInView };

        /// <summary>Per pipeline root: each segment file with its write time and the segments in it.</summary>
        private static readonly Dictionary<string, Dictionary<string, KeyValuePair<DateTime, PipelineSegment[]>>> s_stores =
            new Dictionary<string, Dictionary<string, KeyValuePair<DateTime, PipelineSegment[]>>>();

        /// <summary>Inspects every segment file under the root anew; returns the warnings.</summary>
        public static string[] Rebuild(string pipelineRootFolderPath)
        {
            // The public Rebuild and Update write their results as store files into the pipeline
            // root, so that later processes can read them. This stub writes nothing to disk, so
            // each process starts with no store and must inspect the segment files itself.
            return Refresh(pipelineRootFolderPath, true);
        }

        /// <summary>Inspects the segment files added or changed since the last look; returns the warnings.</summary>
        public static string[] Update(string pipelineRootFolderPath)
        {
            return Refresh(pipelineRootFolderPath, false);
        }

        /// <summary>
        /// Finds the named class in the add-in file and returns one token for each pipeline of
        /// stored segments that connects it to the host view: a host adapter deriving from the host
        /// view whose constructor takes a contract, an add-in adapter implementing that contract
        /// whose constructor takes an add-in view, and that view among the add-in's bases.
        /// </summary>
        public static Collection<AddInToken> FindAddIn(Type hostViewOfAddIn, string pipelineRootFolderPath, string addInFilePath, string addInTypeName)
        {
            if (hostViewOfAddIn == null)
            {
                throw new ArgumentNullException("hostViewOfAddIn");
            }
            if (addInFilePath == null)
            {
                throw new ArgumentNullException("addInFilePath");
            }
            if (addInTypeName == null)
            {
                throw new ArgumentNullException("addInTypeName");
            }
            if (!File.Exists(addInFilePath))
            {
                throw new FileNotFoundException("The add-in file does not exist.", addInFilePath);
            }
            string root = RootOf(pipelineRootFolderPath);
            List<PipelineSegment> segments = new List<PipelineSegment>();
            lock (s_stores)
            {
                if (!s_stores.ContainsKey(root))
                {
                    Refresh(root, false);
                }
                foreach (KeyValuePair<DateTime, PipelineSegment[]> file in s_stores[root].Values)
                {
                    segments.AddRange(file.Value);
                }
            }

            string addInFile = Path.GetFullPath(addInFilePath);
            List<string> folders = FoldersOf(root);
            folders.Add(Path.GetDirectoryName(addInFile));
            string[] probeFolders = folders.ToArray();
            PipelineSegment addIn = PipelineLoader.InTemporaryDomain(loader => loader.ScanAddIn(addInFile, addInTypeName, probeFolders));

            Collection<AddInToken> tokens = new Collection<AddInToken>();
            if (addIn == null)
            {
                return tokens;
            }
            // The token names the add-in's assembly at the path it was asked for.
            AssemblyName assemblyName = AssemblyName.GetAssemblyName(addInFile);
            assemblyName.CodeBase = addInFilePath;
            string hostViewId = hostViewOfAddIn.AssemblyQualifiedName;
            foreach (PipelineSegment hostAdapter in segments)
            {
                if (hostAdapter.Kind != SegmentKind.HostAdapter || Array.IndexOf(hostAdapter.Bases, hostViewId) < 0)
                {
                    continue;
                }
                foreach (PipelineSegment contract in segments)
                {
                    if (contract.Kind != SegmentKind.Contract || !hostAdapter.TakesArgument(contract))
                    {
                        continue;
                    }
                    foreach (PipelineSegment addInAdapter in segments)
                    {
                        if (addInAdapter.Kind != SegmentKind.AddInAdapter || !addInAdapter.DerivesFrom(contract))
                        {
                            continue;
                        }
                        foreach (PipelineSegment addInView in segments)
                        {
                            if (addInView.Kind == SegmentKind.AddInView && addInAdapter.TakesArgument(addInView) && addIn.DerivesFrom(addInView))
                            {
                                tokens.Add(new AddInToken(probeFolders, assemblyName, addIn, addInView, addInAdapter, contract, hostAdapter));
                            }
                        }
                    }
                }
            }
            return tokens;
        }

        private static string[] Refresh(string pipelineRootFolderPath, bool rebuild)
        {
            string root = RootOf(pipelineRootFolderPath);
            if (!Directory.Exists(root))
            {
                throw new DirectoryNotFoundException(string.Format("The pipeline root folder '{0}' does not exist.", root));
            }
            List<string> warnings = new List<string>();
            lock (s_stores)
            {
                Dictionary<string, KeyValuePair<DateTime, PipelineSegment[]>> store;
                if (rebuild || !s_stores.TryGetValue(root, out store))
                {
                    store = new Dictionary<string, KeyValuePair<DateTime, PipelineSegment[]>>();
                    s_stores[root] = store;
                }
                List<string> present = new List<string>();
                List<string> files = new List<string>();
                List<SegmentKind> kinds = new List<SegmentKind>();
                List<DateTime> times = new List<DateTime>();
                for (int i = 0; i < s_segmentFolders.Length; i++)
                {
                    string folder = Path.Combine(root, s_segmentFolders[i]);
                    if (!Directory.Exists(folder))
                    {
                        warnings.Add(string.Format("The pipeline segment folder '{0}' does not exist.", folder));
                        continue;
                    }
                    foreach (string file in Directory.GetFiles(folder, "*.dll"))
                    {
                        present.Add(file);
                        DateTime written = File.GetLastWriteTimeUtc(file);
                        KeyValuePair<DateTime, PipelineSegment[]> stored;
                        if (!store.TryGetValue(file, out stored) || stored.Key != written)
                        {
                            files.Add(file);
                            kinds.Add(s_segmentKinds[i]);
                            times.Add(written);
                        }
                    }
                }
                foreach (string file in new List<string>(store.Keys))
                {
                    if (!present.Contains(file))
                    {
                        store.Remove(file);
                    }
                }
                if (files.Count > 0)
                {
                    string[] scanWarnings = null;
                    string[] probeFolders = FoldersOf(root).ToArray();
                    PipelineSegment[] found = PipelineLoader.InTemporaryDomain(
                        loader => loader.Scan(files.ToArray(), kinds.ToArray(), probeFolders, out scanWarnings));
                    warnings.AddRange(scanWarnings);
                    for (int i = 0; i < files.Count; i++)
                    {
                        string file = files[i];
                        store[file] = new KeyValuePair<DateTime, PipelineSegment[]>(times[i], Array.FindAll(found, s => s.File == file));
                    }
                }
            }
            return warnings.ToArray();
        }

        private static string RootOf(string pipelineRootFolderPath)
        {
            if (pipelineRootFolderPath == null)
            {
                throw new ArgumentNullException("pipelineRootFolderPath");
            }
            return Path.GetFullPath(pipelineRootFolderPath).TrimEnd(Path.DirectorySeparatorChar);
        }

        private static List<string> FoldersOf(string root)
        {
            List<string> folders = new List<string>();
            foreach (string name in s_segmentFolders)
            {
                folders.Add(Path.Combine(root, name));
            }
            return folders;
        }
    }
}
