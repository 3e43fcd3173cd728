namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// A node of the native settings tree under which a settings page is shown.
    /// </summary>
    public class TreeNode
    {
        public TreeNode(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
