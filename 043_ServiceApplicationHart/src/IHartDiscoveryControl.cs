/*
 * UI control contract giving the chosen device by long-ID string or index, with a change event.
 */
using ServiceApplication.Core;
using System;


namespace ServiceApplication.Hart {
    public interface IHartDiscoveryControl {
        string GetSelectedLongId();

        event EventHandler SelectedDeviceChanged;

        void SetExchanger(Object Exchanger);

        int GetSelectedIndex();
    }
}
