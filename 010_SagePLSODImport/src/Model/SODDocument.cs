/*
 * Empty class with no members.
 */
namespace Sage.PL.SODImport.Model
{
    public class SODDocument
    {
    }
}
