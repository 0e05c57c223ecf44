/*
 * Lists HART devices found through an exchanger and shows a text description of the selected one.
 * Clicking search runs the exchanger's SearchDevices on one background worker, and its completion
 * handler fills the list from GetList. Clicking refresh runs RequestInfo on a second worker and
 * then shows GetDescription. Picking a list item calls SelectDevice with that index, stores the
 * exchanger's LongId as hex and raises SelectedDeviceChanged. SetExchanger must be called before
 * any click, since every handler uses mExchanger, and Dispose sets a stop flag so that late
 * completion handlers leave the controls alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Hart {
    public partial class ControlHartDiscovery : UserControl, IHartDiscoveryControl {
        private IHartCommunicator mCommunicator;
        private HartExchanger mExchanger;

        private string mSelectedId;
        /// <summary>
        /// Событие срабатывает при выборе нового устройства.
        /// </summary>
        public event EventHandler SelectedDeviceChanged;

        /// <summary>
        /// Private so that callers must go through the communicator constructor; it wires each
        /// worker's DoWork and RunWorkerCompleted here, and mSelectedId stays empty until an item
        /// is picked.
        /// </summary>
        private ControlHartDiscovery() {
            InitializeComponent();
            mSelectedId = String.Empty;
            mThreadStop = false;
            mListWorker = new BackgroundWorker();
            mListWorker.WorkerReportsProgress = true;
            mListWorker.WorkerSupportsCancellation = true;
            mListWorker.DoWork += new DoWorkEventHandler(GetListFunction);
            mListWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetListCompleted);
            mInfoWorker = new BackgroundWorker();
            mInfoWorker.WorkerReportsProgress = true;
            mInfoWorker.WorkerSupportsCancellation = true;
            mInfoWorker.DoWork += new DoWorkEventHandler(GetInfoFunction);
            mInfoWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetInfoCompleted);
        }

        /// <summary>
        /// The communicator is kept only so SetExchanger can build its own exchanger when it is
        /// given none.
        /// </summary>
        public ControlHartDiscovery(IHartCommunicator devCommunicator) : this() {
            mCommunicator = devCommunicator;
        }

        /// <summary>
        /// Called from Dispose before the components are released; both completion handlers check
        /// this flag and return at once.
        /// </summary>
        private void BeforeDisposing() {
            mThreadStop = true;
        }

        /// <summary>
        /// Uppercase hex without leading zeros, or an empty string if no device has been selected
        /// yet.
        /// </summary>
        public string GetSelectedLongId() {
            return mSelectedId;
        }

        /// <summary>
        /// Both null and an object that is not a HartExchanger fall back to a new exchanger on the
        /// stored communicator; the list already on screen is not cleared.
        /// </summary>
        public void SetExchanger(object Exchanger) {
            HartExchanger tempExchanger = Exchanger as HartExchanger;
            if (Exchanger == null || tempExchanger == null) {
                mExchanger = new HartExchanger(mCommunicator);
            } else {
                mExchanger = tempExchanger;
            }
        }

        public int GetSelectedIndex() {
            return lbAddressList.SelectedIndex;
        }

        #region Работа с классом в блоке подстройки
        private bool mThreadStop;
        /// <summary>
        /// Блэк бокс для получения списка устройств
        /// </summary>
        private BackgroundWorker mListWorker;
        private void GetListFunction(Object sender, DoWorkEventArgs e) {
            mExchanger.SearchDevices();
        }
        /// <summary>
        /// Runs on the UI thread after the search; the search link is enabled again on both the
        /// error path and the success path.
        /// </summary>
        private void GetListCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (mThreadStop) {
                return;
            }
            if (e.Error != null) {
                tbInfo.Text = e.Error.Message;
                llSearch.Enabled = true;
                return;
            }
            // The list was cleared when the search began, so it now holds only what the exchanger
            // returned.
            lbAddressList.Items.AddRange(mExchanger.GetList().ToArray());
            tbInfo.Text = "";
            llSearch.Enabled = true;
        }

        /// <summary>
        /// Блэк бокс для получения информации о датчике.
        /// </summary>
        private BackgroundWorker mInfoWorker;
        private void GetInfoFunction(Object sender, DoWorkEventArgs e) {
            mExchanger.RequestInfo();
        }
        /// <summary>
        /// Re-enables the refresh link and the list, which were both disabled when the refresh
        /// began.
        /// </summary>
        private void GetInfoCompleted(object sender, RunWorkerCompletedEventArgs e) {
            if (mThreadStop) {
                return;
            }
            if (e.Error != null) {
                tbInfo.Text = e.Error.Message;
                llRefresh.Enabled = true;
                lbAddressList.Enabled = true;
                return;
            }
            tbInfo.Text = mExchanger.GetDescription();
            llRefresh.Enabled = true;
            lbAddressList.Enabled = true;
        }
        #endregion //Работа с классом в блоке подстройки

        /// <summary>
        /// Shared by the list's SelectedIndexChanged and both links' Click events, so the branch is
        /// chosen by comparing sender.
        /// </summary>
        private void OnClick(object sender, EventArgs e) {
            if (sender == lbAddressList) {
                // The index is -1 when nothing is selected, for example after the list is cleared,
                // and then nothing is sent to the exchanger.
                if (lbAddressList.SelectedIndex < 0) {
                    return;
                }
                mExchanger.SelectDevice(lbAddressList.SelectedIndex);
                // Format "X" gives uppercase hex with no padding, so 0x26050A0B0C becomes
                // "26050A0B0C".
                mSelectedId = mExchanger.LongId.ToString("X");
                if (SelectedDeviceChanged != null) {
                    SelectedDeviceChanged(this, e);
                }
                tbInfo.Text = mExchanger.GetDescription();
            } else if (sender == llSearch) {
                // Both workers use the same exchanger, so neither one may start while the other is
                // running.
                if (mInfoWorker.IsBusy || mListWorker.IsBusy) {
                    tbInfo.Text = "Производится опрос подключенных датчиков. Возможность обновления списка разблокируется менее чем через 30 секунд.";
                    return;
                }
                tbInfo.Text = "Поиск подключенных устройств...";
                llSearch.Enabled = false;
                // This also removes the two placeholder lines the designer put in the list.
                lbAddressList.Items.Clear();
                mListWorker.RunWorkerAsync();
            } else if (sender == llRefresh) {
                if (mInfoWorker.IsBusy || mListWorker.IsBusy) {
                    tbInfo.Text = "Производится опрос подключенных датчиков. Возможность обновления информации разблокируется менее чем через 30 секунд.";
                    return;
                }
                llRefresh.Enabled = false;
                // The list is locked so the selection cannot change while information for the
                // current device is being fetched.
                lbAddressList.Enabled = false;
                mInfoWorker.RunWorkerAsync();
            }
        } 
    }
}
