/*
 * Looks up, by name, the mnemonic constants of enumerations defined directly under one XML node of
 * a SCPI definition document. Two dictionaries are built on first use. One maps each Enum child's
 * name attribute to its element. The other maps each ParameterType child's name to the Enum
 * element named by its Character/EnumRef. ParameterTypeConstants resolves a name against enums
 * first, then parameter types, and returns the mnemonic attribute of each child of the element
 * found. The node and namespace manager given to the constructor serve every query.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;

namespace Agilent.Vee.UIControls
{
    internal class ScpiGlobalDefinition
    {
        private XmlNode m_xmlNode;
        private XmlNamespaceManager m_namespaceMgr;
        /// <summary>
        /// Filled on the first read of EnumTypeDictionary and never rebuilt, so later edits to the
        /// XML are not seen.
        /// </summary>
        private Dictionary<string, XmlNode> m_enmuTypeDictionary;
        private Dictionary<string, XmlNode> m_parameterTypeDictionary;

        public ScpiGlobalDefinition(XmlNode xmlNode, XmlNamespaceManager namespaceMgr)
        {
            m_namespaceMgr = namespaceMgr;
            m_xmlNode = xmlNode;
        }

        private Dictionary<string, XmlNode> ParameterTypeDictionary
        {
            get 
            {
                // Built once on first access; ParameterTypeConstants reaches it only through
                // GetXmlNodeByname.
                if (m_parameterTypeDictionary == null)
                {
                    m_parameterTypeDictionary = new Dictionary<string, XmlNode>();

                    string nodeStr = string.Format("{0}:{1}", ScpiBuilder.c_prefix, "ParameterType");

                    // select out all of paramtype need to select
                    XmlNodeList nodeList = m_xmlNode.SelectNodes(nodeStr, m_namespaceMgr);
                    foreach (XmlNode node in nodeList)
                    {
                        string nameAttribute = (node as XmlElement).GetAttribute("name");

                        if (string.IsNullOrEmpty(nameAttribute))
                        {
                            // Cannot set value
                            continue;
                        }

                        // This path is relative and is evaluated against each ParameterType
                        // element, not against m_xmlNode.
                        nodeStr = string.Format("{0}:{1}/{0}:{2}", 
                            ScpiBuilder.c_prefix, "Character", "EnumRef");

                        XmlElement enumRefNode = node.SelectSingleNode(nodeStr, m_namespaceMgr) as XmlElement;
                        // Parameter types without an EnumRef are not added, so only enum-backed
                        // parameter types can be resolved by name.
                        if (enumRefNode != null)
                        {
                            string refName = enumRefNode.GetAttribute("name");
                            // The indexer throws KeyNotFoundException when the referenced name is
                            // not among the indexed Enum elements.
                            XmlNode refNode = EnumTypeDictionary[refName];

                            // Dictionary.Add throws ArgumentException if two ParameterType
                            // elements share a name.
                            m_parameterTypeDictionary.Add(nameAttribute, refNode);
                        }
                    }
                }

                return m_parameterTypeDictionary;
            }
        }

        private Dictionary<string, XmlNode> EnumTypeDictionary
        {
            get
            {
                if (m_enmuTypeDictionary == null)
                {
                    m_enmuTypeDictionary = new Dictionary<string, XmlNode>();

                    string nodeStr = string.Format("{0}:{1}", 
                        ScpiBuilder.c_prefix, "Enum");
                    XmlNodeList nodeList = m_xmlNode.SelectNodes(nodeStr, m_namespaceMgr);
                    foreach (XmlNode node in nodeList)
                    {
                        string nameAttribute = (node as XmlElement).GetAttribute("name") ;

                        if (string.IsNullOrEmpty(nameAttribute))
                        {
                            // Cannot set value 
                            continue;
                        }

                        // Duplicate Enum names also make Add throw ArgumentException.
                        m_enmuTypeDictionary.Add(nameAttribute, node);
                    }
                }

                return m_enmuTypeDictionary;
            }
        }

        /// <summary>
        /// Get the constants of name in parameters
        /// </summary>
        /// <param name="name">Name of character, sample: OffOn</param>
        public ReadOnlyCollection<string> ParameterTypeConstants(string name)
        {
            // Null or empty input returns null, while an unknown name returns an empty collection.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            List<string> list = new List<string>();

            XmlNode node = GetXmlNodeByname(name);
            if (node != null)
            {
                // Mnemonics are collected in document order; for example, an element whose two
                // children carry mnemonic OFF and ON yields OFF, ON.
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    string mnemonic = (childNode as XmlElement).GetAttribute("mnemonic");
                    list.Add(mnemonic);
                }
            }
            
            return new ReadOnlyCollection<string>(list) ;
        }

        private XmlNode GetXmlNodeByname(string name)
        {
            XmlNode node = null;

            // An Enum wins over a ParameterType of the same name, because the second lookup runs
            // only while node is still null.
            if (EnumTypeDictionary.ContainsKey(name))
            {
                node = EnumTypeDictionary[name];
            }

            if (node == null && ParameterTypeDictionary.ContainsKey(name))
            {
                node = ParameterTypeDictionary[name];
            }

            return node;
        }
    }
}
