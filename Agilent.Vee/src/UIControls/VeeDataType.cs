using System;
using System.Linq;
using System.Xml.Serialization;

using Agilent.Vee.ObjectModel;


namespace Agilent.Vee.UIControls
{
    /// <summary>Named constants for the XML keywords used in the SCPI data sheet definition.</summary>
    static class SCPIkeyWords
    {
        

        /// <summary>The XML namespace used to specify the version of SCPI DataSheet definition XML schema.</summary>
        public const string c_SCPIDefineNamespace = @"http://www.agilent.com/schemas/SCPIDL/2008";

        /// <summary>The XML element name for the root node of a SCPI DataSheet definition XML file.</summary>
        public const string c_ScpiDefinition = "ScpiDefinition";

        /// <summary>The XML element name for the collection of commands that are part of the SCPI language.</summary>
        public const string c_CommonCommands = "CommonCommands";

        /// <summary>The XML element name for a definition of a command that is part of the SCPI language.</summary>
        public const string c_CommonCommand = "CommonCommand";

        /// <summary>The XML attribute name for the "commandForm" attribute of a CommonCommand element.</summary>
        public const string c_CommandForm = "commandForm";

        /// <summary>The value of the commandForm attribute that defines a command that has both a command and a query form.</summary>
        public const string c_CommandAndQuery = "CommandAndQuery";

        /// <summary>The value of the commandForm attribute that defines a command that just has a command form.</summary>
        public const string c_CommandOnly = "CommandOnly";

        /// <summary>The value of the commandForm attribute that defines a command that just has a query form.</summary>
        public const string c_QueryOnly = "QueryOnly";

        /// <summary>The value of the commandForm attribute that defines a command that is in query form but must be called at a time when you aren't expecting a response.</summary>
        public const string c_CommandIsQuery = "CommandIsQuery";
        
        /// <summary>The XML attribute name for the "targetCommandForm" attribute of a CommonCommand element.</summary>
        public const string c_TargetCommandForm = "targetCommandForm";

        /// <summary>The XML attribute name for the "mnemonic" attribute of a CommonCommand element, store the short version of the command name.</summary>
        public const string c_Mnemonic = "mnemonic";

        /// <summary>The XML element name for element containing one or more command syntax definitions.</summary>
        public const string c_CommandSyntaxes = "CommandSyntaxes";

        /// <summary>The XML element name for element defining a syntax for the parameters of a command.</summary>
        public const string c_CommandSyntax = "CommandSyntax";

        /// <summary>The XML element name for element containing one or more definitions of parameters that a command takes.</summary>
        public const string c_Parameters = "Parameters";

        /// <summary>The XML element name for element defining a single parameter that the command takes.</summary>
        public const string c_Parameter = "Parameter";

        /// <summary>The XML element name for element containing one or more definitions of the response that a query takes.</summary>
        public const string c_QuerySyntaxes = "QuerySyntaxes";

        /// <summary>The XML element name for element defining the response to a query.</summary>
        public const string c_QuerySyntax = "QuerySyntax";

        /// <summary>The XML element name for element containing the description of the return value from a query.</summary>
        public const string c_Responses = "Responses";

        /// <summary>The XML element name for element defining a single response from a query.</summary>
        public const string c_Response = "Response";

        /// <summary>The XML attribute name for the content of the Synopsis element.</summary>
        public const string c_Synopsis = "Synopsis";

        /// <summary>The XML attribute name for element defining the text shown as explanation in the property wizard.</summary>
        public const string c_Description = "description";

        /// <summary>The XML attribute name for element defining if the text shown in the property wizard should be hidden.</summary>
        public const string c_Hidden = "hidden";

        /// <summary>The XML element name for element containing a list of example invocations of the command.</summary>
        public const string c_Examples = "Examples";

        /// <summary>The XML element name for element defining an example invocation of the command.</summary>
        public const string c_Example = "Example";

