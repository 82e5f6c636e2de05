/*
 * Describes one property for display in a property grid: its name, type name, description, default
 * value, optional attributes, editor and type converter names, and a direction. The first
 * constructor fills in the editor and converter names. The second fills in a separate display type
 * name and the direction instead, and no other member can set the direction. PropertySpecEventArgs
 * pairs a spec with a value that can be replaced.
 */
using System;
using System.ComponentModel;

/// <summary>
/// Summary description for PropertySpec.
/// </summary>

//%: This class realizes the link from vtdotnetdynamicpropertiespagepage.cpp,
//%: which is a C++ managed extension, to the propertygrid, which is a
//%: C# control.
public class PropertySpec
{
	// Methods
	/// <summary> 
	/// Necessary constructor for creating new instances.
	///</summary>
	public PropertySpec
		(string name, string type, string description, object defaultValue, string editor, string typeConverter)
	{
		m_name = name;
		m_type = type;
		m_description = description;
		m_defaultValue = defaultValue;
		m_attributes = null;
		m_editor = editor;
		m_typeConverter = typeConverter;
	}

	/// <summary>
	/// Leaves the editor and converter names null; the dummyType argument becomes what
	/// DummyTypeName returns.
	/// </summary>
	public PropertySpec
		(string name, string type, string dummyType, object defaultValue, string description, Direction dir)
	{
		m_name = name;
		m_type = type;
		m_dummyType = dummyType;
		m_description = description;
		m_defaultValue = defaultValue;
		m_attributes = null;
		m_direction = dir;
	}

	public Attribute[] Attributes
	{
		get
		{
			return m_attributes;
		}

		set
		{
			m_attributes = value;
		}
	}

	public string ConverterTypeName
	{
		get
		{
			return m_typeConverter;
		}

		set
		{
			m_typeConverter = value;
		}
	}

	public object DefaultValue
	{
		get
		{
			return m_defaultValue;
		}

		set
		{
			m_defaultValue = value;
		}
	}

	public string Description
	{
		get
		{
			return m_description;
		}

		set
		{
			m_description = value;
		}
	}

	public string EditorTypeName
	{
		get
		{
			return m_editor;
		}

		set
		{
			m_editor = value;
		}
	}

	public string Name
	{
		get
		{
			return m_name;
		}

		set
		{
			m_name = value;
		}
	}

	public string TypeName
	{
		get
		{
			return m_type;
		}

		set
		{
			m_type = value;
		}
	}

	public string DummyTypeName
	{
		get
		{
			// Falls back to TypeName on the first read and stores that value, so once this has
			// been read, a later change to TypeName no longer shows here.
			if (m_dummyType == null)
			{
				m_dummyType = m_type;
			}

			return m_dummyType;
		}

		set
		{
			m_dummyType = value;
		}
	}

	public Direction Direction
	{
		get
		{
			// Only the second constructor sets this; specs built with the first keep the enum's
			// default value.
			return m_direction;
		}
	}

	public string StringValue
	{
		get
		{
			// No constructor sets this, so it stays null until assigned.
			return m_stringValue;
		}

		set
		{
			m_stringValue = value;
		}
	}

	// Members
	private Attribute[] m_attributes;
	private object m_defaultValue;
	private string m_description;
	private string m_editor;
	private string m_name;
	private string m_type;
	private string m_dummyType;
	private string m_typeConverter;
	private Direction m_direction;
	private string m_stringValue;
}


/// <summary>
/// Summary description for PropertySpecEventArgs.
/// </summary>
public class PropertySpecEventArgs: EventArgs
{
	public PropertySpecEventArgs (PropertySpec property, object val)
	{
		m_property = property;
		m_val = val;
	}

	// Properties
	public PropertySpec Property
	{
		get
		{
			return m_property;
		}
	}

	public object Value
	{
		get
		{
			return m_val;
		}

		set
		{
			m_val = value;
		}
	}

	// Members
	private PropertySpec m_property;
	private object m_val;
}
