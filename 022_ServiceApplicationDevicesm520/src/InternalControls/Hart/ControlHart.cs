/*
 * Lets the user switch the HART test generator state and scan a HART line for devices. Found
 * devices are listed in a grid, and details of the selected one are shown in the right split
 * panel. Every device exchange runs asynchronously on mWorker. The scan results are copied into
 * mDevices on the UI side through EnqueueSyncMethod, and then the grid is bound to that list
 * again. Changing the selection replaces the detail control with a new ControlHartDeviceInfo for
 * the selected HartDeviceInfo. Disposing this control disposes the worker.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Hart;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.Hart
{
  [System.ComponentModel.ToolboxItem(false)]
  public partial class ControlHart : UserControl, Core.Plugins.ILibraryInterfacePart
  {
    #region Инициализация

    private Selroren520 mLibObject;
    private ThreadWorker mWorker;
    /// <summary>
    /// This is the list behind the grid. Edit, add and remove are turned off, so the grid cannot
    /// change it; only a scan refills it.
    /// </summary>
    private System.ComponentModel.BindingList<HartDeviceInfo> mDevices;

    /// <summary>
    /// This is the detail control currently docked in Panel2, or null when no row is selected.
    /// </summary>
    private ControlHartDeviceInfo mControlInfo;


    public ControlHart(Selroren520 libObject)
    {
      InitializeComponent();
      this.Text = "Работа с HART";

      mLibObject = libObject;
      mWorker = new ThreadWorker();
      mControlInfo = null;
      mDevices = new System.ComponentModel.BindingList<HartDeviceInfo>();
      mDevices.AllowEdit = false;
      mDevices.AllowNew = false;
      mDevices.AllowRemove = false;

      // Only Column1 is shown, and it is bound to SummaryInfo.
      dgvDevices.AutoGenerateColumns = false;
    }


    /// <summary>
    /// При закрытии контрола и дочерних контролов из их кэша.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      BeforeDisposing();

      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }


    /// <summary>
    /// Перед закрытием контрола при помощи его диспозитива или при закрытии библиотеки.
    /// </summary>
    private void BeforeDisposing()
    {
      mWorker.Dispose();
    }
    #endregion

    #region Интерфейс Core.Plugins.ILibraryInterfacePart

    /// <summary>
    /// Вызывается, когда контрол извлекается из стека контролов родительского кон-
    /// трола для повторного отображения.
    /// </summary>
    public void PrepareControlBackFromStack()
    {
    }


    /// <summary>
    /// Вызывается, когда контрол убирается из стека контролов родительского контрола.
    /// </summary>
    public void RevokeControlFromInterface()
    {
      // Ничего не делаем.
    }


    /// <summary>
    /// Вызывается сразу после того, как контрол добавился к родительскому контролу
    /// и отобразился в нём. Можно тогда, когда у родительского контрола существует
    /// доступ к полю Libcontrols.
    /// </summary>
    public void InitializeData()
    {

    }
    #endregion

    private void OnSetHartTestSignal(object sender, EventArgs e)
    {
      // Disabled is the default, so bSetHartDisable, or any sender other than the "1" and "0"
      // buttons, sends Disabled.
      HartGeneratorState state = HartGeneratorState.Disabled;
      if (sender == bSetHartOne)
      {
        state = HartGeneratorState.LogicOne;
      }
      if (sender == bSetHartZero)
      {
        state = HartGeneratorState.LogicZero;
      }

      // The chosen state is captured by the lambda, and the exchange runs on the worker thread.
      // Its reply is not read.
      mWorker.EnqueueAsyncMethod(() =>
        {
          mLibObject.Driver.Exchange(new Driver520HartRequestSetHartState(state));
        }
      );
    }


    private void bFindDevices_Click(object sender, EventArgs e)
    {
      dgvDevices.DataSource = null;

      // The worker fills this list during the scan. The sync delegate copies it into mDevices only
      // after the loop has ended.
      List<HartDeviceInfo> devices = new List<HartDeviceInfo>();
      mWorker.EnqueueAsyncMethod(delegate()
      {
        // Быстрый сбор данных.
        for (int address = 0; address < 16; address++)
        {
          // Short addresses 0 through 15 are polled in turn, and progress is shown as the address
          // out of 16.
          Statuses.Instance.Show(address, 16, mLibObject.PluginInfo, string.Format("Проверка адреса {0}", address));
          HartAnswerGetUniqueId answer = mLibObject.HartExchange(new HartRequestGetUniqueId((ulong)(byte)address)) as HartAnswerGetUniqueId;
          // The (bool) conversion is the answer type's own success test. Only a successful
          // unique-id reply leads to the follow-up requests.
          if ((bool)answer)
          {
            Statuses.Instance.Show(address, 16, mLibObject.PluginInfo, string.Format("Сбор информации с датчика по адресу {0}", address));
            HartDeviceInfo info = new HartDeviceInfo(answer.ManufacturerCode, answer.DeviceType);

            info.ShortAddress = address;
            info.LongId = answer.LongId;
            info.PreamblesCount = answer.PreamblesCount;
            info.UniversalCommandsVersion = answer.UniversalCommandsVersion;
            info.SpecificCommandsVersion = answer.SpecificCommandsVersion;
            info.SoftwareVersion = answer.SoftwareVersion;
            info.HardwareVersion = answer.HardwareVersion;
            info.Number = answer.Number;

            // The follow-up requests are addressed by the LongId from the first reply. Each is
            // optional: if one fails, only its fields stay at their defaults.
            HartAnswerGetMessage answerMessage = mLibObject.HartExchange(new HartRequestGetMessage(answer.LongId)) as HartAnswerGetMessage;
            if ((bool)answerMessage)
            {
              info.Message = answerMessage.Message;
            }

            HartAnswerGetTagDescriptorDate answer1 = mLibObject.HartExchange(new HartRequestGetTagDescriptorDate(answer.LongId)) as HartAnswerGetTagDescriptorDate;
            if ((bool)answer1)
            {
              info.Tag = answer1.Tag;
              info.Descriptor = answer1.Descriptor;
              info.Date = answer1.Date;
            }

            HartAnswerGetRange answerRange = mLibObject.HartExchange(new HartRequestGetRange(answer.LongId)) as HartAnswerGetRange;
            if ((bool)answerRange)
            {
              info.SerialNumber = answerRange.SerialNumber;
              info.Units = (HartUnits)answerRange.Units;
              info.Urv = answerRange.Urv;
              info.Lrv = answerRange.Lrv;
              info.Span = answerRange.Span;
            }

            devices.Add(info);
            // A device at address 0 ends the scan at once. For example, with devices at addresses
            // 0 and 3, only address 0 is listed; addresses 1 to 15 are polled only when address 0
            // does not answer.
            if (address == 0)
            {
              break;
            }
          }
        }
        // The final status shows 16 of 16 even when the scan stopped early at address 0.
        Statuses.Instance.Show(16, 16, mLibObject.PluginInfo, "Поиск завершён");
        mWorker.EnqueueSyncMethod(
          delegate()
          {
            lock (mDevices)
            {
              // Clearing before adding makes a rescan replace the previous results instead of
              // appending to them.
              mDevices.Clear();
              foreach (HartDeviceInfo device in devices)
              {
                mDevices.Add(device);
              }
            }
            // Binding the grid after filling shows the new rows, and the resulting selection
            // change lets OnHartDeviceSelect build the detail panel.
            dgvDevices.DataSource = mDevices;
          }
        );
      }
      );
    }


    private void AppendLog(string message)
    {
    }


    private void OnHartDeviceSelect(object sender, EventArgs e)
    {
      // The previous detail control is disposed before a new one is made, so Panel2 holds at most
      // one of them.
      if (mControlInfo != null)
      {
        mControlInfo.Dispose();
        mControlInfo = null;
      }

      if (dgvDevices.CurrentRow != null)
      {
        // Rows are bound to mDevices, so each bound item is the HartDeviceInfo collected for that
        // address.
        HartDeviceInfo info = dgvDevices.CurrentRow.DataBoundItem as HartDeviceInfo;
        mControlInfo = new ControlHartDeviceInfo(mLibObject, info);
        splitContainerDevices.Panel2.Controls.Add(mControlInfo);
        mControlInfo.Dock = DockStyle.Fill;
      }
    }


    static public ModeDescriptor GetDescriptor()
    {
      ModeDescriptor info = new ModeDescriptor("HART"
                                              ,"Работа с датчиками по протоколу HART"
                                              ,Properties.Resources.icon_hart
                                              ,typeof(ControlHart)
                                              );

      return info;
    }
  }
}
