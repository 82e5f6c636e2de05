using System.Windows.Forms;

namespace Agilent.Vee.UIControls
{
    /// <summary>
    /// Lists the XY trace point types; a position in the list is the native point type value,
    /// from DATA_POINT_NONE to DATA_POINT_MAX.
    /// </summary>
    public class DotNetXyPointTypeComboBox : ComboBox
    {
        private static readonly string[] s_pointTypeNames =
        {
            "None", "Diamond", "Box", "X", "Plus", "Spike", "Fill", "Triangle", "Table",
            "Star of David", "Octagon", "Arrow", "Splat", "Line", "Y", "X Box", "Z", "Hour Glass"
        };

        public DotNetXyPointTypeComboBox(int pointType)
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items.AddRange(s_pointTypeNames);
            SelectedIndex = pointType;
        }
    }
}
