/*
 * Makes a BindingList sortable from a bound grid: the sort is applied in place to the underlying
 * list, the column and direction are kept for the grid to read back, and a reset notice makes
 * bound controls redraw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Agilent.Vee.Services
{
    /// <summary>
    /// A binding list that a grid can sort by clicking a column: items are ordered by the values
    /// of one property, compared as IComparable (nulls first).
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool m_isSorted;
        private PropertyDescriptor m_sortProperty;
        private ListSortDirection m_sortDirection;

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return m_isSorted; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return m_sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return m_sortDirection; }
        }

        /// <summary>
        /// Casting Items to List&lt;T&gt; requires the list to have been built with the
        /// parameterless constructor, whose backing store is a List&lt;T&gt;.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            List<T> items = (List<T>)this.Items;
            items.Sort(delegate(T x, T y)
            {
                // Comparer<object>.Default compares through IComparable and puts null before any
                // value. For values 3 and 5 it gives a negative result, so 3 comes first
                // ascending; descending negates it, so 5 comes first. List.Sort is unstable, so
                // items with equal keys may change order.
                int result = Comparer<object>.Default.Compare(prop.GetValue(x), prop.GetValue(y));
                return direction == ListSortDirection.Ascending ? result : -result;
            });
            m_sortProperty = prop;
            m_sortDirection = direction;
            m_isSorted = true;
            // Reset with index -1 tells bound controls to reread the whole list.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // Only the sort state is cleared; the items stay in their last sorted order.
            m_isSorted = false;
            m_sortProperty = null;
        }
    }
}
