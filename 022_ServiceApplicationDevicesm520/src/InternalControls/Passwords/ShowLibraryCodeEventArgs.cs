/*
 * Event arguments that, when constructed, look up one plugin by a fixed GUID through
 * Plugins.Instance and expose the result read-only as PluginCodesInfo.
 */
using System;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.m520.InternalControls.Passwords
{
    public class ShowLibraryCodeEventArgs : EventArgs
    {
        readonly IPluginInfo mPluginCodeInfo;

        public ShowLibraryCodeEventArgs()
        {
            mPluginCodeInfo = Plugins.Instance.GetById(new Guid("{0C4B815C-0CCA-47f7-A853-EF99CF86AE46}"));
        }

        public IPluginInfo PluginCodesInfo
        {
            get { return mPluginCodeInfo; }
        }
    }
}
