using System;
using System.IO.Ports;
using System.Threading;
using System.Text;

namespace ServiceApplication.Devices.DistoD8.MetrologyPart
{
	/// <summary>
	/// Драйвер лазерного дальномера DistoD8.
	/// </summary>
	public class DistoD8Driver : IDisposable
	{
		/// <summary>
		/// В метрах.
		/// </summary>
		public bool IsMetricUnits { get; private set; }

		/// <summary>
		/// Расстояние.
		/// </summary>
		public double Distance { get; private set; }

		/// <summary>
		/// Серийный номер.
		/// </summary>
		public string SerialNumber { get; private set; }

		/// <summary>
		/// Тип.
		/// </summary>
		public string Type { get; private set; }

		/// <summary>
		/// Версия.
		/// </summary>
		public string Version { get; private set; }

		#region command_constants // Константы команд

		/// <summary>
		/// Команда Действие - Измерить.
		/// </summary>
		public const string MEASURE_COMMAND = "h\r\n";
		/// <summary>
		/// Команда Действие - Проверить посылкой "a".
		/// </summary>
		public const string PING_COMMAND = "a\r\n";
		/// <summary>
		/// Ответ на Проверку.
		/// </summary>
		public const string PING_RECEIVE = "?\r\n";
		/// <summary>
		/// Получение типа и версии.
		/// </summary>
		public const string TYPE_VERSION_COMMAND = "N00N\r\n";
		/// <summary>
		/// Получение серийного номера.
		/// </summary>
		public const string SERIAL_NUMBER_COMMAND = "N02N\r\n";

		/// <summary>
		/// Таймаут порта на чтение, запись в мс.
		/// </summary>
		public const int SERIAL_PORT_MILLISECONDS_TIMEOUT = 100;
		/// <summary>
		/// Пауза в ожидании получения данных в мс.
		/// </summary>
		public const int RECEIVE_WAITING_MILLISECONDS_PAUSE = 300;
		/// <summary>
		/// Таймаут в ожидании получения данных в мс.
		/// </summary>
		public const int RECEIVE_WAITING_MILLISECONDS_TIMEOUT = 2000;
		/// <summary>
		/// Пауза перед отправкой команды в мс.
		/// </summary>
		public const int SERIAL_PORT_ACTION_DELAY = 10;

		#endregion

		#region common_methods // Общие методы

		#region static // Статика

		#region init // Инициализация

		/// <summary>
		/// Сброс параметров результатов измерений.
		/// </summary>
		private void ResetParams()
		{
			IsMetricUnits = false;
			Distance = 0d;
			Type = string.Empty;
			Version = string.Empty;
			SerialNumber = string.Empty;
		}

		#endregion

		#region high_level_module // Высокоуровневые методы

		/// <summary>
		/// Отправка сообщения.
		/// </summary>
		/// <param name="send">Строка отправки.</param>
		private void Send(string send)
		{
			var sendBytes = Encoding.ASCII.GetBytes(send);
			SerialPort.Write(sendBytes, 0, sendBytes.Length);
		}

		/// <summary>
		/// Прием сообщения.
		/// </summary>
		/// <returns>Строка принятого ответа.</returns>
		private string Receive()
		{
			var receiveBytesAll = new byte[1024];
			// With nothing buffered this throws a TimeoutException after the 100 ms read timeout;
			// a reply longer than 1024 bytes is cut off.
			var readCount = SerialPort.Read(receiveBytesAll, 0, receiveBytesAll.Length);

			var receiveBytes = new byte[readCount];
			for (var i = 0; i < readCount; i++)
			{
				receiveBytes[i] = receiveBytesAll[i];
			}
			return Encoding.ASCII.GetString(receiveBytes);
		}

		#endregion


		#region low_level_module // Низкоуровневые методы

