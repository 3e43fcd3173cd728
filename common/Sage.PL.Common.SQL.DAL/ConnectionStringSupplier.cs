using System.Configuration;

namespace Sage.PL.Common.SQL.DAL
{
    /// <summary>
    /// Connection string of the company database, from the connection string named
    /// "CompanyDatabase" in the program's configuration.
    /// </summary>
    public static class ConnectionStringSupplier
    {
        public const string ConnectionStringName = "CompanyDatabase";

        public static string SAConnectionString =>
            ConfigurationManager.ConnectionStrings[ConnectionStringName]?.ConnectionString;
    }
}
