using System;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Hart;


namespace ServiceApplication.Devices.HartModem.InternalControls
{
    public partial class ControlFixedCurrent: UserControl
    {
        #region Поля

        HartExchanger mExchanger;

        /// <summary>
        /// Панелька состояния датчика, внедренная в UserControl.
        /// </summary>
        ControlStatus mStatusControl;

        #endregion Поля

        #region Конструктор

        public ControlFixedCurrent(HartExchanger exchanger)
        {
            InitializeComponent();

            mExchanger = exchanger;

            mStatusControl = new ControlStatus();
            mStatusControl.SetTopAndWidth(gbCurrent);
            Controls.Add(mStatusControl);
        }

        #endregion Конструктор

        #region Обработчикм событий

        private void OnClick(Object sender, EventArgs e)
        {
            if (sender == bSetCurrent)
            {
                HartAnswerStatus answer = mExchanger.SetFixedCurrent((float)numCurrent.Value);

                if ((answer == null) == false)
                {
                    mStatusControl.SetStatusMessages(answer);
                    return;
                }

                Statuses.Instance.Show(0, "Нет ответа от датчика");
                return;
            }

            if (sender == bResetCurrent)
            {
                HartAnswerStatus answer = mExchanger.ResetFixedCurrent();

                if ((answer == null) == false)
                {
                    mStatusControl.SetStatusMessages(answer);
                    return;
                }

                Statuses.Instance.Show(0, "Нет ответа от датчика");
                return;
            }
        }

        #endregion Обработчикм событий

        #region Статические методы

        public static Menu.ModeDescriptor GetDescriptor()
        {
            Menu.ModeDescriptor md = new Menu.ModeDescriptor(
                "Установка фиксированного тока",
                "Установка/отмена режима проверки токовой петли",
                null,
                typeof(InternalControls.ControlFixedCurrent));

            return md;
        }

        #endregion Статические методы

    }
}
