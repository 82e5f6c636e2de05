/*
 * Builds and queries an in-memory SCPI command tree from definition XML under a root node labelled
 * "All". NamespaceMgr must be set before BuildSubsystemCommands, because every prefixed XPath here
 * resolves through it. RootNode and nested Node elements become folder nodes. Each such element
 * with a SubsystemCommand child also yields a command node, a query node, or both, depending on
 * its commandForm. BuildCommonCommandNodes hangs common commands straight under the root.
 * GetNodeByCommmandString walks the tree one colon-separated segment at a time, and
 * GetParameterProxyObject wraps the matched node's parameter element in a ParamsProxy.
 */
using System;
using System.Xml;

namespace Agilent.Vee.UIControls
{
    internal class ScpiTree
    {
        ScpiTreeNode m_rootNode;
        ScpiGlobalDefinition m_scpiGlobalDefinitions;
        XmlNamespaceManager m_namespaceMgr;

        public ScpiTree()
        {
            // The root has no parent and no XML element, so ScpiTreeNode skips all attribute
            // parsing for it.
            m_rootNode = new ScpiTreeNode("All");
        }

        #region Public Methods

        public ScpiTreeNode RootTreeNode { get { return m_rootNode; } }

        public XmlNamespaceManager NamespaceMgr { set { m_namespaceMgr = value; } }

        public ScpiGlobalDefinition ScpiGlobalDefinition 
        { 
            get { return m_scpiGlobalDefinitions; }
            set { m_scpiGlobalDefinitions = value; }
        }

        /// <summary>
        /// Build system subsystem command nodes from parent xml node
        /// </summary>
        public void BuildSubsystemCommands(XmlNode parentXmlNode)
        {
            // Xml Node is null which also means it is empty
            if (parentXmlNode == null)
            {
                return;
            }

            string subCommandStr = string.Format("{0}:{1}", ScpiBuilder.c_prefix, "RootNode");
            // Only the direct RootNode children of parentXmlNode are read here; deeper Node
            // elements are reached through BuildRootNode and BuildNodes.
            BuildRootNode(RootTreeNode, parentXmlNode.SelectNodes(subCommandStr, m_namespaceMgr));
        }

        /// <summary>
        /// Same steps as BuildNodes, applied to the top-level RootNode elements.
        /// </summary>
        private void BuildRootNode(ScpiTreeNode parentNode, XmlNodeList rootNodeList)
        {
            XmlNodeList nodeList;
            ScpiTreeNode folderNode;
            foreach (XmlElement element in rootNodeList)
            {
                nodeList = GetNodeListByName(element, "SubsystemCommand");
                if (nodeList.Count > 0)
                {
                    // Only the first SubsystemCommand's commandForm is used. The command and query
                    // leaves go under parentNode, beside the folder built below, so one mnemonic
                    // can appear at the same level as a folder and as a leaf.
                    BuildCommandNode(parentNode, element, GeElementCommandForm(nodeList.Item(0) as XmlElement));
                }

                nodeList = GetNodeListByName(element, "Node");
                if (nodeList.Count == 0)
                {
                    continue;
                }

                // The folder is a SUBSYSTEMCOMMAND node created from the same element, and its
                // child Node elements are built inside it.
                folderNode = AddFolderNode(parentNode, element);
                BuildNodes(folderNode, nodeList);

                // An optional folder's children are also built a second time directly under
                // parentNode, so they can be reached with or without the folder's segment.
                if (folderNode.IsOptional)
                {
                    nodeList = GetNodeListByName(element, "Node");
                    BuildNodes(parentNode, nodeList);
                }
            }
        }

