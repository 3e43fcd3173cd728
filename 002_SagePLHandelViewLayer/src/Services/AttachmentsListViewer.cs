/*
 * Opens the attachments list dialog over a view model seeded from the caller's values. Only when
 * the user confirms does it write the edited attachments, PIN lock flag and link expiry back
 * through the ref parameters. On any other result they keep their values.
 */
using System.Collections.Generic;
using System.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.Common.Interfaces;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using Sage.PL.Handel.BusinessLayer.DTO;
using Sage.PL.Handel.Interfaces.Views;
using Sage.PL.Handel.ViewLayer.Views;

namespace Sage.PL.Handel.ViewLayer.Services
{
    public class AttachmentsListViewer : IAttachmentsListViewer
    {
        private readonly IShellNavigator _shellNavigator;
        private readonly ILayoutSettingsService _layoutSettingsService;

        public AttachmentsListViewer(IShellNavigator shellNavigator, ILayoutSettingsService layoutSettingsService)
        {
            _layoutSettingsService = layoutSettingsService;
            _shellNavigator = shellNavigator;
        }

        public bool ShowAttachmentsListDlg(ref List<AttachmentsListDTO> attachments, ref bool pinLock, ref int linkExpirationDays)
        {
            var attachmentsTemp = attachments;
            var pinLockTemp = pinLock;
            // A zero expiry reaches the view model as null, meaning no value. On confirmation a
            // returned null becomes 60, so a caller that passes 0 and leaves the field empty gets
            // 60.
            var viewModel = new AttachmentListViewModel(attachmentsTemp, pinLockTemp, linkExpirationDays == 0 ? null : linkExpirationDays);
            var view = new AttachmentListSelectorView(viewModel, _layoutSettingsService);
            var dialogResult = _shellNavigator.ShowDialog(view, "Załączniki", WindowLayoutType.MinWindow);

            if (dialogResult == true)
            {
                attachments = viewModel.Attachments.ToList();
                pinLock = viewModel.PinLock;
                linkExpirationDays = viewModel.LinkExpirationDays ?? 60;
            }
            return dialogResult.Value;
        }
    }
}
