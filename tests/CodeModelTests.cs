/*
 * Writes a small program in a line format, opens it through the native workspace, and checks what
 * a CodeModel built afterwards reports: the main with its objects, the two local user functions
 * with their objects and privacy, and the declared globals, but no imported libraries. The
 * temporary file is deleted whether the checks pass or fail.
 */
using System;
using System.IO;
using System.Linq;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

namespace Agilent.Vee.Tests
{
    public class CodeModelTests
    {
        [Fact]
        public void CodeModelListsTheMainLocalUserFunctionsAndDeclaredGlobalsOfTheOpenedProgram()
        {
            // A GUID in the name keeps separate runs from sharing the file.
            string program = Path.Combine(Path.GetTempPath(), "codemodel-" + Guid.NewGuid().ToString("N") + ".prog");
            // As the assertions read it, objects after a main or userfunction line belong to that
            // line, the private word marks Report as private, and setglobal sets a value without
            // declaring it.
            File.WriteAllLines(program, new[]
            {
                "main Main",
                "object 1 Formula Scale",
                "object 2 Call Average",
                "userfunction Average",
                "object 10 Formula Sum",
                "userfunction Report private",
                "global gain Real64 1.5",
                "global label Text Reading",
                "setglobal scratch Int32 3",
            });
            try
            {
                Assert.True(VeerunNativeMethods.workspaceOpenFile(program));

                // Built after the file is open, so it reads the workspace that holds this program.
                CodeModel codeModel = new CodeModel(null);

                Assert.Equal("Main", codeModel.Main.Title);
                // Titles are expected in the order the objects appear in the file.
                Assert.Equal(new[] { "Scale", "Average" }, codeModel.Main.VeeObjects.Select(o => o.Title));
                Assert.Equal(new[] { "Average", "Report" }, codeModel.LocalUserFunctionLibrary.Functions.Select(f => f.Name));
                IUserFunction average = (IUserFunction)codeModel.LocalUserFunctionLibrary.Functions[0];
                Assert.Equal("Sum", average.VeeObjects.Single().Title);
                Assert.True(((IUserFunction)codeModel.LocalUserFunctionLibrary.Functions[1]).IsPrivate);
                // Only the declared globals are listed; the one the program merely sets is not.
                Assert.Equal(new[] { "gain", "label" }, codeModel.GlobalVariables.Select(v => v.Name));
                Assert.All(codeModel.GlobalVariables, v => Assert.True(v.IsDeclared));
                Assert.Empty(codeModel.ImportedLibraries);
            }
            finally
            {
                File.Delete(program);
            }
        }
    }
}
