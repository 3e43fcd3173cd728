namespace Sage.PL.Common.Metadata.API.DTO
{
    /// <summary>The "EventParams" parameter of a ValueChanged operation: the changed field and its values.</summary>
    public class ExecuteEventOperationParams
    {
        public string FieldPath { get; set; }

        public object OldValue { get; set; }

        public object NewValue { get; set; }
    }
}
