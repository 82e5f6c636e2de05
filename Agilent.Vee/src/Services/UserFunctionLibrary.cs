using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.ObjectModel;
using System.Runtime.CompilerServices;

namespace Agilent.Vee.Services
{
	#region public class UserFunctionLibrary
	/// <summary>
	/// Represents a user function library in a VEE program file.
	/// </summary>
	public class UserFunctionLibrary : Library, IUserFunctionLibrary, IUserFunctionLibraryInternal, ICodeModelGetVeeObjectInternal
	{
		/// <summary>
		/// Filled from the native declarations in CreateLibraryInfo and kept in step by the raise
		/// methods below. LibraryVariables returns this same list, not a copy.
		/// </summary>
		List<ILibraryVariable> m_libraryVariables = new List<ILibraryVariable>();

		bool m_isImported;

        /// <summary>
        /// Constructs a newly initialized instance of the <see cref="UserFunctionLibrary"/> class to
        /// the specified native pointer and parent model.
        /// </summary>
        /// <param name="libraryPtr">A native pointer to the user function library C++ object.</param>
        /// <param name="parent">The parent <see cref="ICodeModel"/> object.</param>
        /// <param name="isImported">Indicates whether the user function library is imported to the main program,
		/// if true, the object returned represents the imported user function library in the main program, if false,
		/// the object returned represents the original user function library.</param>
		public UserFunctionLibrary(IntPtr libraryPtr, ICodeModel parent, bool isImported)
			: base(libraryPtr, parent)
		{
			// Decides Name. The original library reports the fixed resource name, and an imported
			// one reports the name supplied by the base class.
			m_isImported = isImported;
		}

		protected override IFunction AddFunction(System.IntPtr ufIntPtr)
		{
			IFunction uf = new UserFunction(ufIntPtr, this);

			m_functions.Add(uf);
			return uf;
		}

		protected override void CreateLibraryInfo()
		{
			base.CreateLibraryInfo();

			// A count of zero or less adds no variables.
			int numberOfDeclaredVars = VeerunNativeMethods.userFunctionLibraryGetNumberOfDeclaredVars(m_library);

			if (numberOfDeclaredVars > 0)
			{
				for (int i = 0; i < numberOfDeclaredVars; i++)
				{
					IntPtr nameIntPtr = VeerunNativeMethods.userFunctionLibraryGetDeclaredVarNameAtIndex(m_library, i);
					// Each name is read from native memory as an ANSI string.
					ILibraryVariable libVar = new LibraryVariable(Marshal.PtrToStringAnsi(nameIntPtr), this);

					m_libraryVariables.Add(libVar);
				}
			}
		}

		public event EventHandler<UserFunctionEventArgs> UserFunctionAdded;
		public event EventHandler<UserFunctionEventArgs> UserFunctionDeleted;
		public event EventHandler<VariableEventArgs> LibraryVariableAdded;
		public event EventHandler<VariableEventArgs> LibraryVariableDeleted;

		/// <summary>
		/// Gets the value indicating wether the library is a user function library.
		/// </summary>
		public override bool IsUserFunctionLibrary
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the name of the user function library.
		/// </summary>
		public override string Name
		{
			get
			{
                if (!m_isImported)
                {
                    return Properties.Resources.UserFunctionLibraryName;
                }
                else
                {
                    return base.Name;
                }
			}
		}

		/// <summary>
		/// Gets the value specifying whether the library is imported.
		/// </summary>
		public bool IsImported
		{
			get
			{
				return m_isImported;
			}
		}

		/// <summary>
		/// Gets the value specifying whether the library is secured.
		/// </summary>
		public bool IsSecured
		{
			get
			{
				ILibraryInternal libraryInternal = this;
				return libraryInternal != null ? VeerunNativeMethods.extUFLibIsSecured(libraryInternal.Target) : false;
			}
		}

		/// <summary>
		/// Gets the library variables of the user function library.
		/// </summary>
		public IList<ILibraryVariable> LibraryVariables
		{
			get
			{
				return m_libraryVariables;
			}
		}

