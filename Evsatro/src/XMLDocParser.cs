using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

/// <summary>
/// Reads a member's documentation from an assembly's XML documentation file
/// (&lt;doc&gt;&lt;members&gt;&lt;member name="M:..."&gt;). The text comes back as the summary, then
/// "Parameters" with each name on a line indented 3 spaces and its text indented 6, then
/// "Returns" with its text indented 3; the edit-member dialog cuts the parameter texts out of it.
/// Lives in the EvsaTro domain and is reached through a proxy.
/// </summary>
public class XMLDocParser : MarshalByRefObject
{
	/// <summary>
	/// Member elements of each file read so far, by member id; a file is read again when it
	/// changed on disk.
	/// </summary>
	private Hashtable m_files = new Hashtable();
	private Hashtable m_fileTimes = new Hashtable();

	public override object InitializeLifetimeService()
	{
		return null;
	}

	/// <summary>
	/// pMemberInfo is a GCHandle of the MemberInfo, as ManagedBrowseInfo.MemberInfo holds it.
	/// </summary>
	public string Query(string xmlFile, IntPtr pMemberInfo)
	{
		return Query(xmlFile, (MemberInfo)((GCHandle)pMemberInfo).Target);
	}

	/// <summary>
	/// Returns null when the file cannot be read or does not document the member.
	/// </summary>
	public string Query(string xmlFile, MemberInfo memberInfo)
	{
		Hashtable members = LoadMembers(xmlFile);
		XmlElement member = null;
		StringBuilder sb = null;
		string text;

		if (members == null || memberInfo == null)
		{
			return null;
		}

		member = members[GetMemberId(memberInfo)] as XmlElement;
		if (member == null)
		{
			return null;
		}

		sb = new StringBuilder();
		sb.Append(GetText(member["summary"]));

		XmlNodeList parameters = member.SelectNodes("param");
		if (parameters.Count > 0)
		{
			sb.AppendFormat("{0}{0}Parameters", Environment.NewLine);
			foreach (XmlElement param in parameters)
			{
				sb.AppendFormat("{0}   {1}{0}      {2}", Environment.NewLine,
					param.GetAttribute("name"), GetText(param));
			}
		}

		text = GetText(member["returns"]);
		if (text.Length > 0)
		{
			sb.AppendFormat("{0}{0}Returns{0}   {1}", Environment.NewLine, text);
		}

		return sb.ToString();
	}

	private Hashtable LoadMembers(string xmlFile)
	{
		Hashtable members = null;
		XmlDocument doc = null;

		if (!File.Exists(xmlFile))
		{
			return null;
		}

		DateTime stamp = File.GetLastWriteTimeUtc(xmlFile);
		if (m_files.Contains(xmlFile) && stamp.Equals(m_fileTimes[xmlFile]))
		{
			return (Hashtable)m_files[xmlFile];
		}

		doc = new XmlDocument();
		try
		{
			doc.Load(xmlFile);
		}
		catch (XmlException)
		{
			return null;
		}

		members = new Hashtable();
		foreach (XmlElement member in doc.SelectNodes("/doc/members/member"))
		{
			members[member.GetAttribute("name")] = member;
		}

		m_files[xmlFile] = members;
		m_fileTimes[xmlFile] = stamp;
		return members;
	}

