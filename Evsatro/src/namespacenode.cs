/*
 * A tree node for a namespace whose text form is "namespace " followed by the node's Text.
 */
using System.Text;
using System.Windows.Forms;

public class NamespaceNode: TreeNode
{
	public NamespaceNode (string name) : base (name)
	{
	}

	public override string ToString()
	{
		StringBuilder builder = null;
		// Cached on the first call, so later changes to Text are not reflected.
		if (m_formatted == null)
		{
			builder = new StringBuilder ();
			builder.AppendFormat ("namespace {0}", Text);
			m_formatted = builder.ToString ();
		}
		return m_formatted;
	}

	private string m_formatted;
	public static int NamespaceImageIndex = 12;
}	// end of class NamespaceNode.
