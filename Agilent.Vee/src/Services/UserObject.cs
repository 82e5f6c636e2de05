using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// A user object: a context nested in another context.
    /// </summary>
    public class UserObject : Context, IUserObject
    {
        public UserObject(IntPtr nportPtr, IContext parent, ICodeModel codeModel)
            : base(nportPtr, parent, codeModel)
        {
        }
    }

    /// <summary>
    /// The program's Main, the root context of the code model. It has no enclosing context and is
    /// never imported.
    /// </summary>
    public class Main : UserObject, IMainUserObject
    {
        public Main(IntPtr nportPtr, ICodeModel codeModel)
            : base(nportPtr, null, codeModel)
        {
        }

        public override bool IsImported
        {
            get { return false; }
        }
    }
}