	/// <summary>
	/// The documentation id of a member, e.g. "M:System.String.Join(System.String,System.String[])"
	/// or "M:Ns.Outer.Inner.#ctor(System.Int32@)".
	/// </summary>
	private static string GetMemberId(MemberInfo memberInfo)
	{
		StringBuilder sb = new StringBuilder();
		ParameterInfo[] ps = null;
		Type type = memberInfo as Type;

		if (type != null)
		{
			return "T:" + GetTypeId(type);
		}

		switch (memberInfo.MemberType)
		{
			case MemberTypes.Constructor:
			case MemberTypes.Method:
				sb.Append("M:");
				ps = ((MethodBase)memberInfo).GetParameters();
				break;
			case MemberTypes.Property:
				sb.Append("P:");
				ps = ((PropertyInfo)memberInfo).GetIndexParameters();
				break;
			case MemberTypes.Field:
				sb.Append("F:");
				break;
			case MemberTypes.Event:
				sb.Append("E:");
				break;
		}

		sb.Append(GetTypeId(memberInfo.DeclaringType));
		sb.Append('.');
		sb.Append(memberInfo.Name.Replace('.', '#'));

		if (ps != null && ps.Length > 0)
		{
			sb.Append('(');
			for (int i = 0; i < ps.Length; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				sb.Append(GetTypeId(ps[i].ParameterType));
			}
			sb.Append(')');
		}

		// Conversion operators also name their result type.
		if (memberInfo.Name == "op_Implicit" || memberInfo.Name == "op_Explicit")
		{
			sb.Append('~');
			sb.Append(GetTypeId(((MethodInfo)memberInfo).ReturnType));
		}

		return sb.ToString();
	}

	private static string GetTypeId(Type type)
	{
		if (type.IsByRef)
		{
			return GetTypeId(type.GetElementType()) + "@";
		}

		if (type.IsPointer)
		{
			return GetTypeId(type.GetElementType()) + "*";
		}

		if (type.IsArray)
		{
			int rank = type.GetArrayRank();
			// A two-dimensional array gives "[0:,0:]".
			string bounds = (rank == 1) ? "[]" : "[" + new StringBuilder().Insert(0, "0:,", rank).ToString().TrimEnd(',') + "]";
			return GetTypeId(type.GetElementType()) + bounds;
		}

		if (type.IsGenericParameter)
		{
			return ((type.DeclaringMethod != null) ? "``" : "`") + type.GenericParameterPosition;
		}

		string name = (type.DeclaringType != null) ? GetTypeId(type.DeclaringType) + "." + type.Name : (type.Namespace != null ? type.Namespace + "." : "") + type.Name;

		if (type.IsGenericType && !type.IsGenericTypeDefinition)
		{
			// A constructed type lists its arguments: List`1 of Int32 gives List{System.Int32}.
			StringBuilder sb = new StringBuilder(name.Substring(0, name.LastIndexOf('`')));
			Type[] args = type.GetGenericArguments();
			sb.Append('{');
			for (int i = 0; i < args.Length; i++)
			{
				sb.Append(i > 0 ? "," : "").Append(GetTypeId(args[i]));
			}
			sb.Append('}');
			name = sb.ToString();
		}

		return name;
	}

	/// <summary>
	/// The element's text on one line: runs of white space become one space, see and seealso show
	/// their target, paramref and typeparamref their name. A missing element gives "".
	/// </summary>
	private static string GetText(XmlNode node)
	{
		StringBuilder sb = new StringBuilder();

		if (node == null)
		{
			return "";
		}

		AppendText(node, sb);
		return String.Join(" ", sb.ToString().Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
	}

	private static void AppendText(XmlNode node, StringBuilder sb)
	{
		foreach (XmlNode child in node.ChildNodes)
		{
			XmlElement element = child as XmlElement;

			if (element == null)
			{
				if (child is XmlCharacterData)
				{
					sb.Append(child.Value);
				}
				continue;
			}

			if (element.HasAttribute("cref"))
			{
				string cref = element.GetAttribute("cref");
				// "T:System.String" shows as "System.String".
				sb.Append(cref.Length > 2 && cref[1] == ':' ? cref.Substring(2) : cref);
			}
			else if (element.HasAttribute("langword"))
			{
				sb.Append(element.GetAttribute("langword"));
			}
			else if (element.Name == "paramref" || element.Name == "typeparamref")
			{
				sb.Append(element.GetAttribute("name"));
			}
			else
			{
				// A paragraph is set off from the text around it.
				bool isPara = (element.Name == "para");
				sb.Append(isPara ? " " : "");
				AppendText(element, sb);
				sb.Append(isPara ? " " : "");
			}
		}
	}
}
