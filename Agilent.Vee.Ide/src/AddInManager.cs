/*
 * Finds the Vee add-ins described by .addin configuration files in the folders that
 * AddInConfigFile reports, and keeps one AddinItem per configuration file path in a shared
 * dictionary. Through AddInLoader it loads and connects them, and disconnects and unloads them.
 * LoadAddins first reads Manager.xml to decide whether the Add-In Manager menu command is added,
 * then records every folder's items and connects those marked Startup. ShowAddInManagerDialog
 * rescans the folders, refreshes which known items may be modified and shows the dialog, and
 * Commit writes the dialog's rows back onto the same dictionary. Startup, shutdown and unload
 * notifications reach only items whose Available flag is set, and results are reported in the
 * output window's General pane.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Agilent.Vee.Ide.Commands;
using Agilent.Vee.Ide.Dialogs;
using Agilent.Vee.AddIn.Utilities;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide
{
    /// <summary>
    /// This class is to manage extern Vee Add-Ins based on .net framework
    /// </summary>
    public class AddInManager
    {
        /// <summary>
        /// The file path of manager.xml
        /// </summary>
        private const string c_managerXmlFile = @"\AddInXmlFiles\Manager.xml";
        /// <summary>
        /// The instance of AddInManager
        /// </summary>
        private static AddInManager m_instance;
        /// <summary>
        /// The Add-Ins that have been found on hard disk
        /// </summary>
        private Dictionary<string, AddinItem> m_addInItems;
        /// <summary>
        /// The state object of Add-In loader
        /// </summary>
        private AddInLoader m_addInLoader;
        /// <summary>
        /// Constructor
        /// </summary>
        private AddInManager()
        {
            // One loader instance serves every load for the manager's lifetime, while unloading
            // goes through the static AddInLoader.UnloadAddIn.
            m_addInLoader = new AddInLoader();
            m_addInItems = new Dictionary<string, AddinItem>();
        }
        /// <summary>
        /// Get the unique instance
        /// </summary>
        internal static AddInManager Instance
        {
            get 
            {
                // The manager is created on first access and reused afterwards, and because the
                // constructor is private this property is the only way to obtain one.
                if (m_instance == null)
                {
                    m_instance = new AddInManager();
                }
                return m_instance;
            }
        }
        /// <summary>
        /// Find all available addins on hard disk. If the addin is startup, it will be activited.
        /// </summary>
        internal void LoadAddins()
        {
            // The menu check runs before any add-in is read, so the Add-In Manager command depends
            // only on Manager.xml and not on whether any add-in is found.
            LoadAddinManager();
            // Load addins from each configuration file folder.
            List<string> configurationFileFolders = AddInConfigFile.GetConfigurationFileFolders();
            foreach (string configurationFileFolder in configurationFileFolders)
            {
                LoadAddinsFromConfigurationFileFolder(configurationFileFolder);
            }
        }

        /// <summary>
        /// Unload all addins when VEE window is closing.
        /// </summary>
        internal void UnloadAddins()
        {
            // Unloading clears Available and ItemReference together, so a second call finds
            // nothing left to unload; only item properties change, never the dictionary, so
            // enumerating Values stays valid.
            foreach (AddinItem addinItem in m_addInItems.Values)
            {
                if (addinItem.Available)
                {
                    UnLoadAddinItem(addinItem);
                }
            }
        }

        /// <summary>
        /// Call IVeeExtensibility.OnBeginShutdown.
        /// </summary>
        internal void VeeBeginShutDown()
        {
            foreach (AddinItem addinItem in m_addInItems.Values)
            {
                if (addinItem.Available)
                {
                    // Available is set to true only together with a non-null ItemReference, and
                    // both are cleared together, so the reference is present here; an exception
                    // thrown by one add-in is not caught and stops the remaining notifications.
                    addinItem.ItemReference.OnBeginShutdown();
                }
            }
        }

        /// <summary>
        /// Call IVeeExtensibility.OnStartupComplete.
        /// </summary>
        internal void VeeStartupComplete()
        {
            foreach (AddinItem addinItem in m_addInItems.Values)
            {
                if (addinItem.Available)
                {
                    // Only connected items are told that startup is complete; items found but not
                    // loaded are skipped.
                    addinItem.ItemReference.OnStartupComplete();
                }
            }
        }

        /// <summary>
        /// Show the add-in manager dialog.
        /// </summary>
        internal void ShowAddInManagerDialog()
        {
            AddInManagerDialog dlg = new AddInManagerDialog(this);
            // Holds only the configuration files present on disk right now, while the scan also
            // adds any newly found file to m_addInItems, so the loop below lists both known and
            // new items.
            Dictionary<string, AddinItem> newAddinItems = new Dictionary<string, AddinItem>();
            // Find new addins.
            List<string> configurationFileFolders = AddInConfigFile.GetConfigurationFileFolders();
            foreach (string configurationFileFolder in configurationFileFolders)
            {
                GetNewAddinsFormConfigurationFileFolder(newAddinItems, configurationFileFolder);
            }
            // Add addin item in configs and the new ones.
            foreach (AddinItem item in m_addInItems.Values)
            {
                // Items whose file is still on disk take the Modifiable flag just read from it;
                // for a new item both dictionaries hold the same object, so the flag is assigned
                // to itself.
                if (newAddinItems.ContainsKey(item.ItemConfig.ConfigurationFilePath))
                {
                    item.ItemConfig.Modifiable = newAddinItems[item.ItemConfig.ConfigurationFilePath].ItemConfig.Modifiable;
                }
                else
                {
                    // A known item whose configuration file has disappeared is still listed, but
                    // it is shown as not modifiable.
                    item.ItemConfig.Modifiable = false;
                }
                dlg.Additem(item);
            }

            // The dialog is modal, so this call returns only after it closes.
            dlg.ShowDialog();
           
        }

        /// <summary>
        /// Commit the changes made in AddInManagerDialog
        /// </summary>
        /// <param name="listViewItems">The new data in AddInManagerDialog</param>
        internal void Commit(ListView.ListViewItemCollection listViewItems)
        {
            foreach (AddinListViewItem addinListViewItem in listViewItems)
            {
                bool writeConfig = false;
                // Each row is matched to its item by configuration file path; the indexer throws
                // KeyNotFoundException for a path that is not in m_addInItems.
                AddinItem addinItem = m_addInItems[addinListViewItem.ConfigurationFilePath];
                // A load or unload happens only when the requested state differs from the current
                // one; a failed load leaves Available false even though the row asked for true.
                if (addinItem.Available != addinListViewItem.Available)
                {
                    if (addinListViewItem.Available)
                    {// Load the addin
                        LoadAddinItem(addinItem);
                    }
                    else 
                    {// Unload the addin
                        UnLoadAddinItem(addinItem);
                    }
                }
                if (addinItem.ItemConfig.Startup != addinListViewItem.StartUp)
                {
                    addinItem.ItemConfig.Startup = addinListViewItem.StartUp;
                    // Startup and CommandLine are updated in memory even if writing the file fails
                    // below, so the running session keeps the dialog's values.
                    writeConfig = true;
                }
                if (addinItem.ItemConfig.CommandLine != addinListViewItem.CommandLine)
                {
                    addinItem.ItemConfig.CommandLine = addinListViewItem.CommandLine;
                    writeConfig = true;
                }

                // The file is rewritten only when a persisted setting changed and the file still
                // exists; a content error is swallowed so the remaining rows are still processed.
                if (writeConfig && File.Exists(addinItem.ItemConfig.ConfigurationFilePath))
                {
                    try
                    {
                        AddInConfigFile.SetXmlConfigurationFileFromAddinItem(addinItem.ItemConfig.ConfigurationFilePath, addinItem.ItemConfig);
                    }
                    catch (ConfigurationFileContentException)
                    {
                        // Ignore it.
                    }
                }
            }
        }
        /// <summary>
        /// Load Addin item
        /// </summary>
        /// <param name="addinItem">The Addin item</param>
        private void LoadAddinItem(AddinItem addinItem)
        {
            String assemblyFilePath = addinItem.ItemConfig.AssemblyFilePath;
            // If file does not exist, output a message.
            if (!File.Exists(assemblyFilePath))
            {
                // A missing assembly is reported and the item stays unavailable, with no load
                // attempted.
                OutputWindowGeneralPaneWriteLine(string.Format(Properties.Resources.Addin_InitializeFailedFmt2, addinItem.ItemConfig.FriendlyName, string.Format(Properties.Resources.File_NotExists, assemblyFilePath)));
                return;
            }

            IApplication application = (IApplication)ServiceManager.Instance.GetService(typeof(SApplication));
            string className              = addinItem.ItemConfig.FullClassName;
            IVeeExtensibility veeExtensibility = null;
            try
            {
                // If LoadAddIn throws, veeExtensibility stays null and nothing needs unloading;
                // the add-in receives the application service and its own instance on connection.
                veeExtensibility = m_addInLoader.LoadAddIn(assemblyFilePath, className);
                veeExtensibility.OnConnection(application, veeExtensibility);
            }
            catch (Exception ex)
            {
                // This branch runs only when OnConnection failed after a successful load; the
                // instance is unloaded with any error ignored and then nulled, so the success
                // branch below is skipped.
                if (veeExtensibility != null)
                {
                    try
                    {
                        AddInLoader.UnloadAddIn(veeExtensibility);
                    }
                    catch(Exception)
                    {
                        // Ignore
                    }
                    veeExtensibility = null;
                }
                OutputWindowGeneralPaneWriteLine(string.Format(Properties.Resources.Addin_InitializeFailedFmt2, addinItem.ItemConfig.FriendlyName, ex.Message));
            }
            
            // Reaching here with a reference means both loading and connecting succeeded, so the
            // item is marked as connected only then.
            if (veeExtensibility != null)
            {
                addinItem.ItemReference = veeExtensibility;
                addinItem.Available = true;
                OutputWindowGeneralPaneWriteLine(string.Format(Properties.Resources.Addin_LoadedSuccessfullyFmt2, addinItem.ItemConfig.FriendlyName, addinItem.ItemConfig.AssemblyFilePath));
            }
        }
        
        /// <summary>
        /// Unload one addin item
        /// </summary>
        private static void UnLoadAddinItem(AddinItem addinItem)
        {
            // Callers pass only items with Available set, so the reference is non-null here.
            IVeeExtensibility veeExtensibility = addinItem.ItemReference;
            bool success = true;
            try
            {
                // OnDisconnection runs before the assembly is unloaded; if it throws, UnloadAddIn
                // is skipped, but the finally block still clears the reference and availability.
                veeExtensibility.OnDisconnection();
                AddInLoader.UnloadAddIn(veeExtensibility);
            }
            catch (Exception ex)
            {
                success = false;
                OutputWindowGeneralPaneWriteLine(string.Format(Properties.Resources.Addin_UnloadFailedFmt2, addinItem.ItemConfig.FriendlyName, ex.Message));
            }
            finally
            {
                veeExtensibility = null;
                addinItem.ItemReference = null;
                // The item is always left unavailable, even after a failure, so it will not be
                // unloaded or notified again.
                addinItem.Available = false;
            }
            if (success)
            {
                // The success message is written only when both disconnecting and unloading
                // returned normally.
                OutputWindowGeneralPaneWriteLine(string.Format(Properties.Resources.Addin_UnLoadedSuccessfullyFmt1, addinItem.ItemConfig.FriendlyName));
            }
        }

        
        /// <summary>
        /// Check weather to show "Add-IN Manger..." sub menu under "Tools" in main manu.
        /// </summary>
        private void LoadAddinManager()
        {
            // The xml file is in /AddInXmlFiles/Manager.xml
            string managerFilePath = Application.StartupPath + c_managerXmlFile;
            // Without the file the menu command is not added and nothing is reported.
            if (File.Exists(managerFilePath))
            {
                // Sharing ReadWrite lets other processes keep the file open for writing while it
                // is read.
                FileStream managerFileStream = new FileStream(managerFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                try
                {
                    XmlDocument managerXmlDoc = new XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched.
                    managerXmlDoc.XmlResolver = null;
                    managerXmlDoc.Load(managerFileStream);
                    XmlNodeList managerList = managerXmlDoc.GetElementsByTagName("Manager");
                    // Exactly one Manager element must exist, and its first child must be named
                    // Visible with the exact, case-sensitive text true, as in
                    // <Manager><Visible>true</Visible></Manager>; any other value leaves the menu
                    // hidden.
                    if (managerList.Count == 1)
                    {
                        string name = managerList[0].FirstChild.Name;
                        if(name == "Visible")
                        {
                            string text = managerList[0].FirstChild.InnerText;
                            if (text == "true")
                            {
                                EnableAddinManagerMenu();
                            }
                        }
                    }
                }
                catch (XmlException e)
                {
                    // Malformed XML is reported to the output window instead of stopping add-in
                    // loading.
                    string msg = string.Format(Properties.Resources.Addin_AddinManagerVisibleFailed, managerFilePath, e.Message);
                    OutputWindowGeneralPaneWriteLine(msg);
                }
            }
        }

        /// <summary>
        /// Get configuration files in a configuration file folder
        /// </summary>
        /// <param name="configurationFilePath">The path of configuration file folder</param>
        private void LoadAddinsFromConfigurationFileFolder(string configurationFilePath)
        {
            List<AddInItemConfig> addInItems = AddInConfigFile.GetInfoOfAllAvailableAddins(configurationFilePath, @"*.addin");
            AddinItem addinItem;
            foreach (AddInItemConfig addInItem in addInItems)
			{
                addinItem = new AddinItem();
                addinItem.ItemConfig = addInItem;
                // Only startup items are connected now; the rest are recorded as unavailable and
                // can be loaded later through Commit.
                if(addinItem.ItemConfig.Startup)
                {
                    LoadAddinItem(addinItem);
                }
                // The item is recorded whether or not its load succeeded; Dictionary.Add throws
                // ArgumentException if the same configuration path is already present.
                m_addInItems.Add(addinItem.ItemConfig.ConfigurationFilePath, addinItem);
			}
        }

        /// <summary>
        /// Enable Add-In manager menu
        /// </summary>
        private static void EnableAddinManagerMenu()
        {
            ICommandBarManager commandBarManager = (ICommandBarManager)ServiceManager.Instance.GetService(typeof(SCommandBarManager));
            AddInManagerDialogCommand command = new AddInManagerDialogCommand();
            command.Caption = "&Add-In Manager...";
            // The command must be registered with the manager's command collection before a menu
            // link to it is created.
            commandBarManager.Commands.AddButtonCommand(command);

            // Find the tool menu
            ICommandLinkPopupButton ToolMenu = commandBarManager.CommandBars["MainMenu"].CommandLinks["MainMenu.Tools"] as ICommandLinkPopupButton;
    
            // Add the menu to Tool
            ICommandLinkButton newCommandLink = ToolMenu.CommandLinks.AddButtonCommandLink(command);
            // We don't need any separation
            newCommandLink.BeginGroup = false;
       }

        /// <summary>
        /// Get the new addin items in a configuration file folder
        /// </summary>
        /// <param name="newAddinItems">The new addin items already found</param>
        /// <param name="configurationFileFolder">The configuration file folder</param>
        private void GetNewAddinsFormConfigurationFileFolder(Dictionary<string, AddinItem> newAddinItems, string configurationFileFolder)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(configurationFileFolder);
            // GetFiles throws DirectoryNotFoundException if the folder does not exist.
            FileInfo[] configFiles = dirInfo.GetFiles(@"*.addin");
            AddinItem addinItem;
            foreach (FileInfo configFile in configFiles)
            {
                addinItem = new AddinItem();
                addinItem.ItemConfig = AddInConfigFile.GetAddinItemFromConfigurationFile(configFile.FullName);
                // Files whose configuration cannot be read yield null and are skipped.
                if (addinItem.ItemConfig != null)
                {
                    newAddinItems.Add(addinItem.ItemConfig.ConfigurationFilePath, addinItem);    
                    // Existing entries keep their loaded state and reference, while new ones enter
                    // unloaded so that Commit can find their rows.
                    if (!m_addInItems.ContainsKey(addinItem.ItemConfig.ConfigurationFilePath))
                    {// If dictionary has contained the addin, do not add it.
                        m_addInItems.Add(addinItem.ItemConfig.ConfigurationFilePath, addinItem);    
                    }
                }
            }
        }

        /// <summary>
        /// Output message to VEE output window pane
        /// </summary>
        /// <param name="message">message</param>
        private static void OutputWindowGeneralPaneWriteLine(string message)
        {
            IOutputWindow outputWindow = ServiceManager.Instance.GetService(
                                            typeof(SOutputWindow)) as IOutputWindow;
            // When no output window service exists, the message is dropped without error.
            if (outputWindow == null)
                return;

            IOutputWindowPane pane = outputWindow.GetPane("General");
            pane.WriteLine(message);
       }
    }


}
