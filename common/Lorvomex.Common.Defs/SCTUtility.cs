namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Result helpers of the facades.
    /// </summary>
    public static class SCTUtility
    {
        /// <summary>
        /// Throws when the result is an error, as <see cref="CResult.Verify"/> does.
        /// </summary>
        public static void Verify(IResult result) => CResult.Verify(result);
    }
}
