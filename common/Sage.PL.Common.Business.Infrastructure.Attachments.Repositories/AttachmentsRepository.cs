/*
 * Reads and writes rows of Common.Attachments through parameterized SQL run by SqlAccess. It lists
 * an owner's attachments without their content, fetches one file's bytes, inserts a row and
 * returns its new id, edits description and tags, and deletes rows. Tags are stored as one string,
 * joined with commas on write and split back in Map, so a tag containing a comma comes back as
 * several tags and empty tags are dropped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Business.Interfaces.Attachments;
using Sage.PL.Common.Business.Interfaces.Attachments.DTO;

namespace Sage.PL.Common.Business.Infrastructure.Attachments.Repositories
{
    /// <summary>
    /// Attachments in the company database (Common.Attachments): file name, owner, author, time,
    /// tags as a comma-joined list, and the file content.
    /// </summary>
    public class AttachmentsRepository : IAttachmentsRepository
    {
        /// <summary>
        /// Metadata columns only; Content is left out so that listing attachments does not read the
        /// file bytes.
        /// </summary>
        private const string Columns = "Id, Name, Description, OwnerType, OwnerId, CreatedByUserId, CreatedDateTime, Tags";

        public IList<AttachmentMetadata> GetAttachmentsByOwner(string ownerType, int ownerId)
        {
            // ORDER BY Id gives the same order on every call.
            return SqlAccess.Query("SELECT " + Columns + " FROM Common.Attachments WHERE OwnerType = @ownerType AND OwnerId = @ownerId ORDER BY Id",
                Map, new SqlParameter("@ownerType", ownerType), new SqlParameter("@ownerId", ownerId));
        }

        public byte[] GetAttachmentContent(int id)
        {
            // The as cast gives null for anything that is not a byte array, such as a missing
            // value, instead of throwing.
            return SqlAccess.Scalar("SELECT Content FROM Common.Attachments WHERE Id = @id", new SqlParameter("@id", id)) as byte[];
        }

        public int CreateAttachment(AttachmentMetadata metadata, byte[] content)
        {
            // OUTPUT inserted.Id makes the new row's Id the scalar result, converted to int. Null
            // Tags are stored as an empty string. Content is sent as varbinary with size -1, which
            // means varbinary(max), so large files are not cut.
            return Convert.ToInt32(SqlAccess.Scalar(
                "INSERT INTO Common.Attachments (Name, Description, OwnerType, OwnerId, CreatedByUserId, CreatedDateTime, Tags, Content) " +
                "OUTPUT inserted.Id VALUES (@name, @description, @ownerType, @ownerId, @userId, @created, @tags, @content)",
                new SqlParameter("@name", metadata.Name),
                new SqlParameter("@description", metadata.Description),
                new SqlParameter("@ownerType", metadata.OwnerType),
                new SqlParameter("@ownerId", metadata.OwnerId),
                new SqlParameter("@userId", metadata.CreatedByUserId),
                new SqlParameter("@created", metadata.CreatedDateTime),
                new SqlParameter("@tags", string.Join(",", metadata.Tags ?? new List<string>())),
                new SqlParameter("@content", SqlDbType.VarBinary, -1) { Value = content }));
        }

        public void UpdateAttachment(AttachmentUpdate update)
        {
            // Only Description and Tags change; the name, owner, author and time stay as created.
            // An id with no row updates nothing.
            SqlAccess.Scalar("UPDATE Common.Attachments SET Description = @description, Tags = @tags WHERE Id = @id",
                new SqlParameter("@description", update.Description),
                new SqlParameter("@tags", string.Join(",", update.Tags ?? new List<string>())),
                new SqlParameter("@id", update.Id));
        }

        public void DeleteAttachment(int id)
        {
            // An id with no row deletes nothing, and the DELETE itself raises no error.
            SqlAccess.Scalar("DELETE FROM Common.Attachments WHERE Id = @id", new SqlParameter("@id", id));
        }

        /// <summary>
        /// A Tags value of null becomes an empty list. "a,,b" becomes ["a","b"] because empty
        /// entries are removed.
        /// </summary>
        private static AttachmentMetadata Map(IDataRecord r) => new AttachmentMetadata
        {
            Id = r.Get<int>("Id"),
            Name = r.Get<string>("Name"),
            Description = r.Get<string>("Description"),
            OwnerType = r.Get<string>("OwnerType"),
            OwnerId = r.Get<int>("OwnerId"),
            CreatedByUserId = r.Get<int>("CreatedByUserId"),
            CreatedDateTime = r.Get<DateTime>("CreatedDateTime"),
            Tags = (r.Get<string>("Tags") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList()
        };
    }
}
