/*
 * Asks the user for KSeF XML files to import or a folder to export into. The last directory used
 * for each is kept in the user profile, under one section with separate keys. Each dialog starts
 * in the remembered directory, or in the user's Personal folder when none is stored. The chosen
 * location is saved back only after the user confirms.
 */
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Sage.PL.Handel.ViewLayer.Services;

public class KsefFileService : IKsefFileService
{
    private const string InvoiceKsefImportExportSection = "InvoiceKsefImportExport";
    private const string KsefImportPath = "KsefImportPath";
    private const string KsefExportPath = "ExportPath";
    private readonly IProfileRepository profileRepository;

    public KsefFileService(IProfileRepository profileRepository)
    {
        this.profileRepository = profileRepository;
    }
    public IEnumerable<string> GetFilesPath()
    {
        var openFileDialog = new OpenFileDialog
        {
            Multiselect = true,
            Filter = @"Pliki XML (*.xml)|*.xml",
            InitialDirectory = profileRepository.GetUserProfileString(InvoiceKsefImportExportSection, KsefImportPath) ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            RestoreDirectory = true
        };

        // A cancelled dialog yields an empty list, never null.
        if (openFileDialog.ShowDialog() != DialogResult.OK)
        {
            return new List<string>();
        }

        // FileName is the first selected file, so when several files are chosen, the first one's
        // directory is stored.
        profileRepository.WriteUserProfileString(InvoiceKsefImportExportSection, KsefImportPath,
            Path.GetDirectoryName(openFileDialog.FileName));

        return openFileDialog.FileNames.Any()
            ? openFileDialog.FileNames.ToList()
            : new List<string>();
    }

    public string GetSavePath()
    {
        var initialDirectory = profileRepository?.GetUserProfileString(InvoiceKsefImportExportSection, KsefExportPath);

        var folderDialog = new FolderBrowserDialog
        {
            SelectedPath = initialDirectory ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal)
        };

        // Unlike GetFilesPath, cancelling here returns null, so callers must check for it.
        if (folderDialog.ShowDialog() != DialogResult.OK)
        {
            return null;
        }

        profileRepository?.WriteUserProfileString(InvoiceKsefImportExportSection, KsefExportPath, folderDialog.SelectedPath);
        return folderDialog.SelectedPath;
    }
}
