/*
 * Serves the attachment list of an owner record to a data-bound UI through named operations. The
 * owner type comes from the document root element's name and the owner key from the "Id" operation
 * parameter. GetOperations maps a data path to the operations offered there, CanExecuteOperation
 * gates them on whether the owner has been saved, and ExecuteOperation dispatches by name to the
 * Execute methods. Those methods work through the attachments repository and use Windows dialogs
 * and wrappers for file and process access. Update, add and remove end by calling ExecuteRead, so
 * the UI gets a rebuilt Attachments element keyed by its XPath.
 */
namespace Sage.PL.Common.Business.ApplicationLayer.Attachments.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using System.Xml.XPath;

    using Sage.PL.Common.Interfaces;
    using Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows;
    using Sage.PL.Common.Metadata.API.DTO;
    using Sage.PL.Common.Metadata.API.Extensions;
    using Sage.PL.Common.Metadata.API.Services;
    using Sage.PL.Common.Business.Interfaces.Attachments;
    using Sage.PL.Common.Business.Interfaces.Attachments.DTO;
    using Sage.PL.Common.Business.Infrastructure.Attachments.Repositories;
    using Sage.PL.Users.Interfaces.Services;

    public class AttachmentUIDataOperationsService : IDataOperationsService
    {
        #region fields
        /// <summary>
        /// Format arguments for the size messages: {0} is the file name and {1} the limit in
        /// megabytes.
        /// </summary>
        private const string BigFileWarning = "Plik: \"{0}\" przekracza {1}MB.";
        private const string FileTooBigError = "Plik: \"{0}\" jest za duży i nie zostanie zapisany. Maksymalny rozmiar pliku to {1}MB.";
        /// <summary>
        /// {0} is the number of files written and {1} the number of selected rows.
        /// </summary>
        private const string FilesSavedMessage = "Poprawnie zapisano {0} z {1} załączników.";

        /// <summary>
        /// Multiplied by BytesInMegabyte, the limits become 26214400 bytes for rejection and
        /// 5242880 bytes for the warning.
        /// </summary>
        private const int MaxAttachmentSizeInMb = 25;
        private const int WarningAttachmentSizeInMb = 5;
        private const int BytesInMegabyte = 1048576;

        /// <summary>
        /// Using the name as the value keeps the operation names in the switch statements and in
        /// GetOperations identical.
        /// </summary>
        private const string SaveAttachmentToFile = nameof(SaveAttachmentToFile);
        private const string OpenAttachment = nameof(OpenAttachment);

        private readonly IAttachmentsRepository attachmentRepositiory;
        private readonly IFileWrapper fileWrapper;
        private readonly IPathWrapper pathWrapper;
        private readonly IProcessWrapper processWrapper;
        private readonly ILoginService loginService;
        private readonly IUsersService usersService;
        private readonly IShowMessage showMessage;
        #endregion

        #region constructors
        public AttachmentUIDataOperationsService(
            IAttachmentsRepository attachmentRepositiory,
            IFileWrapper fileWrapper,
            IPathWrapper pathWrapper,
            IProcessWrapper processWrapper,
            ILoginService loginService,
            IUsersService usersService,
            IShowMessage showMessage)
        {
            this.attachmentRepositiory = attachmentRepositiory;
            this.fileWrapper = fileWrapper;
            this.pathWrapper = pathWrapper;
            this.processWrapper = processWrapper;
            this.loginService = loginService;
            this.usersService = usersService;
            this.showMessage = showMessage;
        }
        #endregion

        #region IDataOperationsService Members
        /// <summary>
        /// An owner with Id 0 has not been stored yet, so the list operations are refused for it;
        /// ReadExt is always allowed, and any other name yields the not-implemented error.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Both parameters are read before the switch, so "IsEdited" and "Id" must be present
            // for every operation name.
            var isEdited = ((bool?)operationArgs.OperationParams["IsEdited"]).GetValueOrDefault();
            var isNew = (int)operationArgs.OperationParams["Id"] == 0;
            switch (operationArgs.OperationName)
            {
                case "AddItemToList":
                case "RemoveItemsFromList":
                case "Update":
                case "UpdateWithoutValidation":
                case "ValueChanged":
                case SaveAttachmentToFile:
                case OpenAttachment:
                    return new OperationResult(operationArgs, !isNew);
                case "ReadExt":
                    return new OperationResult(operationArgs, true);
                default:
                    return this.ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Returns an error-severity result naming the operation and its data path instead of
        /// throwing.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
           return new OperationResult(
                operationArgs,
                $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
                MessageSeverity.Error);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "Update":
                case "UpdateWithoutValidation":
                    return this.ExecuteUpdate(operationArgs);
                case "ReadExt":
                    return this.ExecuteRead(operationArgs);
                case "ValueChanged":
                    return this.ExecuteValueChanged(operationArgs);
                case "AddItemToList":
                    return this.ExecuteAddItemToList(operationArgs);
                case "RemoveItemsFromList":
                    return this.ExecuteRemoveItemsFromList(operationArgs);
                case OpenAttachment:
                    return this.ExecuteOpenAttachment(operationArgs);
                case SaveAttachmentToFile:
                    return this.ExecuteSaveAttachment(operationArgs);
                default:
                    return this.ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Makes IsPhoto exclusive: when one row's IsPhoto is set to true, every row in the
        /// document is first cleared and then only the changed field is set.
        /// </summary>
        public OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            var data = operationArgs.Data as XDocument;
            var attachments = data?.Root.Element("Attachments");

            var eventParams = operationArgs.GetParam<ExecuteEventOperationParams>("EventParams");
            // Only boolean changes to a path ending in IsPhoto are handled; anything else,
            // including unchecking, returns a plain success result.
            if (eventParams.FieldPath.EndsWith("IsPhoto"))
            {
                if (eventParams.NewValue is bool newValue)
                {
                    if (newValue)
                    {
                        foreach (var attachment in attachments?.Elements("Attachment"))
                        {
                            attachment.Element("IsPhoto").Value = "false";
                        }

                        data.Root.GetElement(eventParams.FieldPath).Value = "true";
                        // The whole Attachments element is returned under its own XPath so the UI
                        // refreshes every row's IsPhoto at once.
                        return new OperationResult(operationArgs, new Dictionary<string, object> { { attachments.GetXPath(), attachments } });
                    }
                }
            }
            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// Writes the description and the IsPhoto flag of each row back to the repository, then
        /// re-reads the list from storage.
        /// </summary>
        public OperationResult ExecuteUpdate(ExecuteOperationArgs operationArgs)
        {
            var attachments = (operationArgs.Data as XDocument)?.Root.Element("Attachments");
            if (attachments != null)
            {
                foreach (XElement xElement in attachments.Elements("Attachment"))
                {
                    var tags = new List<string>();
                    // The comparison ignores case, so "True" also counts; the tag list ends up
                    // holding only "IsPhoto" or nothing.
                    if (xElement.Element("IsPhoto")?.Value.ToLower() != "true")
                    {
                        tags.RemoveAll(x => x == "IsPhoto");
                    }
                    else
                    {
                        if (!tags.Contains("IsPhoto"))
                            tags.Add("IsPhoto");
                    }

                    this.attachmentRepositiory.UpdateAttachment(new AttachmentUpdate
                    {
                        Id = Convert.ToInt32(xElement.Element("Id")?.Value),
                        Description = xElement.Element("Description")?.Value,
                        Tags = tags,
                    });
                }
            }

            return this.ExecuteRead(operationArgs);
        }

        /// <summary>
        /// Writes the focused attachment's content to a temporary file and passes that path to the
        /// process wrapper.
        /// </summary>
        private OperationResult ExecuteOpenAttachment(ExecuteOperationArgs operationArgs)
        {
            var focusedItem = operationArgs.OperationParams["FocusedItem"] as int?;

            // With no valid focused row the list is re-read and an error result is returned
            // instead.
            if (!focusedItem.HasValue || focusedItem.Value < 0)
            {
                this.ExecuteRead(operationArgs);
                return new OperationResult(operationArgs, "Brak aktywnego wiersza", MessageSeverity.Error);
            }

            var attachments = (operationArgs.Data as XDocument).Root.Element("Attachments");
            if (attachments != null)
            {
                // The "SelectedItems" key only has to be present; the row actually opened is the
                // focused one.
                if (operationArgs.OperationParams.ContainsKey("SelectedItems"))
                {
                    XElement attachment = attachments.Elements().ElementAtOrDefault(focusedItem.Value);
                    if (attachment != null)
                    {
                        byte[] content = this.attachmentRepositiory.GetAttachmentContent(Convert.ToInt32(attachment.Element("Id").Value));
                        string fileName = attachment.Element("FileName").Value;
                        // The GUID prefix keeps attachments with the same file name from
                        // overwriting each other in the temp folder, e.g. "<guid>_invoice.pdf".
                        string tempPath = this.pathWrapper.Combine(this.pathWrapper.GetTempPath(), $"{Guid.NewGuid()}_{fileName}");
                        fileWrapper.WriteAllBytes(tempPath, content);
                        processWrapper.Start(tempPath);
                    }
                }
            }
            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// Rebuilds the Attachments element from the repository for the owner given by the root
        /// element name and the "Id" parameter.
        /// </summary>
        public OperationResult ExecuteRead(ExecuteOperationArgs operationArgs)
        {
            int id = (int)operationArgs.OperationParams["Id"];
            // An unsaved owner (Id 0 or lower) gets a result whose data dictionary is null.
            if (id <= 0)
            {
                return new OperationResult(operationArgs, default(Dictionary<string, object>));
            }

            string ownerType = (operationArgs.Data as XDocument).Root.Name.LocalName;

            var attachments = this.attachmentRepositiory.GetAttachmentsByOwner(ownerType, id);
            var rootElement = new XElement("Attachments");
            foreach (AttachmentMetadata attachment in attachments)
            {
                rootElement.Add(
                    new XElement(
                            "Attachment",
                            new XElement("Id", attachment.Id),
                            new XElement("FileName", attachment.Name),
                            new XElement("UserInfo", usersService.GetAllUsers().Where(u => u.Id == attachment.CreatedByUserId).SingleOrDefault()?.Login ?? ""),
                            new XElement("Description", attachment.Description),
                            new XElement("AddTime", attachment.CreatedDateTime),
                            new XElement("IsPhoto", attachment.Tags.Contains("IsPhoto") ? "true" : "false")));
            }

            var resultData = new Dictionary<string, object>();
            // The key is the owner root joined with "Attachments", the same path GetOperations
            // recognises for list operations.
            resultData.Add(XPathExtensions.JoinWithRoot(ownerType, "Attachments"), rootElement);
            return new OperationResult(operationArgs, resultData);
        }

        /// <summary>
        /// Saves the selected rows into a folder chosen by the user and reports how many of the
        /// selected rows were written.
        /// </summary>
        private OperationResult ExecuteSaveAttachment(ExecuteOperationArgs operationArgs)
        {
            var selectedItems = operationArgs.GetParam<List<int>>("SelectedItems");
            if (selectedItems == null || selectedItems.Count < 1)
            {
                return new OperationResult(operationArgs, false);
            }

            // Rows are saved in ascending index order.
            selectedItems = selectedItems.OrderBy(x => { return x; }).ToList();
            var attachments = (operationArgs.Data as XDocument).Root.Element("Attachments");
            if (attachments != null)
            {
                var dialog = new FolderBrowserDialog()
                {
                    SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    Description = "Wybierz folder zapisu plików"
                };
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return new OperationResult(operationArgs, false);
                }

                // The total counts every selected index, so rows without an element or without a
                // file name lower the saved count but not the total.
                int attachmentsCount = selectedItems.Count;
                int savedAttachments = 0;
                var directory = dialog.SelectedPath;
                foreach (int selectedItem in selectedItems)
                {
                    XElement attachment = attachments.Elements().ElementAtOrDefault(selectedItem);
                    if (attachment != null)
                    {
                        string fileName = attachment.Element("FileName")?.Value ?? "";
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            string extension = Path.GetExtension(fileName);
                            fileName = Path.GetFileNameWithoutExtension(fileName);
                            int counter = 0;
                            // Looks for a free name by adding a counter before the extension: if
                            // "a.pdf" and "a(1).pdf" exist, the file is saved as "a(2).pdf".
                            while (File.Exists(Path.Combine(directory, fileName + (counter > 0 ? $"({counter})" : "") + extension)))
                            {
                                counter += 1;
                            }

                            fileName = Path.Combine(directory, fileName + (counter > 0 ? $"({counter})" : "") + extension);
                            byte[] content = this.attachmentRepositiory.GetAttachmentContent(Convert.ToInt32(attachment.Element("Id").Value));
                            fileWrapper.WriteAllBytes(fileName, content);
                            savedAttachments++;
                        }
                    }
                }

                showMessage.ShowMessage(string.Format(FilesSavedMessage, savedAttachments, attachmentsCount));
            }

            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// Lets the user pick files, checks each one's format and size, stores those that pass as
        /// attachments of the current owner, then re-reads the list.
        /// </summary>
        public OperationResult ExecuteAddItemToList(ExecuteOperationArgs operationArgs)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog()
            {
                Multiselect = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Filter = FileFormatChecker.FileFiltersAll,
                FilterIndex = 0
            };

            if (dialog.ShowDialog() != true)
            {
                return new OperationResult(operationArgs, false);
            }
            
            var ownerId = (int)operationArgs.OperationParams["Id"];
            var ownerType = (operationArgs.Data as XDocument).Root.Name.LocalName;

            // The owner type is the root element's local name; the attachments are stored under
            // it.
            if (string.IsNullOrEmpty(ownerType))
            {
                return new OperationResult(operationArgs, $"Błędne dane dla '{operationArgs.DataXPath}'", MessageSeverity.Error);
            }

            var incorectFormatOfFiles = new List<string>();
            var isIncorrectFormat = false;

            var checker = new FileFormatChecker();

            foreach (var filePath in dialog.FileNames)
            {
                string errorMessage;
                // A non-empty checker message is shown at once; an empty one means the file is
                // collected into a single combined format error shown after the loop.
                if (!checker.CheckIfFormatIsOk(Path.GetExtension(filePath), out errorMessage))
                {
                    if (errorMessage != string.Empty)
                    {
                        showMessage.ShowError(errorMessage);
                    }
                    else
                    {
                        isIncorrectFormat = true;
                        incorectFormatOfFiles.Add(Path.GetFileName(filePath));
                    }
                    continue;
                }

                var file = new FileInfo(filePath);
                var fileSizeInBytes = file.Length;
                // Files over 25 MB are skipped with an error; files over 5 MB are still stored but
                // trigger a warning, e.g. a 6 MB file warns and a 30 MB file is rejected.
                if (fileSizeInBytes > MaxAttachmentSizeInMb * BytesInMegabyte)
                {
                    showMessage.ShowError(string.Format(FileTooBigError, Path.GetFileName(filePath), MaxAttachmentSizeInMb));
                    continue;
                }

                if (fileSizeInBytes > WarningAttachmentSizeInMb * BytesInMegabyte)
                {
                    showMessage.ShowWarning(string.Format(BigFileWarning, Path.GetFileName(filePath), WarningAttachmentSizeInMb));
                }

                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    var metaData = new AttachmentMetadata
                    {
                        Name = Path.GetFileName(filePath),
                        Description = "",
                        OwnerType = ownerType,
                        OwnerId = ownerId,
                        CreatedByUserId = this.loginService.CurrentUser.Id,
                        CreatedDateTime = DateTime.Now
                    };

                    // The whole file is read into memory and handed to the repository in one call.
                    Byte[] content = new Byte[stream.Length];
                    stream.Read(content, 0, (int)stream.Length);
                    this.attachmentRepositiory.CreateAttachment(metaData, content);
                }
            }

            if (isIncorrectFormat)
            {
                showMessage.ShowError(checker.PrepareAndGetFormatedErrorMessage(incorectFormatOfFiles));
            }
            return this.ExecuteRead(operationArgs);
        }

        /// <summary>
        /// Deletes the selected rows from the repository after a yes/no confirmation, then re-reads
        /// the list.
        /// </summary>
        public OperationResult ExecuteRemoveItemsFromList(ExecuteOperationArgs operationArgs)
        {
            // Unlike the other operations, the list element is found through the operation's
            // DataXPath, not through a fixed child of the root.
            var attachemnts = (operationArgs.Data as XDocument).XPathSelectElement(operationArgs.DataXPath);

            if (attachemnts != null)
            {
                if (operationArgs.OperationParams.ContainsKey("SelectedItems"))
                {
                    var selectedItems = operationArgs.OperationParams["SelectedItems"] as List<int>;
                    // An empty or missing selection, or a declined confirmation, skips deletion
                    // and returns only a refreshed list.
                    if (selectedItems == null || selectedItems.Count < 1)
                    {
                        return this.ExecuteRead(operationArgs);
                    }

                    // Indexes are processed from highest to lowest.
                    selectedItems = selectedItems.OrderByDescending(x => { return x; }).ToList();
                    var message = $"Operacja nieodwracalna!\nCzy na pewno chcesz usunąć " +
                        $"{(selectedItems.Count > 1 ? $"zaznaczone załączniki" : $"zaznaczony załącznik")}?";
                    if (showMessage.ShowQuestion(message) != Sage.PL.Common.Interfaces.MessageResult.Yes)
                    {
                        return this.ExecuteRead(operationArgs);
                    }

                    foreach (int selectedItem in selectedItems)
                    {
                        // Each index is looked up among the Attachments element's children by
                        // position, and the row's Id is passed to the repository.
                        XElement attachment = attachemnts.Elements().ElementAtOrDefault(selectedItem);
                        this.attachmentRepositiory.DeleteAttachment(Convert.ToInt32(attachment.Element("Id").Value));
                    }
                }
            }
            return this.ExecuteRead(operationArgs);
        }

        /// <summary>
        /// Looks the name up in the list built by GetOperations for the same path.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return this.GetOperations(dataXPath).GetOperationByName(operationName);
        }

        /// <summary>
        /// Offers operations by path shape: list operations on a path ending in "Attachments", read
        /// and update in the CRUD group on the root path itself, and opening a file on the FileName
        /// path.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            List<DataOperation> result = new List<DataOperation>();
            if (dataXPath.EndsWith("Attachments"))
            {
                result.AddRange(new List<DataOperation>()
                {
                    new DataOperation(dataXPath, "AddItemToList", "BuildIn"),
                    new DataOperation(dataXPath, "RemoveItemsFromList", "BuildIn"),
                    new DataOperation(dataXPath, "ValueChanged", "BuildIn"),
                    new DataOperation(dataXPath, SaveAttachmentToFile, "BuildIn"),
                });
            }
            else if (dataXPath.LastIndexOf(XPathExtensions.Separator) == 0)
            {
                string[] groupNames = new[] { "BuildIn", "CRUD" };
                result.AddRange(new List<DataOperation>()
                {
                    new DataOperation(dataXPath, "ReadExt", groupNames),
                    new DataOperation(dataXPath, "Update", groupNames),
                    new DataOperation(dataXPath, "UpdateWithoutValidation", groupNames),
                });
            }
            else if (dataXPath.EndsWith(XPathExtensions.JoinWithRoot("Attachments", "Attachment", "FileName")))
            {
                result.AddRange(new List<DataOperation>()
                {
                    new DataOperation(dataXPath, OpenAttachment,  new[] { "BuildIn", "WithUI" }),
                });
            }

            return result;
        }

        /// <summary>
        /// Builds the three paths, under a given root name, that match the three branches of
        /// GetOperations.
        /// </summary>
        public static IList<string> DataXPaths(string dataName) =>
            new[]
            {
                XPathExtensions.JoinWithRoot(dataName),
                XPathExtensions.JoinWithRoot(dataName, "Attachments"),
                XPathExtensions.JoinWithRoot(dataName, "Attachments", "Attachment", "FileName"),
            };
        #endregion
    }
}
