namespace Sage.PL.HandelBusinessLayer.Entities
{
    /// <summary>
    /// A numeric setting of the program stored in the company database.
    /// </summary>
    public class HmfSetting
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Value { get; set; }
    }
}
