using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// Диалог выбора значения словаря для VocabularyBox: VocabularyValueSelector получает форму
    /// как IWindowsFormsEditorService и закрывает её через CloseDropDown.
    /// </summary>
    public class VocabularyForm : Form, IWindowsFormsEditorService
    {
        private VocabularyValueSelector mSelector;
        private Guid mResultId;
        private string mResultValue;

        public VocabularyForm(Vocabulary vocabularyType, Guid defaultId, bool freezeValues)
        {
            // Both results stay empty unless the selector reports success, so a cancelled dialog
            // leaves Guid.Empty and an empty string.
            mResultId = Guid.Empty;
            mResultValue = String.Empty;

            this.ClientSize = new System.Drawing.Size(568, 266);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Padding = new Padding(5);
            this.Text = "Изменение списка";

            // The form hands itself to the selector as the editor service, so the selector's close
            // request arrives in CloseDropDown below.
            mSelector = new VocabularyValueSelector(vocabularyType, defaultId, this, freezeValues);
            mSelector.Dock = DockStyle.Fill;
            mSelector.MinimumSize = new System.Drawing.Size(0, 0);
            mSelector.ShowBorder(true);
            this.Controls.Add(mSelector);
        }

        /// <summary>
        /// Идентификатор выбранного значения словаря
        /// </summary>
        public Guid ResultId
        {
            get { return mResultId; }
        }

        /// <summary>
        /// Выбранное значение словаря
        /// </summary>
        public string ResultValue
        {
            get { return mResultValue; }
        }

        public void CloseDropDown()
        {
            // Setting DialogResult on a modal form closes it, so both branches end the dialog.
            if (mSelector.Success)
            {
                mResultId = mSelector.ResultId;
                mResultValue = mSelector.ResultValue;
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        public void DropDownControl(Control control)
        {
            // The selector is hosted in this form directly, so a drop-down request is refused.
            throw new NotSupportedException();
        }

        public DialogResult ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(this);
        }
    }
}
