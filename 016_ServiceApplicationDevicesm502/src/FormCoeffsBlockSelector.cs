using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m502
{
    /// <summary>
    /// Выбор блока памяти калибратора ("calibr_memory") среди блоков текущего блока настроек:
    /// список блоков, их добавление, копирование и удаление - ControlXmlDataBlockSelector из
    /// Types, размещённый в окне.
    /// </summary>
    public class FormCoeffsBlockSelector : Form, IWindowsFormsEditorService
    {
        private XmlDataBlock mMemoryBlock;
        private ControlXmlDataBlockSelector mSelector;

        public FormCoeffsBlockSelector(Guid setupId, Guid memoryId)
        {
            mMemoryBlock = new XmlDataBlock("calibr_memory", "memoryId", "blockId");
            mMemoryBlock.ParentId = setupId;
            mMemoryBlock.Id = memoryId;

            mSelector = new ControlXmlDataBlockSelector(mMemoryBlock, this);
            mSelector.Dock = DockStyle.Fill;
            Controls.Add(mSelector);
            ClientSize = mSelector.MinimumSize;
            MinimumSize = Size;
            Text = "Блок коэффициентов";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
        }

        /// <summary>
        /// Выбранный блок (после OK).
        /// </summary>
        public Guid MemoryId
        {
            get { return mMemoryBlock.Id; }
        }

        #region IWindowsFormsEditorService Members

        /// <summary>
        /// Кнопки выбора закрывают окно; OK - только если выбор сохранён в базе.
        /// </summary>
        public void CloseDropDown()
        {
            DialogResult = mSelector.Success ? DialogResult.OK : DialogResult.Cancel;
        }

        public void DropDownControl(Control control)
        {
        }

        public DialogResult ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(this);
        }

        #endregion
    }
}
