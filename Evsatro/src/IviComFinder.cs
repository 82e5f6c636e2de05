using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Win32;

/// <summary>
/// Serializable so the delegate can cross application domain boundaries.
/// </summary>
[Serializable]
public delegate void FindDelegate(System.Windows.Forms.TreeNodeCollection nodes, string findText);

/// <summary>
/// Derives from MarshalByRefObject so callers in another application domain work on this instance
/// by reference.
/// </summary>
public class IviComFinder : MarshalByRefObject {
    /// <summary>
    /// Shared by all instances and fetched only once, on first construction.
    /// </summary>
    private static IviSharedComponent m_iviSharedComponent = null;
    private string m_iviRootDir;
    private SortedList m_iviComDrivers;

    /// <summary>
    /// Component category GUID that must appear under a CLSID's Implemented Categories for it to
    /// count as a driver.
    /// </summary>
    private static string s_iviDrverCatId = "{47ED5152-A398-11D4-BA58-000064657374}";

    /// <summary>
    /// Constructor. Find shared component location from the registry, check existence.
    /// </summary>
    public IviComFinder()
    {
        RegistryKey iviRegKey = null;

        // Init list of found IVI COM drivers
        m_iviComDrivers = new SortedList();

        // Get symbol file server interface
        if (m_iviSharedComponent == null)
        {
            m_iviSharedComponent = IviSharedComponent.Instance;
        }

        // Find the IVI folder containing config store, etc.
        iviRegKey = Registry.LocalMachine.OpenSubKey(@"Software\IVI");
        // Without this key the shared components are not installed, so construction fails rather
        // than yielding an unusable finder.
        if (iviRegKey == null)
        {
            throw new System.ApplicationException("IVI share component is not properly installed.");
        }

        m_iviRootDir = iviRegKey.GetValue(@"IviStandardRootDir") as string;
        if (m_iviRootDir == null)
        {
            throw new System.ApplicationException("No IVI share component folder found.");
        }
        // The key is closed only on success; the throw paths leave it open.
        iviRegKey.Close();
    }

    /// <summary>
    /// Retreive the list of found driver prefixes.
    /// </summary>
    public string[] DriverPrefixes
    {
        get
        {
            string[] keys = null;
            IList tmpList = null;

            tmpList = null;
            // Keys come out in SortedList order, so prefixes are sorted by module or session name,
            // not by discovery order.
            keys = new string[m_iviComDrivers.Count];

            tmpList = m_iviComDrivers.GetKeyList();
            if (tmpList != null)
            {
                tmpList.CopyTo(keys, 0);
            }

            return keys;
        }
    }

