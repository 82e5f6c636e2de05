/*
 * Implements IConnection with start and end terminal properties that both throw
 * NotImplementedException when read, so no terminal can be obtained through this type.
 */
namespace Agilent.Vee.Services
{
    using Agilent.Vee.ObjectModel;
    using System;

    internal class Connection : IConnection
    {
        public ITerminal StartTerminal
        {
            get { throw new NotImplementedException(); }
        }

        public ITerminal EndTerminal
        {
            get { throw new NotImplementedException(); }
        }
    } // Connection
} // namespace Agilent.Vee.Services
