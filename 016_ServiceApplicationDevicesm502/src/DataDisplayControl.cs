using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m502
{
    /// <summary>
    /// Данные калибровки калибратора: строки блока "calibr_rowsets" (столбцы - элементы
    /// columns, строки - атрибуты rowset/row) и кнопки операций с данными в панели pButtons.
    /// Кнопки - команды (ICommand); их нажатия обрабатывает библиотека.
    /// </summary>
    [ToolboxItem(false)]
    public class DataDisplayControl : UserControl
    {
        private XmlDataBlock mRowset;
        private LibM502 mLibObject;
        private DataGridView dgvRows;
        public Panel pButtons;

        public DataDisplayControl(ref XmlDataBlock rowset, LibM502 libObject)
        {
            mRowset = rowset;
            mLibObject = libObject;
            Text = string.Format("{0}: данные калибровки", libObject.InstanceName);

            dgvRows = new DataGridView();
            dgvRows.Dock = DockStyle.Fill;
            dgvRows.ReadOnly = true;
            dgvRows.AllowUserToAddRows = false;
            dgvRows.AllowUserToDeleteRows = false;
            dgvRows.BackgroundColor = SystemColors.Window;

            pButtons = new FlowLayoutPanel();
            pButtons.Dock = DockStyle.Bottom;
            // An 84-pixel height fits two rows of 36-pixel buttons with the default 3-pixel
            // margins: (36 + 3 + 3) * 2 = 84. The FlowLayoutPanel wraps the buttons into those
            // rows.
            pButtons.Height = 84;
            AddButton("Считать данные", "Чтение калибровочных данных из калибратора", "read data");
            AddButton("Рассчитать коэффициенты", "Расчёт коэффициентов по калибровочным данным", "calc coeffs");
            AddButton("Записать данные", "Запись коэффициентов и данных в калибратор", "write data");
            AddButton("Просмотр данных", "Просмотр блока коэффициентов", "view data");
            AddButton("Нелинейность", "Расчёт нелинейности по калибровочным данным", "calc nonlinearity");
            AddButton("Обнуление", "Обнуление показаний калибратора", "setzero");

            // The Fill grid is added before the bottom panel. Docking lays out the later control
            // first, so the grid fills only the space above the buttons.
            Controls.Add(dgvRows);
            Controls.Add(pButtons);
            UpdateRows();
        }

        private void AddButton(string title, string description, string command)
        {
            StartPageCommandItem item = new StartPageCommandItem(null, title, description, command);
            // The name is "spci" plus the command with spaces removed, e.g. "read data" gives
            // "spcireaddata".
            item.Name = "spci" + command.Replace(" ", "");
            item.Size = new Size(190, 36);
            pButtons.Controls.Add(item);
        }

        /// <summary>
        /// Перечитывает строки из блока; из рабочего потока - через поток окна.
        /// </summary>
        public void UpdateRows()
        {
            // BeginInvoke queues the call on the window thread and returns without waiting for the
            // grid to refresh.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateRows));
                return;
            }
            // Columns are rebuilt on every call, so the grid follows the current block layout. A
            // missing block or "columns" element leaves the grid empty.
            dgvRows.Rows.Clear();
            dgvRows.Columns.Clear();
            XmlNode block = mRowset.XmlData;
            if (block == null || block["columns"] == null)
            {
                return;
            }
            foreach (XmlNode column in block["columns"].ChildNodes)
            {
                dgvRows.Columns.Add(column.Name, column.Name);
            }
            if (block["rowset"] != null)
            {
                foreach (XmlNode row in block["rowset"].ChildNodes)
                {
                    object[] values = new object[dgvRows.Columns.Count];
                    for (int i = 0; i < values.Length; i++)
                    {
                        // A row without an attribute for a column gets an empty cell. Attributes
                        // that match no column are ignored.
                        XmlAttribute attr = row.Attributes[dgvRows.Columns[i].Name];
                        values[i] = attr != null ? attr.Value : null;
                    }
                    dgvRows.Rows.Add(values);
                }
            }
        }
    }
}