    /// <summary>
    /// Looks for all available IVI-COM drivers on the system, and returns
    /// the IVI-COM prefix driver for the specified instrument.
    /// </summary>
    public string FindAllAndPrefixForInstrument(string productName)
    {
        IEnumerator enumerator = null;
        object driverSession = null;
        object softwareModule = null;
        object softwareModuleObj = null;
        object moduleName = null;

        string prefix = null;
        string sessionName = null;
        string progID = null;
        string supportedInstrumentModels = null;
        string iviComDriverPrefix = null;

        IviComInfo iviComInfo = null;


        if (m_iviSharedComponent == null)
        {
            return null;
        }

        // Reloads the configuration store so each search sees its current contents.
        m_iviSharedComponent.ConfigStoreDeserialize();

        // Collect the IVI-COM software modules.
        enumerator = null;
        enumerator = m_iviSharedComponent.GetSoftwareModulesIEnum();
        if (enumerator != null)
        {
            while (enumerator.MoveNext())
            {
                softwareModule = m_iviSharedComponent.GetSoftwareModule(enumerator);

                progID = m_iviSharedComponent.GetSoftwareModuleProgID(softwareModule);
                // Verify driver is IVI-compliant.
                if (IsSoftwareModuleIviCom(progID))
                {
                    prefix = m_iviSharedComponent.GetSoftwareModulePrefix(softwareModule);

                    supportedInstrumentModels = m_iviSharedComponent.GetSupportedInstrumentModels(softwareModule);
                    iviComInfo = new IviComInfo(prefix, progID, supportedInstrumentModels);

                    moduleName = m_iviSharedComponent.GetSoftwareModuleName(softwareModule);
                    // A repeated key replaces the earlier entry, so the method can run again on
                    // the same instance.
                    m_iviComDrivers[moduleName] = iviComInfo;
                }
            }
        }

        // Search for all driver sessions.
        enumerator = null;
        enumerator = m_iviSharedComponent.GetDriverSessionsIEnum();
        if (enumerator != null)
        {
            while (enumerator.MoveNext())
            {
                driverSession = m_iviSharedComponent.GetDriverSession(enumerator);
                softwareModuleObj = m_iviSharedComponent.GetSoftwareModule(driverSession);
                // Sessions with no software module are skipped.
                if ((driverSession == null) || (softwareModuleObj == null))
                {
                    continue;
                }

                string sessionModuleName = m_iviSharedComponent.GetSoftwareModuleName(softwareModuleObj);
                string sessionModulePrefix = m_iviSharedComponent.GetSoftwareModulePrefix(softwareModuleObj);

                // Only sessions whose module passed the IVI-COM check in the first pass are
                // listed.
                if (m_iviComDrivers[sessionModuleName] != null)
                {
                    progID = m_iviSharedComponent.GetSoftwareModuleProgID(softwareModuleObj);
                    supportedInstrumentModels = m_iviSharedComponent.GetSupportedInstrumentModels(softwareModuleObj);
                    iviComInfo = new IviComInfo(sessionModulePrefix, progID, supportedInstrumentModels);

                    sessionName = m_iviSharedComponent.GetDriverSessionName(driverSession);
                    // The suffix keeps session keys apart from module keys;
                    // GetIOResourceDescriptor strips it again.
                    m_iviComDrivers[sessionName + " - Session Name"] = iviComInfo;
                }
            }
        }

        // If no match found, returns null.
        if (!string.IsNullOrEmpty(productName))
        {
            // Matching runs over the modules and sessions just collected.
            iviComDriverPrefix = IviComDriverPrefixForInstrument(productName);
        }
        else
        {
            iviComDriverPrefix = null;
        }

        return iviComDriverPrefix;
    }

    /// <summary>
    /// Checks interfaces supported by the speicifed class with the given type's assembly qualified name,
    /// and returns the class compliance name of the first supported interface.
    /// </summary>
    /// <param name="clsCompAPIs"></param>
    /// <param name="assemblyQualifiedName"></param>
    /// <returns>Successful, returns the class compliance name without its "CIv" prefix.</returns>
    public string GetClsCompInterfaceFromType(ArrayList clsCompAPIs, string assemblyQualifiedName)
    {
        int index;

        String testStr;
        String nameStr;
        Type type;
        Type classCompInterface = null;

        // Init.
        testStr = null;
        nameStr = null;
        type = null;

        // Get the Type object of the specified assembly-qulified name.
        classCompInterface = Type.GetType(assemblyQualifiedName);

        for (index = 0; index < clsCompAPIs.Count; index++)
        {
            testStr = (string)clsCompAPIs[index];

            // Looks for an interface named "I" plus the entry, so an entry "CIvDmm" matches
            // interface "ICIvDmm".
            type = classCompInterface.GetInterface("I" + testStr);
            if (type != null)
            {
                // Drops the first three characters, so "CIvDmm" becomes "Dmm"; entries must be at
                // least three characters long. Null is returned if nothing matches.
                nameStr = testStr.Substring(3);
                break;
            }
        }

        return nameStr;
    }

