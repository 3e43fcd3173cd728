namespace Sage.PL.Handel.Interfaces.Views
{
    /// <summary>The dimensioning of a document's lines, opened for one document (locked for editing by default).</summary>
    public interface IPositionsDimensioningView
    {
        void Open(int id, bool lockObject = true);
    }
}
