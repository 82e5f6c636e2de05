/*
 * Finds, validates, reads and updates the XML configuration files that describe add-ins.
 * GetConfigurationFileFolders supplies the folders to search, and GetInfoOfAllAvailableAddins
 * scans one of them, passing each file to GetAddinItemFromConfigurationFile. That method loads the
 * file through GetAddinConfigurationFileDocument, which checks it against an embedded schema, and
 * copies the Addin element's children onto an AddInItemConfig. Bad content surfaces as
 * ConfigurationFileContentException, which the parser writes to the "General" output pane and
 * turns into null, so the scan skips that file. SetXmlConfigurationFileFromAddinItem reloads the
 * same validated document and writes back only the StartUp flag.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using Agilent.Vee.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using System.Reflection;

namespace Agilent.Vee.AddIn.Utilities
{
    /// <summary>
    /// Class to manage the xml configuration file of a VEE addin
    /// </summary>
    public class AddInConfigFile
    {
        /// <summary>
        /// Name of the subfolder to drop Addin configuration files
        /// </summary>
        private const string c_addinSubfolder = "\\Keysight\\Keysight VEE 9.3\\Addins\\";

        /// <summary>
        /// Bound to the prefix "adns" before every XPath query, so elements match only if the file
        /// declares them in this namespace.
        /// </summary>
        private const string c_xmlConfigurationFileNamespace = "http://www.agilent.com/Schemas/AutomationExtensibility";

        /// <summary>
        /// Manifest resource name of the embedded schema, looked up in the executing assembly.
        /// </summary>
        private const string c_xmlConfigurationFileShema = "Agilent.Vee.AddinXmlSchema.xsd";

        #region Methods
        /// <summary>
        /// Returns the list of all Addin configuration files of a certain directory.
        /// </summary>
        /// <param name="configurationFilePath"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        public static List<AddInItemConfig> GetInfoOfAllAvailableAddins(string configurationFilePath, string extension)
        {
            // The extension argument is used as the GetFiles search pattern, so callers pass a
            // wildcard pattern rather than a bare extension. A missing directory throws here and
            // is not caught.
            DirectoryInfo directoryInfo = new DirectoryInfo(configurationFilePath);
            FileInfo[] fileInfos = directoryInfo.GetFiles(extension);

            List<AddInItemConfig> addinItemsConfig = new List<AddInItemConfig>();
            AddInItemConfig addinItemConfig;
            foreach (FileInfo fileInfo in fileInfos)
            {
                addinItemConfig = AddInConfigFile.GetAddinItemFromConfigurationFile(fileInfo.FullName);
                // A null result means the file failed to load or validate and was already
                // reported, so it is left out of the list.
                if (addinItemConfig != null)
                {
                    addinItemsConfig.Add(addinItemConfig);
                }
            }
            return addinItemsConfig;
        }

        /// <summary>
        /// Parses a Addin configuration file and returns an AddInItem.
        /// </summary>
        /// <param name="fileFullName"></param>
        /// <returns></returns>
        public static AddInItemConfig GetAddinItemFromConfigurationFile(string fileFullName)
        {
            AddInItemConfig returnValue= null;
            // Only ConfigurationFileContentException is caught, so other failures, such as I/O
            // errors, reach the caller.
            try
            {
                XmlDocument addinConfigurationFile = AddInConfigFile.GetAddinConfigurationFileDocument(fileFullName);
                NameTable nt = new NameTable();
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(nt);
                nsmgr.AddNamespace("adns", AddInConfigFile.c_xmlConfigurationFileNamespace);

                XmlNode addinNode = addinConfigurationFile.SelectSingleNode("/adns:Extensibility/adns:Addin", nsmgr);
                returnValue = new AddInItemConfig();
                // The entry is modifiable only when the file lacks the ReadOnly attribute.
                returnValue.Modifiable = !((File.GetAttributes(fileFullName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
                returnValue.ConfigurationFilePath = fileFullName;

                // FriendlyName, Description, Assembly, FullClassName and StartUp are dereferenced
                // without null checks, unlike Icon and CreateMenu below.
                XmlNode friendlyNameNode = addinNode.SelectSingleNode("adns:FriendlyName", nsmgr);
                returnValue.FriendlyName = friendlyNameNode.InnerText;

                XmlNode descriptionNode = addinNode.SelectSingleNode("adns:Description", nsmgr);
                returnValue.Description = descriptionNode.InnerText;

                XmlNode assemblyNode = addinNode.SelectSingleNode("adns:Assembly", nsmgr);
                // A relative assembly path is resolved against the configuration file's own
                // folder.
                returnValue.AssemblyFilePath = AddInConfigFile.GetAddinAssemblyFullPath(fileFullName, assemblyNode.InnerText);

                XmlNode fullClassNameNode = addinNode.SelectSingleNode("adns:FullClassName", nsmgr);
                returnValue.FullClassName = fullClassNameNode.InnerText;

                XmlNode startupNode = addinNode.SelectSingleNode("adns:StartUp", nsmgr);
                // Only the exact text "1" means true. Any other text, such as "true", gives false.
                returnValue.Startup = startupNode.InnerText == "1";

                XmlNode iconNode = addinNode.SelectSingleNode("adns:Icon", nsmgr);
                if (iconNode != null)
                {
                    returnValue.Icon = iconNode.InnerText;
                }

                // CreateMenu is optional. When it is absent, the property keeps whatever default
                // AddInItemConfig gives it.
                XmlNode createMenuNode = addinNode.SelectSingleNode("adns:CreateMenu", nsmgr);
                if (createMenuNode != null)
                {
                    returnValue.CreateMenu = createMenuNode.InnerText == "1";
                }

            }
            catch (ConfigurationFileContentException)
            {
                // If no output window service is available, the message is dropped, but null is
                // still returned.
                IOutputWindow ow = ServiceManager.Instance.GetService(typeof(SOutputWindow)) as IOutputWindow;
                if (ow != null)
                {
                    string message = string.Format(Resources.Addin_XmlConfigurationFileInvalid, fileFullName);
                    ow.GetPane("General").WriteLine(message);
                }

                return null;
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the xml configuration file from an addin items config.
        /// </summary>
        /// <param name="filefullName"></param>
        /// <param name="config"></param>
        public static void SetXmlConfigurationFileFromAddinItem(string filefullName, AddInItemConfig config)
        {
            // An invalid file makes this throw ConfigurationFileContentException, which this
            // method does not catch.
            XmlDocument configurationFile = AddInConfigFile.GetAddinConfigurationFileDocument(filefullName);
            NameTable nt = new NameTable();
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nt);
            nsmgr.AddNamespace("adns", AddInConfigFile.c_xmlConfigurationFileNamespace);
            
            XmlNode startupNode = configurationFile.SelectSingleNode("/adns:Extensibility/adns:Addin/adns:StartUp", nsmgr);
            // Writes "1" or "0", the same encoding the parser tests for.
            if (config.Startup)
            {
                startupNode.InnerText = "1";
            }
            else
            {
                startupNode.InnerText = "0";
            }
            // Saving overwrites the whole file. Callers can check Modifiable first, because a
            // read-only file cannot be written.
            configurationFile.Save(filefullName);

        }

        /// <summary>
        /// Returns the xml Document representing the configuration file of an addin.
        /// </summary>
        /// <param name="fileFullName"></param>
        /// <returns></returns>
        public static XmlDocument GetAddinConfigurationFileDocument(string fileFullName)
        {
            XmlSchema schemaConfigurationFile;
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            // The schema is read from the embedded resource again on every call, with no caching.
            using (System.IO.Stream AddinSchemaStream = myAssembly.GetManifestResourceStream(AddInConfigFile.c_xmlConfigurationFileShema))
            {
                schemaConfigurationFile = XmlSchema.Read(AddinSchemaStream, null);
            }

            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.Add(schemaConfigurationFile);

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            // With warnings reported, they reach the handler as well as errors. Because the
            // handler throws, a warning aborts the load just like an error.
            settings.ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings;
            // Add the validating event handler. 
            settings.ValidationEventHandler += new ValidationEventHandler(settings_ValidationEventHandler);
            settings.Schemas = schemaSet;

            XmlDocument addinConfigurationFile = new XmlDocument();
            // Create the XmlReader object.
            XmlReader reader = XmlReader.Create(fileFullName, settings);
            
            // Parse the file. 
            try
            {
                // The document is read through the validating reader, so schema checks run during
                // parsing, not afterwards.
                addinConfigurationFile.Load(reader);
            }
            catch (XmlException ex)
            {
                // Malformed XML is rewrapped so callers see a single exception type for bad
                // content.
                ConfigurationFileContentException exAddConfig = new ConfigurationFileContentException(ex.Message);
                throw exAddConfig;
            }
            catch (XmlSchemaValidationException ex)
            {
                
                ConfigurationFileContentException exAddConfig = new ConfigurationFileContentException(ex.Message);
                throw exAddConfig;
                
            }
            finally
            {
                // Closing in finally releases the file handle even when parsing or validation
                // fails.
                reader.Close();
            }
            return addinConfigurationFile;
        }


        /// <summary>
        /// Returns the full path of an addin, based on the file where the configuration file is and 
        /// the path in the configuration file.
        /// if the path in the config file is absolute, this is returned.
        /// if the path in the config file is relative, the 
        /// assembly is searched in the same directory as th configuation file.
        /// </summary>
        /// <returns></returns>
        public static string GetAddinAssemblyFullPath(string addinFileFullName, string assemblyPath)
        {
            bool isPathAbsolute = false;
            try
            {
                // IsPathRooted can throw ArgumentException for invalid path text. It is rewrapped
                // so the parser reports the file as invalid instead of failing.
                isPathAbsolute = Path.IsPathRooted(assemblyPath);
            }
            catch (ArgumentException ex)
            {
                ConfigurationFileContentException exAddConfig = new ConfigurationFileContentException(ex.Message);
                throw exAddConfig;
            }
            if (isPathAbsolute)
            {
                // A rooted path without a drive gets drive C. For example, "\Tools\a.dll" becomes
                // "C:\Tools\a.dll".
                if (assemblyPath.StartsWith(@"\"))
                {
                    return "C:" + assemblyPath;
                }
                else
                {
                    return assemblyPath;
                }
            }
            else
            {
                // For example, configuration "D:\Addins\x.xml" with "bin\a.dll" gives
                // "D:\Addins\bin\a.dll".
                return Path.GetDirectoryName(addinFileFullName) + "\\" + assemblyPath;
            }
        }

        /// <summary>
        /// Returns the list of folders where to look for addin configuration files
        /// </summary>
        /// <returns></returns>
        public static List<string> GetConfigurationFileFolders()
        {
            // Personal is the current user's documents folder, and CommonApplicationData is the
            // machine-wide data folder.
            string currentUserFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string allUsersFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
 
            List<string> addinConfigurationFileFolders = new List<string>();
            currentUserFolder += AddInConfigFile.c_addinSubfolder;
            // Only folders that exist are added, so the list may be empty. The per-user folder
            // always comes before the all-users folder.
            if (Directory.Exists(currentUserFolder))
            {
                addinConfigurationFileFolders.Add(currentUserFolder);
            }
            
            allUsersFolder += AddInConfigFile.c_addinSubfolder;
            if (Directory.Exists(allUsersFolder))
            {
                addinConfigurationFileFolders.Add(allUsersFolder);
            }
            return addinConfigurationFileFolders;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Rethrows the validation exception so a schema problem interrupts XmlDocument.Load, where
        /// GetAddinConfigurationFileDocument wraps it.
        /// </summary>
        private static void settings_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            throw e.Exception;
        }
        #endregion
    }

}
