// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
namespace System.AddIn.Hosting
{
    /// <summary>The part a type plays in a pipeline.</summary>
    internal enum SegmentKind
    {
        HostAdapter,
        Contract,
        AddInAdapter,
        AddInView,
        AddIn
    }

    /// <summary>
    /// One pipeline type as the store keeps it: where it is, what it derives from and which
    /// single-argument constructors it has, all by assembly-qualified type name.
    /// </summary>
    [Serializable]
    internal sealed class PipelineSegment
    {
        public SegmentKind Kind;
        public string File;
        public string TypeName;
        public string TypeId;
        public string[] Bases;
        public string[] Parameters;

        public bool DerivesFrom(PipelineSegment other)
        {
            return Array.IndexOf(Bases, other.TypeId) >= 0;
        }

        public bool TakesArgument(PipelineSegment other)
        {
            return Array.IndexOf(Parameters, other.TypeId) >= 0;
        }
    }
}
