/*
 * Defines six preference node types on top of DefaultPreferencesNode. Each one passes its display
 * text and a UserControl to the base constructor. Each exposes that control through a TagControl
 * property typed to its own control class. Each overrides Rank with a constant: 1 for the Matlab
 * and web server nodes, 2 for the rest.
 */
using System.Windows.Forms;

using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Dialogs;
using Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl;

namespace Agilent.Vee.Ide.Dialogs
{
    internal class MatlabNode : DefaultPreferencesNode
    {

        /// <summary>
        /// The parameter accepts any UserControl, so nothing here checks that it is a MatlabUC.
        /// </summary>
        public MatlabNode(string text, UserControl matlabUserControl)
            : base(text, matlabUserControl)
        {
        }

        /// <summary>
        /// This hides the base TagControl and casts it with "as", so it returns null if the stored
        /// control is not a MatlabUC. Callers holding a DefaultPreferencesNode reference still get
        /// the base, untyped member.
        /// </summary>
        public MatlabUC TagControl
        {
            get { return base.TagControl as MatlabUC; }

        }

        /// <summary>
        /// Returns 1, the same value as WebServerNode; the other four node types return 2.
        /// </summary>
        public override int Rank
        {
            get
            {
                return 1;
            }
        }

    }

    internal class NumberNode : DefaultPreferencesNode
    {

        public NumberNode(string text, UserControl numberUserControl)
            : base(text, numberUserControl)
        {

        }

        /// <summary>
        /// Returns null unless the control passed to the constructor is a NumberUC.
        /// </summary>
        public NumberUC TagControl
        {
            get { return base.TagControl as NumberUC; }

        }

        public override int Rank
        {
            get
            {
                return 2;
            }
        }
    }

    internal class PrintingNode : DefaultPreferencesNode
    {

        public PrintingNode(string text, UserControl printingUserControl)
            : base(text, printingUserControl)
        {

        }

        /// <summary>
        /// Returns null unless the control passed to the constructor is a PrintingUC.
        /// </summary>
        public PrintingUC TagControl
        {
            get { return base.TagControl as PrintingUC; }

        }

        public override int Rank
        {
            get
            {
                return 2;
            }
        }
    }

    internal class ViewPreferencesNode : DefaultPreferencesNode
    {

        public ViewPreferencesNode(string text, UserControl viewPrefUserControl)
            : base(text, viewPrefUserControl)
        {

        }

        /// <summary>
        /// Returns null unless the control passed to the constructor is a ViewUC.
        /// </summary>
        public ViewUC TagControl
        {
            get { return base.TagControl as ViewUC; }

        }

        public override int Rank
        {
            get
            {
                return 2;
            }
        }
    }

    internal class WebServerNode : DefaultPreferencesNode
    {
        public WebServerNode(string text, UserControl webServerUserControl)
            : base(text, webServerUserControl)
        {
        }

        public WebServerUC TagControl
        {
            // Returns null unless the control passed to the constructor is a WebServerUC.
            get { return base.TagControl as WebServerUC; }

        }

        public override int Rank
        {
            get
            {
                return 1;
            }
        }
    }

    internal class HelpNode : DefaultPreferencesNode
    {
        public HelpNode(string text, UserControl helpUserControl)
            : base(text, helpUserControl)
        {
        }

        public HelpUC TagControl
        {
            // Returns null unless the control passed to the constructor is a HelpUC.
            get { return base.TagControl as HelpUC; }

        }

        public override int Rank
        {
            get
            {
                return 2;
            }
        }
    }
}
