using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Commands 
{
	/// <summary>
	/// Command for save documentation as Html format.
	/// </summary>
	internal class ProgramExplorerContextSaveDocumentationCommand : ProgramExplorerContextCommandBase
    {
        #region Constructors

        /// <summary>
        /// Constructor to use when adding new menu items.
        /// </summary>
        /// <param name="category">Category name</param>
        /// <param name="name">Command name</param>
        /// <param name="caption">Caption for menu names.</param>
        public ProgramExplorerContextSaveDocumentationCommand(string category, string name, string caption)
            : base(category, name, caption)
        {
            this.Image = AppController.GetBitmapResourceByName("bmpDocument");
        }

        #endregion

        #region Protected Methods

        #region Events overrides Methods

        /// <summary> 
        /// Executes the actions for this menu/toolbar command.
        /// </summary>
        protected override void ExecuteCore()
        {
            // Nothing is documented unless the command has a context; without one the native call
            // would have no device pointer to work from.
            IContext context = this.Context;
            if (context == null)
                return;
            
            // The documentation request always uses the user object type, whatever kind of item
            // the context is.
            int peType = VeeConstants.PE_TYPE_USEROBJ;
            // Only contexts that expose the internal object interface carry the native device
            // pointer; any other context is skipped silently.
            IVeeObjectInternal iVeeObject = context as IVeeObjectInternal;
            if(iVeeObject != null)
            {                      
                IntPtr npdIntPtr = iVeeObject.NPortDevicePtr;
                // The native call returns no status, so a failed documentation run gives no
                // feedback here.
                VeerunNativeMethods.appDocumentFromPETYPEstartContext(peType, npdIntPtr);
            }
            
        }
        #endregion
	    #endregion
    }
}
