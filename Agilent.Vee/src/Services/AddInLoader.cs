/*
 * Finds, activates and shuts down add-ins that implement IVeeExtensibility, using the System.AddIn
 * pipeline rooted at the application's base directory. The constructor rebuilds the pipeline store
 * once. Each later load refreshes the store and then looks for the requested class in the given
 * file.
 */
using System;
using Agilent.Vee.ObjectModel;
using System.AddIn;
using System.AddIn.Hosting;
using System.Collections.Generic;

namespace Agilent.Vee.Services
{
    public class AddInLoader
    {

        /// <summary>
        /// Pipeline root folder path
        /// </summary>
        private string m_pipelineRootFolderPath;

        /// <summary>
        /// Constructor for AddInLoader
        /// </summary>
        public AddInLoader()
        {
            this.m_pipelineRootFolderPath = AppDomain.CurrentDomain.BaseDirectory;
            AddInStore.Rebuild(this.m_pipelineRootFolderPath);
        }

        /// <summary>
        /// Load Vee Add-In
        /// </summary>
        /// <param name="addinFilePath"></param>
        /// <returns></returns>
        public IVeeExtensibility LoadAddIn(string addinFilePath, string addinFullClassName)
        {
            // Refreshes the store so that add-ins placed there after construction can be found.
            AddInStore.Update(this.m_pipelineRootFolderPath);

            IList<AddInToken> tokens = AddInStore.FindAddIn(typeof(Agilent.Vee.ObjectModel.IVeeExtensibility), this.m_pipelineRootFolderPath,
                                                            addinFilePath, addinFullClassName);

            // Zero matches and several matches both count as failure and give null, rather than
            // picking one token.
            if (tokens.Count != 1)
            {
                return null;
            }

            // Activates into the host's own application domain, so the add-in is not isolated in a
            // separate domain.
            IVeeExtensibility addIn = tokens[0].Activate<IVeeExtensibility>(AppDomain.CurrentDomain);

            return addIn;
        }

        /// <summary>
        /// Unload Vee Add-In
        /// </summary>
        /// <param name="extensibility"></param>
        public static void UnloadAddIn(IVeeExtensibility extensibility)
        {
            AddInController controller = AddInController.GetAddInController(extensibility);
            controller.Shutdown();
        }
    }
}
