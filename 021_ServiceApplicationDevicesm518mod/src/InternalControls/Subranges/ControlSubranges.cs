/*
 * Edits a device's 16 user upper limits and 16 user lower limits, which are held in
 * mLibObject.Memory.RangesList. The constructor builds the editors and buttons and immediately
 * starts a read. Reads and writes go through StartWork, which disables the panel and passes a
 * request string to a BackgroundWorker. mWorkerFunction exchanges memory blocks off the UI thread
 * and returns the request string on success; mWorkCompleted then fills the editors after a read,
 * re-enables the panel and follows each successful write with a fresh read. The mNeedStop flag,
 * set during Dispose, is checked by both handlers to skip remaining steps and UI updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core;
using ServiceApplication.Devices.m518module.Classes;

namespace ServiceApplication.Devices.m518module.InternalControls.Subranges
{
    /// <summary>
    /// Вкладка пользовательских диапазонов
    /// </summary>
    [ToolboxItem(false)]
    public partial class ControlSubranges : UserControl
    {
        /// <summary>
        /// Нужно для отмены операций
        /// </summary>
        bool mNeedStop;

        /// <summary>
        /// Ссылка на класс-библиотеку(драйвер)
        /// </summary>
        Selroren518Module mLibObject;

        /// <summary>
        /// Текущий режим подключения
        /// </summary>
        string mMode;

        /// <summary>
        /// Коллекция пользовательских поддиапазонов
        /// </summary>
        List<UserRangeEdit> mUserRangesU;
        /// <summary>
        /// Lower-limit editors, parallel to mUserRangesU: lower editor i maps to RangesList[i +
        /// 16], while upper editor i maps to RangesList[i].
        /// </summary>
        List<UserRangeEdit> mUserRangesL;
        
        /// <summary>
        /// Фоновый ворекер
        /// </summary>
        BackgroundWorker mWorker;

        /// <summary>
        /// Конструктор контрола
        /// </summary>
        /// <param name="libObject">Библиотека связи для передачи туда данных</param>
        public ControlSubranges(Selroren518Module libObject)
        {
            InitializeComponent();
            // The panel stays disabled until the first read finishes, when mWorkCompleted enables
            // it.
            flowLayoutPanel1.Enabled = false;

            Label lLabel = null;
            UserRangeEdit userRange = null;

            mUserRangesU = new List<UserRangeEdit>();
            mUserRangesL = new List<UserRangeEdit>();

            lLabel = new Label();
            lLabel.Text = "Пользовательские ВПИ:";
            lLabel.AutoSize = true;
            flowLayoutPanel1.Controls.Add(lLabel);
            flowLayoutPanel1.SetFlowBreak(lLabel, true);

            // Sixteen upper-limit editors titled [0] to [15], in the order of RangesList entries 0
            // to 15.
            for (int i = 0; i < 16; i++)
            {
                userRange = new UserRangeEdit();
                userRange.Title = string.Format("[{0}]", i);
                mUserRangesU.Add(userRange);
                flowLayoutPanel1.Controls.Add(userRange);
            }

            // userRange now refers to the last editor, and the flow break puts the next label on
            // its own row.
            if (userRange != null)
            {
                flowLayoutPanel1.SetFlowBreak(userRange, true);
            }

            lLabel = new Label();
            lLabel.Text = "Пользовательские НПИ:";
            lLabel.AutoSize = true;
            flowLayoutPanel1.Controls.Add(lLabel);
            flowLayoutPanel1.SetFlowBreak(lLabel, true);

            // Lower-limit editors with the same titles, matching RangesList entries 16 to 31.
            for (int i = 0; i < 16; i++)
            {
                userRange = new UserRangeEdit();
                userRange.Title = string.Format("[{0}]", i);
                mUserRangesL.Add(userRange);
                flowLayoutPanel1.Controls.Add(userRange);
            }

            if (userRange != null)
            {
                flowLayoutPanel1.SetFlowBreak(userRange, true);
            }

            // OnButtonClick dispatches on the button names, not on their captions.
            Button lButton = new Button();
            lButton.Name = "bReload";
            lButton.Text = "Считать";
            lButton.Click += new EventHandler(OnButtonClick);
            flowLayoutPanel1.Controls.Add(lButton);

            lButton = new Button();
            lButton.Name = "bWrite";
            lButton.Text = "Записать";
            lButton.Click += new EventHandler(OnButtonClick);
            flowLayoutPanel1.Controls.Add(lButton);

            // The library object and the worker must be set before SelectMode, because SelectMode
            // starts a read that uses both at once.
            mLibObject = libObject;
            mWorker = new BackgroundWorker();
            mWorker.DoWork += new DoWorkEventHandler(mWorkerFunction);
            mWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mWorkCompleted);
            SelectMode("read subranges");
        }

        /// <summary>
        /// Вызывается из Dispose, останавливает все действия на контроле
        /// </summary>
        void BeforeDisposing()
        {
            // Only sets the flag. An exchange already running is not interrupted, but the worker
            // skips its remaining steps and mWorkCompleted leaves the editors and panel untouched.
            mNeedStop = true;
        }

        #region Работа на фоне

        /// <summary>
        /// Начать метод в фоне
        /// </summary>
        /// <param name="value">Имя метода</param>
        void StartWork(string value)
        {
            // Any request other than the two known names does nothing.
            switch (value)
            {
                case "read subranges":
                    flowLayoutPanel1.Enabled = false;
                    mWorker.RunWorkerAsync(value);
                    break;
                case "write subranges":
                    flowLayoutPanel1.Enabled = false;
                    try
                    {
                        // Editors are copied into RangesList on the UI thread before the worker
                        // starts, so the worker only sends memory. Upper editor i goes to entry i
                        // and lower editor i to entry i + 16, with units converted from HART codes
                        // to the device's codes.
                        for (int i = 0; i < 16; i++)
                        {
                            mLibObject.Memory.RangesList[i] = new RangePoint(Convert.ToDouble(mUserRangesU[i].Value),
                                                                             (int)Selroren518Module.HartUnitsTo518(
                                                                                 mUserRangesU[i].Units),
                                                                             mUserRangesU[i].Precision);

                            mLibObject.Memory.RangesList[i + 16] = new RangePoint(Convert.ToDouble(mUserRangesL[i].Value),
                                                                                 (int)Selroren518Module.HartUnitsTo518(
                                                                                    mUserRangesL[i].Units),
                                                                                mUserRangesL[i].Precision);
                        }
                        
                        mWorker.RunWorkerAsync(value);
                    }
                    catch (Exception ex)
                    {
                        // If a value fails to convert, the worker is not started and nothing is
                        // sent. Entries assigned before the failing index remain changed in
                        // RangesList.
                        EventLogger.Instance.Log(ex);
                        value = string.Empty;
                    }
                    break;
            }
        }

        /// <summary>
        /// То, что будет выполняться в фоне
        /// </summary>
        void mWorkerFunction(object sender, DoWorkEventArgs e)
        {
            // The request string chooses the branch. The result is the request itself on success,
            // a cancellation message if stopping, or empty on failure.
            string request = Convert.ToString(e.Argument);
            string result = string.Empty;
            ExchangeResult exchangeResult;
            if (request.Contains("read subranges"))
            {
                // Six steps are reported: the user list, then factory ranges 0 to 4, each shown
                // with its step number out of count.
                int index = 0;
                int count = 6;

                Statuses.Instance.Show(index++, count,
                    string.Format("{0}: Считывание списка пользовательских диапазонов",
                    mLibObject.InstanceName), mLibObject.StatusId);
                // The user list is read first, and it is the only block mWorkCompleted copies into
                // the editors.
                exchangeResult = mLibObject.MemoryRead(mLibObject.Memory.RangesList, 6, 0, RangesList.Size);

                // Each further read runs only if the previous one succeeded and no stop was
                // requested, so the first failure skips the rest and leaves result empty.
                if (exchangeResult && (!mNeedStop))
                {
                    Statuses.Instance.Show(index++, count, string.Format("{0}: Считывание заводского диапазона 0", mLibObject.InstanceName), mLibObject.StatusId);
                    exchangeResult = mLibObject.MemoryRead(mLibObject.Memory.Range0, 0, 128, 16);
                }

                if (exchangeResult && (!mNeedStop))
                {
                    Statuses.Instance.Show(index++, count, string.Format("{0}: Считывание заводского диапазона 1", mLibObject.InstanceName), mLibObject.StatusId);
                    exchangeResult = mLibObject.MemoryRead(mLibObject.Memory.Range1, 1, 128, 16);
                }

                if (exchangeResult && (!mNeedStop))
                {
                    Statuses.Instance.Show(index++, count, string.Format("{0}: Считывание заводского диапазона 2", mLibObject.InstanceName), mLibObject.StatusId);
                    exchangeResult = mLibObject.MemoryRead(mLibObject.Memory.Range2, 2, 128, 16);
                }

                if (exchangeResult && (!mNeedStop))
                {
                    Statuses.Instance.Show(index++, count, string.Format("{0}: Считывание заводского диапазона 3", mLibObject.InstanceName), mLibObject.StatusId);
                    exchangeResult = mLibObject.MemoryRead(mLibObject.Memory.Range3, 3, 128, 16);
                }

                if (exchangeResult && (!mNeedStop))
                {
                    Statuses.Instance.Show(index++, count, string.Format("{0}: Считывание заводского диапазона 4", mLibObject.InstanceName), mLibObject.StatusId);
                    exchangeResult = mLibObject.MemoryRead(mLibObject.Memory.Range4, 4, 128, 16);
                }

                // A stop overrides the exchange outcome, so a cancelled read never returns "read
                // subranges" and the editors are not refilled.
                if (mNeedStop)
                {
                    result = "Операция отменена";
                }
                else
                {
                    if (exchangeResult)
                    {
                        result = request;
                    }
                }
            }

            if (request.Contains("write subranges"))
            {
                // Shown as step 1 of 2; the final status below reports step 2.
                int index = 1;
                int count = 2;

                Statuses.Instance.Show(index++, count,
                    string.Format("{0}: Запись списка пользовательских диапазонов",
                    mLibObject.InstanceName), mLibObject.StatusId);
                // Sends the RangesList filled by StartWork, using the same block arguments as the
                // read.
                exchangeResult = mLibObject.MemoryWrite(mLibObject.Memory.RangesList, 6, 0, RangesList.Size);

                if (mNeedStop)
                {
                    result = "Операция отменена";
                }
                else
                {
                    if (exchangeResult)
                    {
                        result = request;
                    }
                }
            }


            // A cancelled run has a non-empty message, so only a failed exchange shows the error
            // status.
            if (string.IsNullOrEmpty(result))
            {
                Statuses.Instance.Show(0, 2, "Произошла ошибка", mLibObject.StatusId);
            }
            else
            {
                Statuses.Instance.Show(2, 2, "Завершено", mLibObject.StatusId);
            }

            //выдача результата
            e.Result = result;
        }

        /// <summary>
        /// Что выполнить, когда метод из фона закончен
        /// </summary>
        void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The worker's result string, not the original request, drives what happens next.
            string request = Convert.ToString(e.Result);

            if ((request == "read subranges") && (!mNeedStop))
            {
                try
                {
                    for (int i = 0; i < 16; i++)
                    {
                        // A NaN or infinite stored value is shown as 0.0 instead of being passed
                        // to the editor.
                        if (!float.IsNaN(mLibObject.Memory.RangesList[i].Value) && (!float.IsInfinity(mLibObject.Memory.RangesList[i].Value)))
                            mUserRangesU[i].Value = Convert.ToDouble(mLibObject.Memory.RangesList[i].Value);
                        else
                            mUserRangesU[i].Value = 0.0;


                        if (!float.IsNaN(mLibObject.Memory.RangesList[i + 16].Value) && (!float.IsInfinity(mLibObject.Memory.RangesList[i + 16].Value)))
                            mUserRangesL[i].Value = Convert.ToDouble(mLibObject.Memory.RangesList[i + 16].Value);
                        else
                            mUserRangesL[i].Value = 0.0;


                        // Precision is copied as stored, and units are converted from device codes
                        // back to HART codes, the reverse of the conversion in StartWork.
                        mUserRangesU[i].Precision = Convert.ToInt32(mLibObject.Memory.RangesList[i].Precision);
                        mUserRangesL[i].Precision = Convert.ToInt32(mLibObject.Memory.RangesList[i + 16].Precision);

                        mUserRangesU[i].Units = Selroren518Module.Units518ToHart(mLibObject.Memory.RangesList[i].Units);
                        mUserRangesL[i].Units = Selroren518Module.Units518ToHart(mLibObject.Memory.RangesList[i + 16].Units);
                    }
                }
                catch (Exception ex)
                {
                    // A failure while filling the editors is only logged; editors filled before it
                    // keep their new values.
                    EventLogger.Instance.Log(ex);
                }
            }

            // The panel is re-enabled for every outcome, unless the control is stopping.
            if (!mNeedStop)
            {
                flowLayoutPanel1.Enabled = true;
            }

            // A successful write is followed by a read, so the editors show what the device
            // reports back. StartWork disables the panel again just after it was enabled above.
            if (request.Contains("write subranges") && (!mNeedStop))
            {
                StartWork("read subranges");
            }
        }

        #endregion

        /// <summary>
        /// Выбор режима
        /// </summary>
        /// <param name="mode"></param>
        void SelectMode(string mode)
        {
            // Only "read subranges" starts work; any other mode is only stored in mMode.
            switch (mode)
            {
                case "read subranges":
                    {
                        StartWork("read subranges");
                        break;
                    }
            }

            mMode = mode;
        }

        /// <summary>
        /// Обработка кнопок
        /// </summary>
        /// <param name="sender">Кнопка</param>
        /// <param name="e">параметры события</param>
        void OnButtonClick(object sender, EventArgs e)
        {
            // Buttons are told apart by the Name set in the constructor.
            if (sender is Button)
            {
                Button lButton = sender as Button;
                if (lButton.Name == "bReload")
                {
                    StartWork("read subranges");
                }

                if (lButton.Name == "bWrite")
                {
                    StartWork("write subranges");
                }
            }
        }
    }
}