		/// <summary>
		/// Отправка и прием сообщений.
		/// </summary>
		/// <param name="send">Строка-команда.</param>
		/// <returns>Строка-ответ.</returns>
		private string SendReceive(string send)
		{
			Thread.Sleep(SERIAL_PORT_ACTION_DELAY);
			Send(send);
			WaitFirstByte();
			// The fixed pause lets a multi-byte reply keep arriving after its first byte before
			// stability is checked.
			Thread.Sleep(RECEIVE_WAITING_MILLISECONDS_PAUSE);
			WaitStability();
			return Receive();
		}

		/// <summary>
		/// Ожидание стабильного получения данных.
		/// </summary>
		private void WaitStability()
		{
			var dateStart = DateTime.Now;
			var timeout = TimeSpan.FromMilliseconds(RECEIVE_WAITING_MILLISECONDS_TIMEOUT);
			// Ожидание до окончания таймаута
			while (DateTime.Now - dateStart <= timeout)
			{
				// The reply counts as complete once the buffered byte count stays the same across
				// one pause; if it keeps growing, the loop gives up after the timeout and whatever
				// has arrived is read.
				var bytesToRead1 = SerialPort.BytesToRead;
				Thread.Sleep(RECEIVE_WAITING_MILLISECONDS_PAUSE);
				var bytesToRead2 = SerialPort.BytesToRead;
				if (bytesToRead1 == bytesToRead2) return;
			}
		}

		/// <summary>
		/// Ожидание первого байта данных.
		/// </summary>
		private void WaitFirstByte()
		{
			var dateStart = DateTime.Now;
			var timeout = TimeSpan.FromMilliseconds(RECEIVE_WAITING_MILLISECONDS_TIMEOUT);
			// Ожидание до окончания таймаута и первого полученного байта
			while (DateTime.Now - dateStart <= timeout && SerialPort.BytesToRead == 0)
			{
			}
		}

		/// <summary>
		/// Проверка доступности (посылкой "a").
		/// </summary>
		/// <returns>Устройство ответило?</returns>
		private bool Ping()
		{
			var receivedStr = SendReceive(PING_COMMAND);
			return receivedStr.Contains(PING_RECEIVE);
		}

		/// <summary>
		/// Чтение серийного номера.
		/// </summary>
		private void ReadSerialNumber()
		{
			var str = ReadData(SERIAL_NUMBER_COMMAND, "12....+");
			// Unlike the type and version, an empty result is not checked here, so a missing reply
			// leaves the serial number empty.
			SerialNumber = str.TrimStart('0');
		}

		/// <summary>
		/// Чтение типа и версии.
		/// </summary>
		private void ReadTypeAndVersion()
		{
			var str = ReadData(TYPE_VERSION_COMMAND, "13....+");
			if (!string.IsNullOrEmpty(str))
			{
				// Data is eight characters: the first four are the type, the next four the
				// version, each with leading zeros removed.
				Type = str.Substring(0, 4).TrimStart('0');
				Version = str.Substring(4, 4).TrimStart('0');
			}
		}

		/// <summary>
		/// Чтение данных ответа устройства.
		/// </summary>
		/// <param name="command">Команда.</param>
		/// <param name="receiveHeader">Заголовок ответа.</param>
		/// <param name="offset">Смещение в ответе.</param>
		/// <param name="length">Длина ответа.</param>
		/// <returns>Данные ответа.</returns>
		private string ReadData(string command, string receiveHeader, int offset = 7, int length = 8)
		{
			var receiveStr = SendReceive(command);
			// The header is matched as plain text with IndexOf, so each dot must appear literally
			// in the reply.
			var index1 = receiveStr.IndexOf(receiveHeader);
			if (index1 >= 0)
			{
				// This throws when the reply ends fewer than offset plus length characters after
				// the header; callers rely on their own catch for that case.
				return receiveStr.Substring(index1 + offset, length);
			}
			// Empty means the header was not found; callers treat empty as no data and keep their
			// current values.
			return string.Empty;
		}

		#endregion
		
		#endregion


		#region interface_implementation // Реализации интерфейсов

		#region IDisposable

