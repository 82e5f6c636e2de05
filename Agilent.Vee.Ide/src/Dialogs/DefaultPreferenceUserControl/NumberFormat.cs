namespace Agilent.Vee.Ide.Dialogs.DefaultPreferenceUserControl
{
    /// <summary>
    /// The unit of angles in trigonometric functions.
    /// </summary>
    public enum TriggerMode
    {
        Degrees,
        Radians,
        Gradians
    }

    /// <summary>
    /// How integers are shown.
    /// </summary>
    public enum NumberFormat
    {
        Binary,
        Decimal,
        Hexadecimal,
        Octal
    }

    /// <summary>
    /// How real numbers are shown.
    /// </summary>
    public enum RealFormat
    {
        Engineering,
        Fixed,
        Scientific,
        Standard
    }

    /// <summary>
    /// Where help on .NET types is read: the help installed on this computer or the online help.
    /// </summary>
    public enum HelpResourcesType
    {
        Local,
        Online
    }

    /// <summary>
    /// An integer format in the Number page's combo box, shown by its text.
    /// </summary>
    public class NumberFormatElement
    {
        private readonly string m_text;
        private readonly NumberFormat m_numberFormat;

        public NumberFormatElement(string text, NumberFormat numberFormat)
        {
            m_text = text;
            m_numberFormat = numberFormat;
        }

        public NumberFormat NumberFormat
        {
            get { return m_numberFormat; }
        }

        public override string ToString()
        {
            return m_text;
        }
    }

    /// <summary>
    /// A real format in the Number page's combo box, shown by its text.
    /// </summary>
    public class RealFormatElement
    {
        private readonly string m_text;
        private readonly RealFormat m_realFormat;

        public RealFormatElement(string text, RealFormat realFormat)
        {
            m_text = text;
            m_realFormat = realFormat;
        }

        public RealFormat RealFormat
        {
            get { return m_realFormat; }
        }

        public override string ToString()
        {
            return m_text;
        }
    }
}
