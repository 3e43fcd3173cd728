/*
 * Tests the attachment operations service through two doubles. Files records the paths it is asked
 * to write and to start, and Store has content only for attachment 7. The first test opens the
 * same attachment twice. It checks that each open writes its own temp file ending in the file
 * name, and that exactly those files are started. The theory checks that CanExecuteOperation
 * refuses OpenAttachment at Id 0 but allows it at 3, while ReadExt is allowed even at 0.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Sage.PL.Common.Business.ApplicationLayer.Attachments.Services;
using Sage.PL.Common.Business.Interfaces.Attachments;
using Sage.PL.Common.Business.Interfaces.Attachments.DTO;
using Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Tools.StaticDependenciesWrappers.Windows;
using Xunit;

namespace Enterprise.Tests.P011
{
    public class AttachmentUIDataOperationsServiceTests
    {
        /// <summary>
        /// One attachment with Id 7, the only id Store answers. FileName supplies the suffix
        /// checked below.
        /// </summary>
        private const string Data = "<Contractor><Attachments><Attachment><Id>7</Id><FileName>faktura.pdf</FileName></Attachment></Attachments></Contractor>";

        [Fact]
        public void EachOpenWritesTheAttachmentUnderAUniqueTempNameAndOpensIt()
        {
            var files = new Files();
            // One Files instance serves as both the file and the process wrapper, so the writes
            // and starts can be compared on one object.
            var service = new AttachmentUIDataOperationsService(new Store(), files, new PathWrapper(), files, null, null, null);

            // The same data is opened twice, so unique names must come from the service and not
            // from the data.
            for (var i = 0; i < 2; i++)
            {
                // Index 0 in FocusedItem and SelectedItems is the single Attachment in Data.
                var args = new ExecuteOperationArgs("/Contractor/Attachments/Attachment/FileName", "OpenAttachment", XDocument.Parse(Data),
                    new Dictionary<string, object> { { "FocusedItem", 0 }, { "SelectedItems", new List<int> { 0 } } });
                Assert.True(service.ExecuteOperation(args).Success);
            }

            Assert.Equal(2, files.Written.Count);
            // Two opens of one attachment must not reuse a temp path.
            Assert.NotEqual(files.Written[0], files.Written[1]);
            Assert.All(files.Written, path =>
            {
                Assert.StartsWith(System.IO.Path.GetTempPath(), path);
                // Each name is a unique prefix, an underscore and the stored file name.
                Assert.EndsWith("_faktura.pdf", path);
            });
            // The lists are compared as wholes: every written file was started, in the same order,
            // and nothing else was started.
            Assert.Equal(files.Written, files.Started);
        }

        /// <summary>
        /// Id 0 is the owner not yet stored. OpenAttachment waits for it, but ReadExt does not.
        /// </summary>
        [Theory]
        [InlineData("OpenAttachment", 0, false)]
        [InlineData("OpenAttachment", 3, true)]
        [InlineData("ReadExt", 0, true)]
        public void OperationsWaitForTheOwnerToBeStored(string operation, int id, bool expected)
        {
            // Every dependency is null, so the answer must come from the args alone.
            var service = new AttachmentUIDataOperationsService(null, null, null, null, null, null, null);

            var result = service.CanExecuteOperation(new ExecuteOperationArgs("/Contractor", operation, null, new Dictionary<string, object> { { "Id", id } }));

            Assert.Equal(expected, result.CanExecute);
        }

        private class Files : IFileWrapper, IProcessWrapper
        {
            public List<string> Written { get; } = new List<string>();

            public List<string> Started { get; } = new List<string>();

            /// <summary>
            /// Keeps only the path and drops the bytes.
            /// </summary>
            public void WriteAllBytes(string path, byte[] bytes) => Written.Add(path);

            public void Start(string fileName) => Started.Add(fileName);
        }

        private class Store : IAttachmentsRepository
        {
            /// <summary>
            /// Only id 7 has content, and any other id throws ArgumentException. Opening the wrong
            /// attachment therefore fails the test.
            /// </summary>
            public byte[] GetAttachmentContent(int id) => id == 7 ? new byte[] { 1 } : throw new ArgumentException();

            public IList<AttachmentMetadata> GetAttachmentsByOwner(string ownerType, int ownerId) => throw new NotSupportedException();

            public int CreateAttachment(AttachmentMetadata metadata, byte[] content) => throw new NotSupportedException();

            public void UpdateAttachment(AttachmentUpdate update) => throw new NotSupportedException();

            public void DeleteAttachment(int id) => throw new NotSupportedException();
        }
    }
}
