/*
 * Carries a short article listing entry: id, name, code and optional type.
 */
using Contacts.BusinessLayer.Common;

namespace Contacts.BusinessLayer.DTOs
{
    public class ArticleShortDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public ArticleType? ArticleType { get; set; }
    }
}
