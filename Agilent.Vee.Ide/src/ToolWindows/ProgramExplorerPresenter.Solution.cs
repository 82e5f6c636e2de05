using System;
using System.Collections.Generic;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.ToolWindows
{
    partial class ProgramExplorerPresenter
    {
        /// <summary>
        /// Shows the opened program: the view starts the tree with the document, then Main, the
        /// local and imported libraries and the global variables are passed on as added, which
        /// also subscribes to their changes. Updates stay enabled from here on, so later changes
        /// reach the view as they happen.
        /// </summary>
        private void HandleSolutionOpened(object sender, SolutionEventArgs ea)
        {
            m_programExplorerView.OnSolutionOpened(ea, m_commandBarManager);
            m_isUpdatesEnabled = true;
            if (ea.Solution == null)
            {
                return;
            }
            foreach (IProject project in ea.Solution.Projects)
            {
                ShowCodeModel(project.CodeModel);
            }
        }

        /// <summary>
        /// Subscriptions made while the program was loading are dropped first, so each event is
        /// followed once.
        /// </summary>
        private void ShowCodeModel(ICodeModel codeModel)
        {
            codeModel.GlobalVariableAdded -= new EventHandler<VariableEventArgs>(HandleVariableAdded);
            codeModel.GlobalVariableDeleted -= new EventHandler<VariableEventArgs>(HandleVariableDeleted);
            codeModel.GlobalVariableAdded += new EventHandler<VariableEventArgs>(HandleVariableAdded);
            codeModel.GlobalVariableDeleted += new EventHandler<VariableEventArgs>(HandleVariableDeleted);

            // A secured program shows its document only.
            if (codeModel.Main == null || codeModel.Main.IsSecured)
            {
                return;
            }
            // Main comes first: the library nodes hang their handlers on its variables.
            DeleteContextEventHandlers(codeModel.Main);
            HandleContextVeeObjectAdded(this, new VeeObjectEventArgs(codeModel.Main));
            // A deleted variable of Main can leave event handlers without their object.
            codeModel.Main.ContextVariableDeleted -= new EventHandler<VariableEventArgs>(HandleLocalUserFunctionRefresh);
            codeModel.Main.ContextVariableDeleted += new EventHandler<VariableEventArgs>(HandleLocalUserFunctionRefresh);

            List<ILibrary> libraries = new List<ILibrary>();
            if (codeModel.LocalUserFunctionLibrary != null)
            {
                libraries.Add(codeModel.LocalUserFunctionLibrary);
            }
            libraries.AddRange(codeModel.ImportedLibraries);
            foreach (ILibrary library in libraries)
            {
                LibraryEventArgs libraryArgs = new LibraryEventArgs(library);
                // With updates off, the delete handler only drops the library's subscriptions.
                m_isUpdatesEnabled = false;
                HandleLibraryDeleted(this, libraryArgs);
                m_isUpdatesEnabled = true;
                HandleLibraryLoaded(this, libraryArgs);
            }

            foreach (IGlobalVariable variable in codeModel.GlobalVariables)
            {
                HandleVariableAdded(this, new VariableEventArgs(variable));
            }
        }
    }
}
