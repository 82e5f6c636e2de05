/*
 * Turns a custom menu XML file into a flat list of MenuItemInfo objects. Parse first validates the
 * file against an XSD schema embedded in the assembly, then reloads it as an XmlDocument and walks
 * down from the MainMenu root. Each MenuItem node is classified by CheckMenuItem. Embedded items
 * are expanded in place, so their children join the same list. Popup items become one entry whose
 * ChildItems tree is built recursively. Single items become leaf entries. Insertion points are
 * built by walking from an item back up to MainMenu, and every result is collected in the instance
 * list m_menuItems.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Text;
using System.Reflection;


namespace Agilent.Vee.Ide
{
    #region Custom Menu XSD
    internal class XMLMenuParser
    {
        /// <summary>
        /// Chosen per MenuItem node by CheckMenuItem from two things: whether the node has nested
        /// MenuItem children and whether it has an InsertionBefore attribute.
        /// </summary>
        internal enum MenuItemType { EmbeddedMenuItem, PopupMenuItem, SingleMenuItem };

        /// <summary>
        /// Manifest resource name of the schema loaded by ValidationXML; the lookup is by this
        /// exact name.
        /// </summary>
        const string c_xmlConfigurationFileShema = "Agilent.Vee.Ide.CustomMenuSchema.xsd";
        const string c_customMenuNamespace = "urn:Agilent.Vee.Schemas.CustomMenu";

        /// <summary>
        /// Filled by ParseMenuItem; Parse wraps this same list in the returned collection.
        /// </summary>
        List<MenuItemInfo> m_menuItems = new List<MenuItemInfo>();

        /// <summary>
        /// Parse file
        /// </summary>
        /// <returns>Collection of objects</returns>
        /// <exception cref="System.Xml.XmlException">Occurs when error parsing happens.</exception>
        internal Collection<MenuItemInfo> Parse(FileInfo file)
        {
            // Validation runs as a separate pass before the real load, so a non-compliant file
            // throws here and nothing is added to m_menuItems.
            ValidationXML(file.FullName);

            XmlDocument xDoc = new XmlDocument();
            // With no resolver, external resources such as a DTD or external entities are not
            // fetched while loading.
            xDoc.XmlResolver = null;
            xDoc.Load(file.FullName);
            XmlNode rootNode = xDoc.DocumentElement;

            // A valid file whose root is not MainMenu yields the list without parsing anything
            // further.
            if (rootNode.Name != "MainMenu")
            {
                return new Collection<MenuItemInfo>(m_menuItems);
            }

            ParseMenuItem(rootNode);
            
            return new Collection<MenuItemInfo>(m_menuItems);
        }

        private static void ValidationXML(string fileFullName)
        {
            XmlSchema schema;
            Assembly asm = Assembly.GetExecutingAssembly();
            // If the resource name does not match, GetManifestResourceStream gives null and the
            // schema cannot be read.
            using (Stream schemaStream = asm.GetManifestResourceStream(c_xmlConfigurationFileShema))
            {
                    schema = XmlSchema.Read(schemaStream, null);
            }
        
            XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add(schema);

            XmlReaderSettings settings = new XmlReaderSettings();

            settings.ValidationType = ValidationType.Schema;
            // This flag makes warnings reach the handler as well as errors, and the handler throws
            // on both, so a warning also rejects the file.
            settings.ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings;
            settings.ValidationEventHandler += new ValidationEventHandler(settings_ValidationEventHandler);
            settings.Schemas = schemas;

            // The document is loaded only to push every node through the validating reader; it is
            // then discarded.
            XmlDocument validationXML = new XmlDocument();
            using (XmlReader reader = XmlReader.Create(fileFullName, settings))
            {
                validationXML.Load(reader);
            }
        }

        /// <summary>
        /// Rethrowing ends the Load call in ValidationXML, so the first schema error or warning
        /// becomes the exception that Parse throws.
        /// </summary>
        private static void settings_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            //xml file is not compliant to the XSD schema.
            throw e.Exception;
        }

        private static MenuItemType CheckMenuItem(XmlNode xmlnode)
        {
            // The prefix mdl is needed because nested MenuItem elements are in the custom menu
            // namespace, and an unprefixed XPath name would match only elements in no namespace.
            XmlNamespaceManager nsmanager = new XmlNamespaceManager(xmlnode.OwnerDocument.NameTable);
            nsmanager.AddNamespace("mdl", c_customMenuNamespace);

            XmlNode children = xmlnode.SelectSingleNode("mdl:MenuItem", nsmanager);
            XmlNode insertionPointNode = xmlnode.SelectSingleNode("@InsertionBefore", nsmanager);

            // Children without InsertionBefore mark a grouping node whose items are merged into
            // the current level. Children with InsertionBefore make a popup. A node with no
            // MenuItem children is a single item, whatever its attributes.
            if (children != null && insertionPointNode == null)
            {
                return MenuItemType.EmbeddedMenuItem;
            }
            else if (children != null)
            {
                return MenuItemType.PopupMenuItem;
            }
            return MenuItemType.SingleMenuItem;
        }

        //The InsertionPoint is based on the InsertionBefore attribute of the parent node of the input Menu node.
        //The InsertionBefore is based on Language Neutral. It separate by "." and 
        //     If the parent node of menu item doesn't use InsertionBefore, then the InsertionPiont string will not contain any "."
        private static string GetInsertionPoint(XmlNode currentXmlNode)
        {
            // The path is built right to left. The item's own InsertionBefore name is appended
            // first, then each ancestor is prepended with a dot. Example: MainMenu > MenuItem
            // name="File" > MenuItem InsertionBefore="Exit" gives "MainMenu." + name(File) + "." +
            // name(Exit), where name() is GenerateNameFromMenuText.
            StringBuilder insertionPoint = new StringBuilder();
            XmlNode currentNode,
                parentNode = currentXmlNode,
                attributeNode = null;

            // The loop relies on a MainMenu ancestor existing. Parse only reaches nodes under a
            // MainMenu root.
            while (parentNode.Name != "MainMenu")
            {
                // Only the starting node adds its InsertionBefore value. The starting node's own
                // name attribute is never part of the path.
                if (parentNode == currentXmlNode
                    && (attributeNode = parentNode.SelectSingleNode("@InsertionBefore")) != null)
                {
                    string singleName = MenuItemInfo.GenerateNameFromMenuText(attributeNode.Value.ToString());
                    insertionPoint.Append(singleName);                        
                }                

                parentNode = parentNode.ParentNode;

                if (parentNode.Name == "MainMenu")
                {
                    insertionPoint.Insert(0, ".");
                    insertionPoint.Insert(0, parentNode.Name);
                }
                else
                {
                    insertionPoint.Insert(0, ".");
                    // Each ancestor between the item and MainMenu is expected to carry a name
                    // attribute, which is converted the same way as the InsertionBefore value.
                    currentNode = parentNode.SelectSingleNode("@name");
                    string singleName = MenuItemInfo.GenerateNameFromMenuText(currentNode.Value.ToString());
                    insertionPoint.Insert(0, singleName);
                }
            }
            return insertionPoint.ToString();
        }

        //Important:  Only support Simple Languages, default Language of Vee.
        private static string GetMenuItemName(string name, string shortcut)
        {
            // The marker goes before the first case-sensitive match of the shortcut text. For
            // example, name "Exit" with shortcut "x" gives "E&xit", and a shortcut that does not
            // occur leaves the name unchanged.
            int pos = name.IndexOf(shortcut);            
            if (pos < 0)
            {
                return name;
            }
            return name.Insert(pos, "&");
        }

        /// <summary>
        /// Recursion happens only through embedded nodes, so their children are added to
        /// m_menuItems in document order, as if they sat at the caller's level.
        /// </summary>
        private void ParseMenuItem(XmlNode xmlnode)
        {
            foreach (XmlNode childNode in xmlnode.ChildNodes)
            {
                if (childNode.Name == "MenuItem")
                {
                    MenuItemType itemType = CheckMenuItem(childNode);

                    switch (itemType)
                    {
                        case MenuItemType.EmbeddedMenuItem:                          
                            ParseMenuItem(childNode);
                            break;
                        case MenuItemType.PopupMenuItem:
                            m_menuItems.Add(ParsePopupMenuItem(childNode));
                            break;
                        case MenuItemType.SingleMenuItem:
                            m_menuItems.Add(ParseSingleMenuItem(childNode));
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private static MenuItemInfo ParseSingleMenuItem(XmlNode xmlnode)
        {
            MenuItemInfo singleMenuItemInfo = new MenuItemInfo();
            XmlNode attribute = null;
            
            // Separators are recorded as flags from the immediate siblings only;
            // ParsePopupMenuItem instead adds separators as child entries.
            if (xmlnode.PreviousSibling != null
                && xmlnode.PreviousSibling.Name == "Separator")
            {
                singleMenuItemInfo.PrevItemWasSeparator = true;
            }
            if (xmlnode.NextSibling != null
                && xmlnode.NextSibling.Name == "Separator")
            {
                singleMenuItemInfo.NextItemWasSeparator = true;
            }
            

            // Text and InsertionPoint are set only when a name attribute exists. The shortcut
            // decides whether an access-key marker is inserted into the text.
            if ((attribute = xmlnode.SelectSingleNode("@name")) != null)
            {
                if ((attribute = xmlnode.SelectSingleNode("@shortcut")) != null)
                {
                    string name = xmlnode.SelectSingleNode("@name").Value;
                    string shortCut = xmlnode.SelectSingleNode("@shortcut").Value;
                    singleMenuItemInfo.Text = GetMenuItemName(name, shortCut);
                }
                else
                {
                    singleMenuItemInfo.Text = xmlnode.Attributes["name"].Value;
                }

                // The insertion point is computed only for items with their own InsertionBefore;
                // otherwise the property keeps its default.
                if ((attribute = xmlnode.SelectSingleNode("@InsertionBefore")) != null)
                {
                    singleMenuItemInfo.InsertionPoint = GetInsertionPoint(xmlnode);
                }
            }

            foreach (XmlNode childNode in xmlnode.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "VisibleWhen":
                        singleMenuItemInfo.VisibleWhenSel = childNode.InnerText;
                        break;

                    case "Description":
                        singleMenuItemInfo.Description = childNode.InnerText;
                        break;

                    // ExecSel gets a trailing colon, so a name "createObjectByName" becomes
                    // "createObjectByName:", which the check further down compares against.
                    case "Exec":    // no command namespace                        
                        attribute = childNode.SelectSingleNode("@name");
                        if (attribute != null)
                        {
                            singleMenuItemInfo.ExecSel = attribute.Value + ":";
                        }

                        // An arg attribute takes precedence; the namespaced Arg child element is
                        // read only when that attribute is absent.
                        attribute = childNode.SelectSingleNode("@arg");
                        if (attribute != null)
                        {
                            singleMenuItemInfo.ExecArg1 = attribute.Value;
                        }
                        else
                        {
                            XmlNamespaceManager nsmanager = new XmlNamespaceManager(childNode.OwnerDocument.NameTable);
                            nsmanager.AddNamespace("mdl", c_customMenuNamespace);

                            XmlNode children = childNode.SelectSingleNode("mdl:Arg", nsmanager);
                            if (children != null)
                            {
                                singleMenuItemInfo.ExecArg1 = children.InnerText;

                                // The flag depends on ExecSel set from the same Exec element's
                                // name, so it is set only when the argument came from an Arg
                                // element, not from the arg attribute.
                                if (singleMenuItemInfo.ExecSel == "createObjectByName:")
                                {
                                    singleMenuItemInfo.IsCreateObjectByName = true;
                                }
                            }
                            
                        }
                        break;

                    default:
                        break;
                }
            }
            return singleMenuItemInfo;
        }

        /// <summary>
        /// Builds one popup entry and its subtree. Nested MenuItem nodes are always parsed as
        /// popups, even leaf ones, so they get no separator flags or createObjectByName flag.
        /// </summary>
        private static MenuItemInfo ParsePopupMenuItem(XmlNode xmlnode)
        {
            MenuItemInfo popupMenuItemInfo = new MenuItemInfo();

            XmlNode attribute = null;
            if ((attribute = xmlnode.SelectSingleNode("@name")) != null)
            {
                if ((attribute = xmlnode.SelectSingleNode("@shortcut")) != null)
                {
                    string name = xmlnode.SelectSingleNode("@name").Value;
                    string shortCut = xmlnode.SelectSingleNode("@shortcut").Value;
                    popupMenuItemInfo.Text = GetMenuItemName(name, shortCut);
                }
                else
                {
                    popupMenuItemInfo.Text = xmlnode.Attributes["name"].Value;
                }

                if ((attribute = xmlnode.SelectSingleNode("@InsertionBefore")) != null)
                {
                    popupMenuItemInfo.InsertionPoint = GetInsertionPoint(xmlnode);
                }
            }

            foreach (XmlNode childNode in xmlnode.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "MenuItem":
                        // Recursion here builds the nested tree under ChildItems instead of adding
                        // to the flat m_menuItems list.
                        MenuItemInfo childMenuItem = ParsePopupMenuItem(childNode);
                        popupMenuItemInfo.ChildItems.Add(childMenuItem);
                        break;

                    case "Separator":
                        // Separators become placeholder entries made with the true argument,
                        // keeping their position among the child items.
                        MenuItemInfo separator = new MenuItemInfo(true);
                        popupMenuItemInfo.ChildItems.Add(separator);
                        break;

                    case "VisibleWhen":
                        popupMenuItemInfo.VisibleWhenSel = childNode.InnerText;
                        break;

                    case "Description":
                        popupMenuItemInfo.Description = childNode.InnerText;
                        break;

                    case "Exec":    // no command namespace                        
                        attribute = childNode.SelectSingleNode("@name");
                        if (attribute != null)
                        {
                            popupMenuItemInfo.ExecSel = attribute.Value + ":";
                        }

                        // The Exec handling matches ParseSingleMenuItem: the arg attribute wins
                        // over an Arg child element, and ExecSel gets the trailing colon.
                        attribute = childNode.SelectSingleNode("@arg");
                        if (attribute != null)
                        {
                            popupMenuItemInfo.ExecArg1 = attribute.Value;
                        }
                        else
                        {
                            XmlNamespaceManager nsmanager = new XmlNamespaceManager(childNode.OwnerDocument.NameTable);
                            nsmanager.AddNamespace("mdl", c_customMenuNamespace);

                            XmlNode children = childNode.SelectSingleNode("mdl:Arg", nsmanager);
                            if (children != null)
                            {
                                popupMenuItemInfo.ExecArg1 = children.InnerText;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            return popupMenuItemInfo;
        }

    }

    #endregion
}
