using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Services;
using System.IO;
using System.Collections.Specialized;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Agilent.Vee.InstrumentSampleFinder
{
    /// <summary>
    /// Program to parse and validate Sample Snippet XML files.
    /// </summary>
    public class SchemaValidator
    {
        // Validation status variables
        // Need to be public static to be accessed
        // in the event handlers.  They are initialized
        // in the ValidateFile method.
        internal static bool s_validationFailed = false;
        /// <summary>
        /// Shared by all instances, so only one validation can run at a time; a second ValidateFile
        /// call redirects the handler's output to its own collection.
        /// </summary>
        internal static StringCollection s_errorStringCollection;
        private XmlSchema m_schema;
        private string m_rootElementName;

        public SchemaValidator(String schemaName)
        {
            string resourceName;

            // Set up the source of the schema for validation.
            // If the schema is wrong or becomes unavailable, the schema
            // is compiled when loaded.
            if ("Agilent.Vee.InstrumentSampleFinder.InstrSampleSnippet" == schemaName )	 // e.g. all the XML editor snippets
            {
                resourceName = "Agilent.Vee.InstrumentSampleFinder.InstrSampleSnippet.xsd";
            }
            else
                throw new ArgumentException("unrecognized value", "schemaName");

            // // Read the compiled schema, and set the root element name
            // the root element name must be the same as the
            // file name prefix for runtime error handling of document validation
            Assembly asm = Assembly.GetExecutingAssembly();
            // Only the InstrSampleSnippet resource name reaches here, since any other schemaName
            // throws above.
            using (Stream schema = asm.GetManifestResourceStream(resourceName))
            {
                ValidationEventHandler schemaValidator = new ValidationEventHandler(ValidationEventHandler);
                // Errors found while reading the schema go through the same handler, which adds to
                // s_errorStringCollection; that collection is null until ValidateFile runs.
                m_schema = XmlSchema.Read(schema, schemaValidator);
                // Takes the first top-level element declared in the schema as the required root;
                // if there is none, m_rootElementName stays null and every document fails the root
                // check.
                foreach (object o in m_schema.Items)
                {
                    XmlSchemaElement element = o as XmlSchemaElement;
                    if (element != null)
                    {

                        m_rootElementName = element.Name;
                        break;
                    }
                }
            }
        }
        // The root namespace name is required to produce the right
        // event handler function name for each application.
        public string RootNamespaceName
        {
            get
            {
                return this.m_schema.TargetNamespace;
            }
        }

        /// <summary>
        /// Returns true when validation failed, not when the file is valid; errorStrings is filled
        /// with both errors and warnings.
        /// </summary>
        public bool ValidateFile(String path, out StringCollection errorStrings)
        {
            // Create the collection in which to capture error strings.
            errorStrings = new StringCollection();
            //Reference the error string collection for the event handler.
            s_errorStringCollection = errorStrings;

            // Set a flag for the error handler - initially, no validation
            // error has been encountered.
            s_validationFailed = false;

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);
            // Adding the schema read in the constructor means no schema location from the document
            // itself is needed.
            settings.Schemas.Add(m_schema);
            XmlReader reader = XmlReader.Create(path, settings);

            try
            {
                // Only the first element is checked: its local-qualified name and namespace must
                // match the schema's root declaration.
                while (reader.Read())
                {
                    // This code does not do anythign with elements or
                    // anything else it just validates. The switch( reader.NodeType )
                    // case XmlNodeType.Element from the MSDN sample code is unnecessary
                    // because we never extract any element information within
                    // the file, we only want to validate.

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // reader.Name includes any prefix, so a prefixed root such as "s:root"
                        // does not match even with the right namespace.
                        if (reader.Name != this.m_rootElementName)
                        {
                            throw new Exception("Root element must be <" + m_rootElementName + ">");
                        }
                        else
                        {
                            if (reader.NamespaceURI != m_schema.TargetNamespace)
                            {
                                throw new Exception("Root element namespace URI must be " + m_schema.TargetNamespace);
                            }
                        }

                        break;  // no need to continue reading file
                    }

                }

                // Reads the rest so the validating reader reports every schema error, not just the
                // first.
                while (reader.Read()) { }  // read the whole file - report validation issues                                
            }
            catch (XmlSchemaException sex)
            {
                s_errorStringCollection.Add("FATAL SCHEMA ERROR: " + sex.Message);
                s_validationFailed = true;
            }
            catch (XmlException ex)
            {
                s_errorStringCollection.Add("FATAL XML ERROR: " + ex.Message);
                s_validationFailed = true;
            }
            catch (Exception ex)
            {
                s_errorStringCollection.Add("FATAL ERROR: " + ex.Message);
                s_validationFailed = true;
            }
            finally
            {
                // The reader is created outside the try, so a missing file or bad path throws out
                // of this method instead of being recorded.
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return s_validationFailed;
        }

        // Validation error handler.
        // Set the error flag true.
        // Since execution is in the reader loop above, the validating
        // XmlReader class processes the entire file even when errors
        // are encountered.
        private static void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Only errors set the failure flag; warnings are recorded but still let the file pass.
            if (e.Severity == XmlSeverityType.Error)
            {
                s_errorStringCollection.Add("VALIDATION " + e.Severity.ToString().ToUpper() + ": " + e.Message);
                s_validationFailed = true;
            }
            else
            {
                s_errorStringCollection.Add("VALIDATION " + e.Severity.ToString().ToUpper() + ": " + e.Message);
            }
        }
    }
}
