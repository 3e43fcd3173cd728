namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// A column of a data source, named as in its table.
    /// </summary>
    public class SSColumn
    {
        public SSColumn(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
