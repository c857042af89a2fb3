// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (not served here): a folder picker
// through Windows Forms' FolderBrowserDialog, which runs on Mono too.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog : IDisposable
    {
        readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

        /// <summary>
        /// Both flags are ignored: this stub always picks a single folder, while the real dialog
        /// picks files unless IsFolderPicker is set.
        /// </summary>
        public bool Multiselect { get; set; }
        public bool IsFolderPicker { get; set; }
        public string FileName => this.dialog.SelectedPath;

        public CommonFileDialogResult ShowDialog(IntPtr ownerWindowHandle)
        {
            var result = this.dialog.ShowDialog(new OwnerWindow(ownerWindowHandle));
            return result == DialogResult.OK ? CommonFileDialogResult.Ok : CommonFileDialogResult.Cancel;
        }

        public void Dispose()
        {
            this.dialog.Dispose();
        }

        class OwnerWindow : IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                this.Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }
}
