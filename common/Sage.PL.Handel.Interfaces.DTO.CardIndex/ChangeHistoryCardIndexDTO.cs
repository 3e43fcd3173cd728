using System;

namespace Sage.PL.Handel.Interfaces.DTO.CardIndex
{
    /// <summary>A row of the change history card index: what was changed, when and by whom.</summary>
    public class ChangeHistoryCardIndexDTO
    {
        public int Id { get; set; }

        public DateTime ChangeDate { get; set; }

        public string UserLogin { get; set; }

        public string ObjectType { get; set; }

        public string ObjectName { get; set; }

        public string Description { get; set; }
    }
}
