/*
 * Carries one watch-window entry: name, value and type strings plus read-only and field flags, all
 * set by the constructor and changeable through the properties. Because it derives from
 * MarshalByRefObject, it can be used by reference across AppDomains, and the U1 marshalling
 * attributes make the two flags cross to unmanaged code as one-byte values.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

public class WatchWindowDotNetItemInfo: MarshalByRefObject
{
	//Constructor
	public WatchWindowDotNetItemInfo (
		string name, string value, string type,
		[MarshalAs (UnmanagedType.U1)] bool readOnly, [MarshalAs (UnmanagedType.U1)] bool isField)
	{
		m_nodeName = name;
		m_nodeValue = value;
		m_nodeType = type;
		m_readOnly = readOnly;
		m_isField = isField;
	}

	public string NodeName
	{
		get
		{
			return m_nodeName;
		}
		set
		{
			m_nodeName = value;
		}
	}

	public string NodeValue
	{
		get
		{
			return m_nodeValue;
		}
		set
		{
			m_nodeValue = value;
		}
	}

	public string NodeType
	{
		get
		{
			return m_nodeType;
		}
		set
		{
			m_nodeType = value;
		}
	}

	public bool ReadOnly
	{
		[return: MarshalAs (UnmanagedType.U1)]
		get
		{
			return m_readOnly;
		}
		[param: MarshalAs (UnmanagedType.U1)]
		set
		{
			m_readOnly = value;
		}
	}

	public bool IsField
	{
		[return: MarshalAs (UnmanagedType.U1)]
		get
		{
			return m_isField;
		}
		[param: MarshalAs (UnmanagedType.U1)]
		set
		{
			m_isField = value;
		}
	}

	private string m_nodeName;
	private string m_nodeValue;
	private string m_nodeType;
	private bool m_readOnly;
	private bool m_isField;
}
