/*
 * Event data that wraps an int array in a read-only view without copying it; a null array makes
 * the constructor throw.
 */
using System;
using System.Collections.ObjectModel;

namespace Agilent.Vee.Services
{
    public sealed class IntArrayEventArgs : EventArgs
    {
        private ReadOnlyCollection<int> m_intArray;
        public IntArrayEventArgs(int[] intArray)
        {
            m_intArray = new ReadOnlyCollection<int>(intArray);
        }

        public ReadOnlyCollection<int> IntArray
        {
            get { return m_intArray; }
        }
    }
}
