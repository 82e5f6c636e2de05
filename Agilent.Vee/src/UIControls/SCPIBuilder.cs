/*
 * Loads an SCPI definition XML document and fills a ScpiTree with its global definitions, common
 * commands and subsystem commands. Elements are found by XPath under one fixed namespace that is
 * bound to the prefix in c_prefix. If the requested file is missing or does not parse, the common
 * definition embedded in the assembly is loaded instead, and XmlFilePath is set to the common file
 * name so callers can report which file was used.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.Win32Interop;
using ActiproSoftware.SyntaxEditor;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Reflection;
using Agilent.Vee.Properties;
namespace Agilent.Vee.UIControls
{
    public class ScpiBuilder
    {
        #region Private Filed
        private string m_xmlFilePath;
        private ScpiTree m_scpiTree;
        public static string c_prefix = "sdl";
        public static string c_commonFileName = "common.xml";
        #endregion
        #region Constructor
        public ScpiBuilder(object scpiTree, string filePath)
        {
            // The tree arrives as object; anything other than a ScpiTree leaves m_scpiTree null,
            // and BuildTree then returns false without loading.
            m_scpiTree = scpiTree as ScpiTree;
            m_xmlFilePath = filePath;
        }
        #endregion
        #region Public Properties

        public string XmlFilePath
        {
            get { return m_xmlFilePath; }
            set { m_xmlFilePath = value; }
        }
        #endregion
        #region Private Method
        /// <summary>
        /// Loads the file at m_xmlFilePath if it exists. Parse errors are written to the output
        /// pane, and then the embedded common definition is loaded. Returns null when neither
        /// loads.
        /// </summary>
        private XmlDocument LoadXmlDocument()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver set, no external entities or DTDs are fetched while loading.
            doc.XmlResolver = null;

            OutputWindowProxyForScpiBox proxy;
            string message;
            // Only XmlException and XmlSchemaException are caught here; any other load error
            // propagates to the caller.
            if (!(string.IsNullOrEmpty(m_xmlFilePath) || !File.Exists(m_xmlFilePath)))
            {
                message = String.Empty;
                try
                {
                    doc.Load(m_xmlFilePath);
                    return doc;
                }
                catch (XmlException ex)
                {
                    message = String.Format(Agilent.Vee.Properties.Resources.SCPISchemaException, ex.SourceUri, ex.LineNumber, ex.LinePosition, ex.Message);
                }
                catch (XmlSchemaException ex)
                {
                    message = String.Format(Agilent.Vee.Properties.Resources.SCPISchemaException, ex.SourceUri, ex.LineNumber, ex.LinePosition, ex.Message);
                }
                proxy = new OutputWindowProxyForScpiBox();
                proxy.Request(message);
            }
            Stream baseXmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Agilent.Vee.DotNetScpiEditBox.CommonScpi.xml");
            if (baseXmlStream == null)
                return null;
            {
                try
                {
                    doc.Load(baseXmlStream);
                    // The path is changed only after the embedded document loads, so XmlFilePath
                    // shows that the common definition is in use.
                    this.m_xmlFilePath = c_commonFileName;
                    return doc;
                }
                catch (XmlException)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Build a tree for who supported command.
        /// </summary>
        /// <returns></returns>
        public bool BuildTree()
        {
            bool result = false;
            if (m_scpiTree == null)
                return result;
            XmlDocument doc = LoadXmlDocument();

            if (doc == null)
                return result;
            m_scpiTree.Clear();
            XmlElement xmlDocElement=doc.DocumentElement;
            XmlNamespaceManager manager = new XmlNamespaceManager(xmlDocElement.OwnerDocument.NameTable);
            manager.AddNamespace(c_prefix, "http://www.agilent.com/schemas/SCPIDL/2008");         
            // The namespace manager is stored on the tree, which uses it for its own lookups under
            // the same prefix.
            m_scpiTree.NamespaceMgr = manager;

            string pathForSupport = string.Format("/{0}:{1}/{0}:{2}/{0}:{3}",c_prefix, "ScpiDefinition", "SupportedInstruments", "SupportedInstrument");
            // This node is looked up but not read further in this method.
            XmlNode supportedInstrument = xmlDocElement.SelectSingleNode(pathForSupport, manager);
            pathForSupport = string.Format("/{0}:{1}/{0}:{2}", c_prefix, "ScpiDefinition", "GlobalDefinitions");
            XmlNode globalNode = xmlDocElement.SelectSingleNode(pathForSupport, manager);
            if (globalNode != null)
            {
                // Missing global definitions leave the tree's ScpiGlobalDefinition unchanged, and
                // the edit box then shows no parameter descriptions or value lists.
                m_scpiTree.ScpiGlobalDefinition = new ScpiGlobalDefinition(globalNode, manager);
            }
            pathForSupport = string.Format("/{0}:{1}/{0}:{2}",c_prefix, "ScpiDefinition","CommonCommands");
            XmlNode commonCommands = xmlDocElement.SelectSingleNode(pathForSupport, manager);
            if (commonCommands != null)
            {
                m_scpiTree.BuildCommonCommandNodes(commonCommands);
                result = true;
            }

            pathForSupport = string.Format("/{0}:{1}/{0}:{2}",c_prefix, "ScpiDefinition","SubsystemCommands");
            XmlNode subsystemCommands = xmlDocElement.SelectSingleNode(pathForSupport, manager);
            
            if (subsystemCommands != null)
            {
                m_scpiTree.BuildSubsystemCommands(subsystemCommands);
                result = true;
            }
            return result;
        }
        #endregion
    }
}
