/*
 * A tree node for an assembly whose text form shows its full name and its location.
 */
using System;
using System.Text;
using System.Windows.Forms;

public class AssemblyNode: TreeNode
{
	public AssemblyNode (string name) : base (name)
	{
	}

	public override string ToString ()
	{
		StringBuilder builder = null;
		// The text is built once and cached: FullName "Lib" and Location "lib.dll" give "Lib",
		// then a new line, then "Location: lib.dll". Later changes to either property do not alter
		// it.
		if (m_formatted == null)
		{
			builder = new StringBuilder();
			builder.AppendFormat
				("{0}{1}Location: {2}", FullName,
				Environment.NewLine, Location);
			m_formatted = builder.ToString ();
		}
		return m_formatted;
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

	public string Location
	{
		get
		{
			return m_location;
		}

		set
		{
			m_location = value;
		}
	}

	private string m_fullName;
	private string m_location;
	private string m_formatted;
	public static int AssemblyImageIndex = 11;
}	// end of class AssemblyNode.
