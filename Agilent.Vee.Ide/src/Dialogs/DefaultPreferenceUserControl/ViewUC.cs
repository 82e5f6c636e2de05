/*
 * Holds one entry per color element and one per font element, filled by the engine through the Add
 * methods, and shows the selected entry's color or font in the controls beside each list. The
 * color button and the font controls change the selected entry in place and set m_colorsChanged or
 * m_fontsChanged. ApplyChangedColorElement and ApplyChangedFontElement then turn the whole list
 * into one string for the engine and clear the flag. Save writes the text the engine passed to
 * AppendColorString and AppendFontString; Reset hands that saved text back to the engine, empties
 * both lists and asks the engine to refill them.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The View page: the color and the font of each screen element, and color coding of objects.
    /// The engine lists the elements, fonts and sizes, and takes the changes back as strings of
    /// values (elements split by ';', values by ',').
    /// </summary>
    public class ViewUC : PreferenceUserControl
    {
        /// <summary>
        /// A color entry: the engine's default and chosen color indexes, the color shown in the
        /// swatch and its name.
        /// </summary>
        private class ColorElement
        {
            public string Text;
            public string ColorName;
            /// <summary>
            /// Passed to the engine's color dialog and never changed here.
            /// </summary>
            public int DefaultIndex;
            /// <summary>
            /// The index the color dialog returned, sent first for each entry by
            /// ApplyChangedColorElement.
            /// </summary>
            public int SelectedIndex;
            public Color Color;

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// A font entry as shown in the font controls; FontName is matched against the texts in the
        /// font box.
        /// </summary>
        private class FontElement
        {
            public string Text;
            public string FontName;
            public int FontSize;
            public bool IsBold;
            public bool IsItalic;

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Zero until the engine sets ObjcClass; passed to the color coding dialog and the page
        /// refresh calls.
        /// </summary>
        private IntPtr m_objcClass;
        /// <summary>
        /// Set when the color dialog returns for an entry and cleared once the colors are sent.
        /// </summary>
        private bool m_colorsChanged;
        private bool m_fontsChanged;
        /// <summary>
        /// True while HandleFontElementSelected loads an entry into the controls.
        /// </summary>
        private bool m_showingFont;
        /// <summary>
        /// Collects whatever the engine appends, and is written unchanged on Save.
        /// </summary>
        private readonly StringBuilder m_colorString = new StringBuilder();
        private readonly StringBuilder m_fontString = new StringBuilder();

        private ListBox m_colorElementListBox;
        private Panel m_colorPanel;
        private Label m_colorNameLabel;
        private CheckBox m_enableColorCodingCheckBox;
        private ListBox m_fontElementListBox;
        private ComboBox m_fontTypeComboBox;
        private ComboBox m_fontSizeComboBox;
        private CheckBox m_boldCheckBox;
        private CheckBox m_italicCheckBox;

        public ViewUC(DefaultPreferencesDialog hostDialog)
            : base(hostDialog)
        {
            FlowLayoutPanel group = AddGroup("Colors");
            m_colorElementListBox = AddElementList(group);
            // The panel is the swatch: its back color shows the selected entry's color.
            m_colorPanel = AddLabeled(group, "Color:", new Panel());
            m_colorPanel.Size = new Size(48, 16);
            m_colorPanel.BorderStyle = BorderStyle.FixedSingle;
            m_colorNameLabel = new Label();
            m_colorNameLabel.AutoSize = true;
            group.Controls.Add(m_colorNameLabel);
            Button colorButton = new Button();
            colorButton.Text = "Color...";
            group.Controls.Add(colorButton);
            m_enableColorCodingCheckBox = AddCheckBox(group, "Enable color coding of objects");
            Button colorCodingButton = new Button();
            colorCodingButton.Text = "Color Coding...";
            colorCodingButton.AutoSize = true;
            group.Controls.Add(colorCodingButton);

            group = AddGroup("Fonts");
            m_fontElementListBox = AddElementList(group);
            m_fontTypeComboBox = AddComboBox(group, "Font:");
            m_fontSizeComboBox = AddComboBox(group, "Size:");
            m_boldCheckBox = AddCheckBox(group, Resources.ViewUC_BoldString);
            m_italicCheckBox = AddCheckBox(group, Resources.ViewUC_ItalicString);

            m_colorElementListBox.SelectedIndexChanged += new EventHandler(HandleColorElementSelected);
            colorButton.Click += new EventHandler(HandleColorButtonClick);
            // The lambda reads m_objcClass when the button is clicked, so ObjcClass can be set
            // after construction.
            colorCodingButton.Click += delegate { VeerunNativeMethods.defPrefShowColorCodingDialog(m_objcClass); };
            m_fontElementListBox.SelectedIndexChanged += new EventHandler(HandleFontElementSelected);
            // Font and size react only to user choices, while bold and italic react to every
            // change, including changes made in code; that is why HandleFontChanged checks
            // m_showingFont.
            m_fontTypeComboBox.SelectionChangeCommitted += new EventHandler(HandleFontChanged);
            m_fontSizeComboBox.SelectionChangeCommitted += new EventHandler(HandleFontChanged);
            m_boldCheckBox.CheckedChanged += new EventHandler(HandleFontChanged);
            m_italicCheckBox.CheckedChanged += new EventHandler(HandleFontChanged);
        }

        /// <summary>
        /// The engine's object for this dialog, which the color coding calls need.
        /// </summary>
        public IntPtr ObjcClass
        {
            set { m_objcClass = value; }
        }

        public bool EnableColorCoding
        {
            get { return m_enableColorCodingCheckBox.Checked; }
            set { m_enableColorCodingCheckBox.Checked = value; }
        }

        #region Colors
        public void AddColorsScreenElement(string text, int index, string colorName, int defIndex, int selIndex, int r, int g, int b)
        {
            ColorElement element = new ColorElement();
            element.Text = text;
            element.ColorName = colorName;
            element.DefaultIndex = defIndex;
            element.SelectedIndex = selIndex;
            // Color.FromArgb throws when r, g or b lies outside 0 to 255; the alpha is 255.
            element.Color = Color.FromArgb(r, g, b);
            // An index past the end appends.
            m_colorElementListBox.Items.Insert(Math.Min(index, m_colorElementListBox.Items.Count), element);
        }

        /// <summary>
        /// Adds to the color settings the engine keeps with the user settings.
        /// </summary>
        public void AppendColorString(string colorString)
        {
            m_colorString.Append(colorString);
        }

        /// <summary>
        /// Hands the engine every element's color, when one was changed: the color index and its
        /// red, green and blue parts.
        /// </summary>
        public void ApplyChangedColorElement()
        {
            // Nothing is sent until the color dialog has changed an entry.
            if (!m_colorsChanged)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (ColorElement element in m_colorElementListBox.Items)
            {
                // The separator goes before every entry except the first.
                if (sb.Length > 0)
                {
                    sb.Append(Resources.ViewUC_SplitString);
                }
                // Each entry becomes its index, R, G and B; with the class's separators, an entry
                // of index 3 in red and one of index 7 in blue give 3,255,0,0;7,0,0,255.
                sb.Append(string.Join(Resources.ViewUC_SplitElementString, new string[] {
                    element.SelectedIndex.ToString(), element.Color.R.ToString(), element.Color.G.ToString(), element.Color.B.ToString() }));
            }
            // Every entry is sent, not only the changed ones.
            VeerunNativeMethods.defPrefParseColorCoding(sb.ToString());
            m_colorsChanged = false;
        }

        private void HandleColorElementSelected(object sender, EventArgs e)
        {
            ColorElement element = m_colorElementListBox.SelectedItem as ColorElement;
            if (element != null)
            {
                // Shows the stored color and name; with no entry selected the swatch keeps its
                // last color.
                m_colorPanel.BackColor = element.Color;
                m_colorNameLabel.Text = element.ColorName;
            }
        }

        /// <summary>
        /// The engine's color dialog picks the selected element's color.
        /// </summary>
        private void HandleColorButtonClick(object sender, EventArgs e)
        {
            ColorElement element = m_colorElementListBox.SelectedItem as ColorElement;
            // Without a selected entry the dialog is not opened.
            if (element == null)
            {
                return;
            }
            int selectedIndex, r, g, b;
            string colorName;
            // The entry's default index goes in; the chosen index, the color parts and the name
            // come out.
            VeerunNativeMethods.defPrefShowColorDialog(out selectedIndex, element.DefaultIndex, out r, out g, out b, out colorName);
            element.SelectedIndex = selectedIndex;
            element.Color = Color.FromArgb(r, g, b);
            element.ColorName = colorName;
            // Marks the list for the next ApplyChangedColorElement.
            m_colorsChanged = true;
            // Runs the selection handler again so the swatch and name show the new choice.
            HandleColorElementSelected(sender, e);
        }
        #endregion

        #region Fonts
        public void AddFontsScreenElement(string text, int index, string fontName, int fontSize, bool isBold, bool isItalic)
        {
            FontElement element = new FontElement();
            element.Text = text;
            element.FontName = fontName;
            element.FontSize = fontSize;
            element.IsBold = isBold;
            element.IsItalic = isItalic;
            m_fontElementListBox.Items.Insert(Math.Min(index, m_fontElementListBox.Items.Count), element);
        }

        /// <summary>
        /// Adds a font the elements can use; the styles it lacks cannot be chosen with it.
        /// </summary>
        public void AddFontsType(string text, int index, bool canItalic, bool canBold, bool canRegular, int charSet)
        {
            m_fontTypeComboBox.Items.Insert(Math.Min(index, m_fontTypeComboBox.Items.Count), text);
        }

        public void AddFontsSize(string text, int index)
        {
            // Sizes are kept as text; SetFontType and HandleFontChanged convert them to and from
            // int.
            m_fontSizeComboBox.Items.Insert(Math.Min(index, m_fontSizeComboBox.Items.Count), text);
        }

        /// <summary>
        /// Shows the font and size; names the lists do not hold leave their box empty.
        /// </summary>
        public void SetFontType(string fontName, int fontSize)
        {
            // IndexOf gives -1 for a name the box does not hold, which clears the box.
            m_fontTypeComboBox.SelectedIndex = m_fontTypeComboBox.Items.IndexOf(fontName);
            // Matches the size's decimal text exactly: 12 finds "12" but not "12.0".
            m_fontSizeComboBox.SelectedIndex = m_fontSizeComboBox.Items.IndexOf(fontSize.ToString());
        }

        /// <summary>
        /// The position of the selected font element, or -1.
        /// </summary>
        public int CurrentFontDisplayItem
        {
            get { return m_fontElementListBox.SelectedIndex; }
        }

        public void AppendFontString(string fontString)
        {
            m_fontString.Append(fontString);
        }

        /// <summary>
        /// Hands the engine every element's font, when one was changed: the font's index, the size
        /// and whether it is bold and italic.
        /// </summary>
        public void ApplyChangedFontElement()
        {
            if (!m_fontsChanged)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (FontElement element in m_fontElementListBox.Items)
            {
                if (sb.Length > 0)
                {
                    sb.Append(Resources.ViewUC_SplitString);
                }
                // Each entry becomes its font index, size, bold and italic as 1 or 0; a font name
                // the box does not list is sent as -1, as in -1,10,1,0.
                sb.Append(string.Join(Resources.ViewUC_SplitElementString, new string[] {
                    m_fontTypeComboBox.Items.IndexOf(element.FontName).ToString(), element.FontSize.ToString(),
                    element.IsBold ? "1" : "0", element.IsItalic ? "1" : "0" }));
            }
            VeerunNativeMethods.defPrefParseFontSettings(sb.ToString());
            // Cleared so that a later call sends nothing until the next font change.
            m_fontsChanged = false;
        }

        private void HandleFontElementSelected(object sender, EventArgs e)
        {
            FontElement element = m_fontElementListBox.SelectedItem as FontElement;
            if (element == null)
            {
                return;
            }
            // The flag makes HandleFontChanged ignore the CheckedChanged events that the next
            // lines raise, so loading an entry does not mark the fonts changed.
            m_showingFont = true;
            SetFontType(element.FontName, element.FontSize);
            m_boldCheckBox.Checked = element.IsBold;
            m_italicCheckBox.Checked = element.IsItalic;
            m_showingFont = false;
        }

        /// <summary>
        /// A font, size or style chosen by the user goes to the selected element.
        /// </summary>
        private void HandleFontChanged(object sender, EventArgs e)
        {
            FontElement element = m_fontElementListBox.SelectedItem as FontElement;
            if (element == null || m_showingFont)
            {
                return;
            }
            // With nothing chosen in the font box, the entry keeps its font name.
            if (m_fontTypeComboBox.SelectedItem != null)
            {
                element.FontName = (string)m_fontTypeComboBox.SelectedItem;
            }
            int fontSize;
            // A size that is not a whole number keeps the old size: "10.5" fails int.TryParse.
            if (m_fontSizeComboBox.SelectedItem != null && int.TryParse((string)m_fontSizeComboBox.SelectedItem, out fontSize))
            {
                element.FontSize = fontSize;
            }
            // Bold and italic are read from the boxes every time, whichever control changed.
            element.IsBold = m_boldCheckBox.Checked;
            element.IsItalic = m_italicCheckBox.Checked;
            m_fontsChanged = true;
        }
        #endregion

        private static ListBox AddElementList(FlowLayoutPanel group)
        {
            ListBox listBox = new ListBox();
            listBox.Size = new Size(240, 96);
            group.Controls.Add(listBox);
            return listBox;
        }

        protected override void WriteConfiguration(IUserSettings userSettings)
        {
            Write(userSettings, Resources.ViewUC_EnableColorCodingConfig, EnableColorCoding);
            // Writes the text the engine appended, not the lists' current entries.
            Write(userSettings, Resources.ViewUC_ColorCodingConfig, m_colorString.ToString());
            Write(userSettings, Resources.ViewUC_FontConfig, m_fontString.ToString());
        }

        /// <summary>
        /// The saved colors and fonts go back to the engine, which fills the page with them again.
        /// </summary>
        protected override void ReadConfiguration(IUserSettings userSettings)
        {
            EnableColorCoding = Read(userSettings, Resources.ViewUC_EnableColorCodingConfig, false);
            string colors = Read(userSettings, Resources.ViewUC_ColorCodingConfig, string.Empty);
            string fonts = Read(userSettings, Resources.ViewUC_FontConfig, string.Empty);
            // An empty string is the never-saved default, and the engine is not asked to parse it.
            if (colors.Length > 0)
            {
                VeerunNativeMethods.defPrefParseColorCoding(colors);
            }
            if (fonts.Length > 0)
            {
                VeerunNativeMethods.defPrefParseFontSettings(fonts);
            }
            // Clearing first lets the engine's refill add each entry once, not after the old ones.
            m_colorElementListBox.Items.Clear();
            m_fontElementListBox.Items.Clear();
            VeerunNativeMethods.defPrefRefreshColorFontPage(m_objcClass);
        }
    }
}
