// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
namespace System.AddIn
{
    /// <summary>Names a class as an add-in, with the details a host may show.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AddInAttribute : Attribute
    {
        private readonly string m_name;

        public AddInAttribute(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Publisher { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }
    }
}
