/*
 * Transport contract: connect, report link state, swap one HART request for its answer, and supply
 * a discovery control.
 */
using ServiceApplication.Core;
using System.Windows.Forms;

namespace ServiceApplication.Hart {
    public interface IHartCommunicator {
        ExchangeResult Connect();
        bool IsConnected { get; }
        ExchangeResult Disconnect();
        HartAnswerBase HartExchange(HartRequestBase request);

        Control GetHartDiscoveryControl();
        bool HartConnect(ulong longID);
    }
}
