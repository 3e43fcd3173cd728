using Lorvomex.Common.Defs;

namespace Lorvomex.Common.StructTree.Struct
{
    /// <summary>
    /// Handles a changed dictionary element (<see cref="FElements.ElementChanged"/>); the result
    /// tells how the handler fared.
    /// </summary>
    public delegate IResult ElementChangedEventHandler(object sender, ElementChangedEventArgs args);
}
