namespace Agilent.Vee.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Agilent.Vee.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Addin_XmlConfigurationFileInvalid {
            get {
                return ResourceManager.GetString("Addin_XmlConfigurationFileInvalid", resourceCulture);
            }
        }

        internal static string ErrorReporter_Message {
            get {
                return ResourceManager.GetString("ErrorReporter_Message", resourceCulture);
            }
        }

        internal static string ErrorReporter_Title {
            get {
                return ResourceManager.GetString("ErrorReporter_Title", resourceCulture);
            }
        }

        internal static string LibraryDeletedFmt1 {
            get {
                return ResourceManager.GetString("LibraryDeletedFmt1", resourceCulture);
            }
        }

        internal static string LibraryLoadedFmt2 {
            get {
                return ResourceManager.GetString("LibraryLoadedFmt2", resourceCulture);
            }
        }

        internal static string SCPISchemaException {
            get {
                return ResourceManager.GetString("SCPISchemaException", resourceCulture);
            }
        }

        internal static string UserFunctionLibraryName {
            get {
                return ResourceManager.GetString("UserFunctionLibraryName", resourceCulture);
            }
        }
    }
}
