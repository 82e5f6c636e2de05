// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
namespace System.AddIn.Pipeline
{
    /// <summary>Marks a class as an add-in-side adapter of the pipeline.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class AddInAdapterAttribute : Attribute
    {
        public AddInAdapterAttribute()
        {
        }
    }
}
