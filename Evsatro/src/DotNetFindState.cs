/// <summary>
/// State shared by the find-a-type controls.
/// </summary>
public static class DotNetFindState
{
	/// <summary>
	/// Set when a search is started with Enter; the next other key clears it and rewinds a full
	/// progress bar.
	/// </summary>
	public static bool searchStartedByEnter;
}
