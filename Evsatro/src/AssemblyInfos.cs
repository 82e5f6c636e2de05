using System;
using System.Runtime.InteropServices;

/// <summary>
/// Kind of a type in a tagASSEMTYPEINFO record.
/// </summary>
public enum tagASSEMTYPEKIND
{
	COCLASS,
	VALUETYPE,
	INTERFACE,
	ENUM
}

/// <summary>
/// Native record of one type offered by the select-type dialog. The dialog reads the type's
/// GCHandle as a 32-bit value at byte offset 8, so the layout is explicit.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public unsafe struct tagASSEMTYPEINFO
{
	/// <summary>Full type name, ANSI, e.g. "System.Collections.ArrayList" or "A.B+C".</summary>
	[FieldOffset(0)] public sbyte* name;
	/// <summary>GCHandle of the Type.</summary>
	[FieldOffset(8)] public int type;
	[FieldOffset(12)] public tagASSEMTYPEKIND typeKind;
}

/// <summary>
/// Native record of one assembly offered by the select-type dialog, with its types. The dialog
/// takes an array of these that ends with a record whose name is null.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct tagASSEMBLYINFO
{
	/// <summary>Simple name, ANSI.</summary>
	public sbyte* name;
	/// <summary>Display name (name, version, culture, key token), ANSI.</summary>
	public sbyte* displayName;
	/// <summary>File path, ANSI.</summary>
	public sbyte* location;
	public int numTypes;
	public tagASSEMTYPEINFO* types;
}
