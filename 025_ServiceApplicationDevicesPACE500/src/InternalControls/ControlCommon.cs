/*
 * Builds a panel with a polling-address spinner (0 to 15) and a button, connecting the given
 * exchanger as the panel is created; clicking the button just shows a status message, and a static
 * method returns the panel's mode descriptor.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Devices.PACE5000.InternalControls.Menu;

namespace ServiceApplication.Devices.PACE5000.InternalControls
{
  public partial class ControlCommon : UserControl
  {
    public ControlCommon(Pace5k Exchanger)
    {
      InitializeComponent();
      numShortId.Value = 0;
      // The exchanger is connected here but not stored, so nothing else in this class can use it.
      Exchanger.Connect();
    }

    private void OnClick(object sender, EventArgs e)
    {
      {
        // The spinner value is never read; the click only posts status 0 with a fixed message.
        if (sender == bSetShortId)
          Statuses.Instance.Show(0, "Нет ответа");
      }
    }

    public static ModeDescriptor GetDescriptor()
    {
      ModeDescriptor result = new ModeDescriptor("Работа с контроллером", "Работа с контроллером", null,
        typeof(ControlCommon));
      return result;
    }
  }
}
