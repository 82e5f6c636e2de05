/*
 * Provides a single-line text editor for typing instrument SCPI commands, with pop-up completion
 * lists and parameter hints drawn from a command tree that is loaded from an XML command file.
 * Setting ScpiXmlFileName fills m_scpiTree, and every later pop-up reads that tree. Typed keys and
 * key releases decide whether to show a command member list (BuildMemberList), parameter hints
 * with candidate values (BuildInsightInfo), or, after a command is picked, a suffix list
 * (OnIntelliPromptMemberListClosed). The pop-up kind is told apart by MemberList.ImageList: it is
 * set only for command lists and cleared for suffix and value lists. Escape, Enter and Tab that
 * the pop-ups do not use are posted to the parent window.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.Win32Interop;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.Drawing;
using System.Drawing;
using Agilent.Vee.DotNetScpiEditBox;
using System.Xml.Schema;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using Agilent.Vee.UIControls;

namespace Agilent.Vee.UIControls
{
    public class DotNetScpiEditBox : SyntaxEditor
    {

        #region Private Filed
        
        /// <summary>
        /// A trailing quote in the text keeps the caret one character before it in the constructor.
        /// </summary>
        private const string c_quotation = "\"" ; //"""
        private const string c_parameter = "parameter";

        private const int WM_DESTROY = 0x0002;
        private const int WM_RBUTTONDOWN = 0x0204;

        // PERF: nint ==> IntPtr to remove PUB_ItfUsage warning
        private IntPtr m_parentHandle;
        /// <summary>
        /// Created on first read of IconImageList and reused after that.
        /// </summary>
        private ImageList m_imageList;
        private string m_scpiFileName;
        /// <summary>
        /// One tree per editor, filled in place by ScpiBuilder each time ScpiXmlFileName is set;
        /// member lists, suffix lists and parameter hints all read from it.
        /// </summary>
        private ScpiTree m_scpiTree;

        /// <summary>
        /// Static, so it is shared by every editor in the process: the "Using ... as the SCPI
        /// command file" message is written only when the resolved file differs from the one the
        /// last editor used.
        /// </summary>
        private static string s_lastXmlFilePath = string.Empty;
        #endregion

        #region Constructor
        // PERF: nint ==> IntPtr to remove PUB_ItfUsage warning
        public DotNetScpiEditBox(IntPtr parentHandle, int a, int b, int c, int d)
        {
            // The parent handle is where PostMessage forwards the Escape, Enter and Tab keys that
            // the editor does not use itself.
            this.m_parentHandle = parentHandle;
            this.SetBounds(a, b, c, d);
            this.m_scpiFileName = string.Empty;
            this.Caret.InsertWidth = 1;
            this.SelectionMarginWidth = 0;
            this.IndicatorMarginVisible = false;
            this.IndentationGuidesVisible = false;
            this.HideSelection = true;
            this.SplitType = SyntaxEditorSplitType.None;
            this.ScrollBarType = (ScrollBarType)6;
            this.SplitType = SyntaxEditorSplitType.None;
            this.BracketHighlightingVisible = true;
            this.BracketHighlightingInclusive = true;
            this.IntelliPrompt.MemberList.CaseSensitiveMatch = false;
            this.AcceptsTab = false;
            // These characters keep the member list open and matching while typed, so wildcard,
            // query and quote characters do not close it.
            this.IntelliPrompt.MemberList.AllowedCharacters.Add('?');
            this.IntelliPrompt.MemberList.AllowedCharacters.Add('*');
            this.IntelliPrompt.MemberList.AllowedCharacters.Add('"');
            // The editor holds one command line, so Enter never splits the text and is free to be
            // forwarded to the parent.
            Document.Multiline = false;
            m_scpiTree = new ScpiTree();

            VisualStudio2005SyntaxEditorRenderer renderer = new VisualStudio2005SyntaxEditorRenderer();
            renderer.Border = new SimpleBorder(SimpleBorderStyle.ThinRaised25DClassic, System.Drawing.SystemColors.Control);
            this.Renderer = renderer;

            // With text such as "MEAS" in quotes (6 characters), the caret goes to offset 5, just
            // inside the closing quote; without a trailing quote it goes to the end.
            if (this.Text.Length >= 1)
            {
                this.Caret.Offset = this.Text.EndsWith(c_quotation) ? this.Text.Length - 1 : this.Text.Length;
            }
        }
        #endregion

        #region Protected Events

        public bool ReadOnly
        {
            get { return Document.ReadOnly; }
            set { Document.ReadOnly = value; }

        }

        // PERF: nint ==> IntPtr to remove PUB_ItfUsage warning
        public IntPtr ParentHandle
        {
            get { return this.m_parentHandle; }
        }

        public bool CanUndo
        {
            get
            {
                return Document.UndoRedo.CanUndo;
            }
        }

        public bool CanRedo
        {
            get
            {
                return Document.UndoRedo.CanRedo;
            }
        }

        public string UndoActionName
        {
            get
            {
                if(CanUndo)
                {
                    // The most recent undoable action is at the last index of the undo stack; null
                    // is returned when nothing can be undone.
                    return Document.UndoRedo.UndoStack.GetName(this.Document.UndoRedo.UndoStack.Count - 1);
                }
                return null;
                
            }
        }

        public string RedoActionName
        {
            get
            {
                if(CanRedo)
                    return Document.UndoRedo.RedoStack.GetName(this.Document.UndoRedo.RedoStack.Count - 1);
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the file Name for the scpi.
        /// </summary>
        /// <value></value>
        public string ScpiXmlFileName
        {
            get { return m_scpiFileName; }
            set
            {
                // The value is stored before the extension check, so a name such as "dmm" becomes
                // "dmm.xml"; null or empty names are stored unchanged and still passed on to
                // BuildScpiTree.
                m_scpiFileName = value;
                //if the xml file name does not end with .xml, it will add .xml at the end
                if (!string.IsNullOrEmpty(m_scpiFileName) && !(m_scpiFileName.EndsWith(".xml")))
                {
                    m_scpiFileName += ".xml";
                }
                // The tree is rebuilt on every set, even when the name has not changed.
                BuildScpiTree(m_scpiFileName);
            }
        }

        /// <summary>
        /// Filters raw window messages before the editor sees them, so key and mouse handling here
        /// takes effect ahead of the editor's own processing.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            switch (message.Msg)
            {
                case WM_DESTROY:
                    // When the window is destroyed, any open parameter tooltip is hidden so it
                    // does not outlive the editor.
                    if ((this.IntelliPrompt != null) && (this.IntelliPrompt.ParameterInfo != null))
                    {
                        IntelliPrompt.ParameterInfo.Hide();
                    }
                    break;
                case NativeConstants.WM_KEYDOWN:
                    // Escape with no member list open is posted to the parent and also still
                    // passed to the base editor; when a list is open, Escape is left to the editor
                    // to close the list.
                    if (((int)message.WParam == (int)Keys.Escape) && (!(IntelliPrompt.MemberList.Visible)))
                    {
                        Win32NativeMethods.PostMessage(this.m_parentHandle, message.Msg, (int)message.WParam, (int)message.LParam);
                    }
                    else if (((int)message.WParam == (int)Keys.Enter) || ((int)message.WParam == (int)Keys.Tab))
                    {
                        // Enter or Tab with no list open is posted to the parent and swallowed by
                        // the early return, so the editor never inserts a tab or handles Enter
                        // itself. With a list open, both keys reach the editor to commit the
                        // selection.
                        if (!(IntelliPrompt.MemberList.Visible))
                        {
                            Win32NativeMethods.PostMessage(this.m_parentHandle, message.Msg, (int)message.WParam, (int)message.LParam);
                            return;
                        }
                    }
                    break;
                case NativeConstants.WM_LBUTTONDOWN:
                // Any left or right click cancels an open member list, so no item is inserted.
                case WM_RBUTTONDOWN:
                    if (this.IntelliPrompt.MemberList.Visible)
                        this.IntelliPrompt.MemberList.Abort();
                    break;
                default:
                    break;
            }
            base.WndProc(ref message);
        }

        /// <summary>
        /// Runs after the key is processed. It finishes a command completion on Tab, or opens a
        /// pop-up on Ctrl+Space.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // With text selected, no pop-up is opened or completed.
            if (!string.IsNullOrEmpty(SelectedView.SelectedText))
                return;                       

            // A non-null ImageList means the open list is a command list from BuildMemberList;
            // suffix and value lists clear it, so Tab does not force-complete those here.
            if ((e.KeyCode == Keys.Tab) && (this.IntelliPrompt.MemberList.Visible) && (this.IntelliPrompt.MemberList.SelectedItem != null)
                && (this.IntelliPrompt.MemberList.ImageList != null))
            {
                IntelliPrompt.MemberList.Complete();
                return;
            }

            // show member list
            if (e.Control && !e.Shift && (e.KeyCode == Keys.Space) && (!IntelliPrompt.MemberList.Visible))
            {
                // Ctrl+Space inside a parameter area shows parameter hints; anywhere else it lists
                // the commands available at the caret.
                if (FormatScpiCommand.IsInParameter(Text, Caret.Offset))
                {
                    BuildInsightInfo();
                }
                else
                {
                    BuildMemberList(Text);
                }
            }
        }

        /// <summary>
        /// Chooses the pop-up for each typed character. The checks run in order, and the first
        /// match returns, so '*' and ':' always open the command list even inside parameters.
        /// </summary>
        protected override void OnKeyTyped(KeyTypedEventArgs e)
        {
            base.OnKeyTyped(e);

            // if show member list, we will not care about pramaterInfo
            if (this.IntelliPrompt.MemberList.Visible) return;

            // if showing paramterInfo, close it
            if (this.IntelliPrompt.ParameterInfo.Visible)
            {
                // Any typed character closes an open parameter hint, and the steps below may open
                // it again for the new caret position.
                this.IntelliPrompt.ParameterInfo.Hide();
            }

            if ((e.KeyChar == '*') || (e.KeyChar == ':'))
            {                
                this.BuildMemberList(this.Text);                
                return;
            }
            if ((e.KeyChar == '"'))
            {
                // A quote opens the command list only when it is the first and only character,
                // i.e. the start of a new command string.
                if (this.Text.Length == 1)
                {
                    this.BuildMemberList(this.Text);
                }
                return;
            }

            // if the scpiString is "command param,..." with a ' ' or a ',' at the end, or the cativated item is a parameter
            if ((e.KeyChar == ' ') || (e.KeyChar == ','))
            {
                 // A space after a command or a comma between parameters moves to the next
                 // parameter, so the hint is rebuilt for the new position.
                 BuildInsightInfo();      
                return;
            }

            // '!' and '+' are accepted without any pop-up.
            if ((e.KeyChar == '!') || (e.KeyChar == '+'))
                return; //for backwords compability.
            if (!Char.IsLetter(e.KeyChar))
                return; //If the current is not a letter, there won't be stick or member list anymore.

            //if the action was add letter
            if (FormatScpiCommand.IsInParameter(Text, Caret.Offset))
            {
                // A letter typed inside the parameter part refreshes the hint and its list of
                // allowed values.
                BuildInsightInfo();
                return;
            }

            if (FormatScpiCommand.ShouldPopUpMemberListFromCmdPerspect(Text, Caret.Offset))
            {
                    // Otherwise the command list opens only when FormatScpiCommand decides the
                    // caret is at a spot where a command keyword is expected.
                    BuildMemberList(this.Text);
                    return;
            }
        }

        /// <summary>
        /// After a command is chosen from a command list, rewrites the text into its formatted
        /// form, keeps the caret on the same character, and then offers the command's suffixes if
        /// it has any.
        /// </summary>
        protected override void OnIntelliPromptMemberListClosed(System.ComponentModel.CancelEventArgs e)
        {
            base.OnIntelliPromptMemberListClosed(e);
            // Cancelled lists and suffix or value lists (ImageList null) skip this step, so
            // closing a suffix list does not reformat the text or open another suffix list.
            if ((e.Cancel) || (string.IsNullOrEmpty(this.Text)) || (this.IntelliPrompt.MemberList.ImageList == null))
                return;

            int oldOffset = this.Caret.Offset;
            string strText = this.Text;
            this.Text = FormatScpiCommand.FormatCommand(this.Text);
            // IndexOf finds where the old text sits inside the formatted text. For example, if
            // formatting adds one leading character, IndexOf is 1 and a caret at 5 moves to 6. If
            // the old text is not found, IndexOf is -1 and the caret moves one to the left.
            this.Caret.Offset = oldOffset + this.Text.IndexOf(strText);

            // The command node is looked up from the text at the caret; the root or an unknown
            // command has no suffix list.
            ScpiTreeNode commandNode = ScpiTree.GetNodeByCommmandString(m_scpiTree.RootTreeNode, FormatScpiCommand.GetSuffixCommandString(this.Text, this.Caret.Offset));
            if (commandNode == null || commandNode.IsRootNode) return;

            // Suffix items are added without icons, so when this list closes, the ImageList check
            // above stops another round.
            ShowSuffixList(commandNode);
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Shows a command's suffixes in their stored order and with the first item selected; does
        /// nothing when the node has none.
        /// </summary>
        private void ShowSuffixList(ScpiTreeNode cmdNode)
        {
            if ((cmdNode == null) || cmdNode.Suffixs == null || cmdNode.Suffixs.Count == 0)
            {
                return;
            }

            this.IntelliPrompt.MemberList.Clear();
            this.IntelliPrompt.MemberList.Sorted = false;
            // Clearing ImageList marks this as a suffix list for OnKeyUp and
            // OnIntelliPromptMemberListClosed.
            this.IntelliPrompt.MemberList.ImageList = null;

            foreach (string suffix in cmdNode.Suffixs)
            {
                this.IntelliPrompt.MemberList.Add(new IntelliPromptMemberListItem(suffix, -1));
            }

            if (this.IntelliPrompt.MemberList.Count == 0) return;

            this.IntelliPrompt.MemberList.Show();
            this.IntelliPrompt.MemberList.SelectedItem = this.IntelliPrompt.MemberList[0];
        }

        /// <summary>
        /// Fills an item's tooltip text only on first request and stores it on the item, so later
        /// requests return early.
        /// </summary>
        protected override void OnIntelliPromptMemberListItemDescriptionRequested(EventArgs e)
        {
            base.OnIntelliPromptMemberListItemDescriptionRequested(e);
            IntelliPromptMemberListItem item = this.IntelliPrompt.MemberList.SelectedItem;
            if (!String.IsNullOrEmpty(item.Description)) return;
            // cache the Description for the item
            ScpiTreeNode commandNode = item.Tag as ScpiTreeNode;

            // Only command items carry a ScpiTreeNode tag; value items carry a
            // ParamPropertyDescriptor, so the cast gives null and they get no description here.
            // The example, when present, follows a blank line and is escaped together with the
            // description.
            if (commandNode != null)
            {
                item.Description = IntelliPrompt.EscapeMarkupText(commandNode.Description + (String.IsNullOrEmpty(commandNode.ExampleString) ? String.Empty : Environment.NewLine + Environment.NewLine + commandNode.ExampleString));
            }
        }

        /// <summary>
        /// Lists the child nodes of the command that the text before the caret resolves to, sorted,
        /// with icons chosen by command type.
        /// </summary>
        private void BuildMemberList(string itemStr)
        {
            ScpiTreeNode commandNode = ScpiTree.GetNodeByCommmandString(m_scpiTree.RootTreeNode, FormatScpiCommand.GetCommandString(itemStr, Caret.Offset));
            if (commandNode == null)
                return;
            // Setting the icon list marks this as a command list; the icon index from
            // CommandTypeToIcon refers to the order in which IconImageList adds its icons.
            if ((IconImageList != null) && (!Object.ReferenceEquals(IntelliPrompt.MemberList.ImageList, IconImageList)))
                IntelliPrompt.MemberList.ImageList = IconImageList;
            IntelliPrompt.MemberList.Clear();
            IntelliPrompt.MemberList.Sorted = true;
            foreach (ScpiTreeNode treeNode in commandNode.Nodes)
            {
                this. IntelliPrompt.MemberList.Add(new IntelliPromptMemberListItem(treeNode.Text, CommandTypeToIcon.MapCommandTypeToIcon(treeNode.CommandType), treeNode));
            }
            if (IntelliPrompt.MemberList.Count == 0)
                return;
            // When part of a word is already typed, the list is anchored over it so a chosen item
            // replaces it. For example, if the match word is "MEA" with the caret at 4, the list
            // covers offsets 1 to 3. With no partial word, the first item is preselected.
            string matchWord = FormatScpiCommand.GetMatchSentence(Text, Caret.Offset);
            if (!string.IsNullOrEmpty(matchWord))
            {
                IntelliPrompt.MemberList.Show(Caret.Offset - matchWord.Length, matchWord.Length);
            }
            else
            {
                IntelliPrompt.MemberList.Show();
                IntelliPrompt.MemberList.SelectedItem = IntelliPrompt.MemberList[0];
            }
        }

        /// <summary>
        /// Loads the command tree from the named XML file under the program's SCPI XML folder. It
        /// falls back to the common command file when the name is not a valid path or the file
        /// yields no commands. Returns whether any commands were loaded.
        /// </summary>
        private bool BuildScpiTree(string fileName)
        {
            // The folder name is read as an ANSI string from the native runtime, then resolved
            // under the application's startup folder.
            string relativeXmlDirName = Marshal.PtrToStringAnsi(Agilent.Vee.VeerunInterop.VeerunNativeMethods.SCPIXMLDirName());
            string xmlDir = Path.Combine(Application.StartupPath, relativeXmlDirName);
            OutputWindowProxy proxy = new OutputWindowProxyForScpiBox();

            try
            {
                // Path.Combine throws ArgumentException for names with invalid path characters;
                // the name is then reported and the common file under the same folder is used
                // instead.
                xmlDir = Path.Combine(xmlDir, fileName); //If the instrument name is invalid there will be an exception
            }
            catch (ArgumentException)
            {
                proxy.Request(String.Format("Invalid instrument name \"{0}\"", fileName));
                xmlDir = Path.Combine(xmlDir, ScpiBuilder.c_commonFileName);
            }
            ScpiBuilder builder = new ScpiBuilder(m_scpiTree, xmlDir);
            bool result = builder.BuildTree();

            // The retry uses the bare common file name. If that file is missing, the builder's own
            // fallback loads the embedded common definition.
            if (!result)
            {
                builder.XmlFilePath = ScpiBuilder.c_commonFileName;
                result = builder.BuildTree();
            }
            // The file actually used is taken from the builder after loading, since its loader may
            // switch it to the common file name.
            if ( !DotNetScpiEditBox.s_lastXmlFilePath.Equals( builder.XmlFilePath )  )
            {
                DotNetScpiEditBox.s_lastXmlFilePath = builder.XmlFilePath;
                proxy.Request( string.Format("Using \"{0}\" as the SCPI command file.", builder.XmlFilePath ));
            }

            return result;
        }
        
        /// <summary>
        /// Four icons, always added in this order: command, closed folder, open folder, query.
        /// Command-type icon indices refer to this order.
        /// </summary>
        public ImageList IconImageList
        {
            get
            {
                if (this.m_imageList == null)
                {
                    m_imageList = new ImageList();
                    global::System.Drawing.Icon icon = new System.Drawing.Icon(typeof(global::Agilent.Vee.DotNetScpiEditBox.Resource), "Command.ico");
                    m_imageList.Images.Add(icon);
                    icon = new System.Drawing.Icon(typeof(global::Agilent.Vee.DotNetScpiEditBox.Resource), "FolderClosed.ico");
                    m_imageList.Images.Add(icon);
                    icon = new System.Drawing.Icon(typeof(global::Agilent.Vee.DotNetScpiEditBox.Resource), "FolderOpen.ico");
                    m_imageList.Images.Add(icon);
                    icon = new System.Drawing.Icon(typeof(global::Agilent.Vee.DotNetScpiEditBox.Resource), "Query.ico");
                    m_imageList.Images.Add(icon);
                }
                return m_imageList;
            }
        }

        public void Undo()
        {
            Document.UndoRedo.Undo();
        }

        public void Redo()
        {
            Document.UndoRedo.Redo();
        }

        public void SelectedAllText()
        {
            this.SelectedView.Selection.SelectAll();
        }

        /// <summary>
        /// Works out the command and parameter index at the caret, then shows a hint line for that
        /// parameter and a list of its allowed values. It stops silently if there is no command,
        /// the command has no parameter definition, or the caret is past the last parameter.
        /// </summary>
        private void BuildInsightInfo()
        {
            string suffixCommandStr = FormatScpiCommand.GetItemStringForParameter(Text, Caret.Offset);
            if (string.IsNullOrEmpty(suffixCommandStr))
                return;
            ParamsProxy paramsProxy = m_scpiTree.GetParameterProxyObject(suffixCommandStr);
            if (paramsProxy == null)
                return;
            // The position is zero-based against the descriptor list, so a command with two
            // parameters accepts positions 0 and 1 only.
            int currentParameterPos = FormatScpiCommand.GetCurrentParameterPosition(Text, Caret.Offset);
            PropertyDescriptorCollection descriptors = ((ICustomTypeDescriptor)paramsProxy).GetProperties();
            if (currentParameterPos >= descriptors.Count)
                return;
            string parameterString = FormatParameterDescriptionString(descriptors, currentParameterPos);
            if (!string.IsNullOrEmpty(suffixCommandStr))
            {
                // The hint is shown first and the value list after it, so both are visible
                // together.
                BuildParemeterInfoAndShow(parameterString, Caret.Offset);
                BuildAndShowParameter(descriptors[currentParameterPos] as ParamPropertyDescriptor);
            }            
        }
        
        /// <summary>
        /// Builds the hint markup: the command, a space, then the parameters joined by commas.
        /// Required parameters are in angle brackets and optional ones in square brackets and
        /// italics, with the current one in bold. The current parameter's description follows on a
        /// new line.
        /// </summary>
        private string FormatParameterDescriptionString(PropertyDescriptorCollection properties, int currentParameterPos)
        {
            if (properties == null)
            {
                return string.Empty;
            }
            const string space = " ";
            string formatedParameterString = FormatScpiCommand.CommandStringForParameter(Text, Caret.Offset) + space; //command string
            bool isFirstParam = true;
            int iMatchDes = 0;
            ParamPropertyDescriptor selectedParam = null;
            foreach (ParamPropertyDescriptor param in properties)
            {          
                if (string.IsNullOrEmpty(param.DisplayName))
                    continue;
                if (!isFirstParam)
                    formatedParameterString += ", ";
                // iMatchDes counts only parameters that were not skipped. So with required A and
                // optional B and position 1, the text ends "&lt;A&gt;, [<b><i>B</i></b>]".
                if (iMatchDes == currentParameterPos)
                {
                    // selected parameter and unselected parameter are formatted differently
                    selectedParam = param;
                    // Angle brackets are written as entities because the hint text is read as
                    // markup.
                    formatedParameterString += string.Format("{0}{1}{2}", param.IsOptional ? "[<b><i>" : "&lt;<b>", param.DisplayName, param.IsOptional ? "</i></b>]" : "</b>&gt;");
                }
                else
                {
                    formatedParameterString += string.Format("{0}{1}{2}", param.IsOptional ? "[<i style=\"color: gray;\">" : "&lt;", param.DisplayName, param.IsOptional ? "</i>]" : "&gt;");
                }
                iMatchDes++;
                isFirstParam = false;
            }
            // Without global definitions, or when no parameter matched the position, the result is
            // an empty string even though the parameter list was built.
            if (selectedParam != null && m_scpiTree.ScpiGlobalDefinition != null)
            {
                return formatedParameterString + "<br/>" + IntelliPrompt.EscapeMarkupText(Environment.NewLine + selectedParam.Description);
            }
            return string.Empty;
        }

        /// <summary>
        /// Replaces the hint text and shows it anchored 10 characters left of the caret offset.
        /// </summary>
        private void BuildParemeterInfoAndShow(string parameterString, int offset)
        {            
            IntelliPrompt.ParameterInfo.Info.Clear();
            IntelliPrompt.ParameterInfo.Info.Add(parameterString);
            const int shiftCoord = 10;
            IntelliPrompt.ParameterInfo.Show(offset - shiftCoord);
        }

        /// <summary>
        /// Lists the allowed constant values for a parameter's type, sorted. It does nothing when
        /// there are no global definitions or the type has no constants.
        /// </summary>
        private void BuildAndShowParameter(ParamPropertyDescriptor paramDescription)
        {
            if (m_scpiTree.ScpiGlobalDefinition == null)
                return;
            ReadOnlyCollection<string> parameterOptionalValues = m_scpiTree.ScpiGlobalDefinition.ParameterTypeConstants(paramDescription.ParameterTypeRef);
            if (parameterOptionalValues == null)
                return;
            IntelliPrompt.MemberList.Clear();
            IntelliPrompt.MemberList.Sorted = true;
            // Clearing ImageList marks this as a value list, so closing it does not reformat the
            // command or show suffixes.
            if (IntelliPrompt.MemberList.ImageList != null)
                IntelliPrompt.MemberList.ImageList = null;
            string shortForm;
            foreach (string longForm in parameterOptionalValues)
            {
                // Values that contain a digit are listed unchanged; others are shortened with
                // GetShorForm. Each item is tagged with the parameter descriptor.
                shortForm = Regex.IsMatch(longForm, "[0-9]") ? longForm : FormatScpiCommand.GetShorForm(longForm);
                IntelliPrompt.MemberList.Add(new IntelliPromptMemberListItem(shortForm, -1, paramDescription));
            }

            if (IntelliPrompt.MemberList.Count == 0)
                return;
            string matchWord = FormatScpiCommand.GetMatchSentence(Text, Caret.Offset);
            if (!string.IsNullOrEmpty(matchWord))
            {
                this. IntelliPrompt.MemberList.Show(Caret.Offset - matchWord.Length, matchWord.Length);
            }
            else
            {
                this.IntelliPrompt.MemberList.Show();
                this.IntelliPrompt.MemberList.SelectedItem = this.IntelliPrompt.MemberList[0];
            }
        }
        #endregion
    }
}
