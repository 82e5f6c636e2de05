using Agilent.Vee.ObjectModel;
using System.Collections.Generic;
using Agilent.Vee.AddIn.Utilities;
using Agilent.Vee.Services;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// Gives callers one entry point for extension objects: creation is handed to an EvoLoader made
    /// once in the constructor, and configuration is read lazily from add-in config files.
    /// </summary>
    public class EvoManager : SEvoManager, IEvoManager
    {
        private List<AddInItemConfig> m_evoTypeInfo;
        private EvoLoader m_evoFactory;

        public EvoManager()
        {
            m_evoFactory = new EvoLoader();
        }

        public IExtensibleVeeObject CreateEvo(string fullName, string assemblyName)
        {
            return m_evoFactory.CreateEvo(fullName, assemblyName);
        }

        public object GetConfigOfAllEvo()
        {
            // Loaded only on the first call; later calls return the same list, so folders or files
            // added afterward are not rescanned.
            if (m_evoTypeInfo == null)
            {
                m_evoTypeInfo = new List<AddInItemConfig>();
                LoadEvoInfo();
            }
            return m_evoTypeInfo;
        }

        private void LoadEvoInfo()
        {
            // Gathers the matching config entries from every configuration folder into one list,
            // in folder order, skipping folders that yield none.
            List<string> configurationFolders = AddInConfigFile.GetConfigurationFileFolders();
            foreach (string folder in configurationFolders)
            {
                List<AddInItemConfig> evos = AddInConfigFile.GetInfoOfAllAvailableAddins(folder,"*.evo");
                if (evos != null && evos.Count > 0)
                {
                    m_evoTypeInfo.AddRange(evos);
                }
            }
        }
    }
}
