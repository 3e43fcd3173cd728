using System.Collections.Generic;

namespace Sage.PL.App.Interfaces.DTO
{
    /// <summary>Parameter handed to a command of a details (form) view: the view model and its sources.</summary>
    public class DetailsViewCommandParam
    {
        public object Parent { get; set; }

        public object Sources { get; set; } = new List<object>();
    }
}
