using System;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.Extensibility;

namespace Agilent.Vee.AddInSideAdapter
{
    /// <summary>
    /// A terminal of an extensible object as the contract the host reads and sets its value
    /// through.
    /// </summary>
    internal sealed class EvoTerminalViewToContractAddInAdapter : ContractBase, IEvoTerminalContract
    {
        private readonly EvoTerminal m_view;

        public EvoTerminalViewToContractAddInAdapter(EvoTerminal view)
        {
            m_view = view;
        }

        internal static IEvoTerminalContract ViewToContractAdapter(EvoTerminal view)
        {
            return new EvoTerminalViewToContractAddInAdapter(view);
        }

        /// <summary>
        /// The object's own terminal when the contract is one of its terminals; otherwise a
        /// terminal with the contract's name, type and value.
        /// </summary>
        internal static EvoTerminal ContractToViewAdapter(IEvoTerminalContract contract)
        {
            EvoTerminalViewToContractAddInAdapter own = contract as EvoTerminalViewToContractAddInAdapter;
            if (own != null)
            {
                return own.m_view;
            }
            EvoTerminal terminal = new EvoTerminal(contract.GetName(), contract.GetRequireDDatatype());
            terminal.Value = contract.GetValue();
            return terminal;
        }

        public string GetName() { return m_view.Name; }
        public void SetName(string name) { m_view.Name = name; }
        public Type GetRequireDDatatype() { return m_view.RequiredDataType; }
        public void SetRequiredDataType(Type requiredDataType) { m_view.RequiredDataType = requiredDataType; }
        public object GetValue() { return m_view.Value; }
        public void SetValue(object value) { m_view.Value = value; }
    }
}
