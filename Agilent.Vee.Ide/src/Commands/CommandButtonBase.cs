using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Commands
{
    /// <summary>
    /// A bar button command that is also the object model's ICommandButton, so the command bar
    /// manager places it on menus and toolbars as it is. Derived commands fill the protected fields
    /// in their constructors and override ExecuteCore and UpdateStateCore; a click on a link runs
    /// Execute, and a link's state update runs UpdateState.
    /// </summary>
    internal abstract class CommandButtonBase : BarButtonCommand, ICommandButton
    {
        #region Fields
        protected Image m_image;
        protected string m_toolTipText;
        protected bool m_toolTipEnabled;
        protected bool m_enabled = true;
        protected bool m_checkable;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        public event CancelEventHandler UpdatingState;
        public event EventHandler UpdatedState;
        public event CancelEventHandler Executing;
        public event EventHandler Executed;
        #endregion

        #region Constructors
        /// <summary>
        /// The full name is split at its last dot: "View.WatchWindow.Global" gives category
        /// "View.WatchWindow" and name "Global".
        /// </summary>
        protected CommandButtonBase(string fullName)
            : this(fullName.Substring(0, Math.Max(fullName.LastIndexOf('.'), 0)),
                   fullName.Substring(fullName.LastIndexOf('.') + 1), null)
        {
        }

        protected CommandButtonBase(string category, string name, string caption)
            : base(category, name, caption)
        {
        }
        #endregion

        #region ICommand Members
        public string Caption
        {
            get { return Text; }
            set
            {
                Text = value;
                OnPropertyChanged("Caption");
            }
        }

        public new string ToolTipText
        {
            get { return m_toolTipText; }
            set
            {
                m_toolTipText = value;
                ShowState();
                OnPropertyChanged("ToolTipText");
            }
        }

        public bool ToolTipEnabled
        {
            get { return m_toolTipEnabled; }
            set
            {
                m_toolTipEnabled = value;
                ShowState();
                OnPropertyChanged("ToolTipEnabled");
            }
        }

        public new bool Enabled
        {
            get { return m_enabled; }
            set
            {
                m_enabled = value;
                ShowState();
                OnPropertyChanged("Enabled");
            }
        }

        public new Image Image
        {
            get { return m_image; }
            set
            {
                m_image = value;
                ShowState();
                OnPropertyChanged("Image");
            }
        }

        public new Keys KeyBinding
        {
            get { return base.KeyBinding; }
            set
            {
                base.KeyBinding = value;
                OnPropertyChanged("KeyBinding");
            }
        }

        /// <summary>
        /// Raises UpdatingState, which may cancel the update, then brings the state up to date
        /// and shows it on every link.
        /// </summary>
        public void UpdateState()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (UpdatingState != null)
            {
                UpdatingState(this, e);
            }
            if (e.Cancel)
            {
                return;
            }

            UpdateStateCore();
            // Fields set straight in a constructor reach the links here.
            ShowState();

            if (UpdatedState != null)
            {
                UpdatedState(this, EventArgs.Empty);
            }
        }
        #endregion

        #region ICommandButton Members
        public bool Checkable
        {
            get { return m_checkable; }
            set
            {
                m_checkable = value;
                OnPropertyChanged("Checkable");
            }
        }

        public new bool Checked
        {
            get { return base.Checked; }
            set
            {
                base.Checked = value;
                OnPropertyChanged("Checked");
            }
        }

        /// <summary>
        /// Raises Executing, which may cancel the run, then runs the command and raises Executed.
        /// </summary>
        public void Execute()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (Executing != null)
            {
                Executing(this, e);
            }
            if (e.Cancel)
            {
                return;
            }

            ExecuteCore();

            if (Executed != null)
            {
                Executed(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// The command's action. Without one of its own, a command runs the handlers of its bar
        /// command's Click event, as a plain bar button does.
        /// </summary>
        protected virtual void ExecuteCore()
        {
            base.OnClick(new BarCommandLinkEventArgs(BarManager, this));
        }

        /// <summary>
        /// Sets Enabled, Checked and the like from the program's state. Without a rule of its own,
        /// a command lets the handlers of its bar command's Update event set them.
        /// </summary>
        protected virtual void UpdateStateCore()
        {
            base.OnUpdate(new BarCommandLinkEventArgs(BarManager, this));
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected override void OnClick(BarCommandLinkEventArgs e)
        {
            Execute();
        }

        protected override void OnUpdate(BarCommandLinkEventArgs e)
        {
            UpdateState();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Copies the fields to the bar command that the links show; only changed values are set,
        /// so the links are redrawn only when something changed. A disabled tool tip shows no text.
        /// </summary>
        private void ShowState()
        {
            string toolTipText = m_toolTipEnabled ? m_toolTipText : null;
            if (base.Image != m_image)
            {
                base.Image = m_image;
            }
            if (base.ToolTipText != toolTipText)
            {
                base.ToolTipText = toolTipText;
            }
            if (base.Enabled != m_enabled)
            {
                base.Enabled = m_enabled;
            }
        }
        #endregion
    }
}
