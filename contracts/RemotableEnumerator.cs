using System;
using System.Collections;
using System.Collections.Generic;

namespace Agilent.Vee.Contract
{
    /// <summary>
    /// An enumerator that can be used across the add-in boundary: walks an enumerator of views and
    /// hands out each item converted to its contract.
    /// </summary>
    public class RemotableEnumerator<TContract, TView> : MarshalByRefObject, IEnumerator<TContract>
    {
        private IEnumerator<TView> m_enumerator;
        private Converter<TView, TContract> m_converter;

        public RemotableEnumerator(IEnumerator<TView> enumerator, Converter<TView, TContract> converter)
        {
            m_enumerator = enumerator;
            m_converter = converter;
        }

        public TContract Current
        {
            get { return m_converter(m_enumerator.Current); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            return m_enumerator.MoveNext();
        }

        public void Reset()
        {
            m_enumerator.Reset();
        }

        public void Dispose()
        {
            m_enumerator.Dispose();
        }
    }
}
