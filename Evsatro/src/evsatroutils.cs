using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;


/// <summary>
/// Derives from MarshalByRefObject so callers in another AppDomain get a proxy to these helpers
/// rather than a copy.
/// </summary>
public class EvsaTroUtils: MarshalByRefObject
{
	[return: MarshalAs (UnmanagedType.U1)]
	public static bool CopyAssemblyToDirectory (string destDir, 
		string assemblySrcPath)
	{
		bool fileCopied;
		String assemblyDestPath = null;
		assemblyDestPath = null;

		// Uses the overload with IO errors swallowed; the computed destination path is thrown
		// away.
		fileCopied = CopyAssemblyToDirectory (destDir, assemblySrcPath, 
			true, 
			ref assemblyDestPath);

		return fileCopied;
	}

	/// <summary>
	/// This function copies the assembly located in [assemblySrcPath] to 
	/// [destDirPath] unless the such copy already exists, or copying to
	/// itself. It optionally ignores IO exceptions raised while copying.
	/// </summary>
	/// <param name="destDir">The fully qualified path of the destination 
	/// directory.</param>
	/// <param name="assemblySrcPath">The fully qualified path to the assembly.
	/// </param>
	/// <returns>
	/// <para>True indicates that the copy was made or an identical copy
	/// already exists.</para>
	/// <para>False indicates that the source does not exist, is the
	/// destination itself, or could not be copied.</para></returns>
	[return: MarshalAs (UnmanagedType.U1)]
	public static bool CopyAssemblyToDirectory (string destDir, 
		string assemblySrcPath, [MarshalAs (UnmanagedType.U1)] bool catchIOException, 
		ref string assemblyDestPath)
	{
		string assemblyName = null;
		FileInfo fileInfoSrc = null, fileInfoDest = null;

		assemblyName = Path.GetFileName (assemblySrcPath);
		assemblyDestPath = Path.Combine (destDir, assemblyName);

		/* Create them FileInfo objects, in case they want to set read only
		 * attribute.
		 */
		fileInfoSrc = new FileInfo (assemblySrcPath);
		fileInfoDest = new FileInfo (assemblyDestPath);

		/* Check to see if we have already copied it. We do that by simply
		 * compare the modified date stamp on the file.
		 */
		if ((fileInfoSrc.Exists) && (fileInfoDest.Exists))
		{
			DateTime assemblyDestDateTimeStamp;
			assemblyDestDateTimeStamp = fileInfoDest.LastWriteTime;
			// Equal last-write time and equal length count as an identical copy; contents are not
			// compared, so a changed file with the same stamp and size is not copied again.
			if (DateTime.Equals (fileInfoSrc.LastWriteTime, 
				assemblyDestDateTimeStamp) && 
				(fileInfoSrc.Length == fileInfoDest.Length))
			{
				return true;
			}
		}

		bool assemblyCopied;

		// The case-insensitive path compare stops a file being copied onto itself; a missing
		// source also returns false.
		if ((String.Compare (assemblyDestPath, assemblySrcPath, true) != 0) &&
			(File.Exists (assemblySrcPath)))
		{
			// When catchIOException is set, an IOException from the copy is swallowed and the
			// method returns false.
			if (catchIOException)
			{
				try
				{
					File.Copy (assemblySrcPath, assemblyDestPath, true);

					try
					{
						// and clear the read only attribute.
						fileInfoDest = new FileInfo (assemblyDestPath);
						// Clearing read-only lets a later File.Copy overwrite this file; a failure
						// here is ignored.
						fileInfoDest.Attributes =
							/* bitwise and complement of read only */
							(fileInfoDest.Attributes & ~FileAttributes.ReadOnly);
					}
					catch (Exception e)
					{
					}
				}
				catch (IOException e)
				{
					return false;
				}
			}
			else
			{
				// Without catchIOException, any exception from File.Copy reaches the caller.
				File.Copy (assemblySrcPath, assemblyDestPath, true);
			}

			assemblyCopied = true;
		}
		else
		{
			assemblyCopied = false;
		}

		return assemblyCopied;
	}

	public static void RemoveAssemblyFromDirectory (string destDir, 
		string assemblyPath)
	{
		string assemblyDestPath;
		string assemblyFileName = null;
		assemblyDestPath = null;

		IOException ioEx = null;
		Exception otherEx = null;

		assemblyFileName = Path.GetFileName (assemblyPath);
		assemblyDestPath = Path.Combine (destDir, assemblyFileName);

		// File.Delete does nothing when the file is absent, and every exception is caught here, so
		// the caller is never told whether the delete worked.
		try
		{
			File.Delete (assemblyDestPath);
		}
		catch (IOException ioe)
		{
			ioEx = ioe;
		}
		catch (Exception e)
		{
			otherEx = e;
		}
	}
}	// end of class EvsaTroUtils.
