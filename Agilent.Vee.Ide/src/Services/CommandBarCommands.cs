using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// A command made by the command bar manager itself (ICommandCollection.Add...Command): its
	/// state, with a PropertyChanged event for every change, and the update events.
	/// </summary>
	internal abstract class CommandBarCommand : ICommand
	{
		private readonly string m_category;
		private readonly string m_name;
		private string m_caption;
		private string m_toolTipText;
		private bool m_toolTipEnabled;
		private bool m_enabled = true;
		private Image m_image;
		private Keys m_keyBinding;

		public event PropertyChangedEventHandler PropertyChanged;
		public event CancelEventHandler UpdatingState;
		public event EventHandler UpdatedState;

		protected CommandBarCommand(string category, string name, string caption)
		{
			m_category = category;
			m_name = name;
			m_caption = caption;
		}

		public string Category
		{
			get { return m_category; }
		}

		public string Name
		{
			get { return m_name; }
		}

		/// <summary>
		/// Category and name joined by a dot, e.g. "File.RecentFiles"; the name alone without a category.
		/// </summary>
		public string FullName
		{
			get { return string.IsNullOrEmpty(m_category) ? m_name : m_category + "." + m_name; }
		}

		public string Caption
		{
			get { return m_caption; }
			set { m_caption = value; OnPropertyChanged("Caption"); }
		}

		public string ToolTipText
		{
			get { return m_toolTipText; }
			set { m_toolTipText = value; OnPropertyChanged("ToolTipText"); }
		}

		public bool ToolTipEnabled
		{
			get { return m_toolTipEnabled; }
			set { m_toolTipEnabled = value; OnPropertyChanged("ToolTipEnabled"); }
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; OnPropertyChanged("Enabled"); }
		}

		public Image Image
		{
			get { return m_image; }
			set { m_image = value; OnPropertyChanged("Image"); }
		}

		public Keys KeyBinding
		{
			get { return m_keyBinding; }
			set { m_keyBinding = value; OnPropertyChanged("KeyBinding"); }
		}

		/// <summary>
		/// Asks the UpdatingState handlers first; the state is brought up to date (UpdatedState)
		/// unless one of them cancels.
		/// </summary>
		public void UpdateState()
		{
			CancelEventArgs e = new CancelEventArgs();
			if (UpdatingState != null)
			{
				UpdatingState(this, e);
			}
			if (!e.Cancel && UpdatedState != null)
			{
				UpdatedState(this, EventArgs.Empty);
			}
		}

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	/// <summary>
	/// A button command whose work is done by its Executed handlers.
	/// </summary>
	internal class CommandBarButton : CommandBarCommand, ICommandButton
	{
		private bool m_checkable;
		private bool m_checked;

		public event CancelEventHandler Executing;
		public event EventHandler Executed;

		public CommandBarButton(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		public bool Checkable
		{
			get { return m_checkable; }
			set { m_checkable = value; OnPropertyChanged("Checkable"); }
		}

		public bool Checked
		{
			get { return m_checked; }
			set { m_checked = value; OnPropertyChanged("Checked"); }
		}

		public void Execute()
		{
			CancelEventArgs e = new CancelEventArgs();
			if (Executing != null)
			{
				Executing(this, e);
			}
			if (!e.Cancel && Executed != null)
			{
				Executed(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// A command that opens a submenu of the links placed on its link.
	/// </summary>
	internal class CommandBarPopupButton : CommandBarCommand, ICommandPopupButton
	{
		public CommandBarPopupButton(string category, string name, string caption)
			: base(category, name, caption)
		{
		}
	}

	/// <summary>
	/// A command whose own links are shown wherever it is linked (recent files, windows, controls).
	/// </summary>
	internal class CommandBarExpanderButton : CommandBarCommand, ICommandExpanderButton
	{
		private ICommandLinkCollection m_commandLinks;

		public CommandBarExpanderButton(string category, string name, string caption)
			: base(category, name, caption)
		{
		}

		public ICommandLinkCollection CommandLinks
		{
			get { return m_commandLinks; }
		}

		/// <summary>
		/// Set by the command bar manager once it has made the bar command that holds the links.
		/// </summary>
		internal void SetCommandLinks(ICommandLinkCollection commandLinks)
		{
			m_commandLinks = commandLinks;
		}
	}
}
