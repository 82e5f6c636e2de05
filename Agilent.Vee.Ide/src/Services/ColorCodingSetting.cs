using System.Collections.Generic;
using System.Drawing;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// The color coding of objects by device: the engine fills the tree of devices and colors
	/// (AddNode), the preferences page changes colors, and the changed devices are written back.
	/// </summary>
	internal class ColorCodingSetting : SColorCodingSettings, IColorCodingSettings
	{
		/// <summary>
		/// A device or category of the color coding tree and its color.
		/// </summary>
		private sealed class ColorCodingNode
		{
			public string Name;
			public string ParentName;
			public string ColorName;
			public int ColorIndex;
			public Color Color;
		}

		private readonly Dictionary<string, ColorCodingNode> m_nodes = new Dictionary<string, ColorCodingNode>();
		private readonly List<string> m_changedDevices = new List<string>();
		private bool m_isTreeViewInitialized;
		private string m_selectedName;

		/// <summary>
		/// Reads the color coding from the engine again: it calls AddNode for every device.
		/// </summary>
		public void Import()
		{
			m_nodes.Clear();
			m_changedDevices.Clear();
			m_isTreeViewInitialized = false;
			VeerunNativeMethods.ColorCoding_GetInfo();
		}

		/// <summary>
		/// Writes the color of every changed device to the engine.
		/// </summary>
		public void Export()
		{
			foreach (string name in m_changedDevices)
			{
				WriteColorCoding(name, m_nodes[name].ColorName);
			}
		}

		/// <summary>
		/// Lets the user pick another color for the selected device; the engine answers through
		/// SetSelectedColor. Returns false when nothing is selected or the pick was cancelled.
		/// </summary>
		public bool Change()
		{
			ColorCodingNode node;
			if (m_selectedName == null || !m_nodes.TryGetValue(m_selectedName, out node))
			{
				return false;
			}
			return VeerunNativeMethods.ColorCoding_SelectColor(node.ColorIndex);
		}

		public bool IsCCTreeViewInitialized()
		{
			return m_isTreeViewInitialized;
		}

		public void SetInitialized(bool bInit)
		{
			m_isTreeViewInitialized = bInit;
		}

		/// <summary>
		/// Back to the engine's default colors; changes not yet written are dropped.
		/// </summary>
		public void Reset()
		{
			m_changedDevices.Clear();
			VeerunNativeMethods.ColorCoding_Reset();
		}

		public void AddNode(string name, string parentName, string colorName, int cIndex, int r, int g, int b)
		{
			ColorCodingNode node = new ColorCodingNode();
			node.Name = name;
			node.ParentName = parentName;
			node.ColorName = colorName;
			node.ColorIndex = cIndex;
			node.Color = Color.FromArgb(r, g, b);
			m_nodes[name] = node;
		}

		/// <summary>
		/// Selects the device whose color Change picks, giving it the color shown for it.
		/// </summary>
		public void SetSelectedColor(string name, int index, int r, int g, int b)
		{
			ColorCodingNode node;
			m_selectedName = name;
			if (m_nodes.TryGetValue(name, out node))
			{
				node.ColorIndex = index;
				node.Color = Color.FromArgb(r, g, b);
			}
		}

		/// <summary>
		/// Gives a device a new color and marks it changed.
		/// </summary>
		public void SetDeviceColor(string name, string colorName, int index, int r, int g, int b)
		{
			ColorCodingNode node;
			if (!m_nodes.TryGetValue(name, out node))
			{
				return;
			}
			node.ColorName = colorName;
			node.ColorIndex = index;
			node.Color = Color.FromArgb(r, g, b);
			if (!m_changedDevices.Contains(name))
			{
				m_changedDevices.Add(name);
			}
		}

		public int GetChangedCount()
		{
			return m_changedDevices.Count;
		}

		public string GetChangedDeviceNameAt(int ndx)
		{
			return m_changedDevices[ndx];
		}

		public int GetChangedDeviceColorIndexAt(int ndx)
		{
			return m_nodes[m_changedDevices[ndx]].ColorIndex;
		}

		public void WriteColorCoding(string deviceName, string colorValue)
		{
			VeerunNativeMethods.ColorCoding_SetInfo(deviceName, colorValue);
		}
	}
}