    /// <summary>
    /// Gets I/O resource descriptor of given driver.
    /// </summary>
    /// <param name="driverPrefix"></param>
    public string GetIOResourceDescriptor(string driverPrefix)
    {
        if (m_iviSharedComponent == null)
        {
            return null;
        }

        m_iviSharedComponent.ConfigStoreDeserialize();

        object driverSession = null;

        if (driverPrefix.EndsWith(" - Session Name") == true)    	// Remove the tag if exist
        {
            // 15 is the length of " - Session Name", so "Scope1 - Session Name" becomes "Scope1".
            driverPrefix = driverPrefix.Substring(0, driverPrefix.Length - 15);
        }
        driverSession = m_iviSharedComponent.GetDriverSession(driverPrefix);
        if (driverSession != null)
        {
            return m_iviSharedComponent.GetIOResourceDescriptor(driverSession);
        }

        return null;
    }

    /// <summary>
    /// Looks for IVI-COM driver for the specified instrument name, and returns its prefix.
    /// </summary>
    /// <param name="instrumentName"></param>
    public string IviComDriverPrefixForInstrument(string instrumentName)
    {
        string prefix = null;
        string instrName = instrumentName.ToLower();
        bool found = false;

        // Get all IVI-COM driver info in order of which is added to the list.
        IList iviComDriverInfos = m_iviComDrivers.GetValueList();
        for (int i = 0; i < iviComDriverInfos.Count; i++)
        {
            IviComInfo iviComInfo = (IviComInfo)iviComDriverInfos[i];

            char[] comma = { ',' };
            string[] instrNameListInSupportedInstrModels = iviComInfo.SupportedModels.Split(comma);

            for (int j = 0; j < instrNameListInSupportedInstrModels.Length; j++)
            {
                string instr = instrNameListInSupportedInstrModels[j];
                // Suffix match: the instrument name "Agilent 34401A" matches the listed model
                // "34401A". An empty entry from a trailing comma matches any name.
                if (instrName.EndsWith(instr.Trim().ToLower()) == true)
                {
                    found = true;
                    break;
                }
            }

            if (found)
            {
                prefix = iviComInfo.Prefix;
                break;
            }
            else
            {
                continue;
            }
        }

        // A match with an empty prefix is treated as no match, so the fallback search still runs.
        if (prefix == null || prefix.Length == 0) found = false;

        if (!found)
        {
            // Fallback: searches the driver keys themselves for the model text, not the
            // supported-model lists.
            prefix = PrefixForModelInfo(DriverPrefixes, instrumentName, false);
        }

        return prefix;
    }

    /// <summary>
    /// Verify the module is IVI-COM driver using ProgID.
    /// </summary>
    /// <param name="progID"></param>
    private static bool IsSoftwareModuleIviCom(string progID)
    {
        if (string.IsNullOrEmpty(progID)) return false;

        // Passing false returns null for an unregistered ProgID instead of throwing.
        Type t = Type.GetTypeFromProgID(progID, false);
        if (t == null) return false;

        Guid clsid = t.GUID;

        // Format "B" gives the braced form used for CLSID registry key names.
        return IsComObjectAnIviDriver(clsid.ToString("B"));
    }

    /// <summary>
    /// Checks whether the specified CLSID has the IVI driver category ID among its implemented categories.
    /// </summary>
    /// <param name="clsid"></param>
    private static bool IsComObjectAnIviDriver(string clsid)
    {
        RegistryKey classesRootKey = null;
        RegistryKey tmpKey = null;

        classesRootKey = Registry.ClassesRoot.OpenSubKey("CLSID\\" + clsid);
        if (classesRootKey == null) return false;

        tmpKey = classesRootKey.OpenSubKey("Implemented Categories\\" + s_iviDrverCatId);
        if (tmpKey != null)
        {
            classesRootKey.Close();
            return true;
        }

        classesRootKey.Close();
        return false;
    }

