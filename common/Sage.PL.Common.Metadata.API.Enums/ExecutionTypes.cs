namespace Sage.PL.Common.Metadata.API.Enums
{
    /// <summary>Tags telling how an operation runs: built into the service, and with its own UI.</summary>
    public static class ExecutionTypes
    {
        public const string BuildIn = "BuildIn";

        public const string WithUI = "WithUI";
    }
}
