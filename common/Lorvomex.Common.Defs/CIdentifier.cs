using System;

namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Identifier of a stored object. Two identifiers are equal when their guids match, or, when
    /// either guid is empty, when their ids match.
    /// </summary>
    public class CIdentifier : IIdentifier
    {
        /// <summary>
        /// The identifier of nothing: id 0, empty guid.
        /// </summary>
        public static readonly CIdentifier Empty = new CIdentifier();

        public CIdentifier() : this(0, Guid.Empty) { }

        public CIdentifier(int intId) : this(intId, Guid.Empty) { }

        public CIdentifier(Guid guidId) : this(0, guidId) { }

        public CIdentifier(string guidId) : this(0, Guid.Parse(guidId)) { }

        public CIdentifier(int intId, Guid guidId)
        {
            IntId = intId;
            GuidId = guidId;
        }

        public int IntId { get; set; }

        public Guid GuidId { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is IIdentifier other))
                return false;
            if (GuidId != Guid.Empty && other.GuidId != Guid.Empty)
                return GuidId == other.GuidId;
            return IntId == other.IntId;
        }

        public override int GetHashCode() => IntId;

        public override string ToString() => GuidId == Guid.Empty ? IntId.ToString() : GuidId.ToString();
    }
}
