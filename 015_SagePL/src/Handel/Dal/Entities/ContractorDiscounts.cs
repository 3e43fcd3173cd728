/*
 * Holds one discount value per contractor as a data entity.
 */
using System.ComponentModel.DataAnnotations;

namespace Sage.PL.Handel.Dal.Entities
{
  public class ContractorDiscounts
  {
    /// <summary>
    /// The Key attribute makes the contractor id unique per row.
    /// </summary>
    [Key]
    public int ContractorId { get; set; }
    public double Discount { get; set; }
  }
}
