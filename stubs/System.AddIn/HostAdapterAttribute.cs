// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
namespace System.AddIn.Pipeline
{
    /// <summary>Marks a class as a host-side adapter of the pipeline.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class HostAdapterAttribute : Attribute
    {
        public HostAdapterAttribute()
        {
        }
    }
}
