/*
 * Locates the IVI Session Factory and IVI Configuration Server interop assemblies through their
 * type library registry keys. It creates one configuration store object and exposes its driver
 * sessions, software modules and published APIs without compile-time references, by looking up the
 * interop types by name and making every property and method call through reflection. The
 * constructor does all the loading, and the Instance property runs it once; if it throws, Instance
 * returns null for good. The collection properties fetch and cache collection objects on first
 * use. The ...IEnum methods call GetEnumerator on those collections, the overloads taking an
 * IEnumerator read Current from an enumerator the caller has already advanced, and the returned
 * items go back into the string getters, each of which reads one named property.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using Microsoft.Win32;

/// <summary>
/// This is the IviSharedComponent C# class for dealing with the Interoperate
/// Metadata for the IVI Shared Components.
/// </summary>
public class IviSharedComponent : MarshalByRefObject
{
	// Private fields and methods.
	private static IviSharedComponent m_sInstance;
	/// <summary>
	/// Starts true so the first access tries to load; cleared after any load exception so
	/// Instance never tries again.
	/// </summary>
	private static Boolean m_succeedLoaded = true;

	/// <summary>
	/// Stays null when neither the TypeLib key nor its last subkey holds a
	/// PrimaryInteropAssemblyName value; nothing else here uses it besides
	/// IviSessionFactoryAssembly.
	/// </summary>
	private Assembly m_iviSessionFactoryAssembly;
	private Assembly m_iviConfigServerAssembly;

	/// <summary>
	/// The store's interface type, which all property and method lookups on m_configStore go
	/// through.
	/// </summary>
	private System.Type m_typeConfigStore;
	private object m_configStore;

	/// <summary>
	/// These three caches are filled by the properties of the same names on first read; a null
	/// result is not cached.
	/// </summary>
	private object m_objDriverSessions;
	private object m_objSoftwareModules;
	private object m_objPublishedApis;
	/// <summary>
	/// The collection class type, used only as the return-type filter in GetProperty calls;
	/// m_typeIIviPublishedApiCollection below holds the interface whose GetEnumerator is invoked.
	/// </summary>
	private Type m_typeIviPublishedAPICollection;
	private Type m_typeIIviDriverSessionCollection;
	private Type m_typeIIviDriverSession;
	private Type m_typeIIviSoftwareModuleCollection;
	private Type m_typeIIviSoftwareModule;
	private Type m_typeIIviPublishedAPI;
	private Type m_typeIIviPublishedApiCollection;

	/// <summary>
	/// Throws ApplicationException when either type library key is missing under
	/// HKEY_CLASSES_ROOT\TypeLib; Instance records any exception thrown here as the failure.
	/// </summary>
	private IviSharedComponent ()
	{
		// Load the type libraries
		RegistryKey typelibKey, itemKey = null;
		string[] typelibSubKeyName, itemSubkeyName;
		String subKey = null;
		String primaryInteropAssemblyName = null;
		itemKey = null;
		typelibSubKeyName = null;
		itemSubkeyName = null;
		primaryInteropAssemblyName = null;

		int iItemKeyIndex;

		// The IVI Session Factory support.
		m_iviSessionFactoryAssembly = null;
		// PrimaryInteropAssemblyName is looked up first on the TypeLib key itself and, failing
		// that, on its last subkey as returned by GetSubKeyNames; if neither holds it, the
		// assembly field stays null and no exception is raised for it.
		typelibKey = 
			Registry.ClassesRoot.OpenSubKey ("TypeLib\\" + 
			"{2730EDC0-8DB0-445B-9BD2-B031416475C3}");
		if (typelibKey == null)
		{
			throw new ApplicationException ("You need to have IVI Shared " + 
				"Components installed. " + 
				"Failed to load IVI Session Factory Type Library.");
		}
		subKey = null;
		subKey = typelibKey.GetValue ("PrimaryInteropAssemblyName") as string;
		if (subKey != null)
		{
			m_iviSessionFactoryAssembly = Assembly.Load (subKey);
		}
		else
		{
			// Get the last sub key.
			itemSubkeyName = typelibKey.GetSubKeyNames ();
			// With subkeys {"1.0", "1.1"} the index is 1 and "1.1" is opened; with no subkeys it
			// is -1 and the lookup is skipped.
			iItemKeyIndex = itemSubkeyName.Length - 1;
			// Finally, we can get the item key.
			if (iItemKeyIndex > -1)
			{
				itemKey = typelibKey.OpenSubKey (itemSubkeyName[iItemKeyIndex]);
				primaryInteropAssemblyName = 
					itemKey.GetValue ("PrimaryInteropAssemblyName") as string;
				if (primaryInteropAssemblyName != null)
				{
					m_iviSessionFactoryAssembly = 
						Assembly.Load (primaryInteropAssemblyName);
				}

				itemKey.Close ();
			}
		}
		typelibKey.Close ();

		// The IVI Configuration Server support.
		m_iviConfigServerAssembly = null;
		// Same lookup for the configuration server, but here a null assembly is not harmless: the
		// GetType calls below dereference m_iviConfigServerAssembly, and the resulting exception
		// makes Instance report failure.
		typelibKey = Registry.ClassesRoot.OpenSubKey ("TypeLib\\" + 
			"{C6F576F5-7394-458E-B38A-C20C668585E7}");
		if (typelibKey == null)
		{
			throw new ApplicationException ("You need to have IVI Shared " + 
				"Components installed. " +
				"Failed to load IVI Configuration Server Type Library.");
		}
		subKey = null;
		subKey = typelibKey.GetValue ("PrimaryInteropAssemblyName") as string;
		if (subKey != null)
		{
			m_iviConfigServerAssembly = Assembly.Load (subKey);
		}
		else
		{
			// Get the last sub key.
			itemSubkeyName = typelibKey.GetSubKeyNames ();
			iItemKeyIndex = itemSubkeyName.Length - 1;
			// Finally, we can get the item key.
			if (iItemKeyIndex > -1)
			{
				itemKey = typelibKey.OpenSubKey (itemSubkeyName[iItemKeyIndex]);
				primaryInteropAssemblyName = 
					itemKey.GetValue ("PrimaryInteropAssemblyName") as string;
				if (primaryInteropAssemblyName != null)
				{
					m_iviConfigServerAssembly = 
						Assembly.Load (primaryInteropAssemblyName);
				}

				itemKey.Close ();
			}
		}
		typelibKey.Close ();

		// set up type and instance

		m_typeConfigStore = 
			m_iviConfigServerAssembly.GetType 
			("Ivi.ConfigServer.Interop.IIviConfigStore");

		// Two types are needed: the interface type above is what reflection goes through, while
		// this class type is what gets instantiated. If GetType returns null, reading FullName
		// throws and construction fails.
		System.Type typeConfigStore = m_iviConfigServerAssembly.GetType 
			("Ivi.ConfigServer.Interop.IviConfigStoreClass");

		// We must use CreateInstanceAndUnwrap to create AppDomain smart pointer
		AppDomain appDomain = AppDomain.CurrentDomain;

		// The store is created from assembly and type names in the current domain; this single
		// object is shared by every method of the instance.
		m_configStore = appDomain.CreateInstanceAndUnwrap (
			m_iviConfigServerAssembly.FullName, 
			typeConfigStore.FullName);

		// store variables to minimize when crossing AppDomain
		m_objDriverSessions		= null;
		m_objSoftwareModules	= null;
		m_objPublishedApis		= null;

		// GetType returns null for a name it cannot find, so a bad lookup here only shows up when
		// a method later uses that field.
		m_typeIviPublishedAPICollection = 
			m_iviConfigServerAssembly.GetType 
			("Ivi.ConfigServer.Interop.IviPublishedAPICollection");
		m_typeIIviDriverSessionCollection =
			m_iviConfigServerAssembly.GetType 
			("Ivi.ConfigServer.Interop.IIviDriverSessionCollection");
		m_typeIIviDriverSession =
			m_iviConfigServerAssembly.GetType 
			("Ivi.ConfigServer.Interop.IIviDriverSession");
		m_typeIIviSoftwareModuleCollection =
			m_iviConfigServerAssembly.GetType 
			("Ivi.ConfigServer.Interop.IIviSoftwareModuleCollection");
		m_typeIIviSoftwareModule =
			m_iviConfigServerAssembly.GetType 
			("Ivi.ConfigServer.Interop.IIviSoftwareModule");
		m_typeIIviPublishedAPI =
			m_iviConfigServerAssembly.GetType 
			("Ivi.ConfigServer.Interop.IIviPublishedAPI");
		m_typeIIviPublishedApiCollection =
			m_iviConfigServerAssembly.GetType 
			("Ivi.ConfigServer.Interop.IIviPublishedAPICollection");
	}

	/// <summary>
	/// Instance is the only way you can get an instance of this object.
	/// </summary>
	public static IviSharedComponent Instance
	{
		// Three outcomes: the cached instance, null after an earlier failure, or a fresh attempt.
		// Any exception from the constructor, including a missing registry key or an assembly that
		// fails to load, is swallowed and becomes a null return, so callers must check for null.
		get
		{
			// singleton
			if (m_sInstance != null)
			{
				return m_sInstance;
			}
			if (m_succeedLoaded == false)
			{
				// The IviSharedComponent has failed to load. Never try again.
				return null;
			}

			try
			{
				m_sInstance = new IviSharedComponent ();
			}
			catch (Exception)
			{
				m_succeedLoaded = false;
			}

			// Return new instance
			return m_sInstance;
		}
	}

	/// <summary>
	/// Returns the Assembly value of IVI Session Factory Type Library.
	/// </summary>
	public Assembly IviSessionFactoryAssembly
	{
		get
		{
			// Null when no PrimaryInteropAssemblyName was found for the session factory type
			// library.
			return m_iviSessionFactoryAssembly;
		}
	}

	/// <summary>
	/// This method is called to ensure that the workspace configuration 
	/// store is properly unpacked. The C++ Explorer may have not fully 
	/// unpacked it yet.
	/// </summary>

	public void ConfigStoreDeserialize ()
	{
		// retrieve MasterLocation
		object[] parm;
		System.Reflection.PropertyInfo pi = null;
		Object objMasterLocation = null;
		System.Type[] type = null;
		System.Reflection.MethodInfo mi = null;
		objMasterLocation = null;
		type = null;
		mi = null;
		parm = null;

		// Reads MasterLocation through the store interface and passes it straight back into
		// Deserialize(string), so the store reloads from its own master location; the string type
		// arguments pick a single property and overload.
		pi = m_typeConfigStore.GetProperty ("MasterLocation", typeof (string));
		objMasterLocation = pi.GetValue (m_configStore, null);

		type = new Type[1];
		type[0] = typeof (string);
		mi = m_typeConfigStore.GetMethod ("Deserialize", type);
		parm = new object[1];
		parm[0] = objMasterLocation;
		mi.Invoke (m_configStore, parm);
	}


	public object DriverSessions
	{
		get
		{
			// Once a non-null collection has been read, that same object is returned from then on,
			// even after ConfigStoreDeserialize; a null is queried again on the next read.
			if (m_objDriverSessions != null)
			{
				return m_objDriverSessions;
			}

			System.Type driverSessions;
			System.Reflection.PropertyInfo pi = null;

			// The return-type filter uses the IviDriverSessionCollection class type, while
			// indexing and enumeration use the interface in m_typeIIviDriverSessionCollection.
			driverSessions = m_iviConfigServerAssembly.GetType 
				("Ivi.ConfigServer.Interop.IviDriverSessionCollection");
			pi = m_typeConfigStore.GetProperty ("DriverSessions", 
				driverSessions);
			m_objDriverSessions = pi.GetValue (m_configStore, null);
			return m_objDriverSessions;
		}
	}

	public object SoftwareModules
	{
		get
		{
			if (m_objSoftwareModules != null)
			{
				return m_objSoftwareModules;
			}

			System.Type softwareModules;
			System.Reflection.PropertyInfo pi = null;

			softwareModules = m_iviConfigServerAssembly.GetType 
				("Ivi.ConfigServer.Interop.IviSoftwareModuleCollection");
			pi = m_typeConfigStore.GetProperty ("SoftwareModules", 
				softwareModules);
			m_objSoftwareModules = pi.GetValue (m_configStore, null);
			return m_objSoftwareModules;
		}
	}

	public object PublishedApis
	{
		get
		{
			if (m_objPublishedApis != null)
			{
				return m_objPublishedApis;
			}

			System.Reflection.PropertyInfo pi = null;

			pi = m_typeConfigStore.GetProperty ("PublishedAPIs", 
				m_typeIviPublishedAPICollection);
			m_objPublishedApis = pi.GetValue (m_configStore, null);

			return m_objPublishedApis;

			
		}
	}

	public object GetDriverSession (IEnumerator ienum)
	{
		PropertyInfo pi = null;

		// Reading Current through a PropertyInfo of IEnumerator gives the same value as
		// ienum.Current; the caller must first call MoveNext and get true. The IEnumerator
		// overloads of GetSoftwareModule and GetPublishedApi work the same way.
		pi = typeof (IEnumerator).GetProperty ("Current");
		object item = pi.GetValue (ienum, null);

		return item;
	}

	public object GetDriverSession (string driverPrefix)
	{
		// want to return null
		Object[] _params; 
		object objDriverSessions;
		Object objDriverSession = null;
		objDriverSessions = null;
		System.Reflection.PropertyInfo pi = null;
		_params = null;
		objDriverSession = null;

		objDriverSessions = DriverSessions;
		if (objDriverSessions != null)
		{
			// Item is the collection's indexed property, and the name passed in is its single
			// index argument; GetDriverSession("Scope1") reads Item["Scope1"]. When DriverSessions
			// is null, no lookup is made and null is returned.
			pi = this.m_typeIIviDriverSessionCollection.GetProperty ("Item");
			_params = new Object[1];
			_params[0] = driverPrefix;
			objDriverSession = pi.GetValue (objDriverSessions, _params);
		}

		return objDriverSession;
	}

	public System.Collections.IEnumerator GetDriverSessionsIEnum()
	{
		Object objDriverSessions;
		System.Collections.IEnumerator ienum = null;
		objDriverSessions = null;

		System.Reflection.MethodInfo mi;
		Type[] type = null;
		mi = null;
		ienum = null;

		objDriverSessions = DriverSessions;
		if (objDriverSessions != null)
		{
			// An empty Type array selects the parameterless GetEnumerator, whose result is cast to
			// IEnumerator; null is returned when the collection could not be read.
			type = new Type[0];
			mi = m_typeIIviDriverSessionCollection.GetMethod ("GetEnumerator", 
				type);
			ienum = (System.Collections.IEnumerator) mi.Invoke (
				objDriverSessions, 
				null);
		}

		return ienum;
	}

	public String GetDriverSessionName (Object objDriverSession)
	{
		PropertyInfo pi = null;
		// Name is looked up on the session interface with a string return type; the argument
		// should be an object obtained from GetDriverSession.
		pi = this.m_typeIIviDriverSession.GetProperty ("Name", typeof (string));

		String name = (String) pi.GetValue (objDriverSession, null);

		return name;
	}


	public String GetIOResourceDescriptor (Object objDriverSession)
	{
		Object objHardwareAsset;
		string ioresource = null;
		PropertyInfo pi;
		Type type;
		PropertyInfo pi1;
		Type type1 = null;

		pi1 = null;

		objHardwareAsset = null;
		type = null;
		pi = null;
		ioresource = null;

		// Two hops: from the session to its HardwareAsset, then to the asset's
		// IOResourceDescriptor. A null session, or a session without an asset, gives null instead
		// of an exception.
		if (objDriverSession != null)
		{
			type1 = m_iviConfigServerAssembly.GetType (
				"Ivi.ConfigServer.Interop.IviHardwareAsset");
			pi1 = m_typeIIviDriverSession.GetProperty ("HardwareAsset", type1);
			objHardwareAsset = pi1.GetValue (objDriverSession, null);
		}

		if (objHardwareAsset != null)
		{
			type = m_iviConfigServerAssembly.GetType (
				"Ivi.ConfigServer.Interop.IIviHardwareAsset");
			pi = type.GetProperty ("IOResourceDescriptor", typeof (string));
			ioresource = (String) pi.GetValue (objHardwareAsset, null);
		}

		return ioresource;
	}


	public object GetSoftwareModule (IEnumerator ienum)
	{
		PropertyInfo pi = null;

		pi = typeof (IEnumerator).GetProperty ("Current");
		object item = pi.GetValue (ienum, null);

		return item;
	}

	public object GetSoftwareModule (string driverPrefix)
	{
		// want to return null
		Object[] _params; 
		object objSoftwareModules;
		Object objSoftwareModule = null;
		objSoftwareModules = null;
		System.Reflection.PropertyInfo pi = null;
		_params = null;
		objSoftwareModule = null;

		// Same indexed Item lookup as GetDriverSession(string), but on the software module
		// collection, which the key argument is matched against.
		objSoftwareModules = SoftwareModules;
		if (objSoftwareModules != null)
		{
			pi = this.m_typeIIviSoftwareModuleCollection.GetProperty ("Item");
			_params = new Object[1];
			_params[0] = driverPrefix;
			objSoftwareModule = pi.GetValue (objSoftwareModules, _params);
		}

		return objSoftwareModule;
	}

	public object GetSoftwareModule (object objDriverSession)
	{
		object objSoftwareModule = null;

		System.Reflection.PropertyInfo pi;
		System.Type type = null;
		pi = null;
		objSoftwareModule = null;

		// Follows the session's SoftwareModule property. There is no null check, so a null session
		// reaches PropertyInfo.GetValue, which throws for an instance property.
		type = m_iviConfigServerAssembly.GetType 
			("Ivi.ConfigServer.Interop.IviSoftwareModule");

		pi = m_typeIIviDriverSession.GetProperty ("SoftwareModule", type);
		objSoftwareModule = pi.GetValue (objDriverSession, null);

		return objSoftwareModule;
	}

	public System.Collections.IEnumerator GetSoftwareModulesIEnum()
	{
		Object objSoftwareModules;
		System.Collections.IEnumerator ienum = null;
		objSoftwareModules = null;

		System.Reflection.MethodInfo mi;
		Type[] type = null;
		mi = null;
		ienum = null;

		objSoftwareModules = SoftwareModules;
		if (objSoftwareModules != null)
		{
			// Same pattern as GetDriverSessionsIEnum, applied to the cached SoftwareModules
			// collection.
			type = new Type[0];
			mi = m_typeIIviSoftwareModuleCollection.GetMethod ("GetEnumerator", 
				type);
			ienum = (System.Collections.IEnumerator) mi.Invoke (
				objSoftwareModules, 
				null);
		}

		return ienum;
	}

	public String GetSoftwareModuleProgID (Object objSoftwareModule)
	{
		PropertyInfo pi = null;
		// This getter and the next three each read one string property from a software module
		// object through the IIviSoftwareModule interface type.
		pi = this.m_typeIIviSoftwareModule.GetProperty ("ProgID", typeof (string));

		String name = (String) pi.GetValue (objSoftwareModule, null);

		return name;
	}

	public String GetSoftwareModulePrefix (Object objSoftwareModule)
	{
		PropertyInfo pi = null;
		pi = this.m_typeIIviSoftwareModule.GetProperty ("Prefix", 
			typeof (string));

		String name = (String) pi.GetValue (objSoftwareModule, null);

		return name;
	}

	public String GetSupportedInstrumentModels (Object objSoftwareModule)
	{
		PropertyInfo pi = null;
		pi = this.m_typeIIviSoftwareModule.GetProperty ("SupportedInstrumentModels", 
			typeof (string));

		String name = (String) pi.GetValue (objSoftwareModule, null);

		return name;
	}

	public String GetSoftwareModuleName (Object objSoftwareModule)
	{
		PropertyInfo pi = null;
		pi = this.m_typeIIviSoftwareModule.GetProperty ("Name", typeof (string));

		String name = (String) pi.GetValue (objSoftwareModule, null);

		return name;
	}

	public object GetPublishedApi (IEnumerator ienum)
	{
		PropertyInfo pi = null;

		pi = typeof (IEnumerator).GetProperty ("Current");
		object item = pi.GetValue (ienum, null);

		return item;
	}

	public System.Collections.IEnumerator
		GetPublishedApisIEnum (object objSoftwareModule)
	{
		System.Collections.IEnumerator ienum = null;

		System.Reflection.MethodInfo mi;
		Type[] type = null;
		Object objPublishedApis;

		PropertyInfo pi = null;
		pi = null;
		objPublishedApis = null;
		type = null;
		mi = null;
		ienum = null;

		// Reads the given module's own PublishedAPIs collection on every call, without caching,
		// and enumerates it through the interface type. Unlike the store-wide overload below,
		// nothing checks the module or the collection for null before the reflected calls.
		pi = m_typeIIviSoftwareModule.GetProperty ("PublishedAPIs",
			m_typeIviPublishedAPICollection);
		objPublishedApis = pi.GetValue (objSoftwareModule, null);
		type = new Type[0];
		mi = m_typeIIviPublishedApiCollection.GetMethod ("GetEnumerator", 
			type);
		ienum = (System.Collections.IEnumerator) mi.Invoke (
			objPublishedApis, 
			null);

		return ienum;
	}


	public System.Collections.IEnumerator GetPublishedApisIEnum ()
	{
		Object objPublishedApis;
		System.Collections.IEnumerator ienum = null;
		objPublishedApis = null;

		System.Reflection.MethodInfo mi;
		Type[] type = null;
		mi = null;
		ienum = null;

		// Enumerates the store-wide published APIs through the cached PublishedApis property;
		// returns null when that collection is unavailable.
		objPublishedApis = PublishedApis;
		if (objPublishedApis != null)
		{
			type = new Type[0];
			mi = m_typeIIviPublishedApiCollection.GetMethod ("GetEnumerator", 
				type);
			ienum = (System.Collections.IEnumerator) mi.Invoke (
				objPublishedApis, 
				null);
		}

		return ienum;
	}

	public String GetPublishedApiName (Object objPublishedApi)
	{
		PropertyInfo pi = null;
		// Name here, and Type in GetPublishedApiType, are read as strings through the
		// IIviPublishedAPI interface type.
		pi = this.m_typeIIviPublishedAPI.GetProperty ("Name", typeof (string));

		String name = (String) pi.GetValue (objPublishedApi, null);

		return name;
	}

	public String GetPublishedApiType (Object objPublishedApi)
	{
		PropertyInfo pi = null;
		pi = this.m_typeIIviPublishedAPI.GetProperty ("Type", typeof (string));

		String name = (String) pi.GetValue (objPublishedApi, null);

		return name;
	}
}
