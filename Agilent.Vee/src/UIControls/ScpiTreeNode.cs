/*
 * One node of the SCPI command tree, wrapping the XML element it was built from. For a non-root
 * node, the constructor fixes Text as the short-form mnemonic, with a leading "*" for common
 * commands and a trailing "?" for queries. It also reads the optional flag and the suffix data.
 * Description, ExampleString and ParemeterXmlNode read the element on demand through XPath paths
 * that differ for common and subsystem commands. Each caches a non-empty result, and the last two
 * fall back to the node's first optional child. IsInSuffix lets a lookup text made of the mnemonic
 * plus a suffix match this node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace Agilent.Vee.UIControls
{
    /// <summary>
    /// Represent a node in scpi command tree
    /// </summary>
    internal class ScpiTreeNode
    {
        XmlNode m_xmlNode;                                  // Xml element node which use it to initialize the instance of the tree node.
        string m_unabridgedCommand;                         // This is the unabridged command name includes the character in suffix
        string m_description;                               // The description information of the command.
        CommandType m_commandType;                          // The type of the command
        string m_exampleString;                             // Example instructions
        XmlNamespaceManager m_namespaceMgr;                 // Namespace manager for resolving namespaces
        bool m_isOptional;                                  // Node optional status
        ScpiTreeNodeCollection m_nodes;                     // Child nodes of the tree node.
        string m_text;                                      // Tree node text
        /// <summary>
        /// Filled by ParseStuffix from a space-separated list or from a numeric range; stays empty
        /// for any other suffix form.
        /// </summary>
        List<string> m_suffixList;                          // Suffix string, here stores the possiable string according to the suffix.
        string m_suffixString;                              // Suffix string related to the node.
        ScpiTreeNode m_parentNode;                          // The parent node of the tree node.
        /// <summary>
        /// Cached first optional child. It is set only once a child is found, so a lookup that
        /// finds none is repeated on the next access.
        /// </summary>
        ScpiTreeNode m_OptionalNode;                        // Node set as option value to true
        XmlElement m_paremeterXmlNode;                      // Cached parameter xml element of the node
        /// <summary>
        /// True only when the suffix attribute is exactly "*"; it enables numeric matching in
        /// IsInSuffix.
        /// </summary>
        bool m_isAsterisk;                                  // Is asterist

        #region Constructor

        /// <summary>
        /// Create a root a tree
        /// </summary>
        /// <param name="text">Text, display in the tree, "All"</param>
        internal ScpiTreeNode(string text) : this(null, null, CommandType.COMMAND)
        {
            m_text = text;
        }

        /// <summary>
        /// Create a tree node instance
        /// </summary>
        /// <param name="parentNode">The node that it is belongs to </param>
        /// <param name="element">Xml element node which use it to initialize the instance of the tree node.</param>
        /// <param name="commandType">Command type(command, query, subsystem command) of the node.</param>
        internal ScpiTreeNode(ScpiTreeNode parentNode, XmlNode element, CommandType commandType)
        {
            m_xmlNode = element;
            m_parentNode = parentNode;
            m_commandType = commandType;
            m_nodes = new ScpiTreeNodeCollection();
            m_suffixList = new List<string>();

            // It is root node
            if (parentNode == null)
            {
                return;
            }

            // Each node builds its own namespace manager from its element's document, so the
            // on-demand XPath queries do not depend on the manager held by ScpiTree.
            InitNameSpace();
            m_text = ParseElementString();   
            ParseOptional();
            ParseStuffix();
        }

        #endregion

        internal XmlNode XmlNode
        {
            get { return m_xmlNode; }
        }

        internal string UnabridgedCommand
        {
            set { m_unabridgedCommand = value; }
        }

        internal bool IsOptional
        {
            get { return m_isOptional; }
        }

        internal string ExampleString
        {
            get 
            {
                // Only a non-empty result is cached, so a node without an example searches the XML
                // again on every read.
                if (!string.IsNullOrEmpty(m_exampleString))
                {
                    return m_exampleString;
                }

                string exampleFolderString = string.Empty;

                // Common command elements hold Examples directly, while subsystem Node elements
                // hold them under SubsystemCommand.
                if (IsCommonCommand)
                {
                    exampleFolderString = string.Format("{0}:{1}/{0}:{2}",
                        ScpiBuilder.c_prefix, "Examples", "Example");
                }
                else
                {
                    exampleFolderString = string.Format("{0}:{1}/{0}:{2}/{0}:{3}",
                        ScpiBuilder.c_prefix, "SubsystemCommand", "Examples", "Example");
                }

                XmlNodeList exampleNodeList = m_xmlNode.SelectNodes(exampleFolderString, m_namespaceMgr);
                    
                foreach (XmlNode exampleNode in exampleNodeList)
                {
                    XmlElement exampleElement = exampleNode as XmlElement;
                    string example = exampleElement.GetAttribute("targetCommandForm");
                    // A command node takes the first example targeting CommandAndQuery or
                    // CommandOnly, and a query node takes only a QueryOnly example. A folder node
                    // never matches its own examples. For example, a query node with a QueryOnly
                    // example whose text is FREQ? returns "Example: FREQ?".
                    switch (example)
                    {
                        case "CommandAndQuery":
                        case "CommandOnly":
                            {
                                if (m_commandType == CommandType.COMMAND && !string.IsNullOrEmpty(exampleNode.InnerText))
                                {
                                    m_exampleString = string.Format("Example: {0}", exampleNode.InnerText);
                                    return m_exampleString;
                                }
                                break;
                            }
                        case "QueryOnly":
                            {
                                if (m_commandType == CommandType.QUERY && !string.IsNullOrEmpty(exampleNode.InnerText))
                                {
                                    m_exampleString = string.Format("Example: {0}", exampleNode.InnerText);
                                    return m_exampleString;
                                }
                                break;
                            }
                    }
                }

                // Current node can't find the example string, its optional node has the example string
                if (string.IsNullOrEmpty(m_exampleString) && OptionalNode != null)
                {
                    m_exampleString = OptionalNode.ExampleString;
                }

                return m_exampleString;
            }
        }

        private ScpiTreeNode OptionalNode
        {
            get 
            {
                if (m_OptionalNode == null)
                {
                    // Children are added after construction, so this scan must run on access
                    // rather than in the constructor.
                    foreach (ScpiTreeNode node in m_nodes)
                    {
                        if (node.IsOptional)
                        {
                            m_OptionalNode = node;
                            break;
                        }
                    }
                }

                return m_OptionalNode;
            }
        }

        internal string Description
        {
            get
            {
                if (!string.IsNullOrEmpty(m_description))
                {
                    return m_description;
                }

                string descriptionFolderString = string.Empty;

                // Queries first try the description attribute of the first Response. Anything
                // else, or a query without one, falls through to the Synopsis text.
                if (m_commandType == CommandType.QUERY)
                {
                    if (IsCommonCommand)
                    {
                        descriptionFolderString = string.Format("{0}:{1}/{0}:{2}/{0}:{3}/{0}:{4}",
                        ScpiBuilder.c_prefix, "QuerySyntaxes", "QuerySyntax", "Responses", "Response");
                    }
                    else
                    {
                        descriptionFolderString = string.Format("{0}:{1}/{0}:{2}/{0}:{3}/{0}:{4}/{0}:{5}",
                          ScpiBuilder.c_prefix, "SubsystemCommand", "QuerySyntaxes", "QuerySyntax",
                          "Responses", "Response");
                    }

                    XmlNode responseNode = m_xmlNode.SelectSingleNode(descriptionFolderString, m_namespaceMgr);
                    if (responseNode != null)
                    {
                        m_description = (responseNode as XmlElement).GetAttribute("description");
                    }
                }

                if (string.IsNullOrEmpty(m_description))
                {
                    if (IsCommonCommand)
                    {
                        descriptionFolderString = string.Format("{0}:{1}",
                   ScpiBuilder.c_prefix, "Synopsis");
                    }
                    else
                    {
                        descriptionFolderString = string.Format("{0}:{1}/{0}:{2}",
                        ScpiBuilder.c_prefix, "SubsystemCommand", "Synopsis");
                    }

                    XmlNode node = m_xmlNode.SelectSingleNode(descriptionFolderString, m_namespaceMgr);
                    if (node != null && !string.IsNullOrEmpty(node.InnerText))
                    {
                        // Combines the full mnemonic, the suffix note, a line break and the
                        // synopsis. With full mnemonic FREQuency? and no suffix, the first line is
                        // "FREQuency? " with a trailing space.
                        m_description = string.Format("{0} {1}" + Environment.NewLine + "Description: {2}", m_unabridgedCommand, m_suffixString, node.InnerText);
                    }
                }


                if (string.IsNullOrEmpty(m_description))
                {
                    // Without a synopsis, the description is just the full mnemonic, plus the
                    // suffix note when present.
                    m_description = m_unabridgedCommand + (string.IsNullOrEmpty(m_suffixString) ? string.Empty : (" " + m_suffixString));
                }

                // Reached only when both parts are empty; the result is then a single space, which
                // is non-empty and so is cached.
                if (string.IsNullOrEmpty(m_description))
                {
                    m_description = string.Format("{0} {1}", m_unabridgedCommand, m_suffixString);
                }

                return m_description;
            }
        }

        internal CommandType CommandType
        {
            get { return m_commandType; }
        }

        internal ScpiTreeNodeCollection Nodes
        {
            get { return m_nodes; }
        }

        internal string Text
        {
            get { return m_text; }
        }

        internal ReadOnlyCollection<string> Suffixs
        {
            // Each call wraps the live list in a new read-only view.
            get { return new ReadOnlyCollection<string>(m_suffixList); }
        }

        internal bool IsRootNode
        {
            get { return m_parentNode == null; }
        }

        internal bool IsCommonCommand
        {
            // Compares the element's qualified name, so the root, whose element is null, must not
            // be asked.
            get { return XmlNode.Name.Equals("CommonCommand"); }
        }

        /// <summary>
        /// Gets the paremeter xml node
        /// </summary>
        internal XmlElement ParemeterXmlNode
        {
            get 
            {
                if (m_paremeterXmlNode != null)
                {
                    return m_paremeterXmlNode;
                }

                string paremeterFolderString = string.Empty;

                // Folder nodes leave the path empty, so they get parameters only from an optional
                // child.
                switch (m_commandType)
                {
                    case CommandType.COMMAND:
                        {
                            if (IsCommonCommand)
                            {
                                paremeterFolderString = string.Format("{0}:{1}/{0}:{2}/{0}:{3}",
                                ScpiBuilder.c_prefix, "CommandSyntaxes", "CommandSyntax", "Parameters");
                            }
                            else
                            {
                                paremeterFolderString = string.Format("{0}:{1}/{0}:{2}/{0}:{3}/{0}:{4}",
                               ScpiBuilder.c_prefix, "SubsystemCommand", "CommandSyntaxes", "CommandSyntax", "Parameters");
                            }
                        }
                        break;
                    case CommandType.QUERY:
                        {
                            if (IsCommonCommand)
                            {
                                paremeterFolderString = string.Format("{0}:{1}/{0}:{2}/{0}:{3}",
                               ScpiBuilder.c_prefix, "QuerySyntaxes", "QuerySyntax", "Parameters");
                            }
                            else
                            {
                                paremeterFolderString = string.Format("{0}:{1}/{0}:{2}/{0}:{3}/{0}:{4}",
                                ScpiBuilder.c_prefix, "SubsystemCommand", "QuerySyntaxes", "QuerySyntax", "Parameters");
                            }
                        }
                        break;
                }

                if (!string.IsNullOrEmpty(paremeterFolderString))
                {
                    XmlNode node = m_xmlNode.SelectSingleNode(paremeterFolderString, m_namespaceMgr);
                    if (node != null)
                    {
                        m_paremeterXmlNode = node as XmlElement;
                    }
                }

                // Like ExampleString, the lookup falls back recursively to the first optional
                // child.
                if (m_paremeterXmlNode == null && OptionalNode != null)
                {
                    m_paremeterXmlNode = OptionalNode.ParemeterXmlNode;
                }

                return m_paremeterXmlNode;
            }
        }
        /// <summary>
        /// Parse optional node.
        /// </summary>
        private void ParseOptional()
        {
            string optional = (m_xmlNode as XmlElement).GetAttribute("optional");
            // Only the exact lowercase value "true" marks a node optional; "True" or "1" do not.
            m_isOptional = !string.IsNullOrEmpty(optional) && optional.Equals("true");
        }

        private void InitNameSpace()
        {
            // Binds ScpiBuilder.c_prefix to the SCPI definition schema namespace on this element's
            // own name table, so that prefixed XPath resolves against it.
            m_namespaceMgr = new XmlNamespaceManager(m_xmlNode.OwnerDocument.NameTable);
            m_namespaceMgr.AddNamespace(ScpiBuilder.c_prefix, "http://www.agilent.com/schemas/SCPIDL/2008");
        }

        /// <summary>
        /// Parse mnemonic for the two case:
        /// Sample: ":*AAcccc:bbbb" In this mnemonic, all other uppercase character should exist to allow the command to be clearly read. 
        /// All lower case character are optional. So short form is "*AA:bbbb"
        /// All other cases are upper case, so short form is "CCCC:BBBB"
        /// </summary>
        private string ParseElementString()
        {
            string text = (m_xmlNode as XmlElement).GetAttribute("mnemonic");

            if ("CommonCommand".Equals(m_xmlNode.Name))
            {
                // Common commands get a leading "*"; for example, mnemonic RST becomes *RST.
                text = "*" + text;
            }

            // Text uses the short form from FormatScpiCommand.GetShorForm. The full mnemonic goes
            // to m_unabridgedCommand for Description.
            string shortFormText = FormatScpiCommand.GetShorForm(text);

            if (m_commandType == CommandType.QUERY)
            {
                shortFormText += "?";
                // Both forms get "?", so the command and query nodes of one mnemonic differ in
                // text as well as in type.
                text += "?";
            }

            UnabridgedCommand = text;

            return shortFormText;
        }

        /// <summary>
        /// Parse the suffix string of the node
        /// </summary>
        private void ParseStuffix()
        {
            XmlElement element = m_xmlNode as XmlElement;

            string suffix = element.GetAttribute("suffix");
            if (string.IsNullOrEmpty(suffix))
            {
                return;
            }

            // m_suffixString is only display text for Description; matching uses m_suffixList and
            // m_isAsterisk.
            m_suffixString = string.Format("suffix = \"{0}\"", suffix);

            // Any asterisk stops parsing. "*" alone sets the numeric flag, while a value such as
            // "1:*" sets neither the list nor the flag.
            if (suffix.IndexOf("*") != -1)
            {
                m_suffixString = string.Format("suffix = \"{0}\", '*' to indicate there are a dynamic number", suffix);
                m_isAsterisk = suffix.Length == 1;
                return;
            }

            if (suffix.IndexOf(" ") != -1)
            {
                // For example, "1 2 4" gives three entries; repeated spaces would add empty
                // entries.
                m_suffixList.AddRange(suffix.Split(' '));
                return;
            }

            // A start:end range with an exclusive end: "1:4" gives 1, 2 and 3. Ranges are dropped
            // if either part is not a number, if start is negative or if end exceeds 20.
            if (suffix.IndexOf(":") != -1)
            {
                string[] suffixStrList = suffix.Split(':');
                if (suffixStrList.Length != 2 
                    || !FormatScpiCommand.IsNumber(suffixStrList[0]) 
                    || !FormatScpiCommand.IsNumber(suffixStrList[1]))
                {
                    return;
                }

                int startPosition = Convert.ToInt32(suffixStrList[0]);
                int endPosition = Convert.ToInt32(suffixStrList[1]);
                if (startPosition < 0 || endPosition > 20)
                {
                    return;
                }

                for (int i = startPosition; i < endPosition; i++)
                {
                    m_suffixList.Add(String.Format("{0}", i));
                }
            }
        }

        /// <summary>
        /// Is in the suffix string form
        /// </summary>
        /// <param name="commandStr">The text to be searched in the range of the suffix.
        /// Here, it is optional just like MODE[101] is same to MODE101</param>
        /// <return>true: is in the suffix</return>
        public bool IsInSuffix(string commandStr)
        {
            // Matching is exact and case-sensitive on Text plus suffix; with Text MODE and suffix
            // 101, only MODE101 matches.
            foreach (string suffix in m_suffixList)
            {
                if ((Text + suffix).Equals(commandStr))
                {
                    return true;
                }
            }

            if (m_isAsterisk)
            {
                // Returns false when Text does not occur in commandStr.
                if (commandStr.IndexOf(Text) == -1)
                {
                    return false;
                }

                // The remainder after Text's length must be a number; with Text CH, "CH12" gives
                // 12 and matches.
                string secondPart = commandStr.Substring(Text.Length, commandStr.Length - Text.Length);

                return FormatScpiCommand.IsNumber(secondPart);
            }

            return false;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
