// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
namespace System.AddIn.Pipeline
{
    /// <summary>Marks an interface or class as the add-in's view of the host (an add-in base).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class AddInBaseAttribute : Attribute
    {
        public AddInBaseAttribute()
        {
        }

        public Type[] ActivatableAs { get; set; }
    }
}
