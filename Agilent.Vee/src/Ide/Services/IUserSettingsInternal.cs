using System;
using System.Threading;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Internal user settings services.
	/// </summary>
	/// <remarks>
	/// The user settings are saved under Version\RecentFilesStorageId\IDE\UserSettings.
	/// </remarks>
	public interface IUserSettingsInternal
	{	
		// whether it is first time launching after installing Vee
		bool IsFirstTimeLaunching{ get; }

		// the current version home directory, can be used for search an installed file
		// in the current home folder
		string CurrentVersionHomeDir { get; }
		
		// User folder path
		string VeeUserFolderPath { get; }
		
		// Acquire mutex when open registry key, wait infinitely 
		// The caller shall release mutex
		void OpenMutexAndWait( string mutexString, ref Mutex mutex );
		
		// Release mutex securely
		void SafeReleaseMutex( ref Mutex mutex );
	}
}

namespace Agilent.Vee.Services
{
	// Constants for the user setting keys
	public static class UserSettingName
	{
		/// <summary>
		/// These names are registry value names, so renaming one loses the setting the user already
		/// saved under the old name.
		/// </summary>
		public const string AppWindowBounds = "AppWindowBounds";
		/// <summary>
		/// The constant's name differs from its stored value; the stored string is what counts.
		/// </summary>
		public const string AppWindowRestoreBounds = "AppWindowRestoredBounds";
		public const string AppWindowState = "AppWindowState";
		public const string AppStatusBarVisible = "AppStatusBarVisible";
		public const string MruFiles = "MruFiles";
	}
}