        private void BuildNodes(ScpiTreeNode parentNode, XmlNodeList nodeList)
        {
            XmlNodeList subCommandList;
            ScpiTreeNode folderNode;
            foreach (XmlElement element in nodeList)
            {
                subCommandList = GetNodeListByName(element, "SubsystemCommand");

                if (subCommandList.Count > 0)
                {
                    // The leaf is added to the level that holds the folder, not inside the folder.
                    BuildCommandNode(parentNode, element, GeElementCommandForm(subCommandList.Item(0) as XmlElement));
                }

                subCommandList = GetNodeListByName(element, "Node");
                if (subCommandList.Count == 0)
                {
                    continue;
                }

                folderNode = AddFolderNode (parentNode, element);
                // Recursion depth follows the nesting depth of Node elements in the XML.
                BuildNodes(folderNode, subCommandList);

                if (folderNode.IsOptional)
                {
                    // Reassigning nodeList does not affect the running foreach, which already
                    // holds its enumerator; the children are added to parentNode as for an
                    // optional root folder.
                    nodeList = GetNodeListByName(element, "Node");
                    BuildNodes(parentNode, nodeList);
                }
            }
        }

        private XmlNodeList GetNodeListByName(XmlNode node, string name)
        {
            // Returns null for an empty name; every caller here passes a literal name.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            string commandStr = string.Format("{0}:{1}", ScpiBuilder.c_prefix, name);

            return node.SelectNodes(commandStr, m_namespaceMgr);
        }

        /// <summary>
        /// Get the command form(all, command only, query only) from the scpi xml file. 
        /// </summary>
        /// <param name="element">The node element.</param>
        private static string GeElementCommandForm(XmlElement element)
        {
            // Get the command form(all, command only, query only) from the scpi xml file. 
            string commandFrom = element.GetAttribute("commandForm");
            // A missing commandForm defaults to CommandAndQuery, which later produces both a
            // command and a query node.
            if (string.IsNullOrEmpty(commandFrom))
            {
                commandFrom = "CommandAndQuery";
            }

            return commandFrom;
        }

        private static void BuildCommandNode(ScpiTreeNode parentNode, XmlElement element, string commandForm)
        {
            if (parentNode == null || element == null)
            {
                return;
            }

            // CommandIsQuery and any unrecognised form add no node.
            switch (commandForm)
            {
                case "CommandAndQuery":
                    AddChildNode(parentNode, element, CommandType.COMMAND);
                    AddChildNode(parentNode, element, CommandType.QUERY);
                    break;
                case "CommandOnly":
                    AddChildNode(parentNode, element, CommandType.COMMAND);
                    break;
                case "QueryOnly":
                    AddChildNode(parentNode, element, CommandType.QUERY);
                    break;
                case "CommandIsQuery":
                    // do nothing
                    break;
                default:
                    break;
            }
            
        }

        /// <summary>
        /// Build system common command nodes from common xml node
        /// </summary>
        public void BuildCommonCommandNodes(XmlNode parentXmlNode)
        {
            // XmlNode is null which also means it is empty
            if (parentXmlNode == null)
            {
                return;
            }

            foreach (XmlElement element in parentXmlNode.ChildNodes)
            {
                // Only elements whose qualified name is exactly CommonCommand are used; other
                // children are skipped.
                if ("CommonCommand".Equals(element.Name))
                {
                    BuildCommandNode(RootTreeNode, element, GeElementCommandForm(element));
                }
            }
        }

        private static ScpiTreeNode AddFolderNode(ScpiTreeNode parentNode, XmlElement element)
        {
            // Folder nodes are distinguished from leaves only by the SUBSYSTEMCOMMAND type.
            return AddChildNode(parentNode, element, CommandType.SUBSYSTEMCOMMAND);
        }

        private static ScpiTreeNode AddChildNode(ScpiTreeNode parentNode, XmlElement childNode, CommandType commandType)
        {
            ScpiTreeNode newNode = new ScpiTreeNode(parentNode, childNode, commandType);
            // If the collection already holds a node with the same text and type, Add ignores it,
            // but newNode is still returned. Children then built on it are not reachable from the
            // tree.
            parentNode.Nodes.Add(newNode);

            return newNode;
        }

