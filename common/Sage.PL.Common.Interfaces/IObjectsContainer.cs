namespace Sage.PL.Common.Interfaces
{
    /// <summary>
    /// Holds objects registered with it so that the program can reach them later.
    /// </summary>
    public interface IObjectsContainer
    {
        /// <summary>Adds an object to the container.</summary>
        void Register(object item);
    }
}
