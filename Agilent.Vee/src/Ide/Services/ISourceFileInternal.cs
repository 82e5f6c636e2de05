namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of SourceFile.
	/// </summary>
	public interface ISourceFileInternal
	{
		/// <summary>
		/// The path of the file as it was last loaded or saved.
		/// </summary>
		string FileName{ get; }
	}
}
