using System;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services
{
	#region public class CompiledFunctionLibrary
	/// <summary>
	/// Represents a compile function library in a VEE program file.
	/// </summary>
	public class CompiledFunctionLibrary : Library, ICompiledFunctionLibrary
	{
        /// <summary>
        /// Constructs a newly initialized instance of the <see cref="CompiledFunctionLibrary"/> class to
        /// the specified native pointer and parent model.
        /// </summary>
        /// <param name="libraryPtr">A native pointer to the compiled function library C++ object.</param>
        /// <param name="parent">The parent <see cref="ICodeModel"/> object.</param>
        public CompiledFunctionLibrary(IntPtr libraryPtr, ICodeModel parent)
			: base(libraryPtr, parent)
		{
		}

		/// <summary>
		/// Each native function pointer becomes a CompiledFunction owned by this library and is
		/// appended to m_functions. The new object is returned to the caller as well.
		/// </summary>
		protected override IFunction AddFunction(IntPtr ufIntPtr)
		{
			IFunction cf = new CompiledFunction(ufIntPtr, this);
            m_functions.Add(cf);
			
			return cf;
		}

		/// <summary>
		/// Gets the value indicating wether the library is a compile function library.
		/// </summary>
		public override bool IsCompiledFunctionLibrary
		{
			// Always true for this type. It marks the library kind, so code can test the flag
			// instead of the concrete class.
			get
			{
				return true;
			}
		}
	}
	#endregion
}
