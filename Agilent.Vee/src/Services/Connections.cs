/*
 * Implements IConnections as an enumerable of IConnection with start- and end-terminal accessors.
 * Every member throws NotImplementedException, including both enumerators, so reading either
 * property or running a foreach over an instance fails.
 */
namespace Agilent.Vee.Services
{
    using Agilent.Vee.ObjectModel;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    internal class Connections : IConnections
    {
        public IList<ITerminal> GetEndTerminals
        {
            get { throw new NotImplementedException(); }
        }

        public ITerminal GetStartTerminal
        {
            get { throw new NotImplementedException(); }
        }

        public IEnumerator<IConnection> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The non-generic enumerator throws as well, so non-generic enumeration fails in the same
        /// way.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new NotImplementedException();
        }
    }
}
