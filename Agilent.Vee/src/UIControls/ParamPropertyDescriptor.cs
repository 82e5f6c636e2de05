/*
 * Turns the Parameter elements of a command's XML definition into property descriptors. The edit
 * box uses them to read each parameter's name, whether it is optional, its description and its
 * type reference. ParamsProxy builds one ParamPropertyDescriptor per Parameter child, numbered
 * from 1 in document order, and returns them through ICustomTypeDescriptor.GetProperties. Each
 * descriptor reads its name and optional flag when it is created, and finds its type reference on
 * first request.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
namespace Agilent.Vee.UIControls
{
    class ParamPropertyDescriptor : PropertyDescriptor
    {
        #region Private Filed
        private XmlNode m_paramNode;
        private Type   m_type;
        private string m_name;
        private object m_value;
        private bool   m_isOptional;
        private int    m_index;
        private string m_parameterTypeRef;
        #endregion
        #region Constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <param name="index"></param>
        /// <param name="attributes"></param>
        internal ParamPropertyDescriptor(XmlNode xmlNode, int index, Attribute[] attributes) : base("Param" + index.ToString(), attributes) 
        {
            m_paramNode = xmlNode;
            m_type = typeof(string);
            XmlElement element = xmlNode as XmlElement;
            m_name = element.GetAttribute("name");
            m_index = index;
            // Only the exact text "true" makes a parameter optional; "True" or "1" does not.
            m_isOptional = element.GetAttribute("optional") == "true";
        }
        #endregion
        #region TypeRef
        /// <summary>
        /// Found on first read and cached only when not empty, so a parameter with no type
        /// reference is searched again on every read and yields null or empty.
        /// </summary>
        public string ParameterTypeRef
        {
            get
            {
                if (string.IsNullOrEmpty(m_parameterTypeRef))
                {
                    XmlElement parameterTypeNode = null;
                    // The structure here for checking is:
                    // parameters must have either:
                    // - ParameterTypeRef or
                    // - Character/EnumRef
                    foreach (XmlNode node in m_paramNode.ChildNodes)
                    {
                        // A direct ParameterTypeRef child ends the whole search. The break inside
                        // the Character branch ends only the inner loop, so a later
                        // ParameterTypeRef, or a later Character with an EnumRef, replaces an
                        // earlier EnumRef.
                        if ("ParameterTypeRef".Equals(node.Name))
                        {
                            parameterTypeNode = node as XmlElement;
                            break;
                        }
                        else if ("Character".Equals(node.Name))
                        {
                            foreach (XmlNode character in node)
                            {
                                if ("EnumRef".Equals(character.Name))
                                {
                                    parameterTypeNode = character as XmlElement;
                                    break;
                                }
                            }
                        }
                    }

                    if (parameterTypeNode != null)
                    {
                        m_parameterTypeRef = parameterTypeNode.GetAttribute("name");
                    }
                }

                return m_parameterTypeRef;

            }

        }
        #endregion
        
        #region Public Properties

        public override string DisplayName
        {
            get 
            {
                // With no name attribute the display name becomes "Param" plus the index, e.g.
                // "Param2", and is stored so later reads return it directly.
                if (string.IsNullOrEmpty(m_name))
                {
                    m_name = "Param" + m_index.ToString();
                }
                return m_name;
            }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type ComponentType
        {
            get
            {
                return typeof(Exception);
            }
        }

        public override Type PropertyType
        {
            get
            {
                return m_type;
            }
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// The value is kept on the descriptor itself and the component argument is ignored, so
        /// every caller sees the same value.
        /// </summary>
        public override object GetValue(object component)
        {
            return m_value;
        }

        public override void SetValue(object component, object value)
        {
            m_value = value;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override object GetEditor(Type editorBaseType)
        {
            return null;
        }


        #endregion

#region Public Properties
        public bool IsOptional
        {
            get { return m_isOptional; }   
        }
        /// <summary>
        /// Workaround so that the text "ChannelList" shows up.
        /// </summary>
        public bool IsChannelList
        {
            // Compares the stored name exactly, so it matches only a parameter named
            // "ChannelList".
            get { return "ChannelList".Equals(m_name); }
        }
        #endregion
    }

    class ParamsProxy : ICustomTypeDescriptor
    {
        private ParamPropertyDescriptor[] m_properties;
        /// <summary>
        /// get the params defination for a supporting command.找到指令的种类和描述
        /// </summary>
        /// <param name="xmlNode"></param>
        internal ParamsProxy(XmlElement xmlNode,string exampleString)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            int count = 1;
            foreach (XmlNode childNode in xmlNode.ChildNodes)
            {
                XmlElement tmpNode = childNode as XmlElement;
                if (tmpNode != null && tmpNode.NodeType == XmlNodeType.Element && "Parameter".Equals(tmpNode.Name))
                {                    
                    string description = tmpNode.GetAttribute("description");
                    string semanticType = tmpNode.GetAttribute("semanticType");
                    if (string.IsNullOrEmpty(semanticType))
                    {
                        // The fallback is written with markup entities so it shows as angle
                        // brackets in the hint.
                        semanticType = "&lt;unspecified&gt;";
                    }
                    string tooltip = "Type: " + semanticType;
                    if (!string.IsNullOrEmpty(description))
                    {
                        tooltip += Environment.NewLine + description;
                    }
                    if (!String.IsNullOrEmpty(exampleString))
                    {
                        tooltip += Environment.NewLine + Environment.NewLine + exampleString;
                    }
                    Attribute[] attributes = {new DescriptionAttribute(tooltip)};
                    list.Add(new ParamPropertyDescriptor(tmpNode,count++,attributes));
                }
            }
            // A command with no Parameter children gives an empty array, so GetProperties then
            // returns an empty collection.
            m_properties = (ParamPropertyDescriptor[])list.ToArray(typeof(ParamPropertyDescriptor));
        }
        #region implement ICustomTypeDescriptor
        string ICustomTypeDescriptor.GetClassName()
        {
            return "Parameters";
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return "Parameters Component";
        }

        /// <summary>
        /// The filter is ignored; every call wraps the same descriptor instances in a new
        /// collection.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] filter)
        {
            return new PropertyDescriptorCollection(m_properties);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return new PropertyDescriptorCollection(m_properties);
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return AttributeCollection.Empty;
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return null;
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return null;
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return EventDescriptorCollection.Empty;
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return EventDescriptorCollection.Empty;
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return null;
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return null;
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
        #endregion

    }
}
