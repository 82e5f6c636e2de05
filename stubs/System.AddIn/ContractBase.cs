// Stand-in for System.AddIn (not in Mono): see stubs/System.AddIn/System.AddIn.csproj.
using System.AddIn.Contract;
using System.Collections.Generic;

namespace System.AddIn.Pipeline
{
    /// <summary>
    /// Base of the objects that implement contracts: answers contract queries and keeps the
    /// lifetime tokens handed out to the other side.
    /// </summary>
    public class ContractBase : MarshalByRefObject, IContract
    {
        private readonly List<int> m_tokens = new List<int>();
        private readonly Random m_random = new Random();
        private bool m_revoked;

        public ContractBase()
        {
        }

        public virtual bool RemoteEquals(IContract contract)
        {
            return Equals(contract);
        }

        public virtual string RemoteToString()
        {
            return ToString();
        }

        public virtual int GetRemoteHashCode()
        {
            return GetHashCode();
        }

        /// <summary>
        /// Returns this object when it implements the contract named by the identifier (an
        /// assembly-qualified or full type name), otherwise null.
        /// </summary>
        public virtual IContract QueryContract(string contractIdentifier)
        {
            if (contractIdentifier == null)
            {
                throw new ArgumentNullException("contractIdentifier");
            }
            foreach (Type contract in GetType().GetInterfaces())
            {
                if (contractIdentifier == contract.AssemblyQualifiedName || contractIdentifier == contract.FullName)
                {
                    return this;
                }
            }
            return null;
        }

        /// <summary>Hands out a new token; the contract stays alive while any token is held.</summary>
        public int AcquireLifetimeToken()
        {
            lock (m_tokens)
            {
                if (m_revoked)
                {
                    throw new InvalidOperationException("The contract's last lifetime token has been revoked.");
                }
                int token;
                do
                {
                    token = m_random.Next();
                }
                while (m_tokens.Contains(token));
                m_tokens.Add(token);
                return token;
            }
        }

        /// <summary>Gives a token back; revoking the last one ends the contract's lifetime.</summary>
        public void RevokeLifetimeToken(int token)
        {
            lock (m_tokens)
            {
                if (!m_tokens.Remove(token))
                {
                    throw new InvalidOperationException("The lifetime token is not held on this contract.");
                }
                m_revoked = m_tokens.Count == 0;
            }
        }
    }
}
