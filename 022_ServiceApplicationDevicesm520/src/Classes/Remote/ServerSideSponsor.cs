using System;
using System.Runtime.Remoting.Lifetime;

namespace ServiceApplication.Devices.m520.Classes.Remote
{
    /// <summary>
    /// Спонсор в формируемой на удалённом узле среде выполнения
    /// </summary>
    [Serializable]
    public class ServerSideSponsor : MarshalByRefObject, ISponsor
    {
        private DateTime mLastTime;

        /// <summary>
        /// Конструктор
        /// </summary>
        public ServerSideSponsor()
        {
            mLastTime = DateTime.Now;
        }

        /// <summary>
        /// Обновление арендного срока службы
        /// </summary>
        /// <param name="lease"></param>
        /// <returns></returns>
        public TimeSpan Renewal(ILease lease)
        {
            // The lease is extended by one minute only while the user renewed it within the last
            // minute; returning zero lets the lease expire and the object be collected.
            if (lease.CurrentState == LeaseState.Renewing &&
                mLastTime.AddMinutes(1) > DateTime.Now)
            {
                return TimeSpan.FromMinutes(1);
            }
            else
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Инициализация сроков жизни
        /// </summary>
        /// <returns>нулевая арендная ссылка</returns>
        public override object InitializeLifetimeService()
        {
            // A null lease keeps the sponsor itself alive for the lifetime of the domain, so it
            // cannot expire while it is sponsoring other objects.
            return null;
        }

        /// <summary>
        /// Обновление по информации пользователя
        /// </summary>
        public void RenewalByUser()
        {
            // Each call restarts the one-minute window checked in Renewal.
            mLastTime = DateTime.Now;
        }
    }
}
