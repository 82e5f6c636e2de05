using System.Windows.Forms;

namespace Agilent.Vee.UIControls
{
    /// <summary>
    /// Lists the XY trace line types in XyLineTypeConverter's order, LINE_NONE first.
    /// </summary>
    public class DotNetXyLineTypeComboBox : ComboBox
    {
        private static readonly string[] s_lineTypeNames =
            { "None", "Solid", "Start Point", "Dot", "Dash", "Dash Dot", "Dash Dot Dot" };

        public DotNetXyLineTypeComboBox(int selectedIndex)
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items.AddRange(s_lineTypeNames);
            SelectedIndex = selectedIndex;
        }
    }
}
