// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
using System.AddIn.Contract;
using System.Collections;
using System.Collections.Generic;

namespace System.AddIn.Pipeline
{
    /// <summary>Turns lists into list contracts and back, converting each item as it passes.</summary>
    public static class CollectionAdapters
    {
        public static IListContract<TContract> ToIListContract<TView, TContract>(IList<TView> collection,
            Converter<TView, TContract> viewContractAdapter, Converter<TContract, TView> contractViewAdapter)
        {
            if (collection == null)
            {
                return null;
            }
            return new ListContractAdapter<TView, TContract>(collection, viewContractAdapter, contractViewAdapter);
        }

        public static IList<TView> ToIList<TContract, TView>(IListContract<TContract> collection,
            Converter<TContract, TView> contractViewAdapter, Converter<TView, TContract> viewContractAdapter)
        {
            if (collection == null)
            {
                return null;
            }
            return new ContractListAdapter<TContract, TView>(collection, contractViewAdapter, viewContractAdapter);
        }

        /// <summary>A list contract over a list of views.</summary>
        private sealed class ListContractAdapter<TView, TContract> : ContractBase, IListContract<TContract>
        {
            private readonly IList<TView> m_list;
            private readonly Converter<TView, TContract> m_toContract;
            private readonly Converter<TContract, TView> m_toView;

            public ListContractAdapter(IList<TView> list, Converter<TView, TContract> toContract, Converter<TContract, TView> toView)
            {
                m_list = list;
                m_toContract = toContract;
                m_toView = toView;
            }

            public void Add(TContract item) { m_list.Add(m_toView(item)); }
            public void Clear() { m_list.Clear(); }
            public bool Contains(TContract item) { return m_list.Contains(m_toView(item)); }
            public int GetCount() { return m_list.Count; }
            public bool GetIsReadOnly() { return m_list.IsReadOnly; }
            public TContract GetItem(int index) { return m_toContract(m_list[index]); }
            public int IndexOf(TContract item) { return m_list.IndexOf(m_toView(item)); }
            public void Insert(int index, TContract item) { m_list.Insert(index, m_toView(item)); }
            public bool Remove(TContract item) { return m_list.Remove(m_toView(item)); }
            public void RemoveAt(int index) { m_list.RemoveAt(index); }
            public void SetItem(int index, TContract item) { m_list[index] = m_toView(item); }

            public IEnumeratorContract<TContract> GetEnumeratorContract()
            {
                return new EnumeratorContract<TView, TContract>(m_list.GetEnumerator(), m_toContract);
            }
        }

        /// <summary>An enumerator contract over the enumerator of a list of views.</summary>
        private sealed class EnumeratorContract<TView, TContract> : MarshalByRefObject, IEnumeratorContract<TContract>
        {
            private readonly IEnumerator<TView> m_enumerator;
            private readonly Converter<TView, TContract> m_toContract;

            public EnumeratorContract(IEnumerator<TView> enumerator, Converter<TView, TContract> toContract)
            {
                m_enumerator = enumerator;
                m_toContract = toContract;
            }

            public TContract GetCurrent() { return m_toContract(m_enumerator.Current); }
            public bool MoveNext() { return m_enumerator.MoveNext(); }
            public void Reset() { m_enumerator.Reset(); }
            public void Dispose() { m_enumerator.Dispose(); }
        }

        /// <summary>A list of views over a list contract; holds a lifetime token on the contract.</summary>
        private sealed class ContractListAdapter<TContract, TView> : IList<TView>
        {
            private readonly IListContract<TContract> m_contract;
            private readonly ContractHandle m_handle;
            private readonly Converter<TContract, TView> m_toView;
            private readonly Converter<TView, TContract> m_toContract;

            public ContractListAdapter(IListContract<TContract> contract, Converter<TContract, TView> toView, Converter<TView, TContract> toContract)
            {
                m_contract = contract;
                m_handle = new ContractHandle(contract);
                m_toView = toView;
                m_toContract = toContract;
            }

            public TView this[int index]
            {
                get { return m_toView(m_contract.GetItem(index)); }
                set { m_contract.SetItem(index, m_toContract(value)); }
            }

            public int Count { get { return m_contract.GetCount(); } }
            public bool IsReadOnly { get { return m_contract.GetIsReadOnly(); } }
            public void Add(TView item) { m_contract.Add(m_toContract(item)); }
            public void Clear() { m_contract.Clear(); }
            public bool Contains(TView item) { return m_contract.Contains(m_toContract(item)); }
            public int IndexOf(TView item) { return m_contract.IndexOf(m_toContract(item)); }
            public void Insert(int index, TView item) { m_contract.Insert(index, m_toContract(item)); }
            public bool Remove(TView item) { return m_contract.Remove(m_toContract(item)); }
            public void RemoveAt(int index) { m_contract.RemoveAt(index); }

            /// <summary>
            /// The stub copies by walking the enumerator, so a null array or too little room fails
            /// partway through, with the array's own exception, after some items are already
            /// written. The public ICollection&lt;T&gt;.CopyTo rules throw ArgumentNullException,
            /// ArgumentOutOfRangeException or ArgumentException before anything is copied.
            /// </summary>
            public void CopyTo(TView[] array, int arrayIndex)
            {
                foreach (TView item in this)
                {
                    array[arrayIndex++] = item;
                }
            }

            public IEnumerator<TView> GetEnumerator()
            {
                using (IEnumeratorContract<TContract> enumerator = m_contract.GetEnumeratorContract())
                {
                    while (enumerator.MoveNext())
                    {
                        yield return m_toView(enumerator.GetCurrent());
                    }
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
