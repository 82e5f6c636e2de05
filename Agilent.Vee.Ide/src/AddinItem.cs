using Agilent.Vee.ObjectModel;
using Agilent.Vee.AddIn.Utilities;

namespace Agilent.Vee.Ide
{
    /// <summary>
    /// Vee addin item
    /// </summary>
    class AddinItem
    {
        /// <summary>
        /// Item Config
        /// </summary>
        public AddInItemConfig ItemConfig
        {
            // Set once from the configuration file; its path is the key in the manager's
            // dictionary.
            get;
            set;
        }

        /// <summary>
        /// Item whether it is available
        /// </summary>
        public bool Available
        {
            // True only while ItemReference holds a connected addin.
            get;
            set;
        }

        /// <summary>
        /// ItemReference
        /// </summary>
        public IVeeExtensibility ItemReference
        {
            get;
            set;
        }
    }
}
