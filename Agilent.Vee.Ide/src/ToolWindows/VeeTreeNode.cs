using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide.ToolWindows  
{
	/// <summary>
	/// Tree Node Setup for VTL variable in WatchVaribale Window.
	/// </summary>
	public class VeeTreeNode:TreeNode
	{
		private string m_value;     // value on the tree node
		private string m_type;      // type on the tree node
		private bool m_readOnly;    // readOnly property, true will make the zoom icon and value editable
		private bool m_hasZoomIcon; // Zoom icon will be drawn update
		private bool m_valueChanged; // indicated whether node has changed to guard unnesscarily write operation
		private bool m_selected;    // whether the node is selected to enable right click


		/// <summary>
		/// Specifies data container type for the node, e.g. scalar, matrix
		/// or opaque. indexed nodes have a different type
		/// </summary>
		private NodeDataContainerType m_dataContainerType;
		/// <summary>
		/// Indicates whether the chilren should be updated
		/// </summary>
		private bool m_needUpdateChildren;
        /// <summary>
        /// While set, the first value assigned is not reported as a change.
        /// </summary>
        private bool m_createdWithoutValue; // Set to true when node is created without value string to guard to induce valueChange
        private bool m_hasFakeChilren; // Indicates whether the nodes has a place udpate (fake child)
		/// <summary>
		/// Holds the treeview icon for this node, for enum see treeview imagelist
		/// </summary>
		private IconType m_iconIndex = IconType.NodeNormal;
		/// <summary>
		/// The one handle the native watch code holds for this node
		/// </summary>
		private System.Runtime.InteropServices.GCHandle m_gcHandle;
		/// <summary>
		/// Constructor to create an empty node
		/// </summary>
		public VeeTreeNode()
		{
            m_readOnly = true;
			// An empty node is read-only and has the Scope container type.
			m_dataContainerType=NodeDataContainerType.Scope;
		}

		public VeeTreeNode(string name, string value, string type)
		{
			Text = name;
			Name = name;
			m_value = value;
			m_type = type;
            m_readOnly = true;
			m_dataContainerType = NodeDataContainerType.Scope;
        }

		public VeeTreeNode(string name, string value, string type, bool readOnly):this(name, value,type)
		{
			m_readOnly = readOnly;
		}

		/// <summary>
		/// The icon stays NodeNormal unless one is given here.
		/// </summary>
		public VeeTreeNode(string name, string value, string type, bool readOnly,NodeDataContainerType dataContainerType, IconType iconIndex):this(name, value, type)
		{
			m_readOnly = readOnly;
			m_dataContainerType = dataContainerType;
			m_iconIndex = iconIndex;
		}
		
		/// <summary>
		/// Leaves the value null until first assigned.
		/// </summary>
		public VeeTreeNode(string name,  string type, bool readOnly,NodeDataContainerType dataContainerType,bool withoutValue)
		{
			Text = name;
			Name = name;
			m_type = type;
			m_readOnly = readOnly;
			m_dataContainerType=dataContainerType;
			m_createdWithoutValue = withoutValue;
        }

        /// <value>The Value. Usually displayed as a string.</value>
        public string Value
		{	
			get { return m_value; }
			set 
			{
				// Assigning a different value sets ValueChanged, except the first assignment on a
				// node created without a value. Assigning the same value clears it. Created
				// without a value and given "1": false; then "2": true; then "2" again: false.
				if(m_value!= value)
				{
					m_value = value;
					if(!m_createdWithoutValue)
					{
						m_valueChanged=true;
					}
					else
					{
						m_createdWithoutValue = false;
					}
				}
				else
				{
					m_valueChanged=false;
				}
			}
		}

		/// <value>Whether the value has changed since the last time.</value>
		/// Used to set variables in the watch window in the UI.
        public bool ValueChanged
		{
			get { return m_valueChanged; }
		}


		public bool Selected
		{
			get { return m_selected; }
			set 
			{
				m_selected = value;
			}
		}

		public string Type
		{
			get { return m_type; }
			set 
			{
				m_type = value;
			}
		}

		public bool ReadOnly
		{
			get { return m_readOnly; }
			set 
			{
				m_readOnly = value;
			}
		}

		public bool ZoomEnable
		{
			get {return m_hasZoomIcon;}
			set {m_hasZoomIcon = value;}
		}

		public bool NeedUpdateChildren
		{
			get{return m_needUpdateChildren;}
			// Cleared by UpdateVeeTreeNode before it asks the runtime for children.
			set{m_needUpdateChildren=value;}
		}

		public NodeDataContainerType NodeDataType
		{
			get { return m_dataContainerType; }
			set { m_dataContainerType = value; }
        }

		/// <summary>
		/// Keeps Name and Text equal. Lookups by key use Name, while sorting and find-reference use
		/// Text.
		/// </summary>
		public string NameAndText
		{
			set
			{
				Name = value;
				Text = value;
			}
		}

		public IconType IconIndex
		{
			get
			{
				return m_iconIndex;
			}
			set
			{
                m_iconIndex = value;
			}
		}
		public bool HasFakeChild
		{
			get { return m_hasFakeChilren; }
			set { m_hasFakeChilren = value; }
		}

		/// <summary>
		/// The handle handed to the native watch code: made on first use, then the same one on
		/// every call, until FreeGCHandles.
		/// </summary>
		public IntPtr GetGCHandle()
		{
			if (!m_gcHandle.IsAllocated)
				m_gcHandle = System.Runtime.InteropServices.GCHandle.Alloc(this);
			return (IntPtr)m_gcHandle;
		}

		/// <summary>
		/// Frees the handles of this node and of the nodes below it, as they leave the tree.
		/// </summary>
		public void FreeGCHandles()
		{
			foreach (VeeTreeNode child in Nodes)
				child.FreeGCHandles();
			if (m_gcHandle.IsAllocated)
				m_gcHandle.Free();
		}

	}
}
