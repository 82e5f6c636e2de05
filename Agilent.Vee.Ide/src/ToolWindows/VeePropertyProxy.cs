/*
 * GetProperties asks the engine how many properties the carrier has and builds one descriptor for
 * each property that passes the view filter and the engine's browsable check. It keeps that
 * collection for the proxy's lifetime. Each descriptor holds its engine property and the receiver
 * object the engine names for it. GetValue and SetValue switch on the property's engine kind to
 * call the matching native getter or setter, turning enumeration numbers into names, pairs into
 * "x, y" text and color indexes into color names. After every write, SetValue asks the engine to
 * repaint and mark the program modified, then raises ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Text;
using Agilent.Vee.ObjectProperties;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide.ToolWindows
{
    /// <summary>
    /// Stands for one engine object (its carrier) in the properties grid: the grid lists the
    /// properties the engine gives for the object, reads each value from the engine and writes
    /// changes back, after which the engine redraws the object and marks the program modified.
    /// </summary>
    internal class VeePropertyProxy : CustomTypeDescriptor
    {
        /// <summary>
        /// The carrier handle; GetProperties passes it to each of its native calls.
        /// </summary>
        private readonly IntPtr m_realPropertyOwner;
        /// <summary>
        /// Null until the first GetProperties call, which builds it; later calls return the same
        /// collection.
        /// </summary>
        private PropertyDescriptorCollection m_properties;

        /// <summary>
        /// No engine call is made here; the engine is first asked for properties in GetProperties.
        /// </summary>
        public VeePropertyProxy(IntPtr realPropertyOwner)
        {
            m_realPropertyOwner = realPropertyOwner;
        }

        /// <summary>
        /// The engine object whose properties are shown.
        /// </summary>
        public IntPtr RealPropertyOwner
        {
            get { return m_realPropertyOwner; }
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            if (m_properties == null)
            {
                List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
                int filterBit;
                // filterBit comes back as zero when the carrier needs no filtering; a nonzero
                // value selects the view whose properties are kept.
                int count = VeerunNativeMethods.propNumPropertiesForVeeCarrier(m_realPropertyOwner, out filterBit);
                for (int i = 0; i < count; i++)
                {
                    VeeProperty property = new VeeProperty();
                    // The native call fills the freshly created VeeProperty for index i.
                    VeerunNativeMethods.propertyForVeeCarrierAtIndex(m_realPropertyOwner, i, property);
                    // Properties of the other view (panel or detail) are left out.
                    if (filterBit != 0 && (property.FilterBits & filterBit) == 0)
                    {
                        continue;
                    }
                    // The receiver stays with the descriptor and goes to every later get, set and
                    // read-only query of this property.
                    IntPtr receiver = VeerunNativeMethods.propPropertyReceiverForProperty(m_realPropertyOwner, property);
                    if (VeerunNativeMethods.propGetPropertyIsBrowsable(property, receiver))
                    {
                        properties.Add(new VeePropertyDescriptor(property, receiver));
                    }
                }
                // The true argument makes the collection read-only, so the cached set cannot be
                // changed through it.
                m_properties = new PropertyDescriptorCollection(properties.ToArray(), true);
            }
            return m_properties;
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored; every property is returned.
            return GetProperties();
        }

        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The proxy is the owner of each of its properties; the descriptors never use the
            // component they are given and reach the engine through their own receiver.
            return this;
        }

        /// <summary>
        /// One engine property. Numbers, flags and texts are edited as such, enumerations as a
        /// choice of their names, pairs as "x, y", colors by name and an XY display's traces in the
        /// traces editor; the kinds that need the engine's own editors are shown read-only.
        /// </summary>
        private sealed class VeePropertyDescriptor : PropertyDescriptor
        {
            private readonly VeeProperty m_property;
            private readonly IntPtr m_receiver;

            /// <summary>
            /// The grid's name for the property is its engine internal name; the category,
            /// description and, for traces, the converter and editor come from Attributes.
            /// </summary>
            public VeePropertyDescriptor(VeeProperty property, IntPtr receiver)
                : base(InternalName(property), Attributes(property))
            {
                m_property = property;
                m_receiver = receiver;
            }

            public override Type ComponentType
            {
                get { return typeof(VeePropertyProxy); }
            }

            /// <summary>
            /// Kinds outside IsEditable are read-only without asking the engine; for the traces,
            /// GetValue passes the engine's read-only flag into the VeeXyTraces value instead.
            /// </summary>
            public override bool IsReadOnly
            {
                // The traces editor opens read-only by itself.
                get { return !IsEditable || (m_property.PropertyType != VeePropertyType.Prop_XyTraces && VeerunNativeMethods.propGetPropertyIsReadOnly(m_property, m_receiver)); }
            }

            public override Type PropertyType
            {
                get
                {
                    // Enumerations, pairs, colors and every other unlisted kind reach the grid as
                    // strings.
                    switch (m_property.PropertyType)
                    {
                        case VeePropertyType.Prop_Long:
                            return typeof(int);
                        case VeePropertyType.Prop_LongLong:
                            return typeof(long);
                        case VeePropertyType.Prop_Word:
                            return typeof(ushort);
                        case VeePropertyType.Prop_Double:
                            return typeof(double);
                        case VeePropertyType.Prop_Boolean:
                            return typeof(bool);
                        case VeePropertyType.Prop_XyTraces:
                            return typeof(VeeXyTraces);
                        default:
                            return typeof(string);
                    }
                }
            }

            public override TypeConverter Converter
            {
                get
                {
                    if (IsEnum)
                    {
                        // The names are read from the engine each time the converter is asked for.
                        return new EnumNameConverter(EnumValues());
                    }
                    return base.Converter;
                }
            }

            /// <summary>
            /// No property has a default to reset to.
            /// </summary>
            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            /// <summary>
            /// No value is marked as differing from a default.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                switch (m_property.PropertyType)
                {
                    case VeePropertyType.Prop_Long:
                        return VeerunNativeMethods.propGetPropertyValueInt32(m_property, m_receiver);
                    case VeePropertyType.Prop_LongLong:
                        return VeerunNativeMethods.propGetPropertyValueInt64(m_property, m_receiver);
                    case VeePropertyType.Prop_Word:
                        return VeerunNativeMethods.propGetPropertyValueUInt16(m_property, m_receiver);
                    case VeePropertyType.Prop_Double:
                        return VeerunNativeMethods.propGetPropertyValueDouble(m_property, m_receiver);
                    case VeePropertyType.Prop_Boolean:
                        return VeerunNativeMethods.propGetPropertyValueBoolean(m_property, m_receiver);
                    case VeePropertyType.Prop_Enum:
                    case VeePropertyType.Prop_Enum_Runtime:
                        // The stored number is mapped back to its name.
                        int ordinal = VeerunNativeMethods.propGetPropertyValueInt32(m_property, m_receiver);
                        foreach (KeyValuePair<string, int> value in EnumValues())
                        {
                            if (value.Value == ordinal)
                            {
                                return value.Key;
                            }
                        }
                        // A number that no name carries is shown as the number itself, for example
                        // 7 as "7".
                        return ordinal.ToString(CultureInfo.InvariantCulture);
                    case VeePropertyType.Prop_Size:
                    case VeePropertyType.Prop_Location:
                        int sx, sy;
                        // Size and location come back as two ints and are shown as one "x, y"
                        // text.
                        VeerunNativeMethods.propGetPropertyValueSizeLocation(m_property, m_receiver, out sx, out sy);
                        return Pair(sx, sy);
                    case VeePropertyType.Prop_2Int32s:
                        int ix, iy;
                        VeerunNativeMethods.propGetPropertyValue2Int32s(m_property, m_receiver, out ix, out iy);
                        return Pair(ix, iy);
                    case VeePropertyType.Prop_2Real64s:
                        double dx, dy;
                        VeerunNativeMethods.propGetPropertyValue2Real64s(m_property, m_receiver, out dx, out dy);
                        return Pair(dx, dy);
                    case VeePropertyType.Prop_Color:
                        int colorIndex = VeerunNativeMethods.propGetPropertyValueColorIndex(m_property, m_receiver);
                        // The buffer holds the longest standard color name plus one character for
                        // the terminator.
                        StringBuilder colorName = new StringBuilder(VeerunNativeMethods.propMaxNameLengthStandardColors() + 1);
                        VeerunNativeMethods.propNameForVeeColorIndex(colorIndex, colorName, colorName.Capacity);
                        return colorName.ToString();
                    case VeePropertyType.Prop_XyTraces:
                        int helpLinkLength;
                        // Only the length of the help link text is read here, to size its buffer.
                        VeerunNativeMethods.propGetPropertyValueXyTracesStringLength(m_property, m_receiver, out helpLinkLength);
                        StringBuilder helpLink = new StringBuilder(helpLinkLength + 1);
                        IntPtr xyDisplay;
                        VeerunNativeMethods.propGetPropertyValueXyTracesValues(m_property, m_receiver, out xyDisplay, helpLink, helpLink.Capacity);
                        // The editor receives the display handle, the help link and the engine's
                        // read-only flag in one value.
                        return new VeeXyTraces(xyDisplay, helpLink.ToString(), VeerunNativeMethods.propGetPropertyIsReadOnly(m_property, m_receiver));
                    default:
                        // Other kinds are read as text: the length is read first, then the text is
                        // copied into a buffer with room for the terminator.
                        int length = VeerunNativeMethods.propGetPropertyValueStringLength(m_property, m_receiver);
                        StringBuilder text = new StringBuilder(length + 1);
                        VeerunNativeMethods.propGetPropertyValueStringValue(m_property, m_receiver, text, length + 1);
                        return text.ToString();
                }
            }

            public override void SetValue(object component, object value)
            {
                // Each cast assumes the value already has the type that PropertyType gives for
                // this kind.
                switch (m_property.PropertyType)
                {
                    case VeePropertyType.Prop_Long:
                        VeerunNativeMethods.propSetPropertyValueInt32(m_property, (int)value, m_receiver);
                        break;
                    case VeePropertyType.Prop_LongLong:
                        VeerunNativeMethods.propSetPropertyValueInt64(m_property, (long)value, m_receiver);
                        break;
                    case VeePropertyType.Prop_Word:
                        VeerunNativeMethods.propSetPropertyValueUInt16(m_property, (ushort)value, m_receiver);
                        break;
                    case VeePropertyType.Prop_Double:
                        VeerunNativeMethods.propSetPropertyValueDouble(m_property, (double)value, m_receiver);
                        break;
                    case VeePropertyType.Prop_Boolean:
                        VeerunNativeMethods.propSetPropertyValueBoolean(m_property, (bool)value, m_receiver);
                        break;
                    case VeePropertyType.Prop_Enum:
                    case VeePropertyType.Prop_Enum_Runtime:
                        // The name is looked up in a freshly read EnumValues; the exclusive
                        // converter keeps the grid to these names.
                        VeerunNativeMethods.propSetPropertyValueInt32(m_property, EnumValues()[(string)value], m_receiver);
                        break;
                    case VeePropertyType.Prop_Size:
                    case VeePropertyType.Prop_Location:
                        double[] size = ParsePair((string)value);
                        // The fraction is cut off: "120.9, 40" is written as 120 and 40.
                        VeerunNativeMethods.propSetPropertyValueSizeLocation(m_property, (short)size[0], (short)size[1], m_receiver);
                        break;
                    case VeePropertyType.Prop_2Int32s:
                        double[] ints = ParsePair((string)value);
                        // As with sizes, "3.8, -2.5" is written as 3 and -2.
                        VeerunNativeMethods.propSetPropertyValue2Int32s(m_property, (int)ints[0], (int)ints[1], m_receiver);
                        break;
                    case VeePropertyType.Prop_2Real64s:
                        double[] reals = ParsePair((string)value);
                        VeerunNativeMethods.propSetPropertyValue2Real64s(m_property, reals[0], reals[1], m_receiver);
                        break;
                    case VeePropertyType.Prop_Color:
                        // The engine turns the color name back into its index.
                        VeerunNativeMethods.propSetPropertyValueColorIndex(m_property, VeerunNativeMethods.propColorIndexForName((string)value), m_receiver);
                        break;
                    case VeePropertyType.Prop_XyTraces:
                        // The traces editor has changed the display itself.
                        break;
                    default:
                        // All remaining kinds are written as an ANSI string.
                        VeerunNativeMethods.propSetPropertyValueAnsiString(m_property, (string)value, m_receiver);
                        break;
                }
                // This runs for every kind, the traces included, so each edit is followed by a
                // repaint and a modified mark.
                VeerunNativeMethods.propRepaintViewAndSetModified(m_property, m_receiver);
                // Raises ValueChanged to the handlers added for this component.
                OnValueChanged(component, EventArgs.Empty);
            }

            private bool IsEnum
            {
                get { return m_property.PropertyType == VeePropertyType.Prop_Enum || m_property.PropertyType == VeePropertyType.Prop_Enum_Runtime; }
            }

            /// <summary>
            /// Only the kinds listed here can be edited; every other kind is shown read-only.
            /// </summary>
            private bool IsEditable
            {
                get
                {
                    switch (m_property.PropertyType)
                    {
                        case VeePropertyType.Prop_String:
                        case VeePropertyType.Prop_QString:
                        case VeePropertyType.Prop_QEscapedString:
                        case VeePropertyType.Prop_Multiline:
                        case VeePropertyType.Prop_Long:
                        case VeePropertyType.Prop_LongLong:
                        case VeePropertyType.Prop_Word:
                        case VeePropertyType.Prop_Double:
                        case VeePropertyType.Prop_Boolean:
                        case VeePropertyType.Prop_Enum:
                        case VeePropertyType.Prop_Enum_Runtime:
                        case VeePropertyType.Prop_Size:
                        case VeePropertyType.Prop_Location:
                        case VeePropertyType.Prop_2Int32s:
                        case VeePropertyType.Prop_2Real64s:
                        case VeePropertyType.Prop_Color:
                        case VeePropertyType.Prop_XyTraces:
                            return true;
                        default:
                            return false;
                    }
                }
            }

            /// <summary>
            /// The names of an enumeration and the numbers the engine stores for them.
            /// </summary>
            private Dictionary<string, int> EnumValues()
            {
                Dictionary<string, int> values = new Dictionary<string, int>();
                // The engine gives the number of values, then for each index the name length and
                // the name with its number.
                int count = VeerunNativeMethods.propEnumNumEnumValues(m_property, m_receiver);
                for (int i = 0; i < count; i++)
                {
                    int length = VeerunNativeMethods.propEnumGetEnumValueStrLenAtIndex(m_property, m_receiver, i);
                    StringBuilder name = new StringBuilder(length + 1);
                    int ordinal;
                    VeerunNativeMethods.propEnumGetEnumValueAtIndex(m_property, m_receiver, i, name, length + 1, out ordinal);
                    // When two indexes share a name, the later one's number wins.
                    values[name.ToString()] = ordinal;
                }
                return values;
            }

            private static string Pair(double x, double y)
            {
                // Pair(3, 4) gives "3, 4", the form ParsePair reads back.
                return string.Format(CultureInfo.CurrentCulture, "{0}, {1}", x, y);
            }

            /// <summary>
            /// Reads "x, y"; anything else is refused with a FormatException, which the grid shows.
            /// </summary>
            private static double[] ParsePair(string text)
            {
                // "3, 4" splits into "3" and " 4", and the leading space is accepted when parsing;
                // "3" or "3, 4, 5" gives a number of parts other than two and is refused.
                string[] parts = text.Split(',');
                if (parts.Length != 2)
                {
                    throw new FormatException(text);
                }
                return new double[] { double.Parse(parts[0], CultureInfo.CurrentCulture), double.Parse(parts[1], CultureInfo.CurrentCulture) };
            }

            private static string InternalName(VeeProperty property)
            {
                // The internal name is read as a length, then copied into a buffer with room for
                // the terminator.
                int length = VeerunNativeMethods.propInternalNameStrlen(property);
                StringBuilder name = new StringBuilder(length + 1);
                VeerunNativeMethods.propCopyInternalName(property, name, length + 1);
                return name.ToString();
            }

            private static Attribute[] Attributes(VeeProperty property)
            {
                // The category and description are read the same way, each into its own buffer.
                int categoryLength = VeerunNativeMethods.propCategoryStrlen(property);
                StringBuilder category = new StringBuilder(categoryLength + 1);
                VeerunNativeMethods.propCopyCategory(property, category, categoryLength + 1);
                int descriptionLength = VeerunNativeMethods.propDescriptionStrlen(property);
                StringBuilder description = new StringBuilder(descriptionLength + 1);
                VeerunNativeMethods.propCopyDescription(property, description, descriptionLength + 1);
                if (property.PropertyType == VeePropertyType.Prop_XyTraces)
                {
                    // Only the traces get the traces converter and editor; every other kind uses
                    // the grid's defaults for its type.
                    return new Attribute[] { new CategoryAttribute(category.ToString()), new DescriptionAttribute(description.ToString()),
                        new TypeConverterAttribute(typeof(VeeXyTracesConverter)), new EditorAttribute(typeof(VeeXyTracesEditor), typeof(UITypeEditor)) };
                }
                return new Attribute[] { new CategoryAttribute(category.ToString()), new DescriptionAttribute(description.ToString()) };
            }
        }

        /// <summary>
        /// Offers the names of an enumeration as the only values.
        /// </summary>
        private sealed class EnumNameConverter : StringConverter
        {
            /// <summary>
            /// The names and numbers read when the converter was made.
            /// </summary>
            private readonly Dictionary<string, int> m_values;

            public EnumNameConverter(Dictionary<string, int> values)
            {
                m_values = values;
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            /// <summary>
            /// Exclusive values turn the grid's drop-down into a fixed choice with no free text.
            /// </summary>
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // The names are offered in the dictionary's order.
                return new StandardValuesCollection(new List<string>(m_values.Keys));
            }
        }
    }
}
