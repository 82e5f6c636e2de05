namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// One hit of a find: a row of the find results window.
	/// </summary>
	public class FindData
	{
		public string Id { get; set; }
		public string ObjectLocation { get; set; }
		public string ObjectTitle { get; set; }
		public string ObjectType { get; set; }
		public string TextFound { get; set; }
	}
}
