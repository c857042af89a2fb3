/*
 * Creates the file dialogs used by exports. One helper returns a configured but not yet shown
 * Excel save dialog. The other shows a folder picker owned by a native window and returns the
 * chosen path.
 */
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace GarveTo.Helpers
    {
    public static class SaveFileDialogHelper
        {
        public static SaveFileDialog GetSaveFileDialog(string defaultFileName)
            {
            // The caller shows this dialog. If the user types a name without an extension, ".xlsx"
            // is added. Both .xlsm and .xlsx are listed in the filter.
            return new SaveFileDialog
                {
                AddExtension = true,
                Filter = "Excel Files|*.xlsm;*.xlsx",
                DefaultExt = ".xlsx",
                Title = "Save to Excel file",
                OverwritePrompt = true,
                FileName = defaultFileName,
                };
            }
            
        public static string GetDirectoryPicker(nint windowHandle)
            {
            using (var dlg = new CommonOpenFileDialog())
                {
                dlg.Multiselect = false;
                dlg.IsFolderPicker = true;

                // Any result other than Ok, such as a cancel, returns null, so callers must check
                // for null before using the path.
                CommonFileDialogResult result = dlg.ShowDialog(windowHandle);
                if (result != CommonFileDialogResult.Ok)
                    {
                    return null;
                    }
                    
                return dlg.FileName;
                }
            }
        }
    }
