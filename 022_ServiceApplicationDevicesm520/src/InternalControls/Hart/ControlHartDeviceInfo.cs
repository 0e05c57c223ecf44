using System;
using System.Windows.Forms;

using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Hart;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.Hart
{
  /// <summary>
  /// Подробности о найденном HART-датчике и его текущие показания (команды 1 и 2 через калибратор).
  /// </summary>
  [System.ComponentModel.ToolboxItem(false)]
  public class ControlHartDeviceInfo : UserControl
  {
    private Selroren520 mLibObject;
    private HartDeviceInfo mInfo;
    private ThreadWorker mWorker;
    private TextBox tbInfo;
    private Label lMeasure;
    private Button bMeasure;

    public ControlHartDeviceInfo(Selroren520 libObject, HartDeviceInfo info)
    {
      mLibObject = libObject;
      mInfo = info;
      mWorker = new ThreadWorker();

      tbInfo = new TextBox { Name = "tbInfo", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
      lMeasure = new Label { Name = "lMeasure", Dock = DockStyle.Bottom, Height = 40, Text = string.Empty };
      bMeasure = new Button { Name = "bMeasure", Dock = DockStyle.Bottom, Text = "Считать показания", Height = 28 };
      bMeasure.Click += OnMeasure;
      Controls.Add(tbInfo);
      Controls.Add(lMeasure);
      Controls.Add(bMeasure);

      // Each field is one line of the read-only text box, built once from the info passed in.
      tbInfo.Text = string.Join(Environment.NewLine, new[] {
        string.Format("Адрес опроса: {0}", info.ShortAddress),
        string.Format("Идентификатор: {0:X10}", info.LongId),
        string.Format("Производитель: {0}", info.ManufacturerName),
        string.Format("Тип прибора: {0}", info.DeviceTypeName),
        string.Format("Заводской номер сенсора: {0}", info.SerialNumber),
        string.Format("Метка: {0}", info.Tag),
        string.Format("Описание: {0}", info.Descriptor),
        string.Format("Дата: {0:d}", info.Date),
        string.Format("Сообщение: {0}", info.Message),
        string.Format("Пределы сенсора: {0:F3}...{1:F3} {2}, мин. диапазон {3:F3}", info.Lrv, info.Urv,
          GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(info.Units), info.Span),
        string.Format("Преамбул: {0}; версии: команд {1}/{2}, ПО {3}, аппаратная {4}",
          info.PreamblesCount, info.UniversalCommandsVersion, info.SpecificCommandsVersion, info.SoftwareVersion, info.HardwareVersion),
      });
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        mWorker.Dispose();
      base.Dispose(disposing);
    }

    private void OnMeasure(object sender, EventArgs e)
    {
      // The id is copied before queuing, so the worker uses it and not the field.
      ulong id = mInfo.LongId;
      mWorker.EnqueueAsyncMethod(() =>
      {
        string text = "Нет ответа";
        // Both requests are always sent, one after the other, on the worker thread.
        var pv = mLibObject.HartExchange(new HartRequestGetPV(id)) as HartAnswerGetPV;
        var current = mLibObject.HartExchange(new HartRequestGetIandPercents(id)) as HartAnswerGetIandPercents;
        // Current is shown only when PV succeeded. A failed PV shows "Нет ответа" even if the
        // current request answered.
        if ((bool)pv)
        {
          text = string.Format("Давление: {0:F4} {1}", pv.Value,
            GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString((HartUnits)pv.UnitsCode));
          if ((bool)current)
            text += string.Format(Environment.NewLine + "Ток: {0:F3} мА, {1:F1} % диапазона", current.Current, current.RangePercents);
        }
        mWorker.EnqueueSyncMethod(() => { lMeasure.Text = text; });
      });
    }
  }
}