		/// <summary>
		/// Internal usage, don't call them.
		/// </summary>
		public void RaiseLocalUserFunctionAddedEvent(System.IntPtr ufIntPtr)
		{
			// The function joins m_functions before handlers run, so subscribers already find it
			// in the list.
			IFunction uf = AddFunction(ufIntPtr);
			if (uf is IUserFunction)
			{
				if (UserFunctionAdded != null)
				{
					UserFunctionEventArgs e = new UserFunctionEventArgs(uf as IUserFunction);
					this.UserFunctionAdded(this, e);
				}
			}
		}

		/// <summary>
		/// Internal usage, don't call them.
		/// </summary>
		public void RaiseLocalUserFunctionDeletedEvent(IntPtr ufIntPtr)
		{
			// The function is removed and cleared before handlers run. If the pointer matches
			// nothing, handlers still receive the event, with a null function.
			IUserFunction uf = DeleteUserFunction(ufIntPtr);
			if (UserFunctionDeleted != null)
			{
				UserFunctionEventArgs e = new UserFunctionEventArgs(uf);
				this.UserFunctionDeleted(this, e);
			}
		}


		/// <summary>
		/// Internal usage, don't call them.
		/// </summary>
		public void RaiseLibraryVariableAddedEvent(string variableName)
		{
			ILibraryVariable libvar = new LibraryVariable(variableName, this);
			m_libraryVariables.Add(libvar);
			if (LibraryVariableAdded != null)
			{
				this.LibraryVariableAdded(this, new VariableEventArgs(libvar));
			}
		}

		public void RaiseLibraryVariableDeletedEvent(string name)
		{
			ILibraryVariable lvToDelete = null;

			// Only the first variable with this name is removed. The comparison is ordinal and
			// case-sensitive.
			foreach (ILibraryVariable libVar in this.m_libraryVariables)
			{
				if (libVar.Name == name)
				{
					lvToDelete = libVar;
					break;
				}
			}

			// For an unknown name nothing is removed and no event is raised.
			if (lvToDelete == null)
			{
				return;
			}

			m_libraryVariables.Remove(lvToDelete);
			if (LibraryVariableDeleted != null)
			{
				this.LibraryVariableDeleted(this, new VariableEventArgs(lvToDelete));
			}
		}

		/// <summary>
		/// Internal usage, don't call them.
		/// </summary>
		public IUserFunction DeleteUserFunction(System.IntPtr ufIntPtr)
		{

			// The lookup also searches inside each function. A match that is not an IUserFunction
			// yields null, and removing null from the list changes nothing.
			IUserFunction uf = GetVeeObjectFromPointer(ufIntPtr) as IUserFunction;
			m_functions.Remove(uf);

			if (uf != null)
			{
				(uf as IContextInternal).Clear();
			}
			return uf;
		}



		/// <summary>
		/// Looks up an object in this context that matches the input parameter.
		/// </summary>
        /// <param name="anNPortDevice">The pointer of an instrument, an UO, or a user funtction.</param>
		/// <returns>If found, returns the <see cref="IVeeObject"/> object, otherwise <code>null</code>.</returns>
		public IVeeObject GetVeeObjectFromPointer(IntPtr anNPortDevice)
		{
			if (m_functions == null)
			{
				return null;
			}
			else
			{
				// Each entry is cast to IUserFunction by the loop, so the list must hold only user
				// functions or the cast throws.
				foreach (IUserFunction uf in m_functions)
				{
					IVeeObjectInternal veeObj = uf as IVeeObjectInternal;
					if (veeObj != null)
					{
						// Search is depth-first. A function matching the pointer itself wins;
						// otherwise its contents are searched before the next function, and the
						// first hit is returned.
						if (veeObj.IsSameNPortDeviceAs(anNPortDevice))
						{
							return uf;
						}
						else
						{
							IContext context = uf as IContext;
							if (context != null)
							{
								ICodeModelGetVeeObjectInternal getVeeObj = context as ICodeModelGetVeeObjectInternal;

								if (getVeeObj != null)
								{
									IVeeObject result = getVeeObj.GetVeeObjectFromPointer(anNPortDevice);
									if (result != null)
									{
										return result;
									}
								}
							}
						}
					}
				}

				return null;
			}
		}
	}
	#endregion
}
