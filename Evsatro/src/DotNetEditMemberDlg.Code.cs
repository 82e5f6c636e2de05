using System;
using System.Collections;
using System.Drawing;
using System.Text;

public partial class DotNetEditMemberDlg
{
    /// <summary>
    /// Builds the member's code from the grid and the terminal tab. m_code[0] is the statement,
    /// e.g. "ret = myObj.Channel(1).Measure(range, asInt16(3))"; after it come one argument string per
    /// row in the form PopulatePropertyGrid reads back, for a constructor preceded by its assembly
    /// and type. Returns the statement.
    /// </summary>
    private string GenerateCode()
    {
        ArrayList rows = new ArrayList();
        int i;

        for (i = 0; i < m_propTable.Properties.Count; i++)
        {
            rows.Add(GenerateRowText(i, (PropertySpec)m_propTable.Properties[i]));
        }

        int indexCount = (m_indexParams != null) ? m_indexParams.Count : 0;
        bool hasLastRow = m_isSet || m_returnType != null;
        int argCount = rows.Count - indexCount - (hasLastRow ? 1 : 0);
        string lastRow = hasLastRow && rows.Count > 0 ? (string)rows[rows.Count - 1] : null;
        string args = String.Join(", ", (string[])rows.GetRange(indexCount, Math.Max(argCount, 0)).ToArray(typeof(string)));

        // The prefix's index placeholders take the leading rows; the highest number goes first so
        // that "^^^^^^1" does not eat the start of "^^^^^^10".
        string prefix = (m_prefixWithIndexParams != null) ? m_prefixWithIndexParams : m_prefix;
        for (i = indexCount - 1; i >= 0; i--)
        {
            prefix = prefix.Replace(m_dummySpace + i, (string)rows[i]);
        }

        m_code = new ArrayList();
        string statement;
        if (m_ci != null)
        {
            string assemblyText = String.Format("\"{0}\"", m_ci.DeclaringType.Assembly.GetName().Name);
            string typeText = String.Format("\"{0}\"", m_ci.DeclaringType.FullName);
            statement = String.Format("{0} = CreateInstance({1}, {2}{3}{4})", lastRow, assemblyText, typeText,
                                      (argCount > 0) ? ", " : "", args);
            m_code.Add(statement);
            m_code.Add(assemblyText);
            m_code.Add(typeText);
        }
        else
        {
            string call = prefix + "." + m_memberInfo.Name;
            if (m_mb != null || argCount > 0)
            {
                call = String.Format("{0}({1})", call, args);
            }

            if (m_isSet)
            {
                statement = String.Format("{0} = {1}", call, lastRow);
            }
            else if (m_returnType != null)
            {
                statement = String.Format("{0} = {1}", lastRow, call);
            }
            else
            {
                statement = call;
            }
            m_code.Add(statement);
        }

        m_code.AddRange(rows);
        return statement;
    }

    /// <summary>
    /// A row on Constant with a value gives the value's code; any other row gives its variable
    /// name, by-reference rows as "ByRef name".
    /// </summary>
    private string GenerateRowText(int row, PropertySpec prop)
    {
        object value = m_propTable[prop.Name];
        string name = (m_tbParamNames != null) ? m_tbParamNames[row].Text : prop.Name;
        bool isConst = value != null && prop.Direction != Direction.Out &&
                       (m_rbConsts == null || m_rbConsts[row].Checked);

        if (isConst)
        {
            string constText = GenerateConstText(Type.GetType(prop.TypeName), value, prop);
            if (constText != null)
            {
                return constText;
            }
        }

        if (prop.Direction == Direction.In_Out)
        {
            return "ByRef " + name;
        }
        return name;
    }

    /// <summary>
    /// Code for a constant in the forms PopulatePropertyGrid and ParseBasicParam read; null when
    /// the value has none (an image not loaded from a file).
    /// </summary>
    private string GenerateConstText(Type type, object value, PropertySpec prop)
    {
        StringBuilder sb = new StringBuilder();

        if (type.Equals(typeof(Image)) || type.IsSubclassOf(typeof(Image)))
        {
            if (prop.StringValue == null)
            {
                return null;
            }
            return String.Format("System.Drawing.Image.FromFile(\"{0}\")", prop.StringValue.Replace("\\", "\\\\"));
        }
        else if (type.Equals(typeof(Font)))
        {
            Font font = (Font)value;
            return String.Format("CreateInstance(\"System.Drawing\", \"System.Drawing.Font\", \"{0}\", asReal32({1}), " +
                                 "System.Enum.Parse(System.Drawing.FontStyle, \"{2}\"), System.Drawing.GraphicsUnit.{3}, " +
                                 "asUInt8({4}), asVariantBool({5}))",
                                 font.Name, font.Size, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }
        else if (type.Equals(typeof(Color)))
        {
            Color color = (Color)value;
            if (color.IsKnownColor)
            {
                return String.Format("System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.{0})", color.ToKnownColor());
            }
            return String.Format("System.Drawing.Color.FromArgb({0})", color.ToArgb());
        }
        else if (type.Equals(typeof(DateTime)))
        {
            return String.Format("System.DateTime.Parse(\"{0}\")", value);
        }
        else if (GenerateBasicParam(sb, type, value.ToString()))
        {
            return sb.ToString();
        }

        return null;
    }
}
