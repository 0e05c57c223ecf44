/*
 * Builds preconfigured dialogs for opening and saving XML files; each call returns a new dialog
 * that the caller shows and disposes.
 */
namespace ServiceApplication.PneumaticOutputCheck
{
    using System.Windows.Forms;

    public static class FileDialogFactory
    {
        /// <summary>
        /// Allows only one existing file and appends .xml when the user types a name without an
        /// extension.
        /// </summary>
        public static OpenFileDialog CreateOpenXmlFileDialog()
        {
            return new OpenFileDialog()
            {
                AddExtension = true,
                CheckFileExists = true,
                CheckPathExists = true,
                DefaultExt = ".xml",
                DereferenceLinks = true,
                Filter = "Документы XML (*.xml)|*.xml",
                FilterIndex = 1,
                Multiselect = false,
                ShowReadOnly = true,
                Title = "Выберите файл с данными"
            };
        }

        public static SaveFileDialog CreateSaveXmlFileDialog()
        {
            // Warns before an existing file is replaced. No file-exists check is set, since saving
            // may create a new file.
            return new SaveFileDialog()
            {
                AddExtension = true,
                CheckPathExists = true,
                DefaultExt = ".xml",
                Filter = "Документы XML (*.xml)|*.xml",
                FilterIndex = 1,
                OverwritePrompt = true
            };
        }
    }
}
