using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Agilent.Vee.Ide.Commands;
using Agilent.Vee.Ide.Properties;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
    /// <summary>
    /// Keeps the filename with its original casing for display and reopening, plus whether it was
    /// opened as a merge. The key it is stored under is the lower-cased form.
    /// </summary>
    sealed class MruFile
    {
        public string Filename;
        public bool IsMerge;

        public MruFile(string filename, bool isMerge)
        {
            Filename = filename;
            IsMerge = isMerge;
        }
    }

    // Most Recently Used (MRU) file list.
    // General Strategy:
    //  Keep a persisted list of filenames.
    //  When we add a file: update the list of filenames and relayout the visible
    //  menu items. We assume visible items remain in synch with the list of filenames.
    //  When program exits, store in user-settings.
    //  When program starts, fetch from user-settings, clear visible list and build the
    //  list of filenames.
    //  
    // Q: Is the list created at the menu click, or continuously as recents are added?
    // A: We currently create it as the recents are added.
    internal class MruFiles : SMruFiles, IMruFiles, IEnumerable<string>
    {
        /// <summary>
        /// This caps both the list length and the number of menu commands created once in the
        /// constructor. Relayout indexes m_commands by list position, so the list must never grow
        /// past it.
        /// </summary>
        private const int c_maxNumFiles = 10;
        private IUserSettings m_userSettings;
        private ICommandLinkPopupButton m_recentFilesPopupButtonLink;
        private ICommandExpanderButton m_recentFilesCommandExpanderButton;
        /// <summary>
        /// Holds lower-cased keys, newest first. Every entry must also be a key in m_mruFiles, or
        /// relayout and save will throw KeyNotFoundException.
        /// </summary>
        private List<string> m_filenames;
        private List<OpenMruFileCommand> m_commands;
        private Dictionary<string, MruFile> m_mruFiles;
        private bool m_suspendAutoLayout;

        #region Construction
        public MruFiles(ICommandBarManager commandBarManager, IApplication applicationService, IUserSettings userSettings)
        {
            m_userSettings = userSettings;

            this.m_commands = new List<OpenMruFileCommand>();
            this.m_filenames = new List<string>();
            m_mruFiles = new Dictionary<string, MruFile>();

            IdeApplication ideApp = applicationService as IdeApplication;
            // The cast assumes the application service is an IdeApplication. Any other type gives
            // null here and a NullReferenceException on the subscription.
            ideApp.Closing += HandleApplicationClosing;

            // Create empty menuitems.
            for (int index = 0; index < c_maxNumFiles; index++)
            {
                // Commands are numbered from 1 for display, so OpenFile1 to OpenFile10.
                int indexToDisplay = index + 1;

                string tag = string.Format("OpenFile{0}", indexToDisplay);
                OpenMruFileCommand command = new OpenMruFileCommand("File.RecentFiles.Files", tag, indexToDisplay);
                this.m_commands.Add(command);
                commandBarManager.Commands.AddButtonCommand(command);
            }

            // Create command that other commands can hook to, and insert it into the toolbar.
            ICommandLinkPopupButton file = (ICommandLinkPopupButton)commandBarManager.CommandBars["MainMenu"].CommandLinks["MainMenu.File"];
            // The Recent Files popup is inserted at the position of Exit, which puts it just above
            // Exit.
            Int32 indexFirst = file.CommandLinks.IndexOf("File.Exit");

            ICommandPopupButton firstButton = commandBarManager.Commands.AddPopupButtonCommand("File", "RecentFiles", "Recent &Files");
            // Starts disabled and is enabled by Add once the first file arrives.
            firstButton.Enabled = false;
            m_recentFilesPopupButtonLink = file.CommandLinks.InsertPopupButtonCommandLink(indexFirst, firstButton);
            m_recentFilesPopupButtonLink.BeginGroup = true;
            m_recentFilesCommandExpanderButton = commandBarManager.Commands.AddExpanderButtonCommand("File.RecentFiles", "Files", "Files");
            m_recentFilesPopupButtonLink.CommandLinks.AddExpanderButtonCommandLink(m_recentFilesCommandExpanderButton);

            // This must run last, because loading calls Add and relayout, which need the commands
            // and expander built above.
            LoadFromUserSettings();
        }
        #endregion
        #region Public methods and properties
        public int Count
        {
            get { return m_filenames.Count; }
        }
        public string this[int index]
        {
            get
            {
                if ((index < 0) || (index >= m_filenames.Count))
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return m_filenames[index];
            }
        }
        public bool Contains(string filename)
        {
            // The lookup is case-insensitive because stored keys are lower-cased.
            return m_filenames.Contains(GetFilenameForComparison(filename));
        }
        public void Add(string filename)
        {
            Add(filename, false);
        }
        /// <summary>
        /// Re-adding an existing file moves it to the front but keeps its first MruFile entry, so a
        /// different casing or merge flag is ignored. A null filename throws in
        /// GetFilenameForComparison.
        /// </summary>
        public void Add(string filename, bool isMerge)
        {
            string filenameForComparison = GetFilenameForComparison(filename);
            if (!m_filenames.Contains(filenameForComparison))
            {
                // New item: Add to front of list of everything.
                m_filenames.Insert(0, filenameForComparison);
                m_mruFiles.Add(filenameForComparison, new MruFile(filename, isMerge));
                // With 11 entries after the insert, index 10 is the oldest one. Its dictionary
                // entry is removed before the list entry so that the key can still be read.
                if (m_filenames.Count > c_maxNumFiles)
                {
                    // Remove MRU file when list is getting too full.
                    m_mruFiles.Remove(m_filenames[c_maxNumFiles]);
                    m_filenames.RemoveAt(c_maxNumFiles);
                }
            }
            else if (m_filenames.IndexOf(filenameForComparison) != 0)
            {
                // Existing item: Move to front of list of everything.
                m_filenames.Remove(filenameForComparison);
                m_filenames.Insert(0, filenameForComparison);
            }

            // Lay out menuitems.
            if (!m_suspendAutoLayout)
            {
                RelayoutRecentsFilePopupMenu();
            }

            // We aren't hooked up to one of the lifecycle events, so we try to determine this.
            if (m_filenames.Count == 1)
            {
                // A count of exactly 1 means the list was just empty, so this is the only place
                // that re-enables the popup.
                m_recentFilesPopupButtonLink.Command.Enabled = true;
            }
        }
        public void Remove(string filename)
        {
            string filenameForComparison = GetFilenameForComparison(filename);
            m_filenames.Remove(filenameForComparison);
            m_mruFiles.Remove(filenameForComparison);

            // Lay out menuitems.
            if (!m_suspendAutoLayout)
            {
                RelayoutRecentsFilePopupMenu();
            }
            
            // We aren't hooked up to one of the lifecycle events, so we try to determine this.
            if (m_filenames.Count == 0)
            {
                m_recentFilesPopupButtonLink.Command.Enabled = false;
            }
        }
        #endregion

        #region Non-public methods
        /// <summary>
        /// Relayout also drops files that no longer exist on disk, so the list can shrink during
        /// any Add or Remove.
        /// </summary>
        private void RelayoutRecentsFilePopupMenu()
        {
            // Clear menu items from disk to catch any deleted or renamed files. This is done
            // before updating the visible list of menu items.
            int initialNumCommands = m_recentFilesCommandExpanderButton.CommandLinks.Count;
            
            // So far, I don't understand why it's necessary to remove all first, in order for the 
            // menu to work.
            for (int index = (initialNumCommands - 1); index >= 0; index--)
            {
                m_recentFilesCommandExpanderButton.CommandLinks.RemoveAt(index);
            }

            // Handle deletion.
            // Work backwards to remove files that no longer exist from the file list.
            // Index here cannot be unsigned, order matters.
            for (int index = (m_filenames.Count - 1); index >= 0; index--)
            {
                // Remove if the file no longer exists.
                string filename = GetFilenameForComparison(m_filenames[index]);
                if (!File.Exists(m_mruFiles[filename].Filename))
                {
                    m_filenames.Remove(filename);
                    m_mruFiles.Remove(filename);
                }
            }

            // Restore menu items, based on updated file names.
            for (int index = 0; index < m_filenames.Count; index++)
            {
                string filenameForComparison = GetFilenameForComparison(m_filenames[index]);
                MruFile file = m_mruFiles[filenameForComparison];
                
                // Command slot i always shows list entry i. Slots past the list length are reset
                // below.
                OpenMruFileCommand command = m_commands[index];
                command.ConfigureCommand(file.Filename, file.IsMerge);

                m_recentFilesCommandExpanderButton.CommandLinks.AddButtonCommandLink(command);
            }

            // Initialize to nulls those commands not used.
            for (int index = m_filenames.Count; index < c_maxNumFiles; index++)
            {
                OpenMruFileCommand command = m_commands[index];
                command.SetToNullCommand();
            }

            // Display empty popup button if no filenames stored.
            if (m_filenames.Count == 0)
            {
                m_recentFilesPopupButtonLink.Command.Enabled = false;
            }
        }
        private static string GetFilenameForComparison(string filename)
        {
            return filename.ToLowerInvariant();
        }
        /// <summary>
        /// The load suspends layout so that each Add skips relayout. That means missing files are
        /// filtered once at the end, not ten times.
        /// </summary>
        private void LoadFromUserSettings()
        {
            m_filenames.Clear();
            m_mruFiles.Clear();

            try
            {
                // Get filenames from last time we ran.
                string packedFilenames = m_userSettings.Read(UserSettingSection.PropertiesSetting, "MruFiles", string.Empty);

                // Add them to member variable.
                // Temporarily suspend new command-generation. But we still want to work with the list. So, 
                // we'll create the commands (the view) after the model is set.
                m_suspendAutoLayout = true;

                // Since we will be re-inserting at index 0, start with last in list of previous filenames first.
                string[] loadedFilenames = packedFilenames.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                for (int index = (loadedFilenames.Length - 1); index >= 0; index--)
                {
                    string userSettingValueForThisFilename = loadedFilenames[index];
                    // Each entry is a one-character prefix followed by the path, where M marks a
                    // merge and any other letter an open. The format matches SaveToUserSettings,
                    // for example "Mc:\a.vee;Oc:\b.vee;".
                    bool isMerge = (userSettingValueForThisFilename[0] == 'M');
                    string filename = userSettingValueForThisFilename.Substring(1);
                    Add(filename, isMerge);
                }
            }
            finally
            {
                // Turn back on the auto-layout so that future calls will update
                // commands automatically.
                m_suspendAutoLayout = false;
            }

            // Layout commands after View (creating the commands) is updated with the Model info.
            RelayoutRecentsFilePopupMenu();
        }
        private void SaveToUserSettings()
        {
            // The capacity is only a starting size, for example (3+5)*10 = 80 characters, and the
            // builder grows as needed.
            StringBuilder builder = new StringBuilder(((m_filenames.Count + 5) * c_maxNumFiles));
            for (int index = 0; index < m_filenames.Count; index++)
            {
                string filenameForComparison = GetFilenameForComparison(m_filenames[index]);
                MruFile file = m_mruFiles[filenameForComparison];
                // The semicolon is the separator, so a path that contains ';' would be split apart
                // on the next load.
                builder.AppendFormat("{0}{1};", (file.IsMerge ? "M" : "O"), file.Filename);
            }

            string packedList = builder.ToString();

            m_userSettings.Write(UserSettingSection.PropertiesSetting, "MruFiles", packedList);
        }
        
        #region Event handlers
        /// <summary>
        /// The list is saved only when the application closes, so a crash loses changes made during
        /// the session.
        /// </summary>
        private void HandleApplicationClosing(object sender, EventArgs e)
        {
            // Save state of stored user settings for recent list.
            SaveToUserSettings();
        }
        #endregion
        #endregion

        #region IEnumerable<string> Members
        public IEnumerator<string> GetEnumerator()
        {
            // Enumerates the lower-cased keys, not the display filenames.
            return m_filenames.GetEnumerator();
        }
        #endregion
        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<string>)this).GetEnumerator();
        }
        #endregion
    }
}
