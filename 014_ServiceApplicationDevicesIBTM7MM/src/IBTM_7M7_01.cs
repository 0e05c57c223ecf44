/*
 * Reads temperature, humidity, supply voltage and pressure from a device over a serial line.
 * DoMeasure opens the port and sends one group request. It waits a fixed pause, reads the reply in
 * a single call and cuts fixed-width hex fields out of it, then reorders their byte pairs with
 * GetCorrectNumber and converts them with GetFloat or GetUShort into the public properties before
 * closing the port. One lock object guards the port and the readings, so measurements, connection
 * checks and port-name changes run one at a time.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Globalization;

namespace ServiceApplication.Devices.IBTM_7M.MetrologyPart
{
    public class IBTM_7M7_01 : IDisposable
    {
        public const string GET_TEMPERATURE_COMMAND = "$FFFFRR00000404\r";
        public const string GET_HUMIDITY_COMMAND = "$FFFFRR00040408\r";
        public const string GET_PRESSURE_COMMAND = "$FFFFRR000D0216\r";
        public const string GET_POWER_SUPPLY_VOLTAGE_COMMAND = "$FFFFRR0008040C\r";
        public const string GET_PARAMETERS_COMMAND = "$0001RR000010AA\r";

        /// <summary>
        /// Used for both ReadTimeout and WriteTimeout; a Read with nothing buffered after this time
        /// throws TimeoutException, which DoMeasure turns into a failed attempt.
        /// </summary>
        public const int SERIAL_PORT_MILLISECONDS_TIMEOUT = 100;
        /// <summary>
        /// Sleep between writing a request and reading the reply, so each DoMeasure attempt takes
        /// at least this long.
        /// </summary>
        public const int RECEIVE_WAITING_MILLISECONDS_PAUSE = 300;

        /// <summary>
        /// Created once in the constructor and reused; it is opened and closed inside each
        /// DoMeasure attempt.
        /// </summary>
        private SerialPort mSerialPort;

        /// <summary>
        /// Monitor locks are re-entrant, so CheckConnection can call DoMeasure while already
        /// holding this lock.
        /// </summary>
        private object mLocker;

        #region DEVICE-SPECIFIC METHODS

        // трансляция строк в байты
        private void Send(string send, SerialPort serialPort)
        {
            Byte[] message = System.Text.Encoding.ASCII.GetBytes(send);
            // Blocks until the bytes are written or throws TimeoutException after WriteTimeout.
            serialPort.Write(message, 0, message.Length);
        }

        // получение байтов и трансляция в строки
        private string Receive(SerialPort serialPort)
        {
            byte[] inBuffer = new byte[1024];
            // Read returns as soon as at least one byte is buffered, so a reply still arriving may
            // come back in part; the pause in SendReceive gives the device time to finish first.
            int len = serialPort.Read(inBuffer, 0, inBuffer.Length);

            // len - действительное число считанных байт - нужно скопировать в новый массив определённого размера
            byte[] message = new byte[len];
            for (int i = 0; i < len; i++)
            {
                message[i] = inBuffer[i];
            }

            return System.Text.Encoding.ASCII.GetString(message);
        }

        // обмен: посылка запроса и получение строки
        private string SendReceive(string send, SerialPort serialPort)
        {
            Send(send, serialPort);
            System.Threading.Thread.Sleep(RECEIVE_WAITING_MILLISECONDS_PAUSE); // пауза для ответа прибора
            return Receive(serialPort);
        }

        // обработка строки с числами - нужен порядок bigendian- число 91.27 = "42B63D71" - нужно "713DB642"
        private string GetCorrectNumber(string receive)
        {
            StringBuilder result = new StringBuilder();
            // Walks character pairs from the end, so "0A0B" becomes "0B0A": i=3 appends characters
            // 2 and 3, then i=1 appends characters 0 and 1; callers here pass 8 or 4 characters.
            for (int i = receive.Length - 1; i >= 1; i-=2)
            {
                result.Append(receive[i-1]);
                result.Append(receive[i]);
            }
            return result.ToString();
        }

        // значения температуры, влажности и напряжения
        private float GetFloat(string receive)
        {
            // The hex text becomes a 32-bit integer whose bits are reinterpreted as an IEEE 754
            // single; GetBytes and ToSingle use the same machine byte order, so "3F800000" yields
            // 1.0.
            uint num = uint.Parse(receive, System.Globalization.NumberStyles.AllowHexSpecifier);
            byte[] bytes = BitConverter.GetBytes(num);
            return BitConverter.ToSingle(bytes, 0);
        }

        // значение давления
        private ushort GetUShort(string receive)
        {
            // Parses four hex digits, e.g. "03E8" gives 1000; the result widens into the int
            // Pressure.
            return UInt16.Parse(receive, System.Globalization.NumberStyles.AllowHexSpecifier);
        }

        // инициализация порта
        private void InitSerialPort()
        {
            mSerialPort = new SerialPort();
            mSerialPort.BaudRate = 115200;
            mSerialPort.Parity = Parity.None;
            mSerialPort.DataBits = 8;
            mSerialPort.StopBits = StopBits.One;
            mSerialPort.ReadTimeout = SERIAL_PORT_MILLISECONDS_TIMEOUT;
            mSerialPort.WriteTimeout = SERIAL_PORT_MILLISECONDS_TIMEOUT;
        }

        #endregion

        #region PUBLIC VARS

        // температура
        public float Temperature { get; private set; }

        // влажность
        public float Humidity { get; private set; }

        // атм. давление
        public int Pressure { get; private set; }

        // напряжение питания 
        public float PuwerSupplyVoltage { get; private set; }

        // имя порта
        public string PortName
        {
            get
            {
                return mSerialPort.PortName;
            }
            set
            {
                // Taken so the name cannot change while DoMeasure is using the port.
                lock (mLocker)
                {
                    mSerialPort.PortName = value;
                }
            }
        }

        #endregion

        #region PUBLIC FUNCTIONS

        // конструктор
        public IBTM_7M7_01()
        {
            mLocker = new object();

            Temperature = 0;
            Humidity = 0;
            Pressure = 0;
            PuwerSupplyVoltage = 0;
            
            // инициализация порта
            InitSerialPort();
        }

        // выполнить измерения
        public bool DoMeasure(int trialCount = 1)
        {
            lock (mLocker)
            {
                bool result = false;

                // Stops at the first successful attempt; a trialCount of zero or less makes no
                // exchange and returns false.
                for (int i = 0; i < trialCount && result == false; i++)
                {
                    try
                    {
                        // открываем порт
                        if (!mSerialPort.IsOpen)
                        {
                            mSerialPort.Open();
                        }

                        // получаем все значения
                        string receivedGroupValuesStr = SendReceive(GET_PARAMETERS_COMMAND, mSerialPort);

                        // температуру
                        Temperature = GetFloat(GetCorrectNumber(receivedGroupValuesStr.Substring(7, 8)));

                        // влажность
                        Humidity = GetFloat(GetCorrectNumber(receivedGroupValuesStr.Substring(15, 8)));

                        // напряжение
                        PuwerSupplyVoltage = GetFloat(GetCorrectNumber(receivedGroupValuesStr.Substring(23, 8)));

                        // давление
                        Pressure = GetUShort(GetCorrectNumber(receivedGroupValuesStr.Substring(31, 4)));

                        // Reached only when every Substring and parse succeeded; a failure part
                        // way leaves properties set earlier in this attempt already updated.
                        result = true;
                    }
                    catch (Exception)
                    {
                        // Any exception, such as a timeout, a reply shorter than 35 characters or
                        // non-hex text, fails only this attempt and lets the loop try again.
                        result = false;
                    }
                    finally
                    {
                        // закрываем порт
                        if (mSerialPort.IsOpen)
                        {
                            // Runs after every attempt, so the port is closed whenever DoMeasure
                            // returns.
                            mSerialPort.Close();
                        }
                    }
                }

                return result;
            }
        }

        // проверить связь
        public bool CheckConnection(int trialCount = 1)
        {
            lock (mLocker)
            {
                // Temperature and humidity are saved and put back after the trial measurement
                // whether it succeeded or not; supply voltage and pressure keep what the trial
                // read.
                float tempVal = Temperature;
                float humVal = Humidity;
                bool result = DoMeasure(trialCount);
                Temperature = tempVal;
                Humidity = humVal;
                return result;
            }
        }

        #endregion

        // IDISPOSABLE METHODS

        public void Dispose()
        {
            // ничего не надо
        }
    }
}
