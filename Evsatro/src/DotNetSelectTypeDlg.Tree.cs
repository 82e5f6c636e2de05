using System;
using System.Windows.Forms;

public partial class DotNetSelectTypeDlg
{
	/// <summary>
	/// Fills the tree from m_assemblyInfos: one node per assembly, under it one node per namespace
	/// with that namespace's types, and types without a namespace directly under the assembly.
	/// Interfaces hidden behind their COM class are left out. Each type node's Tag is the address
	/// of its tagASSEMTYPEINFO. The type whose full name is m_selectedDotNetPath is selected.
	/// </summary>
	unsafe private void PopulateSelectTypeTreeView()
	{
		TreeNode selected = null;

		m_treeView.BeginUpdate();
		m_treeView.Nodes.Clear();

		for (tagASSEMBLYINFO* pAssembly = m_assemblyInfos; pAssembly != null && pAssembly->name != null; pAssembly++)
		{
			AssemblyNode assemblyNode = new AssemblyNode(new string(pAssembly->name));
			assemblyNode.FullName = (pAssembly->displayName != null) ? new string(pAssembly->displayName) : assemblyNode.Text;
			assemblyNode.Location = (pAssembly->location != null) ? new string(pAssembly->location) : null;
			assemblyNode.ImageIndex = assemblyNode.SelectedImageIndex = AssemblyNode.AssemblyImageIndex;
			m_treeView.Nodes.Add(assemblyNode);

			for (int i = 0; i < pAssembly->numTypes; i++)
			{
				tagASSEMTYPEINFO* pType = pAssembly->types + i;
				if (IsTypeHiddenForCOM((IntPtr)pType->type))
				{
					continue;
				}

				string typeName = new string(pType->name);
				string simpleName = null;
				bool isNamespaceless = false;
				int lastDot = typeName.LastIndexOf('.');
				// A name without a dot is tested against the assembly's name, which only yields its
				// simple name and marks it namespaceless.
				string nspace = (lastDot > 0) ? typeName.Substring(0, lastDot) : assemblyNode.Text;
				TreeNodeCollection parentNodes = assemblyNode.Nodes;

				if (IsTypeFromNamespace(nspace, typeName, ref simpleName, ref isNamespaceless))
				{
					TreeNode namespaceNode = assemblyNode.Nodes[nspace];
					if (namespaceNode == null)
					{
						namespaceNode = new NamespaceNode(nspace);
						namespaceNode.Name = nspace;
						namespaceNode.ImageIndex = namespaceNode.SelectedImageIndex = NamespaceNode.NamespaceImageIndex;
						assemblyNode.Nodes.Add(namespaceNode);
					}
					parentNodes = namespaceNode.Nodes;
				}

				TypeNode typeNode = new TypeNode(simpleName);
				typeNode.FullName = typeName;
				typeNode.Assembly = assemblyNode.Text;
				typeNode.Tag = (IntPtr)pType;
				SetTypeNodeKind(pType, typeNode);
				SetTypeNodeImageIndex(pType, typeNode);
				parentNodes.Add(typeNode);

				if (selected == null && String.Compare(typeName, m_selectedDotNetPath, true) == 0)
				{
					selected = typeNode;
				}
			}
		}

		m_treeView.EndUpdate();
		if (selected != null)
		{
			m_treeView.SelectedNode = selected;
		}
	}
}
