using System;

/// <summary>
/// What a ManagedBrowseInfo member is. AssemblyReflector sets the Member* flags; the select-member
/// dialog reads them under its shorter names, which stand for the same bits.
/// </summary>
[Flags]
public enum MemberKind
{
	MemberConstructor = 0x0001,
	MemberMethod      = 0x0002,
	MemberRead        = 0x0004,
	MemberWrite       = 0x0008,
	MemberEvent       = 0x0010,
	MemberField       = 0x0020,
	MemberConstant    = 0x0040,
	MemberEnum        = 0x0080,
	MemberShared      = 0x0100,
	MemberVoid        = 0x0200,
	MemberDelegate    = 0x0400,
	MemberClass       = 0x0800,
	MemberInterface   = 0x1000,

	Constructor = MemberConstructor,
	/// <summary>Readable or writable property.</summary>
	Property    = MemberRead | MemberWrite,
	Event       = MemberEvent,
	/// <summary>Field, constant or enum value.</summary>
	Field       = MemberField | MemberConstant | MemberEnum,
	Static      = MemberShared,
	Void        = MemberVoid,
	Delegate    = MemberDelegate,
	Class       = MemberClass,
	Interface   = MemberInterface
}

/// <summary>
/// Kind of a type listed by AssemblyReflector.QueryAdvancedAssemblyInfo.
/// </summary>
public enum TypeKind
{
	TypeClass,
	TypeValue,
	TypeInterface,
	TypeEnum
}

/// <summary>
/// Which members AssemblyReflector.QueryAssemblyBrowseInfo lists: all (declared and inherited),
/// those the type declares itself, or its constructors only. The select-member dialog's toolbar
/// uses the second set of names.
/// </summary>
public enum DetailLevel
{
	DetailLevelFull,
	DetailLevelDeclared,
	DetailLevelBrief,

	None            = DetailLevelFull,
	Declaration     = DetailLevelDeclared,
	ConstructorOnly = DetailLevelBrief
}
