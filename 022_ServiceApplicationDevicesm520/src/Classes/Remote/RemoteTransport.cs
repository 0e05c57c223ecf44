using System;
using System.Runtime.Remoting.Lifetime;
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Classes.Remote
{
	/// <summary>
	/// Транспортный уровень для удаленного устройства.
	/// </summary>
	[Serializable()]
	public class RemoteTransport : MarshalByRefObject, ITransportProtocol, IDisposable
	{
		/// <summary>
		/// Локальный транспортный уровень.
		/// </summary>
		[NonSerialized()] private LocalHidTransport mLocalTransport;

		/// <summary>
		/// Объект сихронизации.
		/// </summary>
		[NonSerialized()] private object mLocker;

		/// <summary>
		/// Конструктор.
		/// </summary>
		public RemoteTransport()
		{
			mLocalTransport = new LocalHidTransport();
			mLocker = new object();
		}

		/// <summary>
		/// Открытие устройство.
		/// </summary>
		/// <param name="path">Путь к устройству.</param>
		/// <returns>Открыто ли устройство.</returns>
		public bool Open(string path)
		{
			lock (mLocker)
			{
				// The field is null after Dispose, and then calls return false instead of
				// throwing.
				if (mLocalTransport != null)
				{
					return mLocalTransport.Open(path);
				}
			}
			return false;
		}

		/// <summary>
		/// Закрытие устройства.
		/// </summary>
		public void Close()
		{
			lock (mLocker)
			{
				if (mLocalTransport != null)
				{
					mLocalTransport.Close();
				}
			}
		}

		/// <summary>
		/// Открыто ли устройство.
		/// </summary>
		public bool IsOpen
		{
			get
			{
				lock (mLocker)
				{
					if (mLocalTransport != null)
					{
						return mLocalTransport.IsOpen;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Отправка данных.
		/// </summary>
		/// <param name="data">Данные.</param>
		/// <returns>Успешность отправки.</returns>
		public bool Send(byte[] data)
		{
			lock (mLocker)
			{
				if (mLocalTransport != null)
				{
					return mLocalTransport.Send(data);
				}
			}
			return false;
		}

		/// <summary>
		/// Ожидание ответа.
		/// </summary>
		/// <param name="timeout">Длительность ожидания.</param>
		/// <returns>Признак наличия ответа.</returns>
		public bool WaitAnswer(int timeout)
		{
			lock (mLocker)
			{
				if (mLocalTransport != null)
				{
					return mLocalTransport.WaitAnswer(timeout);
				}
			}
			return false;
		}

		/// <summary>
		/// Получение данных.
		/// </summary>
		/// <param name="data">Полученные данные.</param>
		/// <returns>Успешность приема.</returns>
		public bool Receive(out byte[] data)
		{
			lock (mLocker)
			{
				if (mLocalTransport != null)
				{
					return mLocalTransport.Receive(out data);
				}
			}
			// The out value must be assigned; an empty array is returned rather than null.
			data = new byte[0];
			return false;
		}

		/// <summary>
		/// Проверка активности данного транспортного уровня.
		/// Метод выполняется только для удаленных транспортов.
		/// </summary>
		/// <returns>true, если аренда продлена, 
		/// false в противном случае.</returns>
		public bool Ping()
		{
			// Gives a remote caller another minute. Returns false when the object has no lease.
			ILease lease = (ILease)GetLifetimeService();
			if (lease != null)
			{
				lease.Renew(TimeSpan.FromMinutes(1));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Освобождение ресурсов.
		/// </summary>
		public void Dispose()
		{
			// The device is closed first; the null field turns later calls into no-ops.
			Close();
			mLocalTransport.Dispose();
			mLocalTransport = null;
		}

		/// <summary>
		/// Инициализация собственных полей для настройки InitializeLifetimeService.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			ILease lease = (ILease)base.InitializeLifetimeService();
			// Lease settings can be changed only in the Initial state, so they are set once, at
			// first activation.
			if (lease.CurrentState == LeaseState.Initial)
			{
				// Without calls or renewals the object expires 30 seconds after activation. Each
				// call leaves at least 30 seconds, and sponsors get up to a minute to answer.
				lease.InitialLeaseTime = TimeSpan.FromSeconds(30);
				lease.SponsorshipTimeout = TimeSpan.FromMinutes(1);
				lease.RenewOnCallTime = TimeSpan.FromSeconds(30);
			}
			return lease;
		}
	}
}
