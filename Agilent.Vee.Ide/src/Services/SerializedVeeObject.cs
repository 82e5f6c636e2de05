namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// The objects that menus and add-ins create by name (IVeeObjectFactory): each field is an
	/// object's name and its serialized form, the records the engine's "createObject:" message
	/// reads (id 0 is the next free id).
	/// </summary>
	internal static class SerializedVeeObject
	{
		public static readonly string Formula =
			"object 0 Formula Formula\nterminal 0 in A\nterminal 0 out Result\ntext 0 A\n";

		public static readonly string AlphaNumeric =
			"object 0 AlphaNumeric AlphaNumeric\nterminal 0 in Data\n";

		public static readonly string Start =
			"object 0 Start Start\n";
	}
}
