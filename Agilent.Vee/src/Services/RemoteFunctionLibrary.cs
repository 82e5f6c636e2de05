using System;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services
{
	#region public class RemoteFunctionLibrary
	/// <summary>
	/// Represents a remote function library in a VEE program file.
	/// </summary>
	public class RemoteFunctionLibrary : Library, IRemoteFunctionLibrary
	{
        /// <summary>
        /// Constructs a newly initialized instance of the <see cref="RemoteFunctionLibrary"/> class to
        /// the specified native pointer and parent model.
        /// </summary>
        /// <param name="libraryPtr">A native pointer to the remote function library C++ object.</param>
        /// <param name="parent">The parent <see cref="ICodeModel"/> object.</param>
        public RemoteFunctionLibrary(IntPtr libraryPtr, ICodeModel parent)
			: base(libraryPtr, parent)
		{
		}

		/// <summary>
		/// Each native function pointer becomes a RemoteFunction owned by this library and is
		/// appended to m_functions. The new object is also returned.
		/// </summary>
		protected override IFunction AddFunction(IntPtr ufIntPtr)
		{
			IFunction rf = new RemoteFunction(ufIntPtr, this);
            m_functions.Add(rf);
			return rf;
		}

		/// <summary>
		/// Gets the value indicating wether the library is a remote function library.
		/// </summary>
		public override bool IsRemoteFunctionLibrary
		{
			get
			{
				// Always true for this type. It marks the library kind, so code can test the flag
				// instead of the concrete class.
				return true;
			}
		}
	}
	#endregion
}
