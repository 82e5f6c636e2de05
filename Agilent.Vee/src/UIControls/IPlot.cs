using System;

namespace Agilent.Vee.UIControls
{
	/// <summary>
	/// Represent the physical type of a pin.
	/// </summary>
	public enum PinType
	{
		DataInput,	// InputPin
		DataOutput,	// OutputPin
		ControlInput,	// EventPin
		/// <summary>
		/// Gives the count of pin types, which is 3; it is not a real pin type.
		/// </summary>
		NumOfPinType
	}

	/// <summary>
	/// DataType and Dimension are plain native integer codes.
	/// </summary>
	public struct DataTypeSchema
	{
	    public Int32 DataType;
	    public Int32 Dimension;
	}
}
