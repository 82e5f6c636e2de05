/*
 * Loads extension objects as add-ins by class name and assembly path. The constructor uses the
 * runtime's flavor to choose which machine environment variable lists fallback folders. CreateEvo
 * resolves a missing assembly through those folders, reuses a cached add-in token when one
 * matches, and otherwise searches the add-in store, caches the first hit and activates it.
 */
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;
using System;
using System.AddIn.Hosting;
using System.Collections.Generic;
using System.IO;

namespace Agilent.Vee.Services
{
    public class EvoLoader 
    {
        private IList<AddInToken> m_tokens;
        string m_evoPathVariableName;

        public EvoLoader()
        {
            m_tokens = new List<AddInToken>();
            // Each recognised flavor value selects its own variable name; any other value falls
            // back to the default name.
            int flavor = VeerunNativeMethods.appGetVeeFlavor();
            switch (flavor)
            {
                case 2:
                    m_evoPathVariableName = "VEE_RUN93_EVO_PATH";
                    break;
                case 5:
                    m_evoPathVariableName = "VEE_EXP93_EVO_PATH";
                    break;
                case 6:
                    m_evoPathVariableName = "VEE_STU93_EVO_PATH";
                    break;
                default:
                    m_evoPathVariableName = "VEE_PRO93_EVO_PATH";
                    break;
            }
        }

        public IExtensibleVeeObject CreateEvo(string fullClassName, string assemblyName)
        {
            // Only a path that does not exist is redirected, so an existing path is used as given.
            if (!File.Exists(assemblyName))
            {
                assemblyName = findAlternativePath(assemblyName);
            }
            IExtensibleVeeObject evo = null;
            if (m_tokens != null)
            {
                foreach (AddInToken aToken in m_tokens)
                {
                    if (aToken.AddInFullName == fullClassName && aToken.AssemblyName.CodeBase == assemblyName)
                    {
                        // Tokens matched from the cache are activated with full trust, which the
                        // add-in framework does in a new application domain.
                        evo = aToken.Activate<IExtensibleVeeObject>(AddInSecurityLevel.FullTrust);
                        return evo;
                    }
                }
            }

            // The search uses the application base directory as the pipeline root and returns null
            // when nothing is found.
            IList<AddInToken> tokens = AddInStore.FindAddIn(typeof(IExtensibleVeeObject), AppDomain.CurrentDomain.BaseDirectory, assemblyName, fullClassName);
            if (tokens != null && tokens.Count > 0)
            {
                if (m_tokens != null)
                {
                    m_tokens.Add(tokens[0]);
                }
                else {
                    m_tokens = tokens;
                }
                
                // A newly found token is activated in the current application domain, and only the
                // first token found is cached or used.
                evo = tokens[0].Activate<IExtensibleVeeObject>(AppDomain.CurrentDomain);
                return evo;
            }
            return null;
        }

        /// <summary>
        /// Keeps the file name after the last directory separator and tries it in each folder of
        /// the machine-level variable, in order; the first existing file wins. For example,
        /// C:\a\My.dll with folders D:\x;E:\y tries D:\x\My.dll and then E:\y\My.dll. If the
        /// variable is unset, no file is found or combining throws, the original name is returned.
        /// </summary>
        private string findAlternativePath(string assemblyName)
        {
            string[] parts = assemblyName.Split(new char[] { Path.DirectorySeparatorChar });

            string fileName = parts[parts.Length - 1];
            string alt = Environment.GetEnvironmentVariable(m_evoPathVariableName, EnvironmentVariableTarget.Machine);
            string newFileName = string.Empty;
            if (!string.IsNullOrEmpty(alt))
            {
                string[] altParts = alt.Split(new char[] { Path.PathSeparator });
                foreach (string path in altParts)
                {
                    try
                    {
                        newFileName = Path.Combine(path, fileName);
                        if (File.Exists(newFileName))
                        {
                            assemblyName = newFileName;
                            break;
                        }
                    }
                    catch (System.Exception)
                    {
                        return assemblyName;
                    }
                }
            }
            return assemblyName;
        }
    }
}
