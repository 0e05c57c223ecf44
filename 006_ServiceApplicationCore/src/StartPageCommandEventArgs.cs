/*
 * Holds small shared start-page and updater types. These are a flag set for button visual states,
 * the arguments and delegate for start-page commands, a command contract, and an asynchronous
 * updater that reports through events.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;
using ServiceApplication.Security;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Each value is a distinct power of two, so states combine bitwise; for example, Hot | Pressed
    /// is 24, and None (0) means no flag is set.
    /// </summary>
    [Flags]
    public enum MyButtonStates
    {
        None        = 0,
        Disabled    = 1,
        Default     = 2,
        Normal      = 4,
        Hot         = 8,
        Pressed     = 16
    }

    public class StartPageCommandEventArgs
    {
        private string mCommand;
        private object[] mData;

        public string Command { get { return mCommand; } }
        public object[] Data { get { return mData; } }

        /// <summary>
        /// Stores the array reference as given, so Data returns that same array and changes to its
        /// elements are visible to every holder.
        /// </summary>
        public StartPageCommandEventArgs(string command, object[] data)
        {
            mCommand = command;
            mData = data;
        }
    }

    public interface ICommand
    {
        string Command { get; set; }
        object[] Data { get; set; }
    }

    public delegate void StartPageCommandHandler(object sender, StartPageCommandEventArgs args);

    /// <summary>
    /// Both operations are asynchronous; outcomes and download progress arrive only through the
    /// three events below.
    /// </summary>
    public interface IUpdater
    {
        void CheckNewUpdatesAsync();
        void GetFilesAsync(string downloadRootPath, System.Xml.XmlDocument doc);
        
        event EventHandler<CheckUpdateCompletedEventArgs> CheckUpdateCompleted;
        event EventHandler<FilesDownloadProgressEventArgs> FilesDownloadProgress;
        event EventHandler<FilesDownloadCompletedEventArgs> FilesDownloadCompleted;
    }
}
