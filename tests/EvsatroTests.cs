/*
 * Tests the assembly copy helper, the type and member selection dialogs, the XML documentation
 * texts of the member edit dialog and the code the edit dialog builds for a constructor.
 * NativeAssemblyInfos lays out, in unmanaged memory, the record list that GetSelectTypeDlg takes.
 * That list is one tagASSEMBLYINFO filled from the reflector's report, then a second record whose
 * null name ends the list; the first points to a block of tagASSEMTYPEINFO records. EvsatroSample
 * gives the dialogs a fixed constructor and a static method with a ref parameter to reflect over.
 * Find and Node look up controls and tree nodes by type and text.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace Agilent.Vee.Tests
{
    /// <summary>
    /// Its constructor takes an int and a string, and Add's second parameter is by reference, so
    /// Add's documentation id ends in System.Int32@, as the XML in the documentation test expects.
    /// </summary>
    public class EvsatroSample
    {
        public EvsatroSample(int start, string name) { }
        public static int Add(int a, ref int b) { return a + b; }
    }

    public class EvsatroTests
    {
        /// <summary>
        /// Searches depth first: each child is tested before its own children, so the first match
        /// in control order wins. Returns null when no control of type T lies anywhere below
        /// parent.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = (child as T) ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Looks only at the direct children and compares Text exactly. It returns null when
        /// nothing matches, so a chained call on a missing level fails with a
        /// NullReferenceException rather than an assertion.
        /// </summary>
        private static TreeNode Node(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
                if (node.Text == text)
                    return node;
            return null;
        }

        /// <summary>
        /// The engine's part: one tagASSEMBLYINFO record (and the closing empty one) for an
        /// assembly, from what the reflector reports of it.
        /// </summary>
        private static IntPtr NativeAssemblyInfos(AssemblyReflector reflector, Assembly assembly)
        {
            ManagedAssemblyInfo info = reflector.QueryAdvancedAssemblyInfo(assembly.FullName, assembly.Location);
            // Each type gets one record of the struct's marshalled size, and the records lie side
            // by side in one block sized for every entry the reflector returned.
            int size = Marshal.SizeOf(typeof(tagASSEMTYPEINFO));
            IntPtr types = Marshal.AllocHGlobal(size * info.ManagedTypeInfos.Count);
            int count = 0;
            foreach (ManagedTypeInfo type in info.ManagedTypeInfos.Values)
            {
                // The record address is the block start plus size times the index. count is raised
                // after use, so the first record sits at offset zero and the third at 2 * size.
                IntPtr record = types + size * count++;
                // Class, value and interface kinds map one to one; any other kind is written as
                // ENUM.
                tagASSEMTYPEKIND kind = type.TypeKind == TypeKind.TypeClass ? tagASSEMTYPEKIND.COCLASS
                    : type.TypeKind == TypeKind.TypeValue ? tagASSEMTYPEKIND.VALUETYPE
                    : type.TypeKind == TypeKind.TypeInterface ? tagASSEMTYPEKIND.INTERFACE : tagASSEMTYPEKIND.ENUM;
                // Offsets come from Marshal.OffsetOf, so the writes follow the struct's declared
                // layout. The name is an ANSI copy in its own unmanaged block.
                Marshal.WriteIntPtr(record, (int)Marshal.OffsetOf(typeof(tagASSEMTYPEINFO), "name"), Marshal.StringToHGlobalAnsi(type.Name));
                Marshal.WriteInt32(record, (int)Marshal.OffsetOf(typeof(tagASSEMTYPEINFO), "type"), (int)type.Type);
                Marshal.WriteInt32(record, (int)Marshal.OffsetOf(typeof(tagASSEMTYPEINFO), "typeKind"), (int)kind);
            }

            int infoSize = Marshal.SizeOf(typeof(tagASSEMBLYINFO));
            // Room for two records; the second gets only a null name, which marks where the list
            // ends.
            IntPtr infos = Marshal.AllocHGlobal(2 * infoSize);
            Marshal.WriteIntPtr(infos + infoSize, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "name"), IntPtr.Zero);
            Marshal.WriteIntPtr(infos, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "name"), Marshal.StringToHGlobalAnsi(info.Name));
            Marshal.WriteIntPtr(infos, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "displayName"), Marshal.StringToHGlobalAnsi(info.DisplayName));
            Marshal.WriteIntPtr(infos, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "location"), Marshal.StringToHGlobalAnsi(assembly.Location));
            // By now count equals the number of records written, one per reported type.
            Marshal.WriteInt32(infos, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "numTypes"), count);
            Marshal.WriteIntPtr(infos, (int)Marshal.OffsetOf(typeof(tagASSEMBLYINFO), "types"), types);
            return infos;
        }

        [Fact]
        public void AnAssemblyCopyOntoALockedFileIsNotReportedAsMade()
        {
            // The files hold only text, so the test checks the return value and the copied
            // content, not a loadable assembly.
            string folder = IdeTests.TempFolder(), source = Path.Combine(folder, "Meter.dll"), bin = Path.Combine(folder, "bin");
            Directory.CreateDirectory(bin);
            File.WriteAllText(source, "new");
            File.WriteAllText(Path.Combine(bin, "Meter.dll"), "old one");
            try
            {
                // Opening the target with FileShare.None keeps the copy from writing it, and the
                // helper must then return false. Once the stream is disposed, the same copy
                // succeeds and replaces "old one" with "new".
                using (new FileStream(Path.Combine(bin, "Meter.dll"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    Assert.False(EvsaTroUtils.CopyAssemblyToDirectory(bin, source));
                }
                Assert.True(EvsaTroUtils.CopyAssemblyToDirectory(bin, source));
                Assert.Equal("new", File.ReadAllText(Path.Combine(bin, "Meter.dll")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SelectDialogsListTheAssemblysPublicTypesAndAMembersKinds()
        {
            EvsaTro evsaTro = new EvsaTro(null, null);
            Assembly assembly = typeof(Uri).Assembly;

            // The tree runs from assembly name to namespace to type. The type name passed in
            // decides which node starts out selected, as the Assert.Same below checks.
            DotNetSelectTypeDlg typeDlg = evsaTro.GetSelectTypeDlg(NativeAssemblyInfos(evsaTro.GetAssemblyReflector(), assembly), "System.Uri");
            TreeView types = Find<TreeView>(typeDlg);
            TreeNode system = Node(Node(types.Nodes, assembly.GetName().Name).Nodes, "System");
            Assert.Equal("class", ((TypeNode)Node(system.Nodes, "Uri")).Kind);
            Assert.Equal("enum", ((TypeNode)Node(system.Nodes, "UriKind")).Kind);
            // UriHelper must not appear among the listed types.
            Assert.Null(Node(system.Nodes, "UriHelper"));
            Assert.Same(Node(system.Nodes, "Uri"), types.SelectedNode);

            // Constructors are listed under CreateInstance and properties are tagged MemberRead.
            // Static members get MemberShared added to their kind, so a const field gets
            // MemberShared | MemberConstant. Property accessors such as get_AbsoluteUri get no
            // node of their own.
            DotNetSelectMemberDlg memberDlg = new DotNetSelectMemberDlg(evsaTro, typeof(Uri), assembly.Location, false, new ImageList(), new ImageList());
            TreeNodeCollection members = Find<TreeView>(memberDlg).Nodes;
            Assert.Equal(MemberKind.MemberConstructor, ((ManagedBrowseInfo)Node(members, "CreateInstance").Tag).MemberKind);
            Assert.Equal(MemberKind.MemberRead, ((ManagedBrowseInfo)Node(members, "AbsoluteUri").Tag).MemberKind);
            Assert.Equal(MemberKind.MemberShared | MemberKind.MemberMethod, ((ManagedBrowseInfo)Node(members, "Compare").Tag).MemberKind);
            Assert.Equal(MemberKind.MemberShared | MemberKind.MemberConstant, ((ManagedBrowseInfo)Node(members, "SchemeDelimiter").Tag).MemberKind);
            Assert.Null(Node(members, "get_AbsoluteUri"));
        }

        [Fact]
        public void EditMemberRowsTakeTheirTextsFromTheXmlDocumentation()
        {
            string folder = Path.Combine(Path.GetTempPath(), "evsatro-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The member id writes the ref parameter as System.Int32@. The summary mixes a
            // paramref, a see cref and a line break with indentation, so the expected text reduces
            // each one: the paramref to its name, the cref to its name without the T: prefix, and
            // the break plus spaces to one space.
            File.WriteAllText(Path.Combine(folder, "Agilent.Vee.Tests.xml"),
                "<?xml version=\"1.0\"?><doc><members>" +
                "<member name=\"M:Agilent.Vee.Tests.EvsatroSample.Add(System.Int32,System.Int32@)\">" +
                "<summary>Adds <paramref name=\"a\"/> to\n   <see cref=\"T:System.Int32\"/> b.</summary>" +
                "<param name=\"a\">First\n   value.</param><param name=\"b\">Second, by reference.</param>" +
                "<returns>The sum.</returns></member></members></doc>");
            MethodInfo add = typeof(EvsatroSample).GetMethod("Add");

            // Only the start of the query result is checked.
            Assert.StartsWith("Adds a to System.Int32 b.", new EvsaTro(null, null).GetXMLDocParser().Query(Path.Combine(folder, "Agilent.Vee.Tests.xml"), add));
            // Only the .xml file is written; the .dll path beside it, with the same base name,
            // never exists.
            DotNetEditMemberDlg dlg = new DotNetEditMemberDlg(new EvsaTro(null, null), typeof(EvsatroSample),
                Path.Combine(folder, "Agilent.Vee.Tests.dll"), add.ToString(), typeof(EvsatroSample).FullName, null, false, false, false, true);
            // The rows come in parameter order and then the return value. Each description comes
            // from the matching XML element with its line break collapsed, so "First\n   value."
            // becomes "First value.".
            ArrayList rows = ((PropertyTable)Find<PropertyGrid>(dlg).SelectedObject).Properties;
            Assert.Equal(new[] { "First value.", "Second, by reference.", "The sum." },
                new[] { ((PropertySpec)rows[0]).Description, ((PropertySpec)rows[1]).Description, ((PropertySpec)rows[2]).Description });
        }

        [Fact]
        public void ConstructorCodeGivesBackTheArgumentsItWasOpenedWith()
        {
            ConstructorInfo ctor = typeof(EvsatroSample).GetConstructors()[0];
            // The saved list holds the quoted assembly and type names, then the two argument
            // texts, and last the output name.
            string[] saved = { "\"Agilent.Vee.Tests\"", "\"Agilent.Vee.Tests.EvsatroSample\"", "7", "nm", "sample" };
            DotNetEditMemberDlg dlg = new DotNetEditMemberDlg(new EvsaTro(null, null), typeof(EvsatroSample),
                null, ctor.ToString(), "sample", null, false, false, false, false);
            dlg.ParamStrList = new ArrayList(saved);

            // The first code line assigns to the output name a CreateInstance call built from the
            // first four entries. The lines after it repeat the saved list unchanged and in the
            // same order.
            Assert.Equal("sample = CreateInstance(\"Agilent.Vee.Tests\", \"Agilent.Vee.Tests.EvsatroSample\", 7, nm)", dlg.Code[0]);
            Assert.Equal(saved, dlg.Code.GetRange(1, dlg.Code.Count - 1).ToArray());
        }
    }
}
