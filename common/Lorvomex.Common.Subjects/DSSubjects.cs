using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects
{
    /// <summary>
    /// The data sources of subjects with the columns that conditions name.
    /// </summary>
    public class DSSubjects
    {
        public ContractorsSource Contractors { get; } = new ContractorsSource();

        /// <summary>
        /// Columns of SSCommon.STContractors.
        /// </summary>
        public class ContractorsSource
        {
            public SSColumn IdColumn { get; } = new SSColumn("Id");
            public SSColumn NIPColumn { get; } = new SSColumn("NIP");
        }
    }
}