		/// <summary>
		/// Закрытие.
		/// </summary>
		public void Dispose()
		{
			if (IsConnected)
			{
				Disconnect();
			}
		}

		#endregion

		#endregion

		#endregion


		#region dynamic // Динамика

		#region init // Инициализация

		/// <summary>
		/// Конструктор.
		/// </summary>
		public DistoD8Driver()
		{
			SerialPort = new SerialPort();
			SerialPort.ReadTimeout = SERIAL_PORT_MILLISECONDS_TIMEOUT;
			SerialPort.WriteTimeout = SERIAL_PORT_MILLISECONDS_TIMEOUT;
			SerialPort.BaudRate = 9600;
			SerialPort.DataBits = 8;
			SerialPort.Parity = Parity.None;
			SerialPort.StopBits = StopBits.One;

			ResetParams();
		}

		#endregion


		#region low_level_module // Низкоуровневые методы

		/// <summary>
		/// Последовательный порт.
		/// </summary>
		private SerialPort SerialPort { get; set; }

		/// <summary>
		/// Имя порта.
		/// </summary>
		public string PortName
		{
			get => SerialPort.PortName;
			set
			{
				// The port name cannot change on an open port, so the connection is closed first,
				// which also clears the read values.
				if (IsConnected) Disconnect();
				SerialPort.PortName = value;
			}
		}

		/// <summary>
		/// Подключен?
		/// </summary>
		public bool IsConnected => SerialPort.IsOpen;

		#endregion


		#region high_level_module // Высокоуровневые методы

		/// <summary>
		/// Действие - Подключиться.
		/// </summary>
		public void Connect()
		{
			try
			{
				// Calling this again while connected does not ping or reread the device data.
				if (IsConnected) return;
				
				SerialPort.Open();
				var ping = Ping();
				if (ping)
				{
					ReadTypeAndVersion();
					ReadSerialNumber();
				}
				else
				{
					// A device that does not answer the ping leaves the port closed, so
					// IsConnected reports false afterwards.
					SerialPort.Close();
				}
			}
			catch (Exception)
			{
				// Any failure, including a timeout during the reads, closes the port; the caller
				// only sees it through IsConnected.
				if (SerialPort.IsOpen) SerialPort.Close();
			}
		}

		/// <summary>
		/// Действие - Отключиться.
		/// </summary>
		public void Disconnect()
		{
			if (!IsConnected) return;
			SerialPort.Close();
			// Results are cleared only when a real disconnect happens, not on a failed Connect.
			ResetParams();
		}

		#endregion


		#region service // Сервисные

		/// <summary>
		/// Измерить.
		/// </summary>
		/// <returns>Получено значение?</returns>
		public bool DoMeasure()
		{
			try
			{
				if (IsConnected)
				{
					// The data starts four characters after the header and runs eleven: two unit
					// characters, one skipped character, then two four-digit groups for the whole
					// and fractional parts.
					var str = ReadData(MEASURE_COMMAND, "31..", 4, 11);
					if (!string.IsNullOrEmpty(str))
					{
						var metricStr = str.Substring(0, 2);
						// Only the unit codes "00", "05" and "06" count as metric; any other code
						// leaves the flag false while the distance is still stored.
						IsMetricUnits = metricStr == "00" || metricStr == "05" || metricStr == "06";
						var distancePart1 = str.Substring(3, 4).TrimStart('0');
						var distancePart2 = str.Substring(7, 4).TrimStart('0');

						var d1 = !string.IsNullOrEmpty(distancePart1) ? Convert.ToDouble(distancePart1) : 0d;
						// The fraction field has four digits whatever leading zeros were trimmed, so
						// the divisor is 10^4: "0345" gives 345 / 10^4 = 0.0345.
						var d2 = !string.IsNullOrEmpty(distancePart2) ? Convert.ToDouble(distancePart2) / Math.Pow(10, 4) : 0d;
						Distance = d1 + d2;
						return true;
					}
				}
			}
			catch (Exception)
			{
				// ignored
			}
			return false;
		}

		#endregion


		#endregion
	}
}
