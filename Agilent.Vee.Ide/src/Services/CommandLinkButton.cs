/*
 * Shows a command's tooltip text in the status bar while the mouse is over this toolbar button
 * link, and puts the ready text back when the mouse leaves. The status bar is looked up from the
 * service manager on every enter and leave. The visible, group-start and command members reach the
 * base link only through the explicit ICommandLink implementation.
 */
using System.Windows.Forms;

using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Services {
    /// <summary>
    /// Implements ICommandLink as BarButton 
    /// </summary>
    public class CommandLinkButton : ActiproSoftware.UIStudio.Bar.BarButtonLink, ICommandLink, ICommandLinkButton {
        public CommandLinkButton(ActiproSoftware.UIStudio.Bar.BarButtonCommand command) : base(command) {
        }

        protected override void OnMouseEnter(MouseEventArgs e) {
            base.OnMouseEnter(e);
            // If no status-bar service is registered, or it is not an IStatusBar, the 'as' cast
            // gives null and the hover message is skipped.
            IStatusBar statusBar = ServiceManager.Instance.GetService(typeof(SStatusBar)) as IStatusBar;
            if (statusBar != null) {
                statusBar.WriteStatus(this.Command.ToolTipText);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e) {
            base.OnMouseLeave(e);
            IStatusBar statusBar = ServiceManager.Instance.GetService(typeof(SStatusBar)) as IStatusBar;
            if (statusBar != null) {
                // The fixed ready text is written, not whatever the status bar showed before the
                // hover, so an earlier message is not restored.
                statusBar.WriteStatus(Properties.Resources.StatusBar_DisplayReadyText);
            }
        }

        #region ICommandLink Members

        bool ICommandLink.Visible {
            get {
                return this.Visible;
            }
            set {
                // The base property is written only when the value actually changes.
                if (this.Visible != value) {
                    this.Visible = value;
                }
            }
        }

        bool ICommandLink.BeginGroup {
            get {
                return this.BeginAGroup;
            }
            set {
                if (this.BeginAGroup != value) {
                    this.BeginAGroup = value;
                }
            }
        }

        ICommand ICommandLink.Command {
            get {
                // The 'as' cast returns null rather than throwing when the underlying command does
                // not implement ICommand.
                return this.CommandCore as ICommand;
            }
        }

        #endregion
    }
}
