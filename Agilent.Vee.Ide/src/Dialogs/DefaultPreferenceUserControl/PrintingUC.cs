/*
 * Keeps one entry per screen element, each holding its shade as an index into the shade combo box,
 * beside a magnification box and four page check boxes. The engine fills both lists with
 * AddScreenElement and AddGrayscaleElement. Selecting an element shows its shade, and choosing a
 * shade stores it on the selected element and marks that element. ApplyChangedPrintingElement then
 * passes only the marked elements to the engine and clears their marks. The magnification and the
 * check boxes go to and from the user settings through the base page's Save and Reset, but the
 * element shades are not written there.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The Printing page: the gray shade each screen element prints in, the magnification and the
    /// pages printed with a program. The engine lists the screen elements and the shades.
    /// </summary>
    public class PrintingUC : PreferenceUserControl
    {
        /// <summary>
        /// A screen element with the shade it prints in; Changed marks the ones to hand to the
        /// engine.
        /// </summary>
        private class ScreenElement
        {
            public string Text;
            /// <summary>
            /// An index into the shade combo box, not a shade value; -1, or a number past the box's
            /// last item, shows no shade.
            /// </summary>
            public int Grayscale;
            /// <summary>
            /// Set by the Grayscale setter and cleared by ApplyChangedPrintingElement.
            /// </summary>
            public bool Changed;

            public override string ToString()
            {
                return Text;
            }
        }

        private ListBox m_screenElementListBox;
        private ComboBox m_grayscaleComboBox;
        private NumericUpDown m_magnificationNumber;
        private CheckBox m_printCoverPageCheckBox;
        private CheckBox m_printHeaderIndexPageCheckBox;
        private CheckBox m_printProgramExplorerCheckBox;
        private CheckBox m_printIOConfigurationCheckBox;

        public PrintingUC(DefaultPreferencesDialog hostDialog)
            : base(hostDialog)
        {
            FlowLayoutPanel group = AddGroup("Screen Elements");
            m_screenElementListBox = new ListBox();
            m_screenElementListBox.Size = new System.Drawing.Size(240, 96);
            group.Controls.Add(m_screenElementListBox);
            m_grayscaleComboBox = AddComboBox(group, "Prints in:");
            m_screenElementListBox.SelectedIndexChanged += new EventHandler(HandleScreenElementSelected);
            // SelectionChangeCommitted fires only on a choice the user makes, so ShowGrayscale
            // setting the index in code does not loop back into HandleGrayscaleChosen and mark the
            // element.
            m_grayscaleComboBox.SelectionChangeCommitted += new EventHandler(HandleGrayscaleChosen);

            group = AddGroup("Printing");
            // Range 0.1 to 10 with two decimals; SetNumber clamps values outside it.
            m_magnificationNumber = AddNumber(group, "Magnification:", 0.1m, 10m, 2);
            m_printCoverPageCheckBox = AddCheckBox(group, "Print a cover page");
            m_printHeaderIndexPageCheckBox = AddCheckBox(group, "Print a header and index page");
            m_printProgramExplorerCheckBox = AddCheckBox(group, "Print the program explorer");
            m_printIOConfigurationCheckBox = AddCheckBox(group, "Print the I/O configuration");
        }

        #region Screen Elements
        /// <summary>
        /// Adds a screen element at the index with the shade it prints in.
        /// </summary>
        public void AddScreenElement(string text, int index, int selectedIndex)
        {
            ScreenElement element = new ScreenElement();
            element.Text = text;
            // The third parameter is the shade index, not a list position.
            element.Grayscale = selectedIndex;
            // An index past the end appends: index 5 with two items inserts at position 2.
            m_screenElementListBox.Items.Insert(Math.Min(index, m_screenElementListBox.Items.Count), element);
        }

        /// <summary>
        /// Adds a gray shade at the index.
        /// </summary>
        public void AddGrayscaleElement(string text, int index)
        {
            m_grayscaleComboBox.Items.Insert(Math.Min(index, m_grayscaleComboBox.Items.Count), text);
        }

        /// <summary>
        /// Selects the screen element with the text; another text leaves the selection.
        /// </summary>
        public void SelectElement(string text)
        {
            // Compares whole texts with ==, which is ordinal and case-sensitive, so when texts
            // repeat the first match wins.
            foreach (ScreenElement element in m_screenElementListBox.Items)
            {
                if (element.Text == text)
                {
                    // When this changes the selection, SelectedIndexChanged fires and the shade
                    // box follows.
                    m_screenElementListBox.SelectedItem = element;
                    return;
                }
            }
        }

        /// <summary>
        /// Hands the engine the shade of every element changed since the last time.
        /// </summary>
        public void ApplyChangedPrintingElement()
        {
            foreach (ScreenElement element in m_screenElementListBox.Items)
            {
                if (element.Changed)
                {
                    // Sends one element at a time, as its text and shade index.
                    VeerunNativeMethods.defPrefParsePrintingSettings(element.Text, element.Grayscale);
                    // With the mark cleared, a second call without new choices sends nothing.
                    element.Changed = false;
                }
            }
        }

        /// <summary>
        /// The position of the selected screen element, or -1.
        /// </summary>
        public int CurrentIndex
        {
            get { return m_screenElementListBox.SelectedIndex; }
        }

        /// <summary>
        /// The shade of the selected screen element, or -1 when none is selected.
        /// </summary>
        public int Grayscale
        {
            get
            {
                ScreenElement element = m_screenElementListBox.SelectedItem as ScreenElement;
                return element == null ? -1 : element.Grayscale;
            }
            set
            {
                ScreenElement element = m_screenElementListBox.SelectedItem as ScreenElement;
                // With no element selected the value is dropped.
                if (element != null)
                {
                    element.Grayscale = value;
                    // Every set marks the element, even when the shade is the one it already had.
                    element.Changed = true;
                    ShowGrayscale(value);
                }
            }
        }

        private void ShowGrayscale(int grayscale)
        {
            // A shade past the box clears it: with four shades, 5 shows nothing, and -1 shows
            // nothing as well.
            m_grayscaleComboBox.SelectedIndex = grayscale < m_grayscaleComboBox.Items.Count ? grayscale : -1;
        }

        private void HandleScreenElementSelected(object sender, EventArgs e)
        {
            // With no selection Grayscale is -1, which empties the shade box.
            ShowGrayscale(Grayscale);
        }

        private void HandleGrayscaleChosen(object sender, EventArgs e)
        {
            // Stores the user's choice on the selected element and marks it for the next
            // ApplyChangedPrintingElement.
            Grayscale = m_grayscaleComboBox.SelectedIndex;
        }
        #endregion

        #region Properties
        public double Magnification
        {
            get { return (double)m_magnificationNumber.Value; }
            // Out-of-range values are clamped: 20 shows as 10, and 0 shows as 0.1.
            set { SetNumber(m_magnificationNumber, (decimal)value); }
        }

        public bool PrintCoverPage
        {
            get { return m_printCoverPageCheckBox.Checked; }
            set { m_printCoverPageCheckBox.Checked = value; }
        }

        public bool PrintHeaderIndexPage
        {
            get { return m_printHeaderIndexPageCheckBox.Checked; }
            set { m_printHeaderIndexPageCheckBox.Checked = value; }
        }

        public bool PrintProgramExplorer
        {
            get { return m_printProgramExplorerCheckBox.Checked; }
            set { m_printProgramExplorerCheckBox.Checked = value; }
        }

        public bool PrintIOConfiguration
        {
            get { return m_printIOConfigurationCheckBox.Checked; }
            set { m_printIOConfigurationCheckBox.Checked = value; }
        }
        #endregion

        protected override void WriteConfiguration(IUserSettings userSettings)
        {
            // Only the magnification and the four page options are saved; the shades reach the
            // engine through ApplyChangedPrintingElement.
            Write(userSettings, Resources.PrintingUC_PrintingMagnificationConfig, Magnification);
            Write(userSettings, Resources.PrintingUC_PrintCoverPageConfig, PrintCoverPage);
            Write(userSettings, Resources.PrintingUC_PrintHeaderIndexPageConfig, PrintHeaderIndexPage);
            Write(userSettings, Resources.PrintingUC_PrintProgramExplorerConfig, PrintProgramExplorer);
            Write(userSettings, Resources.PrintingUC_PrintIOConfigurationConfig, PrintIOConfiguration);
        }

        protected override void ReadConfiguration(IUserSettings userSettings)
        {
            // Defaults when never saved: magnification 1.0, with the cover, header and index, and
            // explorer pages on and the I/O configuration off.
            Magnification = Read(userSettings, Resources.PrintingUC_PrintingMagnificationConfig, 1.0);
            PrintCoverPage = Read(userSettings, Resources.PrintingUC_PrintCoverPageConfig, true);
            PrintHeaderIndexPage = Read(userSettings, Resources.PrintingUC_PrintHeaderIndexPageConfig, true);
            PrintProgramExplorer = Read(userSettings, Resources.PrintingUC_PrintProgramExplorerConfig, true);
            PrintIOConfiguration = Read(userSettings, Resources.PrintingUC_PrintIOConfigurationConfig, false);
        }
    }
}
