/*
 * Exposes a host ICommandBarCollection view as an ICommandBarCollectionContract so it can be
 * passed across the add-in pipeline. It derives from ContractBase for the pipeline's lifetime
 * handling and forwards each member to the wrapped view. Returned ICommandBar views are turned
 * into contracts through ICommandBarHostAdapter.ViewToContractAdapter.
 * ICommandBarCollectionHostAdapter.ContractToViewAdapter calls GetSourceView to recover the
 * original view.
 */
using System;
using System.Collections.Generic;
using System.AddIn.Pipeline;
using System.AddIn.Contract;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Contract;
using System.Collections;

namespace Agilent.Vee.HostSideAdapter
{
    public class ICommandBarCollectionViewToContractHostAdapter :
        ContractBase, ICommandBarCollectionContract
    {
        Agilent.Vee.ObjectModel.ICommandBarCollection m_view;

        public ICommandBarCollectionViewToContractHostAdapter(Agilent.Vee.ObjectModel.ICommandBarCollection view)
        {
            m_view = view;
        }

        public ICommandBarContract this[string index]
        {
            get
            {
                return (ICommandBarHostAdapter.ViewToContractAdapter(m_view[index]));
            }
        }

        public ICommandBarContract AddToolBar(string name)
        {
            return (ICommandBarHostAdapter.ViewToContractAdapter(m_view.AddToolBar(
                name))
                );
        }

        public ICommandBarContract RemoveToolBar(string name)
        {
            return (ICommandBarHostAdapter.ViewToContractAdapter(m_view.RemoveToolBar(
                name))
                );
        }

        /// <summary>
        /// Hands the view's generic enumerator and the view-to-contract converter to
        /// RemotableEnumerator, which yields ICommandBarContract items; the cast selects the
        /// generic enumerator of the view.
        /// </summary>
        public IEnumerator<ICommandBarContract> GetEnumerator()
        {
            return (new RemotableEnumerator<ICommandBarContract, Agilent.Vee.ObjectModel.ICommandBar>(
                ((IEnumerable<Agilent.Vee.ObjectModel.ICommandBar>)m_view).GetEnumerator(),
                new Converter<Agilent.Vee.ObjectModel.ICommandBar, ICommandBarContract>(
                    ICommandBarHostAdapter.ViewToContractAdapter
                )
            ));
        }

        /// <summary>
        /// Casting to the generic interface calls the method above rather than recursing into this
        /// one.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<ICommandBarContract>)this).GetEnumerator();
        }


        internal Agilent.Vee.ObjectModel.ICommandBarCollection GetSourceView()
        {
            return m_view;
        }
    }
}
