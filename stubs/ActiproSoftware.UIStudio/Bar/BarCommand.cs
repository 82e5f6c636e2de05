// Stand-in for the ActiproSoftware bar commands: a command holds the text, image, tool tip and
// enabled and checked state shown by every link to it, and raises its events when a link is used.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Bar
{
    public delegate void BarCommandLinkEventHandler(object sender, BarCommandLinkEventArgs e);

    /// <summary>A command of a bar manager, for its update and click events.</summary>
    public class BarCommandLinkEventArgs : EventArgs
    {
        private readonly BarManager m_barManager;
        private readonly BarCommand m_command;

        public BarCommandLinkEventArgs(BarManager barManager, BarCommand command)
        {
            m_barManager = barManager;
            m_command = command;
        }

        public BarManager BarManager { get { return m_barManager; } }
        public BarCommand Command { get { return m_command; } }
    }

    /// <summary>Something a bar link can show and do. Links show the command's current state.</summary>
    public abstract class BarCommand
    {
        private readonly string m_category;
        private readonly string m_name;
        private string m_text;
        private Image m_image;
        private string m_toolTipText;
        private bool m_enabled = true;
        private Keys m_keyBinding;
        internal readonly List<BarCommandLink> Links = new List<BarCommandLink>();
        internal BarManager Manager;

        /// <summary>Raised by UpdateState, so handlers can set the command's state.</summary>
        public event BarCommandLinkEventHandler Update;

        protected BarCommand(string category, string name, string text)
        {
            m_category = category ?? string.Empty;
            m_name = name;
            m_text = text;
        }

        public string Category { get { return m_category; } }
        public string Name { get { return m_name; } }

        /// <summary>Category and name joined by a dot, e.g. "File.Open"; the name alone without a category.</summary>
        public string FullName
        {
            get { return m_category.Length == 0 ? m_name : m_category + "." + m_name; }
        }

        /// <summary>The bar manager whose Commands hold this command, or null.</summary>
        public BarManager BarManager { get { return Manager; } }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; RefreshLinks(); }
        }

        public Image Image
        {
            get { return m_image; }
            set { m_image = value; RefreshLinks(); }
        }

        public string ToolTipText
        {
            get { return m_toolTipText; }
            set { m_toolTipText = value; RefreshLinks(); }
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; RefreshLinks(); }
        }

        /// <summary>Shortcut keys, shown on menu links and run from the host form.</summary>
        public Keys KeyBinding
        {
            get { return m_keyBinding; }
            set { m_keyBinding = value; RefreshLinks(); }
        }

        /// <summary>Asks the command (and the bar manager's CommandUpdate handlers) to bring its state up to date.</summary>
        public void UpdateState(BarCommandLinkEventArgs e)
        {
            OnUpdate(e);
            if (e.BarManager != null)
            {
                e.BarManager.OnCommandUpdate(e);
            }
        }

        protected virtual void OnUpdate(BarCommandLinkEventArgs e)
        {
            if (Update != null)
            {
                Update(this, e);
            }
        }

        /// <summary>Shows the current state on every item of every link.</summary>
        protected void RefreshLinks()
        {
            foreach (BarCommandLink link in Links)
            {
                link.RefreshItems();
            }
        }

        /// <summary>A new link to this command, for layouts that name it.</summary>
        internal abstract BarCommandLink CreateLink();
    }

    /// <summary>A command run by clicking its links.</summary>
    public class BarButtonCommand : BarCommand
    {
        private bool m_checked;

        public event BarCommandLinkEventHandler Click;

        public BarButtonCommand(string category, string name, string text)
            : base(category, name, text)
        {
        }

        public BarButtonCommand(string category, string name, string text, Image image)
            : base(category, name, text)
        {
            Image = image;
        }

        public bool Checked
        {
            get { return m_checked; }
            set { m_checked = value; RefreshLinks(); }
        }

        /// <summary>Runs the command as a click on one of its links does.</summary>
        public void PerformClick()
        {
            OnClick(new BarCommandLinkEventArgs(BarManager, this));
        }

        protected virtual void OnClick(BarCommandLinkEventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }

        internal override BarCommandLink CreateLink()
        {
            return new BarButtonLink(this);
        }
    }

    /// <summary>A command whose links open a list of child links (a menu).</summary>
    public class BarPopupButtonCommand : BarCommand
    {
        public BarPopupButtonCommand(string category, string name, string text)
            : base(category, name, text)
        {
        }

        internal override BarCommandLink CreateLink()
        {
            return new BarPopupButtonLink(this);
        }
    }

    /// <summary>A command whose own links are shown in place of each link to it (e.g. a recent files list).</summary>
    public class BarExpanderButtonCommand : BarCommand
    {
        private readonly BarCommandLinkCollection m_commandLinks;

        public BarExpanderButtonCommand(string category, string name, string text)
            : base(category, name, text)
        {
            m_commandLinks = new BarCommandLinkCollection(OnCommandLinksChanged);
        }

        public BarCommandLinkCollection CommandLinks { get { return m_commandLinks; } }

        private void OnCommandLinksChanged()
        {
            foreach (BarCommandLink link in Links)
            {
                if (link.Owner != null)
                {
                    link.Owner.OnChanged();
                }
            }
        }

        internal override BarCommandLink CreateLink()
        {
            return new BarExpanderButtonLink(this);
        }
    }
}
