using Sage.PL.App.Interfaces.DTO;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Parameter of a card-index menu operation: the command parameter plus the element the
    /// operation was started from.
    /// </summary>
    public class CardIndexOperationCommandParam : CardIndexCommandParam
    {
        /// <summary>The element (e.g. the grid) the operation was started from.</summary>
        public object Parent { get; set; }
    }
}