    /// <summary>
    /// Tries the full name first, then the name cut after its last digit, then that name cut before
    /// its first digit. Returns an empty string when nothing matches.
    /// </summary>
    private static string PrefixForModelInfo(string[] prefixList, string instrName, bool strict)
    {
        string index = null;
        string trailingTrimmedInstrName = null;
        string leadingTrimmedInstrName = null;

        if (prefixList == null)
        {
            throw new ArgumentNullException("prefixList");
        }

        if (string.IsNullOrEmpty(instrName))
        {
            throw new ArgumentNullException("instrName");
        }

        index = null;
        instrName = instrName.ToLower();

        index = ArrayLookUp(prefixList, instrName, strict);

        // Try to strip out any trailing non-numeric characters in the instrument name
        if (index.Length == 0 && strict == false)
        {
            trailingTrimmedInstrName = StripTrailingAlpha(instrName);
            if (trailingTrimmedInstrName.Length != instrName.Length)
            {
                index = ArrayLookUp(prefixList, trailingTrimmedInstrName, strict);
            }

            if (index.Length == 0)
            {
                leadingTrimmedInstrName = StripLeadingAlpha(trailingTrimmedInstrName);
                // Each reduced lookup runs only when stripping changed the name, so an unchanged
                // name is not searched twice.
                if (leadingTrimmedInstrName.Length != trailingTrimmedInstrName.Length)
                {
                    index = ArrayLookUp(prefixList, leadingTrimmedInstrName, strict);
                }
            }
        }

        return index;
    }

    /// <summary>
    /// Strips out any characters that appear after the last digit of the instrument number
    /// </summary>
    /// <param name="name"></param>
    private static string StripTrailingAlpha(string name)
    {
        char[] numbers;
        string rtn = null;
        numbers = null;
        rtn = name;
        numbers = new char[10];
        numbers[0] = '0';
        numbers[1] = '1';
        numbers[2] = '2';
        numbers[3] = '3';
        numbers[4] = '4';
        numbers[5] = '5';
        numbers[6] = '6';
        numbers[7] = '7';
        numbers[8] = '8';
        numbers[9] = '9';
        int numberIndex = name.LastIndexOfAny(numbers);
        if (numberIndex >= 0)
        {
            rtn = name.Substring(0, numberIndex + 1);
        }
        return rtn;
    }

    /// <summary>
    /// Strips out any chars before the first number.
    /// </summary>
    /// <param name="name"></param>
    private static string StripLeadingAlpha(string name)
    {
        char[] numbers;
        string rtn = null;
        numbers = null;
        rtn = name;
        numbers = new char[10];
        numbers[0] = '0';
        numbers[1] = '1';
        numbers[2] = '2';
        numbers[3] = '3';
        numbers[4] = '4';
        numbers[5] = '5';
        numbers[6] = '6';
        numbers[7] = '7';
        numbers[8] = '8';
        numbers[9] = '9';
        int numberIndex = name.IndexOfAny(numbers);
        // Index 0 means the name already starts with a digit, so it is returned as is.
        if (numberIndex > 0)
        {
            rtn = name.Substring(numberIndex);
        }
        return rtn;
    }

    /// <summary>
    /// Returns the first list entry that contains the already-lowercased name, or an empty string
    /// if none does. In strict mode the entry must start with the name.
    /// </summary>
    private static string ArrayLookUp(string[] nameList, string name, bool strict)
    {
        int i;
        String cmpd;
        string match;

        match = null;
        match = string.Empty;

        // Loop through understood model numbers
        if (name.Length > 0)
        {
            for (i = 0; i < nameList.Length; i++)
            {
                cmpd = nameList[i];

                // See if we've hit upon the model number by looking for model number in instrument's name

                int index_of_cmpd = cmpd.ToLower().IndexOf(name);
                if (index_of_cmpd >= 0)
                {
                    if (strict && index_of_cmpd == 0)
                    {
                        // Strict means that the model number must be at the beginning of the instr name
                        match = cmpd;
                        break;
                    }
                    else if (!strict)
                    {
                        match = cmpd;
                        break;
                    }
                }
            }
        }

        return match;
    }
}
