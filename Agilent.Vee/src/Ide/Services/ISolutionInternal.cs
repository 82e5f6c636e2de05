using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of Solution.
	/// </summary>
	public interface ISolutionInternal : ICodeModelGetVeeObjectInternal
	{
		/// <summary>
		/// Setter only; the modified state is readable through other interfaces.
		/// </summary>
		bool Modified{ set; }
		/// <summary>
		/// Maps a native carrier pointer to its managed view.
		/// </summary>
		IVeeObjectView GetVeeObjectViewFromPointer( IntPtr carrier );
		IContextWindow GetUserObjectViewFromPointer( IntPtr contextCarrier );

		/// <summary>
		/// Updates the solution name after the source file is renamed.
		/// </summary>
		void UpdateSolutionName();
	}
}
