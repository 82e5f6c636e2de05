using System;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of the Most Recently Used Windows.
	/// </summary>
	public interface IMruWindowsInternal
	{
		/// <summary>
		/// The list is rebuilt by clearing it and then adding each window at its index.
		/// </summary>
		void RemoveAll();
		void Add( int index, IntPtr aVeeWindow ); 
	}
}
