/*
 * Presents a terminal contract as an EvoTerminal view by forwarding Name, RequiredDataType and
 * Value to the contract's get and set methods. It also turns such a view back into its contract.
 */
using System;
using System.AddIn;
using System.AddIn.Pipeline;
using Agilent.Vee.Contract;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.HostSideAdapter
{
    internal class EvoTerminalContractToViewHostAdapter : EvoTerminal
    {
        IEvoTerminalContract m_contract;
        ContractHandle m_handle;
        public EvoTerminalContractToViewHostAdapter(IEvoTerminalContract contract)
            :base(null, null)
        {
            // The handle holds a lifetime token on the contract while this view lives.
            m_contract = contract;
            m_handle = new ContractHandle(m_contract);
        }
        public static IEvoTerminalContract ViewToContractAdapater(Agilent.Vee.ObjectModel.EvoTerminal view)
        {
            // Only views built by this class can go back. Any other EvoTerminal fails the cast
            // with InvalidCastException, and a null view gives a NullReferenceException at the
            // field read.
            return ((EvoTerminalContractToViewHostAdapter)view).m_contract;
        }
        public static EvoTerminal ContractToViewAdapater(IEvoTerminalContract contract)
        {
            // Every call makes a new view, so two conversions of one contract give distinct
            // objects.
            return new EvoTerminalContractToViewHostAdapter(contract);
        }
        public override string Name
        {
            get { return m_contract.GetName(); }
            set { m_contract.SetName(value); }
        }
        public override Type RequiredDataType
        {
            get { return m_contract.GetRequireDDatatype(); }
            set { m_contract.SetRequiredDataType(value); }
        }
        public override object Value
        {
            get { return m_contract.GetValue(); }
            set { m_contract.SetValue(value); }
        }
    }
}
