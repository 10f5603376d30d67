using PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Command;
using System;
using System.Windows.Forms;

namespace PrireVik.Simulation.Tools.BulkLoader.Ui.Wpf.Helper
{
    /// <summary>
    /// Helper class to encapsulate File handling logic.
    /// </summary>
    /// 
    static class FileOperationHelper
    {
        /// <summary>
        /// Saves the object as per file type defined.
        /// </summary>
        /// <param name="objectToSave">Object instance that needs to be saved</param>
        /// <param name="fileName">File path to be saved with</param>
        public static void Save<T>(T objectToSave, string fileName)
        {
            // Any I/O or serialization exception reaches the caller unchanged.
            SerializationHelper.Serialize(objectToSave, fileName);
        }

        /// <summary>
        /// Lets the user pick a file and returns its path, or null if cancelled.
        /// </summary>
        /// <param name="filter">File type to be filtered for</param>
        public static string OpenFile(string filter)
        {
            // Filter uses the Windows Forms syntax, for example "XML files|*.xml".
            var openFileDialog = new OpenFileDialog() { Filter = filter };
            DialogResult result = openFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                return openFileDialog.FileName;
            }
            return null;
        }

        /// <summary>
        /// Saves the object as per file location specified
        /// </summary>
        /// <param name="objectToSave">Object instance that needs to be saved</param>
        /// <param name="type">File type to be filtered while saving</param>
        public static void SaveAs<T>(T objectToSave, string type)
        {
            try
            {
                string filename = string.Empty;
                // The dialog is shown through the dispatcher because this method can be called off
                // the UI thread. The lambda writes the chosen path into the captured local.
                DispatchService.Invoke(() => filename = SaveFile(type));
                // A cancelled dialog saves nothing; a failed write reaches the caller, as in Save.
                if (filename != null)
                    SerializationHelper.Serialize(objectToSave, filename);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Returns the chosen path, or null when the user does not confirm the dialog.
        /// </summary>
        private static string SaveFile(string type)
        {
            var saveFileDialog = new SaveFileDialog() { Filter = type };
            DialogResult result = saveFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                return saveFileDialog.FileName;
            }
            return null;
        }
    }
}
