namespace Sage.PL.Common.Interfaces
{
    /// <summary>The buttons a message box offers.</summary>
    public enum PossibleResults
    {
        Ok,
        OK = Ok,
        OkCancel,
        YesNo,
        YesNoCancel
    }
}
