/*
 * Signature of ICardIndexTagRepository.CleanupRequested handlers; the args name the owner.
 */
namespace Sage.PL.Common.Interfaces.Events
{
    public delegate void TagsCleanupEventHandler(object sender, TagsCleanupEventArgs e);
}
