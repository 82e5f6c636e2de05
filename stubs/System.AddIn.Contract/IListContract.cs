// Stand-in for System.AddIn.Contract (not in Mono): see stubs/System.AddIn.Contract/System.AddIn.Contract.csproj.
namespace System.AddIn.Contract
{
    /// <summary>A list passed across the pipeline.</summary>
    public interface IListContract<T> : IContract
    {
        void Add(T item);
        void Clear();
        bool Contains(T item);
        int GetCount();
        IEnumeratorContract<T> GetEnumeratorContract();
        bool GetIsReadOnly();
        T GetItem(int index);
        int IndexOf(T item);
        void Insert(int index, T item);
        bool Remove(T item);
        void RemoveAt(int index);
        void SetItem(int index, T item);
    }

    /// <summary>Walks the items of an IListContract.</summary>
    public interface IEnumeratorContract<T> : IDisposable
    {
        T GetCurrent();
        bool MoveNext();
        void Reset();
    }
}
