using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ServiceApplication.Core;
using ServiceApplication.Devices.m520.Driver;

namespace ServiceApplication.Devices.m520.Classes
{
    /// <summary>
    /// Представляет список записей для диагностики ошибок.
    /// </summary>
    public class FailuresLogger
    {
        private Selroren520 mLibObject;
        private Guid mStatusErrorId;
        private Queue<ExchangeFailedEventArgs> mFailuresList;

        public FailuresLogger(Selroren520 libObject)
        {
            mLibObject = libObject;
            // new Guid() is the all-zero value, so every logger instance posts its status message
            // under the same identifier.
            mStatusErrorId = new Guid();
            mFailuresList = new Queue<ExchangeFailedEventArgs>();
        }

        /// <summary>
        /// Метод юользователя для регистрации ошибок работы объекта.
        /// </summary>
        /// <param name="sender">Источник ошибки.</param>
        /// <param name="args">Данные об ошибке.</param>
        public void FailureLog(object sender, ExchangeFailedEventArgs args)
        {
            // Reads Request, Answer and Time from args without null checks, so a failure with no
            // answer object throws here before it is queued.
            Statuses.Instance.SetMessage(String.Format("{0}: {1} - {2} ({3:HH:mm:ss})",
                    mLibObject.InstanceName, args.Request.Code, args.Answer.Status,
                    args.Time), mStatusErrorId);
            // The queue has no size limit; entries stay until Clear is called.
            mFailuresList.Enqueue(args);
        }

        /// <summary>
        /// Returns a snapshot copy, so callers can iterate it while new failures keep being
        /// enqueued.
        /// </summary>
        public ExchangeFailedEventArgs[] List
        {
            get { return mFailuresList.ToArray(); }
        }

        public void Clear()
        {
            mFailuresList.Clear();
        }
    }
}
