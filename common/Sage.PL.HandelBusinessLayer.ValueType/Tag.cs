namespace Sage.PL.HandelBusinessLayer.ValueType
{
    /// <summary>
    /// A product tag (marker): its id and the text shown for it.
    /// </summary>
    public class Tag
    {
        public int Id { get; set; }

        public string Text { get; set; }
    }
}
