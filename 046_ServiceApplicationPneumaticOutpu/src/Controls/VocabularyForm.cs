/*
 * A modal dialog that lets the user pick a vocabulary entry through a VocabularyValueSelector
 * docked to fill the form. The form passes itself to the selector as its
 * IWindowsFormsEditorService. When CloseDropDown is called, the form checks the selector's Success
 * flag. It then either copies the chosen id and text into its result properties and sets
 * DialogResult to OK, or sets Cancel. Callers build it with the three-argument constructor, show
 * it modally, and read ResultTextGuid and ResultTextValue afterwards.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using ServiceApplication.Check.Common;
using VocabularyItemTypes = ServiceApplication.Core.DB.Database.VocabularyItemTypes;

namespace ServiceApplication.PneumaticOutputCheck.Controls
{
    public class VocabularyForm : System.Windows.Forms.Form, IWindowsFormsEditorService
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Starts as String.Empty and is overwritten only when the selector reports success.
        /// </summary>
        private string mResultTextValue;
        private Guid mResultTextGuid;
        private VocabularyItemTypes mUsingVocabularyItemType;
        private Guid mDefaultTextGuid;
        /// <summary>
        /// Stays null unless the three-argument constructor runs, and CloseDropDown dereferences
        /// it, so that constructor is a precondition for closing.
        /// </summary>
        private VocabularyValueSelector mVocabularyValueSelector = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VocabularyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(568, 266);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VocabularyForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Изменение списка";
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The enum value is cast to Vocabulary for the selector, and this form is passed as its
        /// editor service. Fill docking with a zero minimum size lets the selector take the whole
        /// padded client area.
        /// </summary>
        private void InitVocabularyValueSelector(VocabularyItemTypes usingVocabularyItemType, Guid defaultTextGuid, bool freezeValues)
        {
            mVocabularyValueSelector = new VocabularyValueSelector((Vocabulary)usingVocabularyItemType, defaultTextGuid, this, freezeValues);
            mVocabularyValueSelector.Dock = DockStyle.Fill;
            mVocabularyValueSelector.MinimumSize = new System.Drawing.Size(0, 0);
            mVocabularyValueSelector.BringToFront();
            mVocabularyValueSelector.ShowBorder(true);
            this.Controls.Add(mVocabularyValueSelector);
        }

        /// <summary>
        /// Выбранное значение словаря
        /// </summary>
        public string ResultTextValue
        {
            get { return mResultTextValue; }
        }

        /// <summary>
        /// Идентификатор выбранного значения словаря
        /// </summary>
        public Guid ResultTextGuid
        {
            get { return mResultTextGuid; }
        }

        /// <summary>
        /// Gives empty results, so a cancelled or unfinished dialog yields Guid.Empty and an empty
        /// string.
        /// </summary>
        public VocabularyForm() : base()
        {
            InitializeComponent();
            mResultTextGuid = Guid.Empty;
            mResultTextValue = String.Empty;
        }

        /// <summary>
        /// Реальное отображение компонента - добавление нужных контролов
        /// </summary>
        public VocabularyForm(VocabularyItemTypes usingVocabularyItemType, Guid defaultTextGuid, bool freezeValues) : this()
        {
            mUsingVocabularyItemType = usingVocabularyItemType;
            mDefaultTextGuid = defaultTextGuid;
            
            // добавление списка 
            InitVocabularyValueSelector(usingVocabularyItemType, defaultTextGuid, freezeValues);
        }


        public void CloseDropDown()
        {
            if (mVocabularyValueSelector.Success)
            {
                // извлекаем значение (его guid и value)
                mResultTextGuid = mVocabularyValueSelector.ResultId;
                mResultTextValue = mVocabularyValueSelector.ResultValue;

                // Setting DialogResult on a form shown with ShowDialog closes it and returns this
                // value to the caller.
                DialogResult = DialogResult.OK;
            }
            else // если не определено (отмена)
            {
                // The result fields are left unchanged here, so they keep their empty defaults.
                DialogResult = DialogResult.Cancel;
            }
            return;
        }

        [Obsolete("Не реализован")]
        public void DropDownControl(Control control)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        [Obsolete("Не реализован")]
        public DialogResult ShowDialog(Form dialog)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
