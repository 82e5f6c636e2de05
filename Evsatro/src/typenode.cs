/*
 * A tree node for a type, holding kind, full name and assembly name strings that are combined into
 * a text form built once and cached.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

public class TypeNode: TreeNode
{
	public TypeNode (string name) : base (name)
	{
	}

	public override string ToString ()
	{
		StringBuilder builder = null;
		if (m_formatted == null)
		{
			// For Kind "class", Text "Foo", FullName "N.Foo" and Assembly "Lib", the result is
			// "class Foo", a blank line, "Name: N.Foo", then "Assembly: Lib" on the next line;
			// properties set after the first call are ignored.
			builder = new StringBuilder ();
			builder.AppendFormat ("{0} {1}{2}", Kind, Text, Environment.NewLine);
			builder.Append (Environment.NewLine);
			builder.AppendFormat ("Name: {0}{1}Assembly: {2}", FullName, Environment.NewLine, Assembly);
			m_formatted = builder.ToString ();
		}
		return m_formatted;
	}

	public string Assembly
	{
		get
		{
			return m_assembly;
		}

		set
		{
			m_assembly = value;
		}
	}

	public string FullName
	{
		get
		{
			return m_fullName;
		}

		set
		{
			m_fullName = value;
		}
	}

	public string Kind
	{
		get
		{
			return m_kind;
		}

		set
		{
			m_kind = value;
		}
	}

	private string m_formatted;
	private string m_assembly;
	private string m_fullName;
	private string m_kind;
	public static int InterfaceImageIndex = 0;
	public static int ClassImageIndex = 1;
	public static int StructImageIndex = 2;
	public static int EnumImageIndex = 3;
}	// end of class TypeNode.
