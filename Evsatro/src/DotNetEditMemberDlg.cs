/*
 * Shows a modal WinForms dialog for setting the arguments of one .NET method, constructor,
 * property or field reached through a dotted prefix, and turns them into call code and a list of
 * terminals. The constructor resolves the member with FindMember, builds one PropertyGrid row for
 * each index argument, parameter, set value or result in CreatePropertyGrid, and then builds a
 * matching group box for each row in CreateTerminalTab, so row i, group box i and the control
 * arrays at index i all belong together. A caller that already has argument text assigns
 * ParamStrList, which parses each string back into a grid value or a variable name. Each grid edit
 * or tab switch refreshes the terminal controls and the code preview through GenerateCode. OK and
 * NOP check the first generated code string and then fill the parallel TerminalNames,
 * TerminalDirections, TerminalTypes and TerminalShapes lists, which the caller reads after the
 * dialog closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;
using System.Security;
using System.Diagnostics;
using System.Collections.Generic;


public partial class DotNetEditMemberDlg : System.Windows.Forms.Form
{
    /// <summary>
    /// Written into m_prefixWithIndexParams in place of each index argument and followed by a
    /// running counter, so a segment "Items(i)" becomes "Items(^^^^^^0)" and a later index argument
    /// in the chain becomes "^^^^^^1".
    /// </summary>
    private const string m_dummySpace = "^^^^^^";

    /// <summary>
    /// Type at the root of the dotted prefix; FindMember walks property and field types from here
    /// to the type that declares the edited member.
    /// </summary>
    Type m_type;
    /// <summary>
    /// Directory searched for the member's XML documentation file; it is set to an empty string
    /// when no assembly path was given.
    /// </summary>
    string m_assemblyFileDir;
    MemberInfo m_memberInfo;
    /// <summary>
    /// Argument strings supplied through ParamStrList, one per grid row; PopulatePropertyGrid trims
    /// and rewrites this list in place.
    /// </summary>
    ArrayList m_paramStrList;
    /// <summary>
    /// Text that follows the Parameters heading of the member's XML documentation; it is filled on
    /// the first successful lookup and then reused for every later row.
    /// </summary>
    string m_paramDescriptions;

    TabControl m_tabControl;
    TabPage m_tabPage1;
    TabPage m_tabPage2;
    PropertyGrid m_propGrid;
    TextBox m_lbCode;          
    Panel m_panel;

    Button m_OK;
    Button m_NOP;
    Button m_cancel;
    Button m_help;
    Button m_memberHelp;

    /// <summary>
    /// The four control arrays are indexed by grid row: element i belongs to the group box built
    /// for m_propTable.Properties[i].
    /// </summary>
    RadioButton[] m_rbConsts;
    RadioButton[] m_rbVars;
    TextBox[] m_tbParamNames;
    CheckBox[] m_cbCreateTerminals;

    ErrorProvider m_errp;

    EvsaTro m_evsaTro;

    /// <summary>
    /// One PropertySpec per row; a row holding a value in the table counts as a constant, and a row
    /// without one counts as a variable name.
    /// </summary>
    PropertyTable m_propTable;
    /// <summary>
    /// True when the member is written (property set or field write); this adds a trailing input
    /// row for the value and suppresses the result row.
    /// </summary>
    bool m_isSet;
    bool m_isStatic;

    /// <summary>
    /// Returned by Code; OK and NOP check the legality of element 0 before they accept the dialog.
    /// </summary>
    ArrayList m_code;
    /// <summary>
    /// m_mb, m_propInfo and m_fieldInfo are set from m_memberInfo by CreatePropertyGrid, which sets
    /// at most one of them; for constructors m_ci is set together with m_mb.
    /// </summary>
    MethodBase m_mb;
    PropertyInfo m_propInfo;
    FieldInfo m_fieldInfo;
    ConstructorInfo m_ci;
    /// <summary>
    /// Type of the output row: the property or field type on reads, the method's return type, or
    /// the declaring type for constructors; it is null for void.
    /// </summary>
    Type m_returnType;

    /// <summary>
    /// Dotted access path; FindMember replaces '+' with '.', and for constructors it also becomes
    /// the name of the output row.
    /// </summary>
    string m_prefix;
    string m_prefixWithIndexParams;

    /// <summary>
    /// Four lists filled in parallel by AfterConfirmOfEditMember; for constructors they start with
    /// two extra entries ahead of the per-row entries.
    /// </summary>
    ArrayList m_terminalNames;
    ArrayList m_terminalDirections;
    ArrayList m_terminalTypes;
    ArrayList m_terminalShapes;

    bool m_NOPClicked;

    /// <summary>
    /// Set when grid values change and cleared by UpdateTerminalTab; while it is false, switching
    /// to the terminal tab skips the refresh.
    /// </summary>
    bool m_editParamChanged;

    /// <summary>
    /// Set by any edit on the terminal tab; switching back to the first tab then regenerates the
    /// code preview.
    /// </summary>
    bool m_configTerminalChanged;

    /// <summary>
    /// Once the terminal tab has been shown, UpdateTerminalTab no longer forces rows into constant
    /// mode unless their Constant radio is already checked.
    /// </summary>
    bool m_configTerminalVisited;

    /// <summary>
    /// When this is non-empty and the member is named "Initialize", SetDefaultValues preloads the
    /// first four rows with this string, m_performQuery, m_performReset and an empty string.
    /// </summary>
    string m_addrString;

    bool m_performQuery;

    bool m_performReset;

    /// <summary>
    /// ParameterInfo of every index argument met along the prefix chain, in order; these rows come
    /// first in the grid.
    /// </summary>
    ArrayList m_indexParams;
    /// <summary>
    /// Argument texts found inside the parentheses of the prefix, e.g. "idx" from "Items(idx)", in
    /// the same order as m_indexParams.
    /// </summary>
    ArrayList m_indexParamRealNames;

    /// <summary>
    /// Runs after OK or NOP has been accepted: it regenerates the code and derives the terminal
    /// lists from the terminal tab and the grid rows.
    /// </summary>
    private void AfterConfirmOfEditMember()
    {
        int i;

        Type    type = null;
        string  typeStr;
        string  shapeStr;
        PropertySpec propSpec = null;

        shapeStr = null;
        typeStr  = null;

        // Only the state GenerateCode updates matters here; the text it returns is discarded.
        GenerateCode();

        //setup terminal stuffs
        m_terminalNames = new ArrayList();
        m_terminalDirections = new ArrayList();

        // If the terminal tab was never built, names and directions stay empty while types and
        // shapes are still filled.
        if (m_cbCreateTerminals != null)
        {
            for (i = 0; i < m_cbCreateTerminals.Length; i++)
            {
                // A name is recorded only for a checked row set to Variable; every other row gets
                // null, which keeps the list aligned with the rows.
                if (m_cbCreateTerminals[i].Checked && !m_rbConsts[i].Checked)
                { 
                    m_terminalNames.Add(m_tbParamNames[i].Text);
                }
                else
                {
                    m_terminalNames.Add(null);
                }

                if (m_cbCreateTerminals[i].Checked)
                { 
                    // The checkbox caption itself is the direction entry, e.g. "Create Input
                    // Terminal" or "Create Input/Output Terminal".
                    m_terminalDirections.Add(m_cbCreateTerminals[i].Text);
                }
                else
                {
                    m_terminalDirections.Add(null);
                }
            }         
        }
        
        m_terminalTypes  = new ArrayList();
        m_terminalShapes = new ArrayList();

        type = null;
        // One type and shape pair per grid row, whatever the terminal settings are.
        for (i = 0; i < m_propTable.Properties.Count; i++)
        {
            propSpec = (PropertySpec)m_propTable.Properties[i];
            // TypeName holds an assembly-qualified name, so Type.GetType can load types from
            // assemblies outside the core library.
            type = Type.GetType(propSpec.TypeName);

            typeStr    = null;
            shapeStr   = null;
            GetTypeAndShape(type, ref typeStr, ref shapeStr);
           
            m_terminalTypes.Add(typeStr);
            m_terminalShapes.Add(shapeStr);
        }

        // Constructors get two leading Input entries typed Any; PopulatePropertyGrid matches this
        // by dropping the first two argument strings and by reading m_terminalNames at i + 2.
        if (m_ci != null)
        { 
            m_terminalNames.Insert(0, null);
            m_terminalNames.Insert(0, null);

            m_terminalDirections.Insert(0, "Create Input Terminal");
            m_terminalDirections.Insert(0, "Create Input Terminal");

            m_terminalTypes.Insert(0, "Any");
            m_terminalTypes.Insert(0, "Any");

            m_terminalShapes.Insert(0, "Any");
            m_terminalShapes.Insert(0, "Any");
        }
    }

    /// <summary>
    /// Returns the documentation text for one row or null; it reads the member's XML documentation
    /// once and then picks out the entry for paramName from the cached Parameters section.
    /// </summary>
    string QueryParameterDescription(string paramName, bool isLastParam)
    {
        int    descStart;
        int    qStart;
        int    endingWS;

        string memName;
        string xmlDocument;
        string mName = null;
        string eName = null;
        string val;

        val       = null;
        mName     = null;
        eName     = null;
        xmlDocument = null;
        memName   = null;
        qStart    = -1;

        // Only the first call, or a call after an earlier failure, reads the documentation; a
        // missing file or a null query leaves the cache null, so the next row tries again.
        if (m_paramDescriptions == null)
        { 
            // The file name is the assembly's simple name plus ".xml", placed in
            // m_assemblyFileDir; an assembly named Foo gives dir\Foo.xml.
            memName = m_memberInfo.DeclaringType.Assembly.GetName().Name;

            mName = Path.Combine(m_assemblyFileDir, memName); 
            mName = mName + ".xml";

            if (!File.Exists(mName))
            {
                return null;
            }

            //Finding the member descritpion
            eName = m_evsaTro.GetXMLDocParser().Query(mName, m_memberInfo);
            // The XML documentation parser returns the formatted text for m_memberInfo, or null
            // when it has none.
            if (eName == null)
            {
                return null;
            }
            //Finding the parameter descritpion start here
            memName = System.String.Format(@"{0}{0}Parameters", Environment.NewLine);
            // A heading found at position 0 is treated as not found, the same as -1.
            qStart = eName.IndexOf(memName);
            if (qStart > 0)
                m_paramDescriptions = eName.Substring(qStart + memName.Length);
            else return null;
        }

        // Heading that starts the Returns section: two newlines, "Returns", a newline and three
        // spaces.
        mName = System.String.Format(@"{1}{1}{0}{1}   ", "Returns", Environment.NewLine);
        // Only the last row named "return", i.e. a method result, uses the Returns heading;
        // property and field result rows are searched under their own names.
        if (isLastParam && String.Compare(paramName, "return") == 0)
        {
            paramName = "Returns";
            memName   = mName;
        }
        else
        { 
            // Each entry is a newline, three spaces and the name, then a newline and six spaces
            // before the text; for "count" the search string is NL + "   count" + NL + "      ".
            memName = System.String.Format(@"{1}   {0}{1}      ", paramName, Environment.NewLine);
        }

        descStart = m_paramDescriptions.IndexOf(memName);

        if (descStart >= 0)
        {
            val = m_paramDescriptions.Substring(descStart + memName.Length);
        }

        
        // The last row keeps everything to the end of the section. Any other row is cut at the
        // next NL plus three spaces, where the next entry starts, or at the Returns heading if
        // that comes first.
        if (!isLastParam && val != null)
        {
            memName = System.String.Format(@"{0}   ", Environment.NewLine);            
            endingWS = val.IndexOf(memName);

            qStart = val.IndexOf(mName); 
            // Example: if the next entry starts at 40 but the Returns heading at 25, the
            // description is cut at 25.
            if (qStart >= 0 && endingWS > qStart)
            {
                endingWS = qStart;
            }

            if (endingWS >= 0)
            {
                val = val.Substring(0, endingWS);
            }
        }        

        return val;
    }

    /// <summary>
    /// Resolves which kind of member is edited, computes the row count and builds one PropertySpec
    /// per row, then binds the table to the grid.
    /// </summary>
    private void CreatePropertyGrid()
    {
        string     name;
        Type       type;
        int        count, i;
        Attribute[] attribs;
        Direction  dir;
        
        ParameterInfo[] ps = null;
        int        limit;
        PropertySpec propSpec;
        ArrayList  paramNames;
        Type       realType;
        ParameterInfo param;
        bool       isLastParam;
        string     description;
        MethodInfo meth = null;
        
        paramNames  = null;
        name        = null;
        type        = null;
        attribs     = null;
        param       = null;
        realType    = null;
        description = null;
        propSpec    = null;
        dir         = Direction.In;
        
        // These are reset first so a rebuild never keeps a view of an earlier member.
        m_mb         = null;
        m_propInfo   = null;
        m_fieldInfo  = null;
        m_ci         = null;
        m_returnType = null;
        
        if (m_memberInfo == null)
        {
            return;
        }
        
        // ConstructorInfo derives from MethodBase, so a constructor sets both m_mb and m_ci.
        if (m_memberInfo is MethodBase)
        {
            m_mb = m_memberInfo as MethodBase;
            if (m_memberInfo is ConstructorInfo)
            {
                m_ci = m_memberInfo as ConstructorInfo;            
            }
        }
        else if (m_memberInfo is PropertyInfo)
        {
            m_propInfo = m_memberInfo as PropertyInfo;
        }
        else if (m_memberInfo is FieldInfo)
        {
            m_fieldInfo = m_memberInfo as FieldInfo;            
        }
        
        m_propTable = new PropertyTable();
        // Fields and plain properties keep this empty array; methods use their parameters and
        // properties use their own index parameters.
        ps = new ParameterInfo[0];
        if (m_mb != null)
        {
            ps = m_mb.GetParameters();
        }
        else if (m_propInfo != null)
        {
            ps = m_propInfo.GetIndexParameters();
        }
        
        // Rows = own parameters + 1 for a set value + 1 for a result + index arguments from the
        // prefix. A method with 2 parameters returning int, reached through one indexer, gives 2 +
        // 1 + 1 = 4 rows.
        count = ps.Length;
        if (m_isSet)
        {
            count++;
        }
        
        if (m_propInfo != null && !m_isSet)
        {
            m_returnType = m_propInfo.PropertyType;            
        }
        else if (m_fieldInfo != null && !m_isSet)
        {
            m_returnType = m_fieldInfo.FieldType;
        }
        else if (m_mb != null && m_ci == null)
        {
            meth = (MethodInfo)m_mb;
            m_returnType = meth.ReturnType;
        }
        else if (m_ci != null)
        {
            m_returnType = m_memberInfo.DeclaringType;
        }
        
        // Void methods get no result row.
        if (m_returnType != null && m_returnType.Equals(typeof(void)))
        {
            m_returnType = null;
        }
        
        if (m_returnType != null)
        {
            count++;
        }
        
        if (m_indexParams != null)
        {
            count += m_indexParams.Count;
        }
        
        //if it's a property set or a field write, there is no output parameter.
        if (m_isSet && m_returnType != null)
        {
            // A setter of a member that still has a result type, i.e. a method with m_isSet true,
            // returns here: the table stays empty and the grid is not bound.
            return;
        }
        
        paramNames = new ArrayList();        
        // Row order: index arguments from the prefix, then the member's own parameters, then the
        // set value or result as the last row.
        for (i = 0; i < count; i++)
        {
            name = null;
            type = null;
            attribs = new Attribute[1];
            // The set value is named after the member with its first letter lowered, e.g. "Width"
            // becomes "width".
            if (m_isSet && i == count - 1)
            {
                if (m_propInfo != null)
                { 
                    name = m_propInfo.Name.Substring(0, 1).ToLower() + m_propInfo.Name.Substring(1);
                    type = m_propInfo.PropertyType;
                }
                else if (m_fieldInfo != null)
                { 
                    name = m_fieldInfo.Name.Substring(0, 1).ToLower() + m_fieldInfo.Name.Substring(1);
                    type = m_fieldInfo.FieldType;
                }
                dir  = Direction.In;
            }
            else if (m_ci == null && m_returnType != null && i == (count - 1))
            {
                if (m_propInfo != null)
                { 
                    name = m_propInfo.Name.Substring(0, 1).ToLower() + m_propInfo.Name.Substring(1);
                }
                else if (m_fieldInfo != null)
                { 
                    name = m_fieldInfo.Name.Substring(0, 1).ToLower() + m_fieldInfo.Name.Substring(1);
                }
                else
                { 
                    name = "return";
                }

                type = m_returnType;
                dir  = Direction.Out;

                attribs[0] = ReadOnlyAttribute.Yes;
                
            }
            else if (m_ci != null && m_returnType != null && i == (count - 1))
            {
                name = m_prefix;                
                type = m_returnType;
                dir  = Direction.Out;

                attribs[0] = ReadOnlyAttribute.Yes;
            }
            else if (i < m_indexParams.Count)
            {
                param = (ParameterInfo)m_indexParams[i];
                name  = param.Name;
                type  = param.ParameterType;

                if (!type.Equals(typeof(Int32)) && !type.Equals(typeof(String)))
                {
                    attribs[0] = ReadOnlyAttribute.Yes;
                }

                dir = Direction.In;
            }
            else
            {
                // The member's own parameters follow the index arguments, so the offset
                // m_indexParams.Count maps row i back to ps.
                name = ps[i - m_indexParams.Count].Name;
                type = ps[i - m_indexParams.Count].ParameterType;
                // Both ref and out parameters become In_Out rows.
                if (type.IsByRef || ps[i - m_indexParams.Count].IsOut)
                {
                    dir = Direction.In_Out;
                }
                else
                {
                    dir = Direction.In;
                }
            }
            
            // realType is set to void for rows that cannot be edited; it is passed to the
            // PropertySpec together with the real type name.
            realType = type;
            if (IsTypeEditSupported(type) && dir == Direction.In)
            {
                if (attribs[0] == null)
                {
                    attribs[0] = ReadOnlyAttribute.No;
                }
            }
            else
            {
                attribs[0] = ReadOnlyAttribute.Yes;
                realType = typeof(void);
            }
            
            //Last parameter is the method return value. 
            isLastParam = false;
            // This flag decides whether QueryParameterDescription may use the Returns section and
            // whether it truncates the text.
            if (i == (count - 1))
            { 
                isLastParam = true;
            }
            // The lookup uses the name before any renaming below, which is the name in the
            // documentation.
            description = QueryParameterDescription(name, isLastParam);

        
            // "result" is a reserved name (TextBox_Validating rejects it), so result rows of
            // property or field reads and by-ref parameters with that name, in any case, become
            // "aResult".
            if (!m_isSet && (m_propInfo != null || m_fieldInfo != null))
            {
                if (String.Compare(name, "result", true) == 0)
                {
                    name = "aResult";
                }
            }
            else
            {
                if (type.IsByRef && String.Compare(name, "result", true) == 0)
                {
                    name = "aResult";
                }
            }
            //After name changing, we might have duplicated name so we only add the parameter number 
            //to distinglish them.
            for (limit = 0; limit < paramNames.Count; limit++)
            {
                // A repeated name gets its row number appended: rows 0 and 2 both named "value"
                // give "value" and "value2".
                if (String.Compare((string)paramNames[limit], name) == 0)
                {
                    name = String.Format("{0}{1}", name, i);
                    break;
                }
            } 

            //Everything is ready.
            paramNames.Add(name);
            // Rows are keyed by this final name; SetDefaultValues must produce the same names for
            // its values to land on the right rows.
            propSpec = new PropertySpec(name, type.AssemblyQualifiedName, realType.AssemblyQualifiedName,
                                        null, description, dir);
            propSpec.Attributes = attribs;

            // Image rows and rows of Image subclasses use ImageEditorWithFileName as their editor.
            if (type.Equals(typeof(System.Drawing.Image)) || type.IsSubclassOf(typeof(System.Drawing.Image)))
            {
                propSpec.EditorTypeName = typeof(ImageEditorWithFileName).AssemblyQualifiedName;
            }

            m_propTable.Properties.Add(propSpec);
        }
        
        // Binding the table is what makes the rows visible; PropGrid_ValueChanged fires on later
        // edits.
        m_propGrid.SelectedObject = m_propTable;        
    }

    /// <summary>
    /// Gives every input row a starting value where its type has an obvious default; output rows
    /// get nothing and rows without a value remain variables.
    /// </summary>
    private void SetDefaultValues()
    {
        int i;

        string name;
        Type   type;
        object val;
        int    count;
        ParameterInfo[] ps = null;

        int    limit;
        Direction dir;
        Array  enumVals;
        ArrayList paramNames = null;
        name = null;
        type = null;
        ParameterInfo param = null;

        val  = null;
        enumVals = null;
        dir  = Direction.In;
        
        // The row count is computed as in CreatePropertyGrid so that row indexes and names line
        // up; it relies on FindMember having created m_indexParams.
        ps = new ParameterInfo[0];
        if (m_mb != null)
        {
            ps = m_mb.GetParameters();
        }
        else if (m_propInfo != null)
        {
            ps = m_propInfo.GetIndexParameters();
        }
        
        count = ps.Length;
        if (m_isSet)
        {
            count++;
        }
        if (m_returnType != null)
        { 
            count++;
        }
        count += m_indexParams.Count;

        // A non-empty m_addrString together with a method named "Initialize" switches the first
        // four rows to preset values instead of type defaults.
        bool isBdcConnectTest = false;
        if (m_addrString != null && m_addrString.Length > 0)
        {
            if (m_mb != null)
            {
                if (String.Compare(m_mb.Name, "Initialize") == 0)
                {
                    isBdcConnectTest = true;
                }
            }
        }
        

        paramNames = new ArrayList();
        for (i = 0; i < count; i++)
        {
            name = null;
            type = null;            
            
            val = null;
            // The trailing set-value row gets the member's lowered name, as in CreatePropertyGrid.
            if (m_isSet && i == (count - 1))
            {
                //We assume it's set a property value.
                if (m_propInfo != null)
                { 
                    name = m_propInfo.Name.Substring(0, 1).ToLower() + m_propInfo.Name.Substring(1);
                    type = m_propInfo.PropertyType;
                }
                else if (m_fieldInfo != null)
                { 
                    name = m_fieldInfo.Name.Substring(0, 1).ToLower() + m_fieldInfo.Name.Substring(1);
                    type = m_fieldInfo.FieldType;
                }
                dir  = Direction.In;
            }
            else if (m_ci == null && m_returnType != null && i == (count - 1))
            {
                //We assume it's get a property value or invoke a method with output value.                
                //We don't set any value to the output parameter.
                continue;
            }
            else if (m_ci != null && m_returnType != null && i == (count - 1))
            {
                // Output rows are skipped before the uniqueness check; they are always last, so no
                // later name depends on them.
                continue;
            }
            else if (i < m_indexParams.Count)
            {
                param = (ParameterInfo)m_indexParams[i];
                name  = param.Name;
                type  = param.ParameterType;
                dir   = Direction.In;
            }
            else
            {
                // The offset maps row i back to the member's own parameters, as in
                // CreatePropertyGrid.
                name = ps[i - m_indexParams.Count].Name;
                type = ps[i - m_indexParams.Count].ParameterType;
                if (type.IsByRef || ps[i - m_indexParams.Count].IsOut)
                {
                    dir = Direction.In_Out;
                }
            }
            
            // Preset rows take their value from the dialog's constructor arguments by position,
            // whatever their types are.
            if (isBdcConnectTest)
            {
                if (i == 0)
                {
                    val = m_addrString;
                }
                else if (i == 1)
                {
                    val = m_performQuery;
                }
                else if (i == 2)
                {
                    val = m_performReset;
                }
                else if (i == 3)
                {
                    val = "";
                }
            }
            else if (dir != Direction.Out)
            { 
                // Numeric primitives start at 0 (0.0f for float and double), bool at false, string
                // at "", and enums at the first value Enum.GetValues returns; other types get no
                // value.
                if (type.IsPrimitive && !type.Equals(typeof(IntPtr)) && !type.Equals(typeof(UIntPtr)))
                {
                    if (type.Equals(typeof(double)) || type.Equals(typeof(float)))
                    {
                        val = 0.0f;
                    }
                    else if (type.Equals(typeof(bool)))
                    {
                        val = false;
                    }
                    else
                    {
                        val = 0;
                    }
                }
                else if (type.Equals(typeof(string)))
                {
                    val = "";
                }
                else if (type.IsEnum)
                {
                    enumVals = Enum.GetValues(type);
                    if (enumVals != null && enumVals.Length > 0)
                    {
                        val = enumVals.GetValue(0);
                    }
                }                
            }   
            //To make the parameter names unique.
            for (limit = 0; limit < paramNames.Count; limit++)
            {
                // The same numbering scheme as CreatePropertyGrid, so "value" at row 2 again
                // becomes "value2".
                if (String.Compare((string)paramNames[limit], name) == 0)
                {
                    name = String.Format("{0}{1}", name, i);
                    break;
                }
            }
            //It has been changed unique.
            paramNames.Add(name);
            // Only rows with a value are written; a row left without one is shown as a variable on
            // the terminal tab.
            if (val != null)
            {
                m_propTable[name] = val;
            }
        }
    }
    
    /// <summary>
    /// Maps the caller's argument strings back onto the rows: a string that parses as a value of
    /// the row's type becomes the row's value, and anything else becomes the row's variable name.
    /// It needs the terminal tab controls to exist, and m_terminalNames should be set before this
    /// runs so the terminal checkboxes can be restored.
    /// </summary>
    private void PopulatePropertyGrid()
    {               
        int    i;
        string[] strList = null;

        int    charIndex;
        String val;
        object parsedValue = null;
        Type   type;
        val  = null;
        type = null;

        val = null;
        string valueText = null;
        string name     = null;
        string subString= null;
        string enumVal  = null;
        PropertySpec property = null;
        bool isLegalEscapeSeq;

        if (m_paramStrList == null)
        {
            return;
        }
    
        /* At this point property CoClass and Construct are removed. */
        if (m_ci != null && m_paramStrList.Count >= 2)
        { 
            // The list is modified in place; the two leading strings match the two constructor
            // entries that AfterConfirmOfEditMember inserts.
            m_paramStrList.RemoveRange(0, 2);
        }

        /* also index params names */
        if (m_indexParams != null && m_indexParamRealNames != null
            && m_indexParams.Count > 0 && m_indexParamRealNames.Count > 0
            && m_paramStrList.Count >= m_indexParamRealNames.Count)
        { 
            // The leading index argument strings are replaced by the names captured from the
            // prefix, e.g. "idx" from "Items(idx)".
            m_paramStrList.RemoveRange(0, m_indexParamRealNames.Count);
            m_paramStrList.InsertRange(0, m_indexParamRealNames);
        }

        strList = (string[])m_paramStrList.ToArray(typeof(string));

        // When the counts differ, strings cannot be mapped to rows by position, so defaults are
        // used and the preview is rebuilt.
        if (m_propTable.Properties.Count != strList.Length)
        {
            //it mioght happen for the new member since we merged.
            SetDefaultValues();
            m_editParamChanged = true;
            UpdateTerminalTab();
            m_lbCode.Text = GenerateCode();
            return;
        }

        for (i = 0; i < strList.Length; i++)
        {
            parsedValue = null;
            property = (PropertySpec)m_propTable.Properties[i];
            // Each row's type is loaded from its assembly-qualified name to choose a parser.
            type = Type.GetType(property.TypeName);

            isLegalEscapeSeq = false;

            // Basic types never go on to the Image, Font or Color checks. A basic type whose text
            // fails to parse leaves parsedValue null and is shown as a variable name below.
            if (ParseBasicParam(type, strList[i], ref parsedValue, ref isLegalEscapeSeq) || isLegalEscapeSeq)
            {
                //If it's a basic type, TC would generate code like: m_address;
                //This typoe of expression is supported!
            }
            else if (type.Equals(typeof(System.Drawing.Image)) || type.IsSubclassOf(typeof(System.Drawing.Image)))
            {
                //Check code like: \"System.Drawing.Image.FromFile(\\\"QueryWindow.bmp\\\")\";
                if (strList[i].StartsWith("System.Drawing.Image.FromFile(\"") && strList[i].EndsWith("\")"))
                {
                    try 
                    { 
                        // 31 is the length of "System.Drawing.Image.FromFile(" plus the opening
                        // quote, and subtracting 33 also drops the closing quote and parenthesis,
                        // so FromFile("a.bmp") gives a.bmp.
                        val = strList[i].Substring(31, strList[i].Length - 33);
                        parsedValue = System.Drawing.Image.FromFile(val);
                        // The displayed path collapses each doubled backslash of the code text
                        // into a single one.
                        property.StringValue = val.Replace("\\\\", "\\");
                    }
                    catch (System.Exception)
                    {
                        // A missing or unreadable file leaves parsedValue null, so the text falls through
                        // to being treated as a variable name.
                    }
                }
            }   //endif ( type.Equals(typeof(System.Drawing.Image)) ||
            else if (type.Equals(typeof(System.Drawing.Font)))
            {
                //Check code like: \"CreateInstance(\"System.Drawing\", \"System.Drawing.Font\", \"asBSTR(QueryWindow)\", \"asUI4(0,8976750)\", \"asReal32(15.75)\", \"asBSTR(Bold, Italic, Underline, Strikeout)\", \"asUI4(2)\", \"asUI1(1)\", \"asVariantBool(False)\")\";
                if (strList[i].StartsWith("CreateInstance(\"System.Drawing\", \"System.Drawing.Font\""))
                {                    
                    // The StartsWith prefix above is 54 characters; skipping the comma, space and
                    // quote after it puts the start at 57, the first character of the font family
                    // name.
                    name = strList[i].Substring(57);
                    charIndex = name.IndexOf('"');
                    name = name.Substring(0, charIndex);

                    // The size is the text between "asReal32(" and the next ')', e.g.
                    // asReal32(15.75) gives 15.75.
                    charIndex = strList[i].IndexOf("asReal32(");
                    charIndex += 9;
                    valueText = strList[i].Substring(charIndex);
                    int sizeEnd = valueText.IndexOf(")");
                    valueText = valueText.Substring(0, sizeEnd);                    
                    float size = float.Parse(valueText);

                    // The style is the first quoted text after the size; Enum.Parse combines a
                    // list such as "Bold, Italic" into one FontStyle value.
                    subString = strList[i].Substring(charIndex);
                    charIndex = subString.IndexOf("\"");
                    charIndex += 1;

                    subString = subString.Substring(charIndex);
                    charIndex = subString.IndexOf("\"");
                    subString = subString.Substring(0, charIndex);
                    System.Drawing.FontStyle fd = (System.Drawing.FontStyle)Enum.Parse(typeof(System.Drawing.FontStyle), subString, false);
                    
                    // The unit is always Point, whatever the code text holds.
                    System.Drawing.GraphicsUnit gu = System.Drawing.GraphicsUnit.Point;
                    
                    byte charSet = 0;
                    // The character set is read from the text between "asUInt8(" and the next ')'.
                    charIndex = strList[i].IndexOf("asUInt8("); 
                    charIndex += 8;
                    enumVal = strList[i].Substring(charIndex);
                    charIndex = enumVal.IndexOf(")");
                    enumVal = enumVal.Substring(0, charIndex);
                    charSet = byte.Parse(enumVal);
                                       
                    bool vertical = false;
                    if (strList[i].IndexOf("asVariantBool(False)") == 0)
                    {
                        vertical = true;
                    }
                    parsedValue = new System.Drawing.Font(name, size, fd, gu, charSet, vertical);
                }                
            }  //endif (type.Equals(typeof(System.Drawing.Font)))
            else if (type.Equals(typeof(System.Drawing.Color)))
            {
                // 30 is the length of "System.Drawing.Color.FromArgb(" and subtracting 31 drops
                // the final ')', so FromArgb(255) gives "255".
                if (strList[i].StartsWith("System.Drawing.Color.FromArgb") && strList[i].EndsWith(")"))
                {
                    //we parse code like: System.Drawing.Color.FromArgb(123456788);
                    valueText = strList[i].Substring(30, strList[i].Length - 31);
                    parsedValue = System.Drawing.Color.FromArgb(Convert.ToInt32(valueText));
                }
                else if (strList[i].StartsWith("System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor"))
                {
                    //we parse code like: System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.LightSlateGray);
                    charIndex = strList[i].LastIndexOf(".");
                    if (charIndex > 0)
                    { 
                        valueText = strList[i].Substring(charIndex + 1);
                        valueText = valueText.Substring(0, valueText.Length - 1);
                    }
                    // The text after the last dot, minus its closing parenthesis, is a KnownColor
                    // name, which Color.FromName accepts.
                    parsedValue = System.Drawing.Color.FromName(valueText);
                }
            } //endif (type.Equals(typeof(System.Drawing.Color)))
            
            // A parsed value is applied to its row through m_propTable.OnSetValue; otherwise the
            // string is shown as a variable name on the terminal tab.
            if (parsedValue != null)
            {
                PropertySpecEventArgs preArgs = new PropertySpecEventArgs(property, parsedValue);
                m_propTable.OnSetValue(preArgs);
            }
            else
            {
                // The "ByRef " marker is six characters and is stripped before the name is shown.
                if (strList[i].StartsWith("ByRef "))
                {
                    m_tbParamNames[i].Text = strList[i].Substring(6);
                }
                else
                {
                    m_tbParamNames[i].Text = strList[i];                
                }

                // A stored terminal name of "T" ticks the row's terminal checkbox; for
                // constructors the two leading entries are skipped with i + 2.
                if (m_terminalNames != null)
                {
                    string terminalName = null;
                    if (m_ci != null)
                    {
                        terminalName = (string)m_terminalNames[i + 2];
                    }
                    else
                    {
                        terminalName = (string)m_terminalNames[i];
                    }

                    if (terminalName != null && String.Compare(terminalName, "T") == 0)
                    { 
                        m_cbCreateTerminals[i].Checked = true;   
                    }
                    else
                    { 
                        m_cbCreateTerminals[i].Checked = false;   
                    }
                }
            }
        } //endfor

        // Rows that received values switch to constant mode before the preview is regenerated.
        UpdateTerminalTab();
        m_lbCode.Text = GenerateCode();
    }

    /// <summary>
    /// Builds one group box per grid row on the terminal tab. Each box shows the parameter type and
    /// direction, Constant and Variable radios, a name box and a create-terminal checkbox, and the
    /// controls are stored in the row-indexed arrays.
    /// </summary>
    private void CreateTerminalTab()
    {
        GroupBox gb = null;
        Label lable = null;
        Label lbName = null;
        Label lbText = null;
        TextBox text = null;
        RadioButton conRB = null;
        RadioButton varRB = null;
        CheckBox checkB = null;
        
        int x = 4;
        PropertySpec prop = null;
        int count, i;
        bool IsConst;
        string dir;
        Type type = null;
        gb = null;
        lable = null;
        lbName = null;
        lbText = null;
        conRB = null;
        varRB = null;
        lbName = null;
        text = null;
        checkB = null;
        dir  = null;

        // The arrays are sized by the row count; every later index into them assumes the row count
        // has not changed since this ran.
        count = m_propTable.Properties.Count;
        m_rbConsts  = new RadioButton[count];
        m_rbVars    = new RadioButton[count];
        m_tbParamNames = new TextBox[count];
        m_cbCreateTerminals = new CheckBox[count];

        m_tabControl.SuspendLayout();
        m_tabPage2.SuspendLayout();
        m_panel.SuspendLayout();

        for (i = 0; i < count; i++)
        {
            prop = null;
            prop = (PropertySpec)m_propTable.Properties[i];
            type = Type.GetType(prop.TypeName);

            // A row counts as a constant here when it holds any value, whatever its text is.
            IsConst = false;
            if (m_propTable[prop.Name] != null)
            { 
                IsConst = true;
            }
            
            gb = new GroupBox();
            gb.SuspendLayout();
            gb.Text = prop.Name;
            // Boxes are 90 pixels high and x grows by 96 per row, leaving a 6-pixel gap; the panel
            // scrolls when they overflow.
            gb.Location = new Point(4, x);
            gb.Size = new Size(395, 90);

            lable = new Label();
            if (prop.Direction == Direction.In_Out)
            {
                dir = "Input/Output";
            }
            else if (prop.Direction == Direction.In)
            {
                dir = "Input Only";
            }
            else
            {
                dir = "Out Only";
            }           
            lable.Text = String.Format("Parameter Type: {0} ({1})", type.Name, dir);
            lable.Location = new Point(4, 15);
            lable.Size = new Size(360, 20);

            lbName = new Label();
            lbName.Text = "Parameter Value:";
            lbName.Location = new Point(4, 39);
            lbName.Size = new Size(100, 20);

            
            conRB = new RadioButton();
            conRB.Text = "Constant";
            conRB.Location = new Point(4 + 100, 39);
            conRB.Size = new Size(100, 20);

            varRB = new RadioButton();
            varRB.Text = "Variable";
            varRB.Location = new Point(4 + 100 + 100, 39);
            varRB.Size = new Size(100, 20);

            // A variable row cannot be switched to Constant until it gets a value;
            // UpdateTerminalTab enables the radio later.
            if (IsConst)
            {
                conRB.Checked = true;
            }
            else
            {
                varRB.Checked = true;
                conRB.Enabled = false;
            }
            
            lbText = new Label();
            lbText.Text = "Name: ";
            lbText.Location = new Point(4, 63);
            lbText.Size = new Size(50, 20);
            
            text = new TextBox();
            if (IsConst)
            {
                // A constant row shows its value text in the name box and blocks editing of it.
                text.Text = m_propTable[prop.Name].ToString();
                text.Enabled = false;
            }
            else
            {
                text.Text = prop.Name;
            }
            text.Location = new Point(4 + 50, 63);
            text.Size = new Size(160, 20); 

            // Variable rows start with their terminal checkbox ticked; constant rows cannot create
            // a terminal.
            checkB = new CheckBox();
            if (IsConst)
            {
                checkB.Enabled = false;
            }
            else
            {
                checkB.Enabled = true;
                checkB.Checked = true;
            }                        
            if (prop.Direction == Direction.In_Out)
            {
                checkB.Text = "Create Input/Output Terminal";
            }
            else if (prop.Direction == Direction.In)
            {
                checkB.Text = "Create Input Terminal";
            }
            else
            {
                checkB.Text = "Create Output Terminal";
            }
            checkB.Location = new Point(4 + 50 + 160 + 8, 63);
            checkB.Size = new Size(170, 20);            
            
            m_rbConsts[i] = conRB;
            m_rbVars[i] = varRB;

            m_tbParamNames[i] = text;
            m_cbCreateTerminals[i] = checkB;
            
            // Only the Constant radio has a handler; the two radios share one group box, so
            // choosing either one changes the Constant radio and fires it.
            conRB.CheckedChanged += new EventHandler(this.RadioButton_CheckChanged);
            text.TextChanged     += new EventHandler(this.ParamName_Changed);
            text.Validating      += new CancelEventHandler(this.TextBox_Validating);            
            text.Validated       += new EventHandler(this.TextBox_Validated);            
            checkB.CheckedChanged += new EventHandler(this.CreateTerminal_Changed);

            // The order of the group box's children matters: RadioButton_CheckChanged reads the
            // name box at index 5 and the checkbox at index 6.
            gb.Controls.Add(lable);
            gb.Controls.Add(lbName);
            gb.Controls.Add(lbText);
            gb.Controls.Add(conRB);
            gb.Controls.Add(varRB);
            gb.Controls.Add(text);
            gb.Controls.Add(checkB);

            gb.ResumeLayout();
            
            // The boxes are added in row order, so a box's child index in the panel equals its row
            // index.
            m_panel.Controls.Add(gb);

            x += 96;
        }

        // The validation handlers report through this provider, so it must exist before any name
        // box is validated.
        m_errp = new ErrorProvider();
        m_errp.BlinkRate = 500;
        m_errp.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;

        m_panel.ResumeLayout();
        m_tabPage2.ResumeLayout();
        m_tabControl.ResumeLayout();
    }

    /// <summary>
    /// Brings the terminal tab in line with the current grid values. Rows that gained a value are
    /// switched to constant mode while the user has not overridden them, and the change flag is
    /// cleared.
    /// </summary>
    private void UpdateTerminalTab()
    {
        int i;

        PropertySpec prop = null;
        Type   type;
        bool   IsConst;
        string constStr;

        constStr = null;
        type = null;
        for (i = 0; i < m_propTable.Properties.Count; i++)
        {
            prop = (PropertySpec)m_propTable.Properties[i];
            type = Type.GetType(prop.TypeName);


            IsConst = false;
            // A row is a constant when its value has non-empty text, or when it is a string row
            // even with empty text, so "" counts as a constant string while other empty values do
            // not.
            if (m_propTable[prop.Name] != null)
            { 
                constStr = m_propTable[prop.Name].ToString();

                if (constStr != null && constStr.Length > 0)
                {
                    IsConst = true;
                }
                else if (type.Equals(typeof(string)))
                {
                    IsConst = true;
                }
            }

            if (IsConst)
            {
                // Before the tab has been visited every constant is forced into constant mode;
                // afterwards only rows already set to Constant are refreshed, so a Variable choice
                // survives value edits.
                if (m_rbConsts[i].Checked || !m_configTerminalVisited)
                {
                    m_tbParamNames[i].Text = m_propTable[prop.Name].ToString();
                    m_tbParamNames[i].Enabled = false;

                    m_cbCreateTerminals[i].Enabled = false;
                    m_cbCreateTerminals[i].Checked = false;
                    m_rbConsts[i].Checked = true;
                }
            }

            // A row that has a value may always be switched back to Constant.
            if (IsConst)
            { 
                m_rbConsts[i].Enabled  = true;
            }
        }

        m_editParamChanged = false;
    }
    
    /// <summary>
    /// Walks the dotted prefix from m_type through public properties and fields, collecting index
    /// arguments on the way, and returns the member of the final type whose ToString text equals
    /// memberString, or null.
    /// </summary>
    private MemberInfo FindMember(string memberString)
    {
        Type          type;
        int           limit;
        string[]      memberStrings;
        string        delimit;
        char[]        seps;
        StringBuilder sbPrefix;
        MemberInfo[]  memberInfos;
        int           s;
        
        delimit = ".";
        seps    = new char[delimit.Length];
        seps    = delimit.ToCharArray();
        sbPrefix = new StringBuilder();
        memberStrings = null;  
        type = null;
        MemberInfo foundMember = null;

        string typeName;
        // Nested type names use '+'; replacing it with '.' makes them split like ordinary
        // segments, and m_prefix keeps the replaced form.
        m_prefix = m_prefix.Replace("+", ".");
        typeName = m_prefix;
        // For static access the namespace part is moved to the output unchanged: with m_type
        // "A.B.C" the first FullName.Length - Name.Length = 4 characters "A.B." are kept aside and
        // the walk starts at "C".
        if (m_isStatic)
        {            
            sbPrefix.Append(typeName.Substring(0, m_type.FullName.Length - m_type.Name.Length));
            typeName = typeName.Substring(m_type.FullName.Length - m_type.Name.Length);
        }
        
        // The first segment is the root (a variable or the type name) and is copied to the output
        // without a lookup.
        memberStrings = typeName.Split(seps);
        type          = m_type;
        m_indexParams = new ArrayList();
        m_indexParamRealNames = new ArrayList();
        sbPrefix.Append(memberStrings[0]);
        
        // One counter spans the whole chain, so placeholders are numbered 0, 1, 2 and so on across
        // every indexer met.
        int dummyIndexParamCounter = -1;
        for (limit = 1; limit < memberStrings.Length; limit++)
        {             
            //search the parameter string
            int bIndex = memberStrings[limit].IndexOf("(");
            string ss  = null;
            // Text inside the first '(' and the next ')' is kept as the index argument names, and
            // the segment is cut down to the member name.
            if (bIndex > 0)
            { 
                int eIndex = memberStrings[limit].IndexOf(")", bIndex);

                ss = memberStrings[limit].Substring(bIndex + 1, eIndex - bIndex - 1);
                memberStrings[limit] = memberStrings[limit].Substring(0, bIndex);
            }

            sbPrefix.Append(".");
            sbPrefix.Append(memberStrings[limit]);            
            MemberInfo[] mInfo = null;
            // Public instance members are tried first, then public static ones, both ignoring
            // case; the first match is used.
            mInfo = type.GetMember(memberStrings[limit],
                                   MemberTypes.Property | MemberTypes.Field,
                                   BindingFlags.IgnoreCase |
                                   BindingFlags.Instance | BindingFlags.Public);
            
            if (mInfo == null || mInfo.Length < 1)
            {
                mInfo = type.GetMember(memberStrings[limit],
                                       MemberTypes.Property | MemberTypes.Field,
                                       BindingFlags.IgnoreCase |
                                       BindingFlags.Static | BindingFlags.Public);
            }
            if (mInfo != null && mInfo.Length > 0)
            {
                PropertyInfo pInfo = mInfo[0] as PropertyInfo;
                FieldInfo    fInfo = mInfo[0] as FieldInfo;
                
                if (pInfo != null)
                {
                    type = pInfo.PropertyType;
                    // For a COM import interface that names a coclass, the walk continues on the
                    // coclass type.
                    if (type.IsImport)
                    {
                        object[] attrs = type.GetCustomAttributes(typeof(CoClassAttribute), false);
                        if (attrs != null && attrs.Length > 0)
                        {
                            CoClassAttribute coClass = attrs[0] as CoClassAttribute;
                            if (coClass != null)
                            {
                                type = coClass.CoClass;
                            }
                        }
                    }
                    
                    // The property's index parameters are added to the grid rows; their real names
                    // come from the comma-separated text in the parentheses, e.g. "Cells(r,c)"
                    // gives "r" and "c".
                    ParameterInfo[] ps = pInfo.GetIndexParameters();
                    m_indexParams.AddRange(ps);
                    if (ps.Length > 0)
                    {
                        delimit = ",";
                        seps    = delimit.ToCharArray();
                        string[] realParamNames = null;
                        realParamNames = ss.Split(seps);
                        m_indexParamRealNames.AddRange(realParamNames);

                        // The output segment becomes Name(^^^^^^n,...) with one placeholder per
                        // index parameter.
                        sbPrefix.Append("(");
                        dummyIndexParamCounter++;
                        sbPrefix.AppendFormat("{0}{1}", m_dummySpace, dummyIndexParamCounter);
                        
                        for (s = 1; s < ps.Length; s++)
                        {
                            dummyIndexParamCounter++;
                            sbPrefix.Append(",");
                            sbPrefix.AppendFormat("{0}{1}", m_dummySpace, dummyIndexParamCounter);
                        }

                        sbPrefix.Append(")");
                    }
                }
                else if (fInfo != null)
                { 
                    type = fInfo.FieldType;
                    if (type.IsImport)
                    {
                        object[] attrs = type.GetCustomAttributes(typeof(CoClassAttribute), false);
                        if (attrs != null && attrs.Length > 0)
                        {
                            CoClassAttribute coClass = attrs[0] as CoClassAttribute;
                            if (coClass != null)
                            {
                                type = coClass.CoClass;
                            }
                        }
                    }
                }
            }
            else
            {
                // An unknown segment ends the search with null, and the constructor then raises
                // its "Failed to find the member" exception.
                foundMember = null;
                return foundMember;
            }
        }
        
        // GetMembers returns public members only, and the match is an exact comparison with the
        // member's ToString text, e.g. "Void Show(System.String)".
        memberInfos = type.GetMembers();
        
        for (limit = 0; limit < memberInfos.Length; limit++)
        {
            if (String.Compare(memberInfos[limit].ToString(), memberString) == 0)
            {
                foundMember = memberInfos[limit];
                break;
            }           
        }

        // The rewritten prefix is stored only when the whole chain resolved.
        m_prefixWithIndexParams = sbPrefix.ToString();
        return foundMember;    
        
    }

    /// <summary>
    /// Decides which types the grid edits directly: primitives other than IntPtr and UIntPtr, plus
    /// string, bool, enums, Color, Font, DateTime and the exact Image type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Bool)]
    private bool IsTypeEditSupported(Type type)
    {        
        if (type.IsPrimitive)
        {
            if (type.Equals(typeof(IntPtr)) || type.Equals(typeof(UIntPtr)))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
        if (type.Equals(typeof(string)) || 
            type.Equals(typeof(bool))   ||
            typeof(Enum).IsAssignableFrom(type) ||
            type.Equals(typeof(Color))  ||
            type.Equals(typeof(Font))   ||
            type.Equals(typeof(Image))  ||
            type.Equals(typeof(DateTime)))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Appends the code literal for a value of a basic type to sb and returns true; for any other
    /// type it appends nothing and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Bool)]
    private bool GenerateBasicParam(StringBuilder sb, Type paramType, string toString)
    {
        if (paramType.Equals(typeof(string)))
        {
            // The text is quoted without escaping; OK and NOP check escape sequences in the
            // generated code.
            sb.Append(String.Format("\"{0}\"", toString));   
        }
        else if (paramType.Equals(typeof(bool)))
        {
            // With the native 8.0 data type setting, bools are written bare; otherwise they are
            // wrapped in asVariantBool.
            if (EvsaTroNativeMethod.veeUse80DataTypes())
            {
                sb.Append(String.Format("{0}", toString));
            }
            else
            { 
               sb.Append(String.Format("asVariantBool({0})", toString));
            }
        }
        else if (paramType.IsPrimitive && !paramType.Equals(typeof(IntPtr)) && !paramType.Equals(typeof(UIntPtr)))
        {            
            // Double and Int32 need no wrapper; the other primitives are wrapped in their own
            // as... form or in asClrType.
            if (paramType.Equals(typeof(Double)) || paramType.Equals(typeof(Int32)) )
            {
                sb.Append(toString);
            }
            else if (paramType.Equals(typeof(Byte)) )
            {
                sb.Append(String.Format("asUInt8({0})", toString));
            }
            else if (paramType.Equals(typeof(Int16)) )
            {
                sb.Append(String.Format("asInt16({0})", toString));
            }
            else if (paramType.Equals(typeof(Single)) )
            {
                sb.Append(String.Format("asReal32({0})", toString));
            }
            else if (paramType.Equals(typeof(UInt16)) )
            {
                sb.Append(String.Format("asUInt16({0})", toString));
            }
            else if (paramType.Equals(typeof(Int64)) )
            {
                // Int64 values that fit in Int32 are written bare; 5000000000 is too large and
                // becomes asClrType(5000000000, System.Int64). Text that is not a number makes
                // Int64.Parse throw.
                Int64 val = Int64.Parse(toString);

                if (val > Int32.MaxValue || val < Int32.MinValue)
                {
                    sb.Append(String.Format("asClrType({0}, {1})", toString, paramType.FullName));
                }
                else
                {
                    sb.Append(toString);
                }
            }
            else if (paramType.Equals(typeof(char)))
            {
                 // An empty or NUL char becomes asClrType(0, System.Char); a quote or backslash is
                 // escaped, so '"' becomes asClrType("\"", System.Char).
                 if (toString.Length > 0 && toString.ToCharArray()[0] != 0)
                 {
                     if (String.Compare(toString, "\"") == 0)
                     {
                         toString = "\\\"";
                     }
                     else if (String.Compare(toString, "\\") == 0)
                     {
                         toString = "\\\\";
                     }
                     sb.Append(String.Format("asClrType(\"{0}\", {1})", toString, paramType.FullName));
                 }
                else
                {
                    sb.Append(String.Format("asClrType(0, {0})", paramType.FullName));
                }
            }
            else
            { 
                sb.Append(String.Format("asClrType({0}, {1})", toString, paramType.FullName));
            }
        }
        else if (typeof(Enum).IsAssignableFrom(paramType))
        {            
            //if the enum code is a result of direcly choose value from PropertyGrid
            //then it's value will be as EnumType.ValueName, Otherwise, it should be the full name of Enum.Parse()
            if (toString.IndexOf(",") < 0)
            {
                // A single value becomes, for example, System.IO.FileMode.Open.
                sb.Append(String.Format("{0}.{1}", paramType.FullName, toString));
            }
            else
            { 
                // Flag combinations contain commas, so they are written as a System.Enum.Parse
                // call with the list quoted.
                sb.Append(String.Format("System.Enum.Parse({0}, \"{1}\")", paramType.FullName, toString));
            }
            // This replaces '+' in the whole builder, including any text appended before this
            // call, which turns nested enum type names into dotted form.
            sb.Replace('+', '.');
        }
        else
        { 
            return false;
        }

        return true;
    }

    /// <summary>
    /// Maps a CLR type to a terminal type name and shape, recursing into element types for arrays,
    /// by-ref and pointer types.
    /// </summary>
    void GetTypeAndShape(Type type, ref string typeStr, ref string shapeStr)
    {
        Int32   rank;
        Type    elementType = null;

        // Scalar types of this set map to named terminal types, with shape Scalar.
        if (!type.HasElementType)
        {
            if (type.Equals(typeof(short)))
            {
                typeStr = @"Int16";
            }
            else if (type.Equals(typeof(int)))
            {
                typeStr = @"Int32";
            }
            else if (type.Equals(typeof(float)))
            {
                typeStr = @"Real32";
            }
            else if (type.Equals(typeof(double)))
            {
                typeStr = @"Real64";
            }
            else if (type.Equals(typeof(byte)))
            {
                typeStr = @"UInt8";
            }
            else if (type.Equals(typeof(string)))
            {
                typeStr = @"Text";
            }
            else
            {
                // Every other scalar type, including object, DateTime and the unsigned integers,
                // maps to Any.
                if (type.Equals(typeof(object)) ||
                    type.Equals(typeof(DateTime)) ||
                    type.Equals(typeof(SByte)) ||
                    type.Equals(typeof(UInt32)) ||
                    type.Equals(typeof(UInt64)) ||
                    type.Equals(typeof(IntPtr)))
                {
                    typeStr = @"Any";
                }
                else
                {
                    typeStr = @"Any";
                }
            }
            shapeStr = @"Scalar";
        }
        else 
        {
            elementType = type.GetElementType();
            if (elementType != null)
            {
                // The element type supplies the type name; a by-ref int, for example, is not an
                // array and stays Int32 / Scalar.
                GetTypeAndShape(elementType, ref typeStr, ref shapeStr);
                if (type.IsArray)
                {
                    // Arrays take their shape from their rank, so int[,] gives Int32 / Array 2D
                    // and rank 4 gives plain "Array".
                    rank = type.GetArrayRank();

                    switch (rank)
                    {
                        case 1:
                            shapeStr = @"Array 1D";
                            break;

                        case 2:
                            shapeStr = @"Array 2D";
                            break;

                        case 3:
                            shapeStr = @"Array 3D";
                            break;

                        default:
                            shapeStr = @"Array";
                            break;
                    }
                    // An array of Any elements also gets shape Any.
                    if (String.Compare(typeStr, @"Any") == 0)
                    {
                        shapeStr = @"Any";
                    }
                }
            }
        }

        return;
    }

    /// <summary>
    /// Reverses GenerateBasicParam: it parses code text into a value of a basic type. handled stays
    /// true for every type this method covers, even when parsing fails, and is false only for other
    /// types.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Bool)]
    private bool ParseBasicParam(Type type, string param, ref object value, ref bool handled)
    {                
        handled = true;
        if (type.Equals(typeof(string)))
        {                     
            // String values must be wrapped in double quotes, which are removed; unquoted text is
            // treated as a variable name.
            if (param != null && param.Length >= 2 && param.StartsWith(@"""") && param.EndsWith(@""""))
            {
                param = param.Substring(1, param.Length - 2);
                try
                {
                    value = Convert.ChangeType(param, type);
                    
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }            
        }
        else if (type.Equals(typeof(bool)))
        {
            if (param.StartsWith("asVariantBool(") && param.EndsWith(")"))
            {
                // 14 is the length of "asVariantBool(" and subtracting 15 also drops ')', so
                // asVariantBool(True) gives "True".
                param = param.Substring(14, param.Length - 15);
                try
                {
                    value = Convert.ChangeType(param, type);
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            else if (EvsaTroNativeMethod.veeUse80DataTypes() || param.Equals("False") || param.Equals("True"))
            {
                // Bare True or False is always accepted; with the 8.0 data type setting any text
                // is passed to Convert.ChangeType, which fails on non-boolean text.
                try
                {
                    value = Convert.ChangeType(param, type);
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            else
            { 
                return false;
            }

        }
        else if (type.IsPrimitive && !type.Equals(typeof(IntPtr)) && !type.Equals(typeof(UIntPtr)))
        {
            // Double and Int32 have no wrapper, so their text goes straight to Convert.ChangeType.
            if (type.Equals(typeof(Double)) || type.Equals(typeof(Int32)))
            {
                //We don't have to do asXXX() to such values
            }
            else if (param.StartsWith("asClrType("))
            {
                // The value is the text between "asClrType(" (10 characters) and the first comma,
                // e.g. asClrType(70000, System.UInt32) gives "70000".
                param = param.Substring(10, param.IndexOf(",") - 10);

                if (type.Equals(typeof(char)))
                {
                    // Char literals lose their quotes and then their escapes, so "\"" ends as a
                    // single quote character.
                    if (param != null && param.Length >= 2 && param.StartsWith(@"""") && param.EndsWith(@""""))
                    {
                        param = param.Substring(1, param.Length - 2);    
                    }
                    
                    if (String.Compare(param, "\\\"") == 0)
                    {
                        param = "\"";
                    }
                    else if (String.Compare(param, "\\\\") == 0)
                    { 
                        param = "\\";
                    }
                    else if (String.Compare(param, "\\\'") == 0)
                    {
                        param = "\'";
                    }
                }
            }
            else if (param.StartsWith("as") && param.IndexOf("(") > 0 && param.IndexOf(")") > 0)
            {
                // Other wrappers take everything from after the first '(' up to the last
                // character, e.g. asInt16(7) gives "7".
                int index = param.IndexOf("(");
                index++;
                param = param.Substring(index , param.Length - index - 1);                
            }
            else if (type.Equals(typeof(char)))
            {
                // A bare char text returns true without setting value, so the caller sees no
                // parsed value and treats the text as a variable name.
                return true;
            }

            try
            {
                // A conversion failure returns false while handled is still true.
                value = Convert.ChangeType(param, type);
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        else if (type.IsEnum)
        {
            string enumName = param;            
            int index = -1;
            int eIndex = -1;

            if (param.StartsWith("System.Enum.Parse"))
            {
                // For the Parse form the enum text is whatever lies between the first two double
                // quotes.
                index = param.IndexOf("\"");
                eIndex = param.IndexOf("\"", index + 1);
                if (index > 0 && eIndex > 0)
                {
                    enumName = param.Substring(index + 1, eIndex - index - 1);
                }
                else
                {
                    return false;
                }                

            }
            else
            {
                // Otherwise the name after the last dot is used, e.g. System.IO.FileMode.Open
                // gives "Open"; a name with no dot returns false.
                index = param.LastIndexOf(".");
                if (index > 0)
                {
                    enumName = param.Substring(index + 1);
                }
                else
                {
                    return false;
                }
            }
            try
            {
                // Enum names are matched ignoring case; an unknown name raises ArgumentException
                // and returns false.
                value = Enum.Parse(type, enumName, true);
            }
            catch (System.ArgumentException)
            {
                return false;
            }
        }
        else if (type.Equals(typeof(System.DateTime)) && param.StartsWith("System.DateTime.Parse(\"") && param.EndsWith("\")"))
        {
            try
            {            
                // 23 is the length of "System.DateTime.Parse(" plus the quote, and subtracting 25
                // also drops the closing quote and ')'.
                string strDateTime = param.Substring(23, param.Length - 25);
                DateTime dt = DateTime.Parse(strDateTime);
                value = dt;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        else
        {
            // Any other type is left to the caller's Image, Font and Color checks.
            handled = false;
            return false;
        }
        
        return true;
    }


    /// <summary>
    /// Lays out the dialog, stores the settings, resolves the member and builds both tabs; if any
    /// step throws, the finally block disposes the half-built form before the exception propagates.
    /// </summary>
    public DotNetEditMemberDlg(EvsaTro evsaTro, 
                                Type type, 
                                string assemblyFilePath,
                                string memberString, 
                                string prefix,
                                string addrString,
                                bool performQuery,
                                bool performReset,
                                bool isSet, 
                                bool isStatic)
    {        
        bool success = false;
        try
        {
            string memberName = null;

            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(450, 410);
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.Tag = "Editing_a_.NET_Member";

            m_tabControl = new TabControl();
            m_tabPage1   = new TabPage();            
            m_tabPage2   = new TabPage();    
            m_propGrid   = new PropertyGrid();
            m_lbCode     = new TextBox();            
            m_panel      = new Panel();

            m_OK         = new Button();
            m_NOP        = new Button();
            m_cancel     = new Button();
            m_help       = new Button();
            m_memberHelp = new Button();

            // These buttons skip validation, so Cancel and both Help buttons still work while a
            // name box holds an invalid name.
            m_cancel.CausesValidation = false;
            m_help.CausesValidation   = false;
            m_memberHelp.CausesValidation = false;

            // AcceptButton and CancelButton make Enter act as OK and Esc act as Cancel.
            this.AcceptButton  = m_OK;
            this.CancelButton  = m_cancel;

            m_tabControl.SuspendLayout();
            m_tabPage1.SuspendLayout();
            m_tabPage2.SuspendLayout();
            this.SuspendLayout();
            
            //Set-up the tab control with its two tab pages
            m_tabControl.Controls.Add(m_tabPage1);
            m_tabControl.Controls.Add(m_tabPage2);

            m_tabControl.Location      = new Point(8, 8);
            m_tabControl.SelectedIndex = 0;
            m_tabControl.Size          = new Size(424, 350);
            m_tabControl.TabIndex      = 0;

            m_tabPage1.Controls.Add(m_propGrid);
            m_tabPage1.Controls.Add(m_lbCode);
            m_tabPage1.Location        = new Point(4, 22);
            m_tabPage1.Size            = new Size(424, 325);
            m_tabPage1.TabIndex        = 0;
            m_tabPage1.Text            = "Edit Parameters";

            m_propGrid.LineColor       = SystemColors.ScrollBar;
            m_propGrid.Location        = new Point(8, 8);
            m_propGrid.PropertySort    = PropertySort.NoSort;
            m_propGrid.Size            = new Size(400, 250);
            m_propGrid.TabIndex        = 0;
            m_propGrid.Text            = "propertyGrid1";
            m_propGrid.ToolbarVisible  = false;
            m_propGrid.ViewBackColor   = SystemColors.Window;
            m_propGrid.ViewForeColor   = SystemColors.WindowText;

            m_lbCode.Location          = new Point(8, 260);
            m_lbCode.Text              = "";
            m_lbCode.Size              = new Size(400, 60);
            m_lbCode.ReadOnly          = true;
            m_lbCode.WordWrap          = true;
            m_lbCode.Multiline         = true;

            m_panel.AutoScroll         = true;
            m_panel.Dock               = System.Windows.Forms.DockStyle.Fill;
            m_tabPage2.Controls.Add(m_panel);
            m_tabPage2.Location        = new Point(4, 22);
            m_tabPage2.Size            = new Size(424, 325);
            m_tabPage2.TabIndex        = 1;
            m_tabPage2.Text            = "Configure Terminals";

            m_OK.Location              = new Point(16, 380);
            m_OK.TabIndex              = 1;
            m_OK.Text                  = "OK";

            m_NOP.Location             = new Point(100, 380);
            m_NOP.TabIndex             = 2;
            m_NOP.Text                 = "NOP";

            m_cancel.Location          = new Point(184,380);
            m_cancel.TabIndex          = 3;
            m_cancel.Text              = "Cancel";

            m_help.Location            = new Point(268, 380);
            m_help.TabIndex            = 4;
            m_help.Text                = "Help";

            m_memberHelp.Location      = new Point(352, 380);
            m_memberHelp.TabIndex      = 5;
            m_memberHelp.Text          = "Member Help";
            m_memberHelp.Size          = new Size(m_memberHelp.Size.Width + 10, m_memberHelp.Size.Height);

            this.Controls.Add(m_tabControl);
            this.Controls.Add(m_OK);
            this.Controls.Add(m_NOP);
            this.Controls.Add(m_cancel);
            this.Controls.Add(m_help);
            this.Controls.Add(m_memberHelp);
            
            //
            // Construct the dialog
            //
            m_evsaTro = evsaTro;
            m_type   = type;
            // Without an assembly path, the documentation lookup searches an empty directory.
            if (!String.IsNullOrEmpty(assemblyFilePath))
            {                
                m_assemblyFileDir = Path.GetDirectoryName(assemblyFilePath);
            }
            else
            {
                m_assemblyFileDir = "";
            }
            m_prefix = prefix;
            m_isSet  = isSet;
            m_isStatic = isStatic;
            m_addrString = addrString;
            if (performQuery)
            {
                m_performQuery = true;
            }
            else
            { 
                m_performQuery = false;
            }
            if (performReset)
            {
                m_performReset = true;
            }
            else
            {
                m_performReset = false;
            }

            // FindMember needs m_type, m_prefix and m_isStatic, which are all assigned above.
            m_memberInfo = FindMember(memberString);

            if (m_memberInfo == null)
            {
                throw new ApplicationException("Failed to find the member in type: " + type.FullName);
            }

            memberName = m_memberInfo.Name;
            // Constructors are titled CreateInstance instead of their reflection name ".ctor".
            if (String.Compare(memberName, ".ctor") == 0)
            {
                memberName = "CreateInstance";
            }

            if (m_prefix != null && m_prefix.Length > 0)
            {
                this.Text = String.Format("Edit \"{0}.{1}\"", m_prefix, memberName);
            }
                
            this.Text = String.Format("Edit \"{0}\"", memberName);
            
            m_tabControl.ResumeLayout(false);
            m_tabPage1.ResumeLayout(false);
            m_tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

            //Add events
            m_tabControl.SelectedIndexChanged += new EventHandler(this.TabControl_SelectedIndexChanged);
            // The handlers are attached after layout so that building the controls does not fire
            // them.
            m_OK.Click += new EventHandler(this.OK_Click);
            m_cancel.Click += new EventHandler(this.Cancel_Click);
            m_NOP.Click += new EventHandler(this.NOP_Click);
            m_help.Click += new EventHandler(this.Help_Click);
            m_memberHelp.Click += new EventHandler(this.MemberHelp_Click);

            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);

            m_propGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.PropGrid_ValueChanged);

            // Marked as changed so the first switch to the terminal tab refreshes it.
            m_editParamChanged = true;

            // CreatePropertyGrid must run before CreateTerminalTab, which sizes its arrays and
            // group boxes from the finished table.
            CreatePropertyGrid();
            CreateTerminalTab();
            success = true;
        }
        finally
        {
            if (!success)
            {
                this.Dispose();
            }
        }
    }

    /// <summary>
    /// Code list read by the caller; OK and NOP check its first element.
    /// </summary>
    public ArrayList Code
    {
        get
        {
            return m_code;
        }
    }

    /// <summary>
    /// Assigning the list parses it onto the grid at once, so it must come after construction and
    /// after TerminalNames if terminal checkboxes should be restored.
    /// </summary>
    public ArrayList ParamStrList
    {
        set 
        {
            m_paramStrList = value;
            PopulatePropertyGrid();
        }
    }

    /// <summary>
    /// Only the field is stored; the grid built in the constructor is not rebuilt by this setter.
    /// </summary>
    public bool IsSet 
    {
        set
        {
            m_isSet = value;
        }
    }

    public bool IsStaticMember
    {
        set
        {
            m_isStatic = value;
        }
    }

    /// <summary>
    /// True only when the dialog was closed through NOP.
    /// </summary>
    public bool isNOPClicked
    {
        [return: MarshalAs(UnmanagedType.Bool)]
        get
        {
            return m_NOPClicked;
        }
    }

    /// <summary>
    /// Can be preset by the caller before ParamStrList so PopulatePropertyGrid can restore the
    /// terminal checkboxes; AfterConfirmOfEditMember replaces it.
    /// </summary>
    public ArrayList TerminalNames
    {
        get
        {
            return m_terminalNames;
        }
        set 
        {
            m_terminalNames = value;
        }
    }

    public ArrayList TerminalDirections
    {
        get
        {
            return m_terminalDirections;
        }
    }

    public ArrayList TerminalTypes
    {
        get
        {
            return m_terminalTypes;
        }
    }

    public ArrayList TerminalShapes
    {
        get
        {
            return m_terminalShapes;
        }
    }
    
    /// <summary>
    /// A grid edit marks the rows as changed, updates constant modes on the terminal tab and
    /// refreshes the code preview.
    /// </summary>
    protected void PropGrid_ValueChanged(Object sender, PropertyValueChangedEventArgs e)
    {
        m_editParamChanged = true;
        UpdateTerminalTab();
        m_lbCode.Text = GenerateCode();
    }

    protected void TabControl_SelectedIndexChanged(Object sender, EventArgs e)
    {
        // Visiting the terminal tab ends the phase in which UpdateTerminalTab forces constants.
        if (m_tabControl.SelectedIndex == 1)
        {
            m_configTerminalVisited = true;
        }

        // If nothing changed in the grid since the last refresh, the terminal tab is left as the
        // user arranged it.
        if (!m_editParamChanged && m_tabControl.SelectedIndex == 1)
        {
            return;
        }

        // Returning to the first tab regenerates the preview only if the terminal tab was edited.
        if (m_tabControl.SelectedIndex == 0)
        {
            //update the right pane
            if (m_configTerminalChanged)
            {
                m_lbCode.Text = GenerateCode();
                m_configTerminalChanged = false;
            }
        }
        else
        { 
           UpdateTerminalTab();
        }        
    }
    
    /// <summary>
    /// Switches one row between constant and variable mode: Constant shows the row's value text and
    /// locks the name and terminal box, while Variable restores the row name for editing.
    /// </summary>
    protected void RadioButton_CheckChanged(Object sender, EventArgs e)
    {
        RadioButton rb = null;
        GroupBox gb = null;
        TextBox paramName = null;
        CheckBox createTerminal = null;
        int childIndex;
        string   paramStr;

        gb = null;
        paramName = null;
        createTerminal = null;
        paramStr = null;
        
        rb = (RadioButton)sender;
        gb = (GroupBox)rb.Parent;
        // These fixed indexes rely on the order in which CreateTerminalTab adds the children of
        // each group box.
        paramName = (TextBox)gb.Controls[5];
        createTerminal = (CheckBox)gb.Controls[6];

        // The group box's position in the panel is its row index in m_propTable.
        childIndex = gb.Parent.Controls.GetChildIndex(gb);                
        paramStr = ((PropertySpec)m_propTable.Properties[childIndex]).Name;
        if (rb.Checked)
        {
            paramName.Text = m_propTable[paramStr].ToString();
            paramName.Enabled = false;
            createTerminal.Enabled = false;
        }
        else
        {
            paramName.Text = paramStr;
            paramName.Enabled = true;
            createTerminal.Enabled = true;
        }
        // The flag makes the next switch to the first tab regenerate the code.
        m_configTerminalChanged = true;
    }

    /// <summary>
    /// Any edit of a terminal name marks the terminal tab as changed.
    /// </summary>
    protected void ParamName_Changed(Object sender, EventArgs e)
    {
        m_configTerminalChanged = true;
    }

    protected void CreateTerminal_Changed(Object sender, EventArgs e)
    { 
        m_configTerminalChanged = true;
    }
    
    /// <summary>
    /// The first code string must pass the native escape check; otherwise a warning is shown and
    /// the dialog stays open. DialogResult is set before the terminal lists are built and the form
    /// is closed.
    /// </summary>
    protected void OK_Click(Object sender, EventArgs e)
    { 
        // Process valid code.
        if (m_code != null && !EvsaTroNativeMethod.isQuoteStrLegal(m_code[0].ToString()))
        {
            MessageBox.Show("Illegal escape sequence!\nIf you have typed ‘\\’, please type ‘\\\\’ instead.", "VEE Caution", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }

        this.DialogResult = DialogResult.OK;
        AfterConfirmOfEditMember();
        this.Close();
    }

    /// <summary>
    /// Same checks and results as OK_Click, with isNOPClicked also set to true before the form
    /// closes.
    /// </summary>
    protected void NOP_Click(Object sender, EventArgs e)
    { 
        //Process valid code.
        if (m_code != null && !EvsaTroNativeMethod.isQuoteStrLegal(m_code[0].ToString()))
        {
            MessageBox.Show("Illegal escape sequence!\nIf you have typed ‘\\’, please type ‘\\\\’ instead.", "VEE Caution", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        
        this.DialogResult = DialogResult.OK;
        AfterConfirmOfEditMember();
        m_NOPClicked = true;
        this.Close();
    }

    /// <summary>
    /// Closes without building terminal lists, so they keep whatever values they had before.
    /// </summary>
    protected void Cancel_Click(Object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    /// <summary>
    /// Sends a help topic tag to m_evsaTro.ShowHelp and marks the request handled, which stops the
    /// default help handling.
    /// </summary>
    protected void Help_Requested(Object sender, System.Windows.Forms.HelpEventArgs e)
    {
        Control ctrl = null;
        string  tag  = null;

        ctrl = sender as Control;

        if (ctrl != null && ctrl.Tag != null)
        {
            tag = this.Tag as string;
        }
        else
        {
            tag = ctrl.Tag as string;
        }

        m_evsaTro.ShowHelp(tag);
        e.Handled = true;
    }

    // Implement member help
    protected void MemberHelp_Click(Object sender, EventArgs e)
    {
        string mDir;
        string eType;
        string nSpace = null;
        string tName = null;
        string mName;
        string tType;
        mName = null;
        tType = null;
        mDir  = null;
        eType = null;

        // Member help is located by the assembly's simple name, a two-character member kind, the
        // namespace, the type name and the member name.
        mDir = m_type.Assembly.GetName().Name;

        nSpace = null;
        // The namespace is the full name minus ".Name", so System.Drawing.Font gives
        // System.Drawing; a type without a namespace leaves it null.
        if (m_type.FullName.Length > m_type.Name.Length)
        {
            nSpace = m_type.FullName.Substring(0, m_type.FullName.Length - m_type.Name.Length - 1);
        }
        tName = m_type.Name;
        mName = m_memberInfo.Name;

        tType = HelpTypeForMeberInfo();
        // Constructors are looked up under "ctor".
        if (String.Compare(mName, ".ctor") == 0)
        {
            mName = "ctor";
        }
        // For type-level help no member name is passed.
        if (tType == "T_")
        {
            mName = null;
        }

        IntPtr hWnd = this.Handle;
        m_evsaTro.ShowHelp(hWnd, mDir, tType, nSpace, tName, mName);
    }

    protected void Help_Click(Object sender, EventArgs e)
    {
        string fileMonikerStr = null;
        fileMonikerStr = this.Tag as string;
        m_evsaTro.ShowHelp(fileMonikerStr);
    }

    /// <summary>
    /// Keeps focus on a name box until its text is a valid name: non-empty, starting with a letter,
    /// then only letters, digits or underscores, and not "result" in any case. A failing name is
    /// selected and marked with a blinking error icon.
    /// </summary>
    protected void TextBox_Validating(Object sender, CancelEventArgs e)
    {
        const bool isResult = true;

        bool isValid  = true;
        TextBox text = null;
        bool realValid = false;
        bool isResultRsrv = false;

        IEnumerator myEnumerator = null;
        text = sender as TextBox;
        if (text == null)
        {
            return;
        }

        if (text.Text.Length == 0)
        {
            isValid = false;
        }
        else
        {
            char[] chars = null;
            chars = text.Text.ToCharArray();
            myEnumerator = chars.GetEnumerator();
            myEnumerator.MoveNext();
            // The first character must be a letter; the loop then checks the remaining characters
            // only.
            char firstChar = (char)myEnumerator.Current;
          
            if (char.IsLetter(firstChar))
            {
                while (myEnumerator.MoveNext())
                {
                    char theChar = (char)myEnumerator.Current;
                    
                    //only alphabet, number and unsderscore are valid
                    if (!char.IsLetter(theChar) && !char.IsDigit(theChar) && theChar != '_')
                    {
                        isValid = false;
                        break;
                    }
                }
            }
            else
            {
                isValid = false;
            }

            // "result" is rejected even though it is otherwise well formed, and it gets its own
            // error message.
            if (String.Compare(text.Text, "result", true) == 0)
            {
                //the name "result" is reserved!
                isValid  = false;
                isResultRsrv = true;
            }
        }

        if (text.Text.Length == 0 || !isValid)
        {
            // Cancel keeps focus in the box, so the user cannot leave it while the text is
            // invalid.
            e.Cancel = true;
            text.Select(0, text.Text.Length);
            m_errp.SetIconAlignment(text, ErrorIconAlignment.MiddleRight);
            
            if (isResultRsrv == isResult)
                m_errp.SetError(text, "\"result\" is a reserved name.");
            else
                m_errp.SetError(text, "Invalid variable name.");
        }
    }

    /// <summary>
    /// After a successful validation the error icon on the box is cleared.
    /// </summary>
    protected void TextBox_Validated(Object sender, EventArgs e)
    {
        TextBox text = null;
        text = sender as TextBox;

        if (text == null)
        {
            return;
        }

        m_errp.SetError(text, "");
    }

    /// <summary>
    /// Maps the member kind to a two-character code for the help lookup; a null member and any
    /// other kind, such as a nested type, give "T_".
    /// </summary>
    protected string HelpTypeForMeberInfo()
    { 
        string toRet;
        if (m_memberInfo == null)
        {
            toRet = "T_";
        }
        else if (m_memberInfo.MemberType == MemberTypes.Constructor)
        {
            toRet = "C_";
        }
        else if (m_memberInfo.MemberType == MemberTypes.Event)
        {
            toRet = "E_";
        }
        else if (m_memberInfo.MemberType == MemberTypes.Field)
        {
            toRet = "F_";
        }
        else if (m_memberInfo.MemberType == MemberTypes.Method)
        {
            toRet = "M_";
        }
        else if (m_memberInfo.MemberType == MemberTypes.Property)
        {
            toRet = "P_";
        }
        else
        {
            toRet = "T_";
        }

        return toRet;
    }

  } /* end of partial class DotNetEditMemberDlg */
