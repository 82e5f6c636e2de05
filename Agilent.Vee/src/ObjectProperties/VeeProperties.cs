using System.Runtime.CompilerServices;

/// <summary>
/// This file contains the structures/classes used in propety editing Vee models.
// Note they shall be keep in sync with the c++ code in Vee/Src/Core/Vpropsui.h.
/// </summary>
namespace Agilent.Vee.ObjectProperties
{
	/// <!-- The values must be synced with VEE_PROPERTY_TYPE -->
	public enum VeePropertyType
	{
		// no host impact
		Prop_String                 = 1, 	
		/// <summary>
		/// Every value must equal its native counterpart; the gaps at 20 and 22 must stay unused,
		/// because reusing them would send wrong types across the boundary.
		/// </summary>
		Prop_QString                = 2,
		Prop_QEscapedString         = 3,	
		Prop_Long                   = 4,	
		Prop_Double                 = 5,	
		Prop_Multiline              = 6,	
		Prop_Color                  = 7,	
		Prop_Font                   = 8,	
		Prop_Font_Allow_Resize      = 9,	
		Prop_Boolean                = 10,	
		Prop_Enum                   = 11,	
		Prop_Enum_Runtime           = 12,	
		Prop_Class                  = 13,	
		Prop_2Int32s                = 14,	
		Prop_2Real64s               = 15,	
		Prop_Complex                = 16,	
		Prop_PComplex               = 17,	
		Prop_Size                   = 18,	
		Prop_Location               = 19,	
		Prop_PropList               = 21,
		Prop_LineType               = 23,	
		Prop_PointType              = 24,	
		// have host impact
		Prop_Picture                = 25,    
		Prop_NumberFormat           = 26,    
		Prop_NumberFormatRecord     = 27,
		Prop_XyScales               = 28,
		Prop_LongLong               = 29,
		Prop_Container              = 30,
		Prop_Word                   = 31,
		Prop_XyTraces               = 32
	}

#region XYPLOT
	internal enum XyLineTypeEnum
	{
		/// <summary>
		/// Starts at 11 to match the native values, so LINE_SOLID is 12 and LINE_DASHDOTDOT is 17.
		/// </summary>
		LINE_NONE = 11,
		LINE_SOLID,
		LINE_STARTPT,
		LINE_DOT,
		LINE_DASH,
		LINE_DASHDOT,
		LINE_DASHDOTDOT,

		/// <summary>
		/// The valid range runs from 12 to 17, which leaves LINE_NONE outside it.
		/// </summary>
		LINETYPE_MIN = LINE_SOLID,
		LINETYPE_MAX = LINE_DASHDOTDOT
	}

	/// <!-- The values must be synced with DataPointType in BasePlot.h -->
	internal enum XyPointTypeEnum
	{
		/// <summary>
		/// Values run from 0 to 17 in declaration order, so inserting a member in the middle shifts
		/// every later one away from its native value.
		/// </summary>
		DATA_POINT_NONE = 0,
		DATA_POINT_DIAMOND,
		DATA_POINT_BOX,
		DATA_POINT_X,
		DATA_POINT_PLUS,
		DATA_POINT_SPIKE,
		DATA_POINT_FILL,
		DATA_POINT_TRIANGLE,
		DATA_POINT_TABLE,
		DATA_POINT_STARDAVID,
		DATA_POINT_OCTAGON,
		DATA_POINT_ARROW,
		DATA_POINT_SPLAT,
		DATA_POINT_LINE,
		DATA_POINT_Y,
		DATA_POINT_XBOX,
		DATA_POINT_Z,
		DATA_POINT_HOUR,

		DATA_POINT_MAX = DATA_POINT_HOUR
	}
#endregion
}