        /// <summary>
        /// Walks from parentNode one segment at a time. For "SOUR:FREQ?", the string is split into
        /// SOUR and FREQ?. SOUR must match a folder child, and FREQ? is then matched against any
        /// child of that folder. Failure to match falls back to parentNode, except for lookups that
        /// end in a colon.
        /// </summary>
        public static ScpiTreeNode GetNodeByCommmandString(ScpiTreeNode parentNode, string commandString)
        {
            if (parentNode == null || string.IsNullOrEmpty(commandString))
            {
                return null;
            }

            // The whole string matching parentNode itself, case-insensitively (for example "all"),
            // returns parentNode.
            if (string.Compare(parentNode.Text, commandString, true) == 0)
            {
                return parentNode;
            }

            bool isSubSysCmd = false;
            // A trailing colon asks for a folder: "SOUR:" becomes "SOUR", and the final match is
            // then limited to SUBSYSTEMCOMMAND nodes.
            if (commandString.EndsWith(":"))
            {
                isSubSysCmd = true;
                commandString = commandString.Substring(0, commandString.Length - 1);
            }

            string[] commandStringList = commandString.Split(':');
            ScpiTreeNode currentNode = parentNode;
            // Every segment but the last is a folder lookup. Once a step returns null, later steps
            // also return null, because GetNoteByItemText rejects a null parent.
            for (int i = 0; i < commandStringList.Length - 1; i++)
            {
                currentNode = GetNoteByItemText(currentNode, commandStringList[i].Trim(), true);
            }

            // Fail to get the association node
            if (currentNode == null)
            {
                // An unresolved folder path returns the starting node rather than null.
                return parentNode;
            }

            currentNode = GetNoteByItemText(currentNode, commandStringList[commandStringList.Length - 1].Trim(), isSubSysCmd);
            if (isSubSysCmd)
            {
                // Folder lookups return null when the last segment does not match.
                return currentNode;
            }

            // An unmatched final segment on a command or query lookup falls back to parentNode.
            return currentNode ?? parentNode;
        }

        private static ScpiTreeNode GetNoteByItemText(ScpiTreeNode parentNode, string noteText, bool isSubSysCmd)
        {
            if (parentNode == null || string.IsNullOrEmpty(noteText))
            {
                return null;
            }

            // itemText is noteText after FormatScpiCommand.TrimAChar with a double quote; suffix
            // matching below still receives the untrimmed noteText.
            string itemText = FormatScpiCommand.TrimAChar(noteText, "\"");
            foreach (ScpiTreeNode node in parentNode.Nodes)
            {
                // When looking for a subsystem command, only subsystem command nodes are considered
                if (isSubSysCmd && node.CommandType != CommandType.SUBSYSTEMCOMMAND)
                {
                    continue;
                }

                // The text match ignores case, but IsInSuffix compares exactly. The first child in
                // collection order that matches wins.
                if (string.Compare(node.Text, itemText, true) == 0
                    || node.IsInSuffix(noteText))
                {
                    return node;
                }

            }

            return null;
        }

        /// <summary>
        /// Query and command proxy are all initialized after the tree.
        /// </summary>
        /// <param name="commandString"></param>
        /// <returns>Parameter proxy</returns>
        public ParamsProxy GetParameterProxyObject(string commandString)
        {
            ScpiTreeNode treeNode = GetNodeByCommmandString(m_rootNode, commandString);
            // The root has no XML element, so a string that resolves to it yields null instead of
            // a proxy.
            if (treeNode == null || treeNode.XmlNode == null)
            {
                return null;
            }

            ParamsProxy parameterProxy = null;

            // Stays null when neither the node nor its first optional child has a Parameters
            // element.
            if (treeNode.ParemeterXmlNode != null)
            {
                parameterProxy = new ParamsProxy(treeNode.ParemeterXmlNode, treeNode.ExampleString);
            }

            return parameterProxy;
        }

        #endregion

        public void Clear()
        {
            // Only the tree is emptied; the namespace manager and ScpiGlobalDefinition keep their
            // values for the next build.
            m_rootNode.Nodes.Clear();
        }
    }
}
