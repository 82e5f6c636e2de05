using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Security.Permissions;

	/// <summary>
	/// Classes for passing reflection information
	/// from the CLR to native code for 
	/// storage in a VB6 project file.
	/// </summary>

	[Serializable()]
	public class ManagedParameterInfo
	{
		private string		m_name;
		private bool		m_isOut;

		// Constructor
		public ManagedParameterInfo()
		{
			m_name = null;
		}

		// Properties

		public string Name
		{
			get
			{
				string temp = m_name;
				return temp;
			}
			set
			{
				m_name = value;
			}
		}
		
		public bool IsOut
		{
			// U1 marshals the bool as a single byte, matching a one-byte native bool rather than
			// the default four-byte Win32 BOOL.
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool temp = m_isOut;
				return temp;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_isOut = value;
			}
		}

	}


	/// <summary>
	/// Derives from MarshalByRefObject so callers in another AppDomain get a proxy and never a
	/// copy; ManagedParameterInfo, by contrast, is Serializable and crosses by value.
	/// </summary>
	public class ManagedClassInfo : MarshalByRefObject
	{
		private string [] m_eventNames;
		private bool	m_isControl;

		// Constructor
		public ManagedClassInfo()
		{
		}

		// Obtains a lifetime service object to control the lifetime
		// policy for this instance. 
		public override object InitializeLifetimeService() 
		{
			// Forces the object never to be deleted
			object temp = null ;
			// Returning null gives an infinite remoting lease, so the proxy held by native code
			// stays valid until the AppDomain is unloaded; any handles still stored then are not
			// freed by this class.
			return temp;
		}

		// Properties

		public string [] EventNames
		{
			get
			{
				string [] temp = m_eventNames;
				return temp;
			}
			set
			{
				m_eventNames = value;
			}
		}

		public bool IsControl
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool temp = m_isControl;
				return temp;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_isControl = value;
			}
		}
	}

	public class ManagedTypeInfo : MarshalByRefObject
	{
		private string		m_name;
		/// <summary>
		/// Zero means no handle is held; the setter frees only non-zero values.
		/// </summary>
		private IntPtr		m_type;
		private TypeKind	m_kind;
		private ManagedClassInfo m_classInfo;

		// Constructor
		public ManagedTypeInfo(TypeKind kind)
		{
			// Kind is fixed at construction because there is no parameterless constructor, though
			// the TypeKind setter can change it later.
			m_kind = kind;
		}

		// Obtains a lifetime service object to control the lifetime
		// policy for this instance. 
		public override object InitializeLifetimeService() 
		{
			// Forces the object never to be deleted
			object temp = null ;
			return temp;
		}

		// Properties

		public string Name
		{
			get
			{
				string temp = m_name;
				return temp;
			}
			set
			{
				m_name = value;
			}
		}
		
		public IntPtr Type
		{
			get
			{
				IntPtr temp = m_type;
				return temp;
			}
			set
			{
				// If there's already a handle allocated,
				// then free it before storing the new handle.
				if (m_type != IntPtr.Zero)
				{
					// The stored IntPtr is treated as a GCHandle made with GCHandle.ToIntPtr; a
					// value from anywhere else, or one already freed elsewhere, cannot be passed
					// through FromIntPtr safely. Setting the same handle again frees it and then
					// stores the freed value.
					GCHandle.FromIntPtr(m_type).Free();
				}
				m_type = value;
			}
		}

		public TypeKind TypeKind
		{
			get
			{
				TypeKind temp = m_kind;
				return temp;
			}
			set
			{
				m_kind = value;
			}
		}

		public ManagedClassInfo ClassInfo
		{
			get
			{
				ManagedClassInfo temp = m_classInfo;
				return temp;
			}
			set
			{
				m_classInfo = value;
			}
		}	
	}

	public class ManagedAssemblyInfo : MarshalByRefObject
	{
		private string		m_title;
		private string		m_description;
		private string		m_fileName;
		private string		m_name;
		private string		m_displayName;
		private bool		m_isInGAC;
		private bool		m_isPrimaryInterop;
		private string		m_guid;
		/// <summary>
		/// SortedList keeps entries ordered by key, and adding a key that is already present
		/// throws.
		/// </summary>
		private SortedList	m_managedTypeInfos;
		private ArrayList   m_topLevelNamespaces;
		private ArrayList   m_namespaces;

		// Constructor
		public ManagedAssemblyInfo()
		{
			// The collections start empty, not null, so readers can enumerate them before any
			// types or namespaces are added, unless a setter later replaces them with null.
			m_managedTypeInfos = new SortedList();
			m_topLevelNamespaces = new ArrayList();
			m_namespaces = new ArrayList();
		}

		// Obtains a lifetime service object to control the lifetime
		// policy for this instance. 
		public override object InitializeLifetimeService() 
		{
			// Forces the object never to be deleted
			object temp = null ;
			return temp;
		}

		// Properties

		public string Title
		{
			get
			{
				string temp = m_title;
				return temp;
			}
			set
			{
				m_title = value;
			}
		}
		
		public string Description
		{
			get
			{
				string temp = m_description;
				return temp;
			}
			set
			{
				m_description = value;
			}
		}

		public string FileName
		{
			get
			{
				string temp = m_fileName;
				return temp;
			}
			set
			{
				m_fileName = value;
			}
		}

		public string Name
		{
			get
			{
				string temp = m_name;
				return temp;
			}
			set
			{
				m_name = value;
			}
		}

		public string DisplayName
		{
			get
			{
				string temp = m_displayName;
				return temp;
			}
			set
			{
				m_displayName = value;
			}
		}

		public string Guid
		{
			get
			{
				string temp = m_guid;
				return temp;
			}
			set
			{
				m_guid = value;
			}
		}
		
		public bool IsInGAC
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool temp = m_isInGAC;
				return temp;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_isInGAC = value;
			}
		}

		public bool IsPrimaryInterop
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool temp = m_isPrimaryInterop;
				return temp;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_isPrimaryInterop = value;
			}
		}

		public SortedList ManagedTypeInfos
		{
			get
			{
				SortedList temp = m_managedTypeInfos;
				return temp;
			}
			set
			{
				m_managedTypeInfos = value;
			}
		}

		public ArrayList TopLevelNamespaces
		{
			get
			{
				ArrayList temp = m_topLevelNamespaces;
				return temp;
			}
			set
			{
				m_topLevelNamespaces = value;
			}
		}

		public ArrayList Namespaces
		{
			get
			{
				ArrayList temp = m_namespaces;
				return temp;
			}
			set
			{
				m_namespaces = value;
			}
		}
	}

	public class ManagedBrowseInfo : MarshalByRefObject
	{
		private string		m_name;
		private IntPtr		m_memberInfo;
		private MemberKind	m_kind;

		// Constructor
		public ManagedBrowseInfo()
		{
		}

		// Obtains a lifetime service object to control the lifetime
		// policy for this instance. 
		public override object InitializeLifetimeService() 
		{
			// Forces the object never to be deleted
			object temp = null ;
			return temp;
		}
		// Properties

		public string Name
		{
			get
			{
				string temp = m_name;
				return temp;
			}
			set
			{
				m_name = value;
			}
		}
		
		public IntPtr MemberInfo
		{
			get
			{
				IntPtr temp = m_memberInfo;
				return temp;
			}
			set
			{
				// If there's already a handle allocated,
				// then free it before storing the new handle.
				if (m_memberInfo != IntPtr.Zero)
				{
					// Setting this property hands ownership of the GCHandle to this object: the
					// previous handle is released here, so callers must not free it themselves.
					// Assigning IntPtr.Zero releases the current handle without storing a new one.
					GCHandle.FromIntPtr(m_memberInfo).Free();
				}
				m_memberInfo = value;
			}
		}

		public MemberKind MemberKind
		{
			get
			{
				MemberKind temp = m_kind;
				return temp;
			}
			set
			{
				m_kind = value;
			}
		}
	}
