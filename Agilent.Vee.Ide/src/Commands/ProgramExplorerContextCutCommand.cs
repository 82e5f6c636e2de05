using System.Windows.Forms;

using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Commands 
{
   /// <summary>
   /// Command for cutting an object in a source document to the Clipboard
   /// </summary>
   internal class ProgramExplorerContextCutCommand : ProgramExplorerContextCommandBase
   {
      #region Constructors
      /// <summary>
      /// Constructor to use when adding new menu items.
      /// </summary>
      /// <param name="category">Category name</param>
      /// <param name="name">Command name</param>
      /// <param name="caption">Caption for menu names.</param>
      public ProgramExplorerContextCutCommand(string category, string name, string caption)
         : base(category, name, caption)
      {
          this.Image = AppController.GetBitmapResourceByName("bmpEditCut");
      }
      /// <summary>
      /// Constructor to use when adding new menu items.
      /// </summary>
      /// <param name="category">Category name</param>
      /// <param name="name">Command name</param>
      /// <param name="caption">Caption for menu names.</param>
      /// <param name="shortCut">Keyboard Shortcut.</param>
      public ProgramExplorerContextCutCommand(string category, string name, string caption, Keys shortCut)
         : this(category, name, caption)
		{ 
			// The shortcut is only a key binding for this command; enabling still follows the same
			// selection rules.
			KeyBinding = shortCut; 
		}
		#endregion
	    #region Protected Methods
		/// <summary> 
		/// Perform updating state for this menu/toolbar command.
		/// </summary>
		protected override void UpdateStateCore()
		{
			// Disable Cut when more than 1 node is selected
			if (ProgramExplorerTreeView.SelectedNodes.Count > 1)
			{
				Enabled = false;
				return;
			}
			// With zero or one node selected, the base class rule decides whether the item may be
			// cut.
			Enabled = IsCutAllowed();
		}
		/// <summary> 
		/// Executes the actions for this menu/toolbar command.
		/// </summary>
		protected override void ExecuteCore()
		{
			// The cut itself is delegated to the shared menu commands, so the tree context menu
			// and the main Edit menu behave the same way.
			ContextMenuCommands.MenuCommands.PerformCut();
		}
		#endregion
	}
}