        /// <summary>The XML attribute name for the "semanticType" attribute of a ParameterType element.</summary>
        public const string c_SemanticType = "semanticType";

        /// <summary>The value of the semanticType attribute that defines a CHANnelList type.</summary>
        public const string c_ChannelList = "ChannelList";

        /// <summary>The XML attribute name for the "suffix" attribute of a ParameterType or ParamRespTypeRef element.</summary>
        public const string c_Suffix = "suffix";

        /// <summary>The XML attribute name for naming a CommonCommand or StandardCommand or parameter.</summary>
        public const string c_Name = "name";

        /// <summary>The XML attribute name for an attribute that tells whether the parameter following a command is required or not.</summary>
        public const string c_Optional = "optional";

        /// <summary>The XML attribute name for the "constants" attribute of a CommandSyntax element.</summary>
        public const string c_Constants = "constants";

        /// <summary>The XML element name for element referencing a ParameterType definition that is defined elsewhere.</summary>
        public const string c_ParamRespTypeRef = "ParamRespTypeRef";

        /// <summary>The XML element name for element defining the type of a parameter or response to a command.</summary>
        public const string c_ParameterTypeRef = "ParameterTypeRef";

        /// <summary>The XML element name for the collection of command subsystems that are part of the SCPI language.</summary>
        public const string c_SubsystemCommands = "SubsystemCommands";

        /// <summary>The XML element name for element containing the command definitions for a subsystem.</summary>
        public const string c_SubsystemCommand = "SubsystemCommand";

        /// <summary>The XML element name for RootNode.</summary>
        public const string c_RootNode = "RootNode";

        /// <summary>The XML element name for Node.</summary>
        public const string c_Node = "Node";

        /// <summary>The XML element name for a set of common data type definitions.</summary>
        public const string c_GlobalDefinitions = "GlobalDefinitions";

        /// <summary>The XML element name for the definition of an enumeration data type.</summary>
        public const string c_Enum = "Enum";

        /// <summary>The XML element name for a reference to an enumeration data type definition that is defined elsewhere.</summary>
        public const string c_EnumRef = "EnumRef";

        /// <summary>The XML element name for Character.</summary>
        public const string c_Character = "Character";

        /// <summary>The XML element name for ParameterType.</summary>
        public const string c_ParameterType = "ParameterType";
    }

    /// <summary>The types that values may take on when used as an input or output of a Vee Function block.  Note that this enumeration must be kept in sync with the one defined in code\vee2\cdl\types.h .</summary>
    public enum VeeDataType
    {
        /// <summary>
        /// Values are implicit and sequential from zero, so each member's integer is its position
        /// in the list; Short is 1, Double is 4, Word is 21.
        /// </summary>
        AnyType = 0,
        /// <summary>
        /// Short and Long come before Float and Double, while Byte, LongLong, Boolean and Word sit
        /// near the end, so ordering by value does not group related kinds together.
        /// </summary>
        Short,
        Long,
        Float,
        Double,
        Complex,
        Pcomplex,
        String,
        Nil,
        /// <summary>
        /// Nil and NoPing are ordinary members with their own values, so code that switches over
        /// every kind of value has to handle them explicitly.
        /// </summary>
        NoPing,
        Cord,
        /// <summary>
        /// The Enum member shares its name with System.Enum.
        /// </summary>
        Enum,
        Record,
        Array,
        /// <summary>
        /// Correcting the spelling would change the member name, so any code or stored text that
        /// parses or prints the enum by name would stop matching, although the value itself would
        /// stay 14.
        /// </summary>
        Wavefrom,     // has 2 'f's in it because that's what the CDL C code defines.
        Spectrum,
        /// <summary>
        /// The numbering has no gaps, and Word at 21 is the highest value.
        /// </summary>
        ComObj,
        Libcont,
        Byte,
        LongLong,
        Boolean,
        Word,
    }

}
