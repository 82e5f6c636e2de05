namespace Agilent.Vee.ObjectProperties
{
    /// <summary>
    /// Maps between a trace's line type and its position in the line type list, which runs from
    /// LINE_NONE (position 0) to LINETYPE_MAX.
    /// </summary>
    internal static class XyLineTypeConverter
    {
        /// <summary>
        /// A value outside LINETYPE_MIN..LINETYPE_MAX is shown as LINE_NONE.
        /// </summary>
        public static int IndexForXyLineType(XyLineTypeEnum lineType)
        {
            if (lineType < XyLineTypeEnum.LINETYPE_MIN || lineType > XyLineTypeEnum.LINETYPE_MAX)
            {
                return 0;
            }
            return lineType - XyLineTypeEnum.LINE_NONE;
        }

        public static XyLineTypeEnum XyLineTypeForIndex(int index)
        {
            return XyLineTypeEnum.LINE_NONE + index;
        }
    }
}
