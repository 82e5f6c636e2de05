// Stand-in for the ActiproSoftware bar command links: a link places a command on a toolbar, menu or
// context menu, as Windows Forms tool strip items that show the command's state.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.Bar
{
    /// <summary>A command placed on a bar.</summary>
    public abstract class BarCommandLink
    {
        private readonly BarCommand m_command;
        private bool m_visible = true;
        private bool m_beginAGroup;
        internal readonly List<ToolStripItem> Items = new List<ToolStripItem>();
        internal BarCommandLinkCollection Owner;

        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;

        protected BarCommandLink(BarCommand command)
        {
            m_command = command;
            command.Links.Add(this);
        }

        public BarCommand CommandCore { get { return m_command; } }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                NotifyOwner();
            }
        }

        /// <summary>Puts a separator before the link.</summary>
        public bool BeginAGroup
        {
            get { return m_beginAGroup; }
            set
            {
                m_beginAGroup = value;
                NotifyOwner();
            }
        }

        protected virtual void OnMouseEnter(MouseEventArgs e)
        {
            if (MouseEnter != null)
            {
                MouseEnter(this, e);
            }
        }

        protected virtual void OnMouseLeave(MouseEventArgs e)
        {
            if (MouseLeave != null)
            {
                MouseLeave(this, e);
            }
        }

        private void NotifyOwner()
        {
            if (Owner != null)
            {
                Owner.OnChanged();
            }
        }

        /// <summary>Adds this link's items to a tool strip; inMenu is true in drop-down menus.</summary>
        internal virtual void AddItems(ToolStripItemCollection target, bool inMenu)
        {
            ToolStripItem item = CreateItem(inMenu);
            item.Tag = this;
            item.MouseEnter += delegate { OnMouseEnter(CursorArgs()); };
            item.MouseLeave += delegate { OnMouseLeave(CursorArgs()); };
            Items.Add(item);
            target.Add(item);
            ApplyState(item);
        }

        internal abstract ToolStripItem CreateItem(bool inMenu);

        internal void RefreshItems()
        {
            foreach (ToolStripItem item in Items)
            {
                ApplyState(item);
            }
        }

        private void ApplyState(ToolStripItem item)
        {
            BarCommand command = m_command;
            item.Text = command.Text;
            item.Image = command.Image;
            item.ToolTipText = command.ToolTipText;
            item.Enabled = command.Enabled;
            if (!(item is ToolStripMenuItem))
            {
                item.DisplayStyle = command.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            }
            BarButtonCommand button = command as BarButtonCommand;
            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = button != null && button.Checked;
                menuItem.ShortcutKeys = ToolStripManager.IsValidShortcut(command.KeyBinding) ? command.KeyBinding : Keys.None;
            }
            ToolStripButton toolButton = item as ToolStripButton;
            if (toolButton != null)
            {
                toolButton.Checked = button != null && button.Checked;
            }
        }

        private static MouseEventArgs CursorArgs()
        {
            return new MouseEventArgs(MouseButtons.None, 0, Control.MousePosition.X, Control.MousePosition.Y, 0);
        }

        /// <summary>Removes the items of links from a tool strip, forgetting them on their links.</summary>
        internal static void ClearItems(ToolStripItemCollection target)
        {
            ToolStripItem[] items = new ToolStripItem[target.Count];
            target.CopyTo(items, 0);
            target.Clear();
            foreach (ToolStripItem item in items)
            {
                BarCommandLink link = item.Tag as BarCommandLink;
                if (link != null)
                {
                    link.Items.Remove(item);
                }
                ToolStripDropDownItem dropDownItem = item as ToolStripDropDownItem;
                if (dropDownItem != null)
                {
                    ClearItems(dropDownItem.DropDownItems);
                }
                item.Dispose();
            }
        }

        /// <summary>Fills a tool strip with the visible links, separators before groups.</summary>
        internal static void Render(IEnumerable<BarCommandLink> links, ToolStripItemCollection target, bool inMenu)
        {
            ClearItems(target);
            foreach (BarCommandLink link in links)
            {
                if (!link.Visible)
                {
                    continue;
                }
                if (link.BeginAGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }
                link.AddItems(target, inMenu);
            }
        }

        /// <summary>Brings the commands of links up to date, as before a menu opens.</summary>
        internal static void UpdateStates(IEnumerable<BarCommandLink> links)
        {
            foreach (BarCommandLink link in links)
            {
                BarCommand command = link.CommandCore;
                command.UpdateState(new BarCommandLinkEventArgs(command.BarManager, command));
                BarExpanderButtonCommand expander = command as BarExpanderButtonCommand;
                if (expander != null)
                {
                    UpdateStates(expander.CommandLinks);
                }
            }
        }
    }

    /// <summary>A link that runs a button command when clicked.</summary>
    public class BarButtonLink : BarCommandLink
    {
        public BarButtonLink(BarButtonCommand command)
            : base(command)
        {
        }

        public BarButtonCommand Command { get { return (BarButtonCommand)CommandCore; } }

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripItem item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate { Command.PerformClick(); };
            return item;
        }
    }

    /// <summary>A link that opens its child links as a menu.</summary>
    public class BarPopupButtonLink : BarCommandLink
    {
        private readonly BarCommandLinkCollection m_commandLinks;

        public BarPopupButtonLink(BarPopupButtonCommand command)
            : base(command)
        {
            m_commandLinks = new BarCommandLinkCollection(OnCommandLinksChanged);
        }

        public BarPopupButtonCommand Command { get { return (BarPopupButtonCommand)CommandCore; } }
        public BarCommandLinkCollection CommandLinks { get { return m_commandLinks; } }

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            ToolStripDropDownItem item = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            Render(m_commandLinks, item.DropDownItems, true);
            item.DropDownOpening += delegate { UpdateStates(m_commandLinks); };
            return item;
        }

        private void OnCommandLinksChanged()
        {
            foreach (ToolStripItem item in Items)
            {
                Render(m_commandLinks, ((ToolStripDropDownItem)item).DropDownItems, true);
            }
        }
    }

    /// <summary>A link shown as the links of its expander command.</summary>
    public class BarExpanderButtonLink : BarCommandLink
    {
        public BarExpanderButtonLink(BarExpanderButtonCommand command)
            : base(command)
        {
        }

        public BarExpanderButtonCommand Command { get { return (BarExpanderButtonCommand)CommandCore; } }

        internal override void AddItems(ToolStripItemCollection target, bool inMenu)
        {
            foreach (BarCommandLink link in Command.CommandLinks)
            {
                if (link.Visible)
                {
                    link.AddItems(target, inMenu);
                }
            }
        }

        internal override ToolStripItem CreateItem(bool inMenu)
        {
            return new ToolStripMenuItem();
        }
    }

    /// <summary>Links in order; changes show at once on the bar or menu that owns them.</summary>
    public class BarCommandLinkCollection : Collection<BarCommandLink>
    {
        private readonly Action m_changed;

        /// <summary>A plain list of links (e.g. a toolbar's defaults), shown nowhere.</summary>
        public BarCommandLinkCollection()
        {
        }

        internal BarCommandLinkCollection(Action changed)
        {
            m_changed = changed;
        }

        /// <summary>The first link to the command with the full name, or null.</summary>
        public BarCommandLink this[string commandFullName]
        {
            get
            {
                int index = IndexOf(commandFullName);
                return index < 0 ? null : this[index];
            }
        }

        public int IndexOf(string commandFullName)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].CommandCore.FullName == commandFullName)
                {
                    return i;
                }
            }
            return -1;
        }

        public bool Contains(string commandFullName)
        {
            return IndexOf(commandFullName) >= 0;
        }

        public void AddRange(BarCommandLink[] links)
        {
            foreach (BarCommandLink link in links)
            {
                Items.Add(Own(link));
            }
            OnChanged();
        }

        public BarCommandLink[] ToArray()
        {
            BarCommandLink[] links = new BarCommandLink[Count];
            CopyTo(links, 0);
            return links;
        }

        protected override void InsertItem(int index, BarCommandLink item)
        {
            base.InsertItem(index, Own(item));
            OnChanged();
        }

        protected override void SetItem(int index, BarCommandLink item)
        {
            base.SetItem(index, Own(item));
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            BarCommandLink link = this[index];
            base.RemoveItem(index);
            if (link.Owner == this)
            {
                link.Owner = null;
            }
            OnChanged();
        }

        protected override void ClearItems()
        {
            foreach (BarCommandLink link in this)
            {
                if (link.Owner == this)
                {
                    link.Owner = null;
                }
            }
            base.ClearItems();
            OnChanged();
        }

        private BarCommandLink Own(BarCommandLink link)
        {
            if (m_changed != null)
            {
                link.Owner = this;
            }
            return link;
        }

        internal void OnChanged()
        {
            if (m_changed != null)
            {
                m_changed();
            }
        }
    }
}
