using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.SignalsBoard.InternalControls.Errors
{
    /// <summary>
    /// Список ошибок
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ControlErrors : UserControl, ILibraryInterfacePart
    {
        #region Переменные

        /// <summary>
        /// Ссылка на родительский класс
        /// </summary>
        private TestSignalsBoard mLibObject;
        /// <summary>
        /// Таблица ошибок
        /// </summary>
        private DataTable mTable;

        #endregion

        #region Конструкторы / деструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="libObject">Ссылка на родительский класс</param>
        public ControlErrors(TestSignalsBoard libObject)
        {
            InitializeComponent();

            mLibObject = libObject;
            Text = "Ошибки";

            // Column names must match the DataPropertyName values set in the designer, since
            // automatic column generation is switched off.
            mTable = new DataTable("log");
            mTable.Columns.Add("time", typeof(DateTime));
            mTable.Columns.Add("command", typeof(string));
            mTable.Columns.Add("message", typeof(string));
            mTable.Columns.Add("reason", typeof(string));

            dgvLog.AutoGenerateColumns = false;
            dgvLog.DataSource = mTable;
        }

        /// <summary>
        /// Подготовка перед уничтожением объекта
        /// </summary>
        private void BeforeDisposing()
        {
            RevokeControlFromInterface();
        }

        /// <summary>
        /// Временная готовность элемента
        /// </summary>
        public void PrepareControlBackFromStack()
        {
        }

        /// <summary>
        /// Отмена взаимодействия
        /// </summary>
        public void RevokeControlFromInterface()
        {
        }

        /// <summary>
        /// Заполнить элементы окна
        /// </summary>
        public void InitializeData()
        {
            // Rows are appended without clearing the table, so calling this twice shows each
            // logged entry twice.
            foreach (ExchangeFailedEventArgs args in mLibObject.Loggger.List)
            {
                // The message column shows the raw status and the reason column its explanation
                // from GetReason.
                mTable.Rows.Add(args.Time, args.Request.Command, args.Answer.Status, GetReason(args.Answer.Status));
            }

            // Columns are addressed by index, so this order must follow the designer's column
            // order: time, command, message, reason.
            dgvLog.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgvLog.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgvLog.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgvLog.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        /// <summary>
        /// Unknown statuses yield "???" instead of throwing, so new status values still display.
        /// </summary>
        private string GetReason(CommandStatus status)
        {
            switch (status)
            {
                case CommandStatus.Success: return string.Empty;
                case CommandStatus.Unsupported: return "Команда не поддерживается прибором";
                case CommandStatus.Blocked: return "Недостаточный уровень доступа для вызова команды, возможно не указан код доступа";
                case CommandStatus.InvalidArgument: return "Команда вызвана с ошибочными параметрами";
                case CommandStatus.InvalidArgumentCount: return "Неверное число параметров";
                case CommandStatus.ParseFailed: return "Не удалось разобрать ответ от прибора";
                case CommandStatus.Timeout: return "Превышено время ожидания ответа, возможно нет связи с прибором";
                default: return "???";
            }
        }

        private void bClearAll_Click(object sender, EventArgs e)
        {
            // The grid and the shared logger are both cleared so that reopening the list does not
            // bring the entries back.
            mTable.Rows.Clear();
            mLibObject.Loggger.Clear();
        }

        #endregion
    }
}
