using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

/// <summary>
/// Direction of a parameter row in the edit-member dialog.
/// </summary>
public enum Direction
{
	In,
	Out,
	In_Out
}

/// <summary>
/// Rows of PropertySpec shown in a PropertyGrid as if they were the properties of one object, with
/// their values kept by row name. The grid sees each row through a PropertySpecDescriptor.
/// </summary>
public class PropertyTable : ICustomTypeDescriptor
{
	private ArrayList m_properties = new ArrayList();
	private Hashtable m_values = new Hashtable();

	/// <summary>
	/// The rows, each a PropertySpec, in display order.
	/// </summary>
	public ArrayList Properties
	{
		get
		{
			return m_properties;
		}
	}

	/// <summary>
	/// The value of the row with this name; null while the row has none.
	/// </summary>
	public object this[string name]
	{
		get
		{
			return m_values[name];
		}

		set
		{
			m_values[name] = value;
		}
	}

	/// <summary>
	/// Stores e.Value as the value of e.Property's row; the grid sets values through here.
	/// </summary>
	public virtual void OnSetValue(PropertySpecEventArgs e)
	{
		m_values[e.Property.Name] = e.Value;
	}

	#region ICustomTypeDescriptor

	public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
	{
		PropertyDescriptor[] descriptors = new PropertyDescriptor[m_properties.Count];

		for (int i = 0; i < m_properties.Count; i++)
		{
			descriptors[i] = new PropertySpecDescriptor((PropertySpec)m_properties[i], this);
		}

		return new PropertyDescriptorCollection(descriptors);
	}

	public PropertyDescriptorCollection GetProperties()
	{
		return GetProperties(null);
	}

	public object GetPropertyOwner(PropertyDescriptor pd)
	{
		return this;
	}

	public AttributeCollection GetAttributes()
	{
		return TypeDescriptor.GetAttributes(this, true);
	}

	public string GetClassName()
	{
		return TypeDescriptor.GetClassName(this, true);
	}

	public string GetComponentName()
	{
		return TypeDescriptor.GetComponentName(this, true);
	}

	public TypeConverter GetConverter()
	{
		return TypeDescriptor.GetConverter(this, true);
	}

	public EventDescriptor GetDefaultEvent()
	{
		return TypeDescriptor.GetDefaultEvent(this, true);
	}

	public PropertyDescriptor GetDefaultProperty()
	{
		return null;
	}

	public object GetEditor(Type editorBaseType)
	{
		return TypeDescriptor.GetEditor(this, editorBaseType, true);
	}

	public EventDescriptorCollection GetEvents(Attribute[] attributes)
	{
		return TypeDescriptor.GetEvents(this, attributes, true);
	}

	public EventDescriptorCollection GetEvents()
	{
		return TypeDescriptor.GetEvents(this, true);
	}

	#endregion
}

/// <summary>
/// One PropertySpec row as a grid property. Its type is the row's DummyTypeName, so a row given
/// the void type has no editor; its editor and converter come from the row when it names them.
/// </summary>
public class PropertySpecDescriptor : PropertyDescriptor
{
	private PropertySpec m_spec;
	private PropertyTable m_table;

	public PropertySpecDescriptor(PropertySpec spec, PropertyTable table)
		: base(spec.Name, spec.Attributes)
	{
		m_spec = spec;
		m_table = table;
	}

	public PropertySpec Spec
	{
		get
		{
			return m_spec;
		}
	}

	public override Type ComponentType
	{
		get
		{
			return typeof(PropertyTable);
		}
	}

	public override bool IsReadOnly
	{
		get
		{
			return Attributes.Contains(ReadOnlyAttribute.Yes);
		}
	}

	public override Type PropertyType
	{
		get
		{
			return Type.GetType(m_spec.DummyTypeName);
		}
	}

	public override string Description
	{
		get
		{
			return m_spec.Description;
		}
	}

	public override TypeConverter Converter
	{
		get
		{
			if (m_spec.ConverterTypeName != null)
			{
				return (TypeConverter)Activator.CreateInstance(Type.GetType(m_spec.ConverterTypeName));
			}
			return base.Converter;
		}
	}

	public override object GetEditor(Type editorBaseType)
	{
		if (m_spec.EditorTypeName != null && editorBaseType == typeof(UITypeEditor))
		{
			return Activator.CreateInstance(Type.GetType(m_spec.EditorTypeName));
		}
		return base.GetEditor(editorBaseType);
	}

	public override bool CanResetValue(object component)
	{
		return m_spec.DefaultValue != null && !m_spec.DefaultValue.Equals(GetValue(component));
	}

	public override void ResetValue(object component)
	{
		SetValue(component, m_spec.DefaultValue);
	}

	public override bool ShouldSerializeValue(object component)
	{
		return false;
	}

	/// <summary>
	/// A row without a value shows its DefaultValue.
	/// </summary>
	public override object GetValue(object component)
	{
		object value = m_table[m_spec.Name];
		return (value != null) ? value : m_spec.DefaultValue;
	}

	public override void SetValue(object component, object value)
	{
		m_table.OnSetValue(new PropertySpecEventArgs(m_spec, value));
		OnValueChanged(component, EventArgs.Empty);
	}
}
