using TorroVel.Data;

// The TorroVel framework namespaces that some files name in a using; nothing of them is used here.
namespace TorroVel.Common { }
namespace TorroVel.Tools { }

namespace Belvara.Auftrag
{
    /// <summary>
    /// The order module of the host: it hands the company database to the records and wrappers.
    /// </summary>
    public class Module
    {
        private readonly IDatabase m_pDatabase;

        public Module(IDatabase pDatabase)
        {
            m_pDatabase = pDatabase;
        }

        public IDatabase GetDatabase()
        {
            return m_pDatabase;
        }
    }
}
