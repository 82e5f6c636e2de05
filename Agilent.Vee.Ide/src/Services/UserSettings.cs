/*
 * Keeps the IDE's per-user settings in a user.config file under the roaming application-data
 * folder, read and written through System.Configuration. The constructor runs its steps in a fixed
 * order: on a first launch it copies vee.io forward from an older version folder, then it opens
 * the mapped configuration, backs up the existing user.config, loads the section group and selects
 * the default section. Typed Read and Write calls convert values to and from strings after
 * switching the cached current section. Changes stay in the in-memory configuration until Save,
 * which takes a named per-user mutex, puts back the startup copy of the file if another process
 * changed it, and then saves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// Handle with reading and writing setting items in such setting files.
    /// </summary>
    internal class UserSettings : SUserSettings, IUserSettings, IUserSettingsInternal
    {
        private const string c_sectionGroupName = "userSettings";
        /// <summary>
        /// Section used for PropertiesSetting and for any unmapped enum value, and the fallback
        /// when another section cannot be loaded.
        /// </summary>
        private const string c_sectionName = "Agilent.Vee.Properties.Settings";
        private const string c_userConfigName = "user.config";
        private const string c_veeIO = "vee.io";

        /// <summary>
        /// Last write time of user.config when this instance started; RestoreBackUpFile compares
        /// against it to detect writes by other processes.
        /// </summary>
        private DateTime m_userFileModifyTime;
        /// <summary>
        /// Write stream kept open on the temporary backup copy from construction until
        /// RestoreBackUpFile closes it.
        /// </summary>
        private FileStream m_backUpFileStream;
        /// <summary>
        /// Passed to ProductInfo.GetProductName to build folder paths and the mutex name.
        /// </summary>
        private int m_flavor;
        private string m_backUpFilePath;
        /// <summary>
        /// Set when no user.config existed at construction; it is never cleared afterwards.
        /// </summary>
        private bool m_isFirstTimeLaunching;
        private Configuration m_config;
        /// <summary>
        /// Assigned once in the constructor; the CurrentSection setter reads sections from it.
        /// </summary>
        private readonly ConfigurationSectionGroup m_sectionGroup;
        /// <summary>
        /// Cached section that Read, Write and SettingExists operate on; it is replaced only
        /// through CurrentSection.
        /// </summary>
        private ClientSettingsSection m_section;
        private UserSettingSection m_currentSectionName;

        /// <summary>
        /// PreVersionCompatible must check for user.config before MapUserSettingFile opens the
        /// configuration, and m_config must exist before the section group is read. The section
        /// group must be set before CurrentSection, whose setter reads from it.
        /// </summary>
        public UserSettings(int flavor)
        {
            m_flavor = flavor;

            PreVersionCompatible();

            MapUserSettingFile();

            HoldUserSettingFile();

            m_sectionGroup = m_config.GetSectionGroup(c_sectionGroupName);

            CurrentSection = UserSettingSection.PropertiesSetting;
        }

        /// <summary>
        /// With no existing user.config, nothing is backed up and m_backUpFilePath stays null, so
        /// the File.Exists check in RestoreBackUpFile is false.
        /// </summary>
        private void HoldUserSettingFile()
        {
            string userAppConfigureFilePath = Path.Combine(VeeUserFolderPath, c_userConfigName);

            if (File.Exists(userAppConfigureFilePath))
            {
                m_userFileModifyTime = File.GetLastWriteTime(userAppConfigureFilePath);
                m_backUpFilePath = Path.GetTempFileName();
                File.Copy(userAppConfigureFilePath, m_backUpFilePath, true);
                // The temporary copy stays open for writing until Save, so it holds the content
                // this process loaded.
                m_backUpFileStream = File.OpenWrite(m_backUpFilePath);
            }
        }

        private void MapUserSettingFile()
        {
            // The local and roaming user paths both point at the same file, so both user levels
            // read and write one user.config.
            string userAppConfigureFilePath = Path.Combine(VeeUserFolderPath, c_userConfigName);
            string exeAppConfigureFilePath = Application.ExecutablePath + ".config";
            bool isValidUserFile = true;

            var exeFileMap = new ExeConfigurationFileMap
            {
                ExeConfigFilename = exeAppConfigureFilePath,
                LocalUserConfigFilename = userAppConfigureFilePath,
                RoamingUserConfigFilename = userAppConfigureFilePath,
            };

            try
            {
                m_config = ConfigurationManager.OpenMappedExeConfiguration(exeFileMap, ConfigurationUserLevel.PerUserRoamingAndLocal);
            }
            catch (ConfigurationErrorsException e)
            {
                System.Diagnostics.Debug.Write(e.ToString());
                isValidUserFile = false;                
            }

            // If the user file loaded, it is used as is; otherwise it is deleted and the
            // configuration is opened again from defaults.
            if (isValidUserFile)
            {
                return;
            }

            try
            {
                File.Delete(userAppConfigureFilePath);
            }
            catch (IOException e)
            {
                System.Diagnostics.Debug.Write(e.ToString());
                // If the bad file cannot be deleted, the method returns without a configuration
                // object.
                return;
            }

            m_config = ConfigurationManager.OpenMappedExeConfiguration(exeFileMap, ConfigurationUserLevel.PerUserRoamingAndLocal);
        }

        public static string ApplicationDataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        private UserSettingSection CurrentSection
        {
            set
            {
                // Skips reloading when the section is already selected and loaded. The null check
                // makes the first assignment load even when the value equals the field's default
                // enum value.
                if ((m_currentSectionName == value) && (m_section != null))
                {
                    return;
                }

                m_currentSectionName = value;

                try
                {
                    m_section = (ClientSettingsSection)m_sectionGroup.Sections.Get(ConvertoUserSettingSectionString(value));

                    if (m_section == null)
                    {
                        // A missing section goes down the same fallback path as a configuration
                        // error.
                        throw new ConfigurationErrorsException();
                    }
                }
                catch (ConfigurationErrorsException e)
                {
                    System.Diagnostics.Debug.Write(e.ToString());

                    // Falls back to the properties section. If that section itself was the one
                    // requested and failed, m_section is left as it was.
                    if (m_currentSectionName != UserSettingSection.PropertiesSetting)
                    {
                        m_currentSectionName = UserSettingSection.PropertiesSetting;
                        m_section = (ClientSettingsSection)m_sectionGroup.Sections.Get(ConvertoUserSettingSectionString(m_currentSectionName));
                    } 
                }
            }
        }

        /// <summary>
        /// Maps each section enum to its configuration section name; PropertiesSetting and any
        /// other value give c_sectionName.
        /// </summary>
        private static string ConvertoUserSettingSectionString(UserSettingSection section)
        {
            var sectionName = c_sectionName;
            switch (section)
            {
                case UserSettingSection.PreferenceSetting:
                    sectionName = "Agilent.Vee.DefaultPreference";
                    break;
                case UserSettingSection.CustomizationSetting:
                    sectionName = "Agilent.Vee.Customization";
                    break;
                case UserSettingSection.PropertiesSetting:
                default:
                    break;
            }
            return sectionName;
        }

        /// <summary>
        /// Looks under ApplicationData\ShortCompanyName\product name, without a version level, for
        /// subfolders named as decimal version numbers. It returns the path of configFileName in
        /// the newest such folder not newer than the current major version that contains the file,
        /// or an empty string if none does.
        /// </summary>
        private string FindFileInPreVersionDir(string configFileName)
        {
            var productDir = string.Format(@"{0}\{1}",
                ProductInfo.ShortCompanyName,
                ProductInfo.GetProductName(m_flavor));
            var productPath = Path.Combine(ApplicationDataPath(), productDir);
            var productDirInfo = new DirectoryInfo(productPath);
            if (!productDirInfo.Exists)
            {
                return "";
            }

            var dirArray = productDirInfo.GetDirectories();

            // Only the currency decimal separator is set here; this object is passed to every
            // version parse below.
            var nfi = new NumberFormatInfo
            {
                CurrencyDecimalSeparator = ".",
            };
                          
            // With a single subfolder this block is skipped and the result is empty.
            if (dirArray.GetLength(0) > 1)
            {
                // Drops folders whose names do not parse as decimals before the numeric sort below
                // converts them.
                RemoveUnSupportedVersion(ref dirArray, nfi);

                // Selection sort into descending order: each pass finds the largest remaining
                // version at m and swaps it into position i. Folders 7.0, 9.2 and 8.5 become 9.2,
                // 8.5, 7.0.
                for (int i = 0; i < dirArray.GetLength(0); i++)
                {
                    int j = i + 1;
                    int m = i;
                    for (; j < dirArray.GetLength(0); j++)
                    {
                        if (Convert.ToDecimal(dirArray[m].ToString(), nfi).CompareTo(Convert.ToDecimal(dirArray[j].ToString(), nfi)) < 0)
                        {
                            m = j;
                        }
                    }

                    if (Convert.ToDecimal(dirArray[i].ToString(), nfi).CompareTo(Convert.ToDecimal(dirArray[m].ToString(), nfi)) < 0)
                    {
                        var temp = dirArray[i];
                        dirArray[i] = dirArray[m];
                        dirArray[m] = temp;
                    }
                }

                var currentVersion = Convert.ToDecimal(ProductInfo.MajorVersionString, nfi);

                // Walks from newest to oldest. With current version 8.5, folder 9.2 is skipped,
                // and 8.5 is checked before 7.0.
                foreach (var version in dirArray)
                {
                    if (currentVersion.CompareTo(
                        Convert.ToDecimal(version.ToString(), nfi)) < 0)
                    {
                        continue;
                    }

                    var configFilePath = Path.Combine(Path.Combine(productPath, version.ToString()),
                                                      configFileName);
                    if (File.Exists(configFilePath))
                    {
                        return configFilePath;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Rebuilds the array without folders whose Name fails to parse as a decimal with only a
        /// decimal point allowed; names such as Backup or 9.3a are dropped. The array is passed by
        /// ref so the caller's variable gets the shorter array. If every name parses, the array is
        /// left untouched.
        /// </summary>
        private void RemoveUnSupportedVersion(ref DirectoryInfo[] dirArray, NumberFormatInfo nfi)
        {
            decimal r;
            List<int> index = new List<int>();

            for (int i = 0; i < dirArray.Length; i++)
            {
                if (!decimal.TryParse(dirArray[i].Name, NumberStyles.AllowDecimalPoint, nfi, out r))
                {
                    index.Add(i);
                }
            }

            if (index.Count < 1)
            {
                return;
            }

            DirectoryInfo[] newdirArray = new DirectoryInfo[dirArray.Length - index.Count];
            int newIndex = 0;
            for (int i = 0; i < dirArray.Length; i++)
            {
                if (!index.Contains(i))
                {
                    newdirArray[newIndex] = dirArray[i];
                    newIndex++;
                }
            }
            dirArray = newdirArray;
        }

        /// <summary>
        /// Runs only when user.config is missing, which marks a first launch. If the current
        /// version's VEEHOME environment variable is set, nothing is copied. Otherwise a missing
        /// vee.io in the user folder is copied from the newest older version folder that has one.
        /// </summary>
        public void PreVersionCompatible()
        {
            var userAppConfigureFilePath = Path.Combine(VeeUserFolderPath, c_userConfigName);

            if (!File.Exists(userAppConfigureFilePath))
            {
                m_isFirstTimeLaunching = true;

                var homeDir = CurrentVersionHomeDir;
                if (!String.IsNullOrEmpty(homeDir))
                {
                    return;
                }

                homeDir = System.IO.Path.Combine(VeeUserFolderPath, c_veeIO);
                if (!File.Exists(homeDir))
                {
                    var veeIOFilePath = FindFileInPreVersionDir(c_veeIO);
                    if (veeIOFilePath.Length > 0)
                    {
                        File.Copy(veeIOFilePath, homeDir);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the inner text of the setting's value XML, or null when the setting is absent
        /// from the current section.
        /// </summary>
        private string Read(string name)
        {
            // This routine is the equivalent of the original Vee's ReadProfileString
            string valueRead = null;

            SettingElement element = m_section.Settings.Get(name);
            if (element != null)
            {
                valueRead = element.Value.ValueXml.InnerText;
            }
            return valueRead;
        }

        private void Write(string name, string serializedValue)
        {
            // This routine is the equivalent of the original Vee's WriteProfileString
            Write(name, serializedValue, SettingsSerializeAs.String);
        }

        /// <summary>
        /// Changes only the in-memory section; nothing reaches disk until Save. A new setting gets
        /// a value element whose inner text holds the serialized string; an existing one has just
        /// its text replaced, keeping its original serializeAs.
        /// </summary>
        private void Write(string name, string serializedValue, SettingsSerializeAs serializeAs)
        {
            SettingElement element = m_section.Settings.Get(name);
            if (element == null)
            {
                // Create new value
                element = new SettingElement(name, serializeAs);
                XmlDocument doc = new XmlDocument();
                XmlElement xmlNode = doc.CreateElement("value");
                xmlNode.InnerText = serializedValue;

                SettingValueElement newElement = new SettingValueElement();
                newElement.ValueXml = xmlNode;
                element.Value = newElement;

                m_section.Settings.Add(element);
            }
            else
            {
                // Update existing value
                element.Value.ValueXml.InnerText = serializedValue;
            }
        }

        #region IUserSettings Members
        /// <summary>
        /// Unlike the overload with a default, this one throws ArgumentException when the setting
        /// is absent, then delegates with default(T).
        /// </summary>
        T IUserSettings.Read<T>(UserSettingSection section, string name)
        {
            if (!((IUserSettings)this).SettingExists(section, name))
            {
                string message =
                                 string.Format(Agilent.Vee.Ide.Properties.Resources.UserSettings_SettingDoesntExistExFmt1, name);
                throw new ArgumentException(message, "name");
            }

            return ((IUserSettings)this).Read<T>(section, name, default(T));
        }

        /// <summary>
        /// Converts the stored string by the first rule that matches: string is returned as is,
        /// enums go through EnumConverter by name, IConvertible types go through
        /// Convert.ChangeType, and otherwise the first TypeConverterAttribute on T names the
        /// converter to create. A stored 42 read as int gives 42, and a missing setting gives
        /// defaultValue without conversion.
        /// </summary>
        T IUserSettings.Read<T>(UserSettingSection section, string name, T defaultValue)
        {
            CurrentSection = section;

            string serializedValue = Read(name);
            if (null == serializedValue)
            {
                return defaultValue;
            }

            if (typeof(string).Equals(typeof(T)))
            {
                return (T)(object)serializedValue;
            }

            if (typeof(T).IsEnum)
            {
                EnumConverter converter = new EnumConverter(typeof(T));
                return (T)converter.ConvertFromInvariantString(serializedValue);
            }
            else if (typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                // Convert.ChangeType is called without a format provider, so it parses with the
                // current culture.
                return (T)Convert.ChangeType(serializedValue, typeof(T));
            }

            object[] attr = typeof(T).GetCustomAttributes(typeof(TypeConverterAttribute), false);
            if (attr.Length > 0)
            {
                TypeConverterAttribute typeAttr = (TypeConverterAttribute)attr[0];
                // Loads the converter type by the name given in the attribute and creates it with
                // its parameterless constructor.
                Type tc = Type.GetType(typeAttr.ConverterTypeName);
                TypeConverter converter = (TypeConverter)Activator.CreateInstance(tc);
                return (T)converter.ConvertFromInvariantString(serializedValue);
            }

            throw new ArgumentException("Value cannot be converted to generic type T");
        }

        /// <summary>
        /// Serializes with the same rules as Read, in the same order, so values round-trip. The
        /// current section is switched only after conversion succeeds, so a type that cannot be
        /// converted leaves the selected section unchanged.
        /// </summary>
        void IUserSettings.Write<T>(UserSettingSection section, string name, T value)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            string serializedValue = null;

            if (typeof(string).Equals(typeof(T)))
            {
                serializedValue = (string)(object)value;
            }
            else if (typeof(T).IsEnum)
            {
                EnumConverter converter = new EnumConverter(typeof(T));
                serializedValue = converter.ConvertToInvariantString(value);
            }
            else if (typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                serializedValue = (string)Convert.ChangeType(value, typeof(string));
            }
            else
            {
                object[] attr = typeof(T).GetCustomAttributes(typeof(TypeConverterAttribute), false);
                if (attr.Length > 0)
                {
                    TypeConverterAttribute typeAttr = (TypeConverterAttribute)attr[0];
                    Type tc = Type.GetType(typeAttr.ConverterTypeName);
                    TypeConverter converter = (TypeConverter)Activator.CreateInstance(tc);
                    serializedValue = converter.ConvertToInvariantString(value);
                }
                else
                {
                    throw new ArgumentException("Value cannot be converted to string");
                }
            }
            CurrentSection = section;
            Write(name, serializedValue);
        }

        void IUserSettings.Reset()
        {
            // Always throws.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Serializes concurrent saves across processes of the same user, product and version
        /// through the named mutex. Restoring the backup first means the save writes onto the file
        /// as it was loaded at startup. A configuration error is reported to the user as a caution
        /// naming the config file path.
        /// </summary>
        void IUserSettings.Save()
        {
            string userAppConfigureFilePath = Path.Combine(VeeUserFolderPath, c_userConfigName);

            Mutex userSettingMutex = null;
            try
            {
                ((IUserSettingsInternal)this).OpenMutexAndWait("userSetting", ref userSettingMutex);

                RestoreBackUpFile(userAppConfigureFilePath);

                // Saves modified sections and forces them to be written.
                m_config.Save(ConfigurationSaveMode.Modified, true);
            }
            catch (ConfigurationErrorsException e)
            {
                System.Diagnostics.Debug.Write(e.ToString());
                VeerunNativeMethods.objectAddCautionInfo(m_config.FilePath);
                VeerunNativeMethods.objectAddCautionInfo("");
                VeerunNativeMethods.objectReportCaution(Resources.UserSettings_SaveFailed);
            }
            finally
            {
                ((IUserSettingsInternal)this).SafeReleaseMutex(ref userSettingMutex);
            }
        }

        /// <summary>
        /// Switches to the given section first, so the check applies to that section, or to the
        /// properties section if the switch fell back.
        /// </summary>
        bool IUserSettings.SettingExists(UserSettingSection section, string name)
        {
            CurrentSection = section;
            return !(m_section.Settings.Get(name) == null);
        }

        #endregion

        public bool IsFirstTimeLaunching
        {
            get
            {
                return m_isFirstTimeLaunching;
            }
        }

        public string CurrentVersionHomeDir
        {
            get
            {
                // Reads the environment variable named VEEHOME followed by the major version
                // string; null when it is unset.
                return Environment.GetEnvironmentVariable(
                    string.Format("VEEHOME{0}", ProductInfo.MajorVersionString));
            }
        }

        /// <summary>
        /// Builds ApplicationData\ShortCompanyName\product name\major version and creates the
        /// folder on every access where it does not yet exist.
        /// </summary>
        public string VeeUserFolderPath
        {
            get
            {
                var productDir = string.Format(@"{0}\{1}\{2}",
                ProductInfo.ShortCompanyName,
                ProductInfo.GetProductName(m_flavor),
                ProductInfo.MajorVersionString);
                var userSettingDir = Path.Combine(ApplicationDataPath(), productDir);
                if (!Directory.Exists(userSettingDir))
                {
                    Directory.CreateDirectory(userSettingDir);
                }
                return userSettingDir;
            }
        }

        void IUserSettingsInternal.OpenMutexAndWait(string mutexString, ref Mutex mutex)
        {
            // The mutex name joins the prefix, the user name, the product name and the version, so
            // it is shared only by processes of the same user and product version.
            var mutexName = string.Format("{0}{1}{2}{3}", mutexString,
                                 Environment.UserName, 
                                 ProductInfo.GetProductName(m_flavor),
                                 ProductInfo.MajorVersionString); 

            bool crossSessionMutexDosentExist = false;
            bool unauthorizedAccessToCrossSesionMutex = false;
            bool createdNewMutex = false;
            try
            {
                mutex = Mutex.OpenExisting(mutexName); 
            }
            catch (WaitHandleCannotBeOpenedException e)
            {
                System.Diagnostics.Debug.Write(e.ToString());
                crossSessionMutexDosentExist = true;
            }
            catch (UnauthorizedAccessException e)
            {
                System.Diagnostics.Debug.Write(e.ToString());
                unauthorizedAccessToCrossSesionMutex = true;
            }

            // A newly created mutex is owned from creation, so it needs no wait below.
            if (crossSessionMutexDosentExist)
            {
                createdNewMutex = true;
                mutex = new Mutex(true, mutexName);
            }
            else if (unauthorizedAccessToCrossSesionMutex)
            {
                try
                {
                    mutex = Mutex.OpenExisting(mutexName,
                            MutexRights.ReadPermissions | MutexRights.ChangePermissions);
                    var accessControl = mutex.GetAccessControl();
                    string who = Environment.UserDomainName + "\\" + Environment.UserName;
                    var rule = new MutexAccessRule(who, MutexRights.Modify | MutexRights.Synchronize,
                                                   AccessControlType.Allow);
                    accessControl.AddAccessRule(rule);
                    mutex.SetAccessControl(accessControl);
                    mutex = Mutex.OpenExisting(mutexName);
                }
                catch (UnauthorizedAccessException)
                {
                    return;
                }
            }

            // Waits at most 2000 ms for an existing mutex. The result is not checked, so the
            // caller goes on when the wait ends either way.
            if (!createdNewMutex)
            {
                try
                {
                    mutex.WaitOne(2000, false);
                }
                catch (UnauthorizedAccessException e)
                {
                    System.Diagnostics.Debug.Write(e.ToString());
                }
            }
        }

        /// <summary>
        /// A null mutex is ignored. Releasing a mutex this thread does not own throws, which is
        /// logged and swallowed, so Save's finally block does not throw from here.
        /// </summary>
        void IUserSettingsInternal.SafeReleaseMutex(ref Mutex mutex)
        {
            if (mutex == null)
            {
                return;
            }
            try
            {
                mutex.ReleaseMutex();
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.Write(e.ToString());
            }
        }

        /// <summary>
        /// Closes the held backup stream so the file can be copied and deleted. If user.config's
        /// write time differs from the startup value, the backup is copied over it, and then the
        /// backup is deleted. On a first launch user.config is deleted again, and because the flag
        /// is never cleared this happens on every Save. Any failure is only logged.
        /// </summary>
        private void RestoreBackUpFile(string userAppConfigureFilePath)
        {
            try
            {
                if (File.Exists(m_backUpFilePath))
                {
                    m_backUpFileStream.Close();
                    if (!File.GetLastWriteTime(userAppConfigureFilePath).Equals(m_userFileModifyTime))
                    {
                        File.Copy(m_backUpFilePath, userAppConfigureFilePath, true);
                    }
                    File.Delete(m_backUpFilePath);
                }
                if (((IUserSettingsInternal)this).IsFirstTimeLaunching &&
                    File.Exists(userAppConfigureFilePath))
                {
                    File.Delete(userAppConfigureFilePath);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.Write(e.ToString());
            }
        }
    }
}
