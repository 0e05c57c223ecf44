/*
 * Builds the GetScreenshot command with no payload and has the driver decode its reply as
 * Driver520RemoteAnswerGetScreenshot, which holds the 9600-byte image.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520RemoteRequestGetScreenshot : Driver520Request
  {
    public Driver520RemoteRequestGetScreenshot()
      : base()
    {
      this.Code = new CommandCode(CommandsRemote.GetScreenshot);
    }

    internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
    {
      return new Driver520RemoteAnswerGetScreenshot(driver, request, array, length);
    }
  }
}
