// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
using System.AddIn.Contract;

namespace System.AddIn.Pipeline
{
    /// <summary>
    /// Holds one lifetime token on a contract from construction until it is disposed or collected.
    /// </summary>
    public class ContractHandle : IDisposable
    {
        private IContract m_contract;
        private int m_token;
        private bool m_holdsToken;

        public ContractHandle(IContract contract)
        {
            if (contract == null)
            {
                throw new ArgumentNullException("contract");
            }
            m_contract = contract;
            m_token = contract.AcquireLifetimeToken();
            m_holdsToken = true;
        }

        ~ContractHandle()
        {
            Dispose(false);
        }

        public IContract Contract
        {
            get { return m_contract; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!m_holdsToken)
            {
                return;
            }
            m_holdsToken = false;
            try
            {
                m_contract.RevokeLifetimeToken(m_token);
            }
            catch (AppDomainUnloadedException)
            {
                // The other side is gone, and its tokens with it.
            }
            catch (Runtime.Remoting.RemotingException)
            {
                // The same: the proxy no longer reaches the contract.
            }
        }
    }
}
