using System;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;

namespace ServiceApplication.Devices.m520.Classes.Remote
{
    /// <summary>
    /// Класс, запускающий сервер приложений, для общения с соседними приложениями по средствам .Net Remoting
    /// </summary>
    public class RemoteServer
    {
        /// <summary>
        /// Аргументы для отображения сообщений о работе движка
        /// </summary>
        public class LogEventArgs : EventArgs
        {
            public LogEventArgs(string message)
            {
                Message = message;
            }

            public string Message
            {
                get;
                private set;
            }
        } 

        private TcpServerChannel mChannel;
        private Object mLocker;
        private String mChannelName;
        private RemoteEnumerator mRemoteObject;

        /// <summary>
        /// A public field rather than an event, so any caller can replace or clear it. Null means
        /// log messages are dropped.
        /// </summary>
        public EventHandler<LogEventArgs> OnLog;        

        public RemoteServer()
        {
            mChannel = null;
            mLocker = new Object();
            mChannelName = "Selroren-520 Remoting Server";
            mRemoteObject = new RemoteEnumerator();
            mRemoteObject.Changed += OnRemoteObjectChanged;
        }

        /// <summary>
        /// Запуск сервера
        /// </summary>
        /// <param name="port"></param>
        public void Start(int port)
        {
            lock (mLocker)
            {
                // Start does nothing while a channel exists, so a second call with another port
                // keeps the first binding until Stop.
                if (mChannel == null)
                {
                    BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                    // Low is the restricted formatter level: clients cannot have arbitrary types
                    // deserialized on this side.
                    serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
                    mChannel = new TcpServerChannel(mChannelName, port, serverProvider);
                    // Publishes mRemoteObject under ChannelPage, so clients reach it at each
                    // channel URI plus "/" plus ChannelPage, as logged below.
                    RemotingServices.Marshal(mRemoteObject, ChannelPage);
                    ChannelServices.RegisterChannel(mChannel, false);
                    CallLog("Server started");

                    // Write defined URIs
                    ChannelDataStore cds = (ChannelDataStore)mChannel.ChannelData;
                    foreach (string uri in cds.ChannelUris)
                    {
                        CallLog(String.Format("URI: {0}/{1}", uri, ChannelPage));
                    }
                }
            }
        }

        /// <summary>
        /// Остановка сервера
        /// </summary>
        public void Stop()
        {
            lock (mLocker)
            {
                if (mChannel != null)
                {
                    // Undoes Start in reverse order: stop listening, disconnect the object,
                    // unregister the channel. Clearing mChannel lets Start open a new one.
                    mChannel.StopListening(null);
                    RemotingServices.Disconnect(mRemoteObject);
                    ChannelServices.UnregisterChannel(mChannel);
                    mChannel = null;
                    CallLog("Server stopped");
                }
            }
        }

        private void CallLog(String message)
        {
            if (OnLog != null) OnLog(this, new LogEventArgs(message));
        }

        public static String ChannelPage
        {
            get
            {
                // Формирование имени страницы
                PluginInfo info = new PluginInfo();
                String uid = info.Guid.ToString();
                // Braces are stripped so the page name is "RemoteEnumerator-" followed by the bare
                // plugin id. The name depends only on that id, so each side can build it without
                // exchanging it.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[\{\}]");
                uid = regex.Replace(uid, "");
                String name = "RemoteEnumerator-" + uid;
                return name;
            }
        }

        /// <summary>
        /// Обработчик события о запуске или останове нового процесса в работе
        /// </summary>
        void OnRemoteObjectChanged(object sender, EventArgs e)
        {
            int count = mRemoteObject.UsedCount;
            String message = String.Format("Clients count: {0}", count);
            CallLog(message);
        }
    }
}
