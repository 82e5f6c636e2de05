namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of the FindResults window.
	/// </summary>
	public interface IFindResultsInternal
	{
		// The summary information is used for find, replace, and goto results.
		void SetSummary( string summaryInfo );

		// Sets name of the find (which is either "Find" or "Replace".)
		void SetName( string findName );

		// Sets the scope field, which is either Solution, Library or Program Name.
		void SetScope( string scope );
		
		// True if advance use multiple libraries and programs. False if use the current program.
		void SetAdvance( bool isAdvance );

		// Remove all existing found items.
		void ClearFindData();

		// Sets the entire result.
		void SetFindData( string data, int row, int column );

		// Loads valid data on to the column.
		void DisplayFindData();

		// Enables or disables Find All, Replace All buttons (and Find button if in replace mode)
		void FindButtonState( bool enable );
	}
}
