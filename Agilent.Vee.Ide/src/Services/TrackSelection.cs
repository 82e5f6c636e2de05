/*
 * Answers selection queries by reading the native runtime's selection and active window, then
 * mapping native pointers to object-model views through the solution's internal lookup. Counting
 * and listing selected items follow the same steps: fetch the native selected-object collection,
 * read its size and items, and free it only when the native call reports that it must be freed.
 * Selectable views are gathered from the active window's context carrier and its client view.
 * Listeners learn of changes through SelectionChanged, which fires only when
 * RaiseSelectionChangedEvent is called.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Agilent.Vee.Ide.ToolWindows;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

using ActiproSoftware.UIStudio.Dock;


namespace Agilent.Vee.Ide.Services
{
    internal class TrackSelection : STrackSelection, ITrackSelection, ITrackSelectionInternal
    {
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        
        #region ITrackSelection Methods
        /// <summary>
        /// Returns 0 without touching native code when no solution is loaded; otherwise the result
        /// is the size of the native selected-object collection.
        /// </summary>
        int ITrackSelection.CountSelectedVeeViews()
        {
            IApplication app = ServiceManager.Instance.GetService(typeof(SApplication)) as IApplication;
            ISolution solution = app.Solution;
            if (solution == null)
                return 0;
            
            bool bCalledNativeMethodFreeId;
            IntPtr p = VeerunNativeMethods.ctxGetSelectedObjectCollection(out bCalledNativeMethodFreeId);
            int count = VeerunNativeMethods.collectionGetSize(p);

            if(bCalledNativeMethodFreeId)
                VeerunNativeMethods.freeId(p);

            return count;
        }
        /// <summary>
        /// Only SelectionType.VeeView is supported; Transaction, Text and unknown values throw
        /// NotImplementedException. An empty read-only list is returned when there is no solution
        /// or it does not implement ISolutionInternal.
        /// </summary>
        ReadOnlyCollection<IVeeSelectedItem> ITrackSelection.GetSelectedItems(SelectionType type)
        {
            List<IVeeSelectedItem> veeSelcetedItemList = new List<IVeeSelectedItem>();
            // Every early return and the zero-count path hand back this wrapper around the
            // still-empty list.
            ReadOnlyCollection<IVeeSelectedItem> listToBeReturn = new ReadOnlyCollection<IVeeSelectedItem>(veeSelcetedItemList);

            IApplication app = ServiceManager.Instance.GetService(typeof(SApplication)) as IApplication;
            ISolution solution = app.Solution;
            if (solution == null)
                return listToBeReturn;
            
            ISolutionInternal solInternal = solution as ISolutionInternal;
            if (solInternal == null)
                return listToBeReturn;

            switch (type)
                {
                default:
                    throw new NotImplementedException("unknown value for SelectionType");
                case SelectionType.VeeView:

                    bool bCalledNativeMethodFreeId;
                    IntPtr p = VeerunNativeMethods.ctxGetSelectedObjectCollection(out bCalledNativeMethodFreeId);
                    int count = VeerunNativeMethods.collectionGetSize(p);
                    // Items are read by index from 0 to count-1, and each pointer is mapped to a
                    // view through the solution. They go into a fresh list sized to count, which
                    // replaces the empty one, so the result holds exactly count entries in native
                    // order.
                    if (count > 0)
                    {

                        veeSelcetedItemList = new List<IVeeSelectedItem>(count);
                        for (int i = 0; i < count; i++)
                        {
                            IntPtr item = VeerunNativeMethods.collectionGetItemAtIndex(p, i);
                            IVeeObjectView veeObj = solInternal.GetVeeObjectViewFromPointer(item);
                            IVeeSelectedItem viewItem = new VeeSelectedItemVeeView(SelectionType.VeeView, veeObj);
                            veeSelcetedItemList.Add(viewItem);
                    }
                        listToBeReturn = new ReadOnlyCollection<IVeeSelectedItem>(veeSelcetedItemList);
                    }

                    // The collection is freed only after every item has been converted, because
                    // collectionGetItemAtIndex reads from p.
                    if (bCalledNativeMethodFreeId)
                        VeerunNativeMethods.freeId(p);

                    break;
                case SelectionType.Transaction:
                    throw new NotImplementedException("SelectionType 'Transaction' not implemented yet");
                case SelectionType.Text:
                    throw new NotImplementedException("SelectionType 'Text' not implemented yet");
            }

            return listToBeReturn;
        }
        ReadOnlyCollection<IVeeView> ITrackSelection.GetSelectableVeeViews()
        {
            List<IVeeView> veeSelcetedItemList = new List<IVeeView>();
            // ReadOnlyCollection wraps veeSelcetedItemList rather than copying it, so items added
            // to the list later show through this same instance.
            ReadOnlyCollection<IVeeView> listToBeReturn = new ReadOnlyCollection<IVeeView>(veeSelcetedItemList);

            // Each of these checks returns an empty list: there is no active window, the window is
            // not a context carrier, or it has no client view.
            IntPtr pActiveWindowContextCarrier = VeerunNativeMethods.slnGetActiveWindow();
            if(pActiveWindowContextCarrier==System.IntPtr.Zero)
                return listToBeReturn;
            if (VeerunNativeMethods.ctxIsContextCarrier(pActiveWindowContextCarrier)==false)
                return listToBeReturn;
            IntPtr pActiveWindowClientView = VeerunNativeMethods.ctxContextCarrierGetClientView(pActiveWindowContextCarrier);
            if(pActiveWindowClientView == System.IntPtr.Zero)
                return listToBeReturn;

            IApplication app = ServiceManager.Instance.GetService(typeof(SApplication)) as IApplication;
            ISolution solution = app.Solution;
            if (solution == null)
                return listToBeReturn;

            ISolutionInternal solInternal = solution as ISolutionInternal;
            if (solInternal == null)
                return listToBeReturn;

            // The context window is always the first entry. Because the list is shared with the
            // wrapper, it is returned even when the view-list pointer is zero or holds no views,
            // giving a one-item result. For example, three selectable views give four entries.
            IContextWindow contextWindow = solInternal.GetUserObjectViewFromPointer(pActiveWindowContextCarrier);
            veeSelcetedItemList.Add(contextWindow);

            IntPtr pListOfSelectableViews = VeerunNativeMethods.ctxGetListOfSelectableViews(pActiveWindowClientView);
            if (pListOfSelectableViews != System.IntPtr.Zero)
            {
                int count = VeerunNativeMethods.collectionGetSize(pListOfSelectableViews);
                if (count > 0)
                {

                    for (int i = 0; i < count; i++)
                    {
                        IntPtr item = VeerunNativeMethods.collectionGetItemAtIndex(pListOfSelectableViews, i);
                        IVeeView veeObj = solInternal.GetVeeObjectViewFromPointer(item);
                        veeSelcetedItemList.Add(veeObj);
                    }
                    listToBeReturn = new ReadOnlyCollection<IVeeView>(veeSelcetedItemList);
                    
                }
            }
            return listToBeReturn;
        }

        #endregion
        public void RaiseSelectionChangedEvent(SelectionType type)
        {
            // The delegate is copied to a local so that a handler removed between the null check
            // and the call cannot leave a null to invoke.
            EventHandler<SelectionChangedEventArgs> copy = this.SelectionChanged;
            if(copy != null)
            {
                SelectionChangedEventArgs e = new SelectionChangedEventArgs(type);
                copy(this, e);
            }
        }

        /// <summary>
        /// Returns zero when there is no active context carrier or the carrier has no client view;
        /// otherwise returns the native client-view pointer.
        /// </summary>
        public IntPtr ActiveWindowClientView
        {
            get
            {
                IntPtr context = ActiveWindowContextCarrier;
                if (IntPtr.Zero == context)
                    return IntPtr.Zero;
                IntPtr clientView = VeerunNativeMethods.ctxContextCarrierGetClientView(context);
                if (clientView == IntPtr.Zero)
                    return IntPtr.Zero;

                return clientView;

            }
        }
        public IntPtr ActiveWindowContextCarrier
        {
            // The result is non-zero only when a native active window exists and is a context
            // carrier, and ActiveWindowClientView relies on this check.
            get
            {   IntPtr context = VeerunNativeMethods.slnGetActiveWindow();
                if(context==IntPtr.Zero)
                    return IntPtr.Zero;
                if(!VeerunNativeMethods.ctxIsContextCarrier(context))
                    return IntPtr.Zero;

                return context;
            }
        }
    }
}
