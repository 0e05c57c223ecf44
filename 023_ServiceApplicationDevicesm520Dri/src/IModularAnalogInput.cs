/*
 * Pairs command requests with their answer types for the CommandsIMeas group, and holds
 * Driver520Answer, the base that splits a received frame into a status and a payload.
 * Driver520.Exchange calls a request's CreateAnswer with each received buffer. The answer's base
 * constructor checks the frame, then the subclass checks the payload length and decodes fields.
 * Any mismatch clears Parsed, so Exchange tries again while RepeatTimes lasts. Requests put their
 * arguments in Data, and GetPacket adds the code and the payload length in front of them.
 */
using System.Collections.Generic;
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
	public class Driver520IMeasRequestMeas : Driver520Request
	{
		public Driver520IMeasRequestMeas()
		{
			Code = new CommandCode(CommandsIMeas.Meas);
		}
		internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520IMeasAnswerMeas(driver, request, array, length);
		}
	}
	/// Класс предназначен для хранения общих ответов на различные запросы. Ответ наследуется для получения специфичного представителя ответа
	public class Driver520Answer
	{
		protected byte[] Data
		{
			get;
			set;
		}
		/// <summary>
		/// Exchange returns this empty answer when nothing was received. Parsed is set while Status
		/// still holds its zero default, so the setter briefly writes ParseFailed. The later
		/// assignment then leaves Status at Timeout.
		/// </summary>
		internal Driver520Answer()
		{
			mDriver = null;
			mRequest = null;
			Parsed = false;
			Data = new byte[0];
			Status = CommandStatus.Timeout;
		}
		/// <summary>
		/// The frame is read this way: bytes 0..1 are not examined, bytes 2..3 give the payload
		/// length, and bytes 4..5 carry the status, of which only the low byte is kept. The payload
		/// starts at offset 6. Example: a length of 11 with a length field of 5 passes 5 &lt;= 11 -
		/// 6, so bytes 6..10 are copied into Data.
		/// </summary>
		internal Driver520Answer(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : this()
		{
			mDriver = driver;
			mRequest = request;

			if (length >= 6)
			{
				// The length field is signed. A negative value makes the array constructor throw,
				// which Exchange catches and reports. A value larger than the bytes actually
				// received leaves the answer unparsed.
				int bufferSize = System.BitConverter.ToInt16(recvBuffer, 2);
				Status = (CommandStatus)(byte)System.BitConverter.ToInt16(recvBuffer, 4);
				// Extra bytes after the declared payload are ignored; only a frame shorter than
				// the declared payload fails.
				if (bufferSize <= length - 6)
				{
					byte[] data = new byte[bufferSize];

					for (int i = 0; i < bufferSize; i++)
						data[i] = recvBuffer[6 + i];

					Data = data;
					Parsed = true;
				}
			}

			// A frame shorter than 6 bytes, or one whose payload is too short, ends here with
			// Status ParseFailed, which overwrites any status byte read above.
			if (!Parsed)
				Status = CommandStatus.ParseFailed;
		}

		/// <summary>
		/// Код, полученный при выполнении команда.
		/// </summary>
		public CommandStatus Status { get; protected set; }

		/// <summary>
		/// Парсит ли ответ?
		/// </summary>
		public bool Parsed
		{
			get { return mIsParsed; }
			// Clearing Parsed replaces Status with ParseFailed only when its numeric value is
			// zero. Any other status, such as one reported by the device, stays as it was, and the
			// bool conversion below looks only at Status.
			set
			{
				if (!value && (byte)Status == 0)
					Status = CommandStatus.ParseFailed;

				mIsParsed = value;
			}
		}

		//! Переменные
		private bool mIsParsed;   //!< Парсится ли ответ

		//!Защищенные переменные

		protected IDriver520 mDriver;   //!< Драйвер, который выполнял данный ответ
		protected Driver520Request mRequest; //!< запрос, ответ на который принят

		/// <summary>
		/// Exchange uses this conversion to decide whether to raise ExchangeFailed; a null answer
		/// counts as failed.
		/// </summary>
		public static implicit operator bool(Driver520Answer m)
		{
			if (m == null)
				return false;

			return m.Status == CommandStatus.Success;
		}
	}
	public class Driver520IMeasAnswerMeas : Driver520Answer
	{
		/// <summary>
		/// Expects exactly 5 payload bytes: a float at offset 0, in the host byte order that
		/// BitConverter uses, and a flag byte at offset 4 where any nonzero value means Overload.
		/// </summary>
		internal Driver520IMeasAnswerMeas(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
		{
			if (Parsed)
			{
				if (Data.Length == 5)
				{
					Value = System.BitConverter.ToSingle(Data, 0);
					Overload = Data[4] != 0;
				}
				else
					Parsed = false;
			}
		}
		public float Value
		{
			get;
			private set;
		}
		public bool Overload
		{
			get;
			private set;
		}
	}
	public class Driver520IMeasRequestSetZero : Driver520Request
	{
		/// <summary>
		/// The float is sent as 4 bytes, so the packet is 2 code bytes, 2 length bytes and 4 data
		/// bytes, 8 in total.
		/// </summary>
		public Driver520IMeasRequestSetZero(float standard)
		{
			Code = new CommandCode(CommandsIMeas.SetZero);
			Data.AddRange(System.BitConverter.GetBytes(standard));
		}
		internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520IMeasAnswerSetZero(driver, request, array, length);
		}
	}
	public class Driver520IMeasAnswerSetZero : Driver520Answer
	{
		/// <summary>
		/// This answer only acknowledges the command, so a nonempty payload counts as a parse
		/// failure. The other Set answers in this group check the same way.
		/// </summary>
		internal Driver520IMeasAnswerSetZero(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
		{
			if (Parsed && Data.Length != 0)
				Parsed = false;
		}
	}
	public class Driver520IMeasRequestGetAdc : Driver520Request
	{
		public Driver520IMeasRequestGetAdc()
		{
			Code = new CommandCode(CommandsIMeas.GetAdc);
		}
		internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520IMeasAnswerGetAdc(driver, request, array, length);
		}
	}
	public class Driver520IMeasAnswerGetAdc : Driver520Answer
	{
		/// <summary>
		/// Expects 8 payload bytes: two unsigned 32-bit values at offsets 0 and 4. With any other
		/// length, both stay 0.
		/// </summary>
		internal Driver520IMeasAnswerGetAdc(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
		{
			if (Parsed)
			{
				if (Data.Length == 8)
				{
					AdcI = System.BitConverter.ToUInt32(Data, 0);
					AdcT = System.BitConverter.ToUInt32(Data, 4);
				}
				else
					Parsed = false;
			}
		}
		public uint AdcI
		{
			get;
			private set;
		}
		public uint AdcT
		{
			get;
			private set;
		}
	}
	public class Driver520IMeasRequestSetCoeffShift : Driver520Request
	{
		public Driver520IMeasRequestSetCoeffShift(float standard)
		{
			Code = new CommandCode(CommandsIMeas.SetCoeffShift);
			Data.AddRange(System.BitConverter.GetBytes(standard));
		}
		internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520IMeasAnswerSetCoeffShift(driver, request, array, length);
		}
	}
	public class Driver520IMeasAnswerSetCoeffShift : Driver520Answer
	{
		internal Driver520IMeasAnswerSetCoeffShift(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
		{
			if (Parsed && Data.Length != 0)
				Parsed = false;
		}
	}
	public class Driver520IMeasRequestSetCoeffScale : Driver520Request
	{
		public Driver520IMeasRequestSetCoeffScale(float standard)
		{
			Code = new CommandCode(CommandsIMeas.SetCoeffScale);
			Data.AddRange(System.BitConverter.GetBytes(standard));
		}
		internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520IMeasAnswerSetCoeffScale(driver, request, array, length);
		}
	}
	public class Driver520IMeasAnswerSetCoeffScale : Driver520Answer
	{
		internal Driver520IMeasAnswerSetCoeffScale(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
		{
			if (Parsed && Data.Length != 0)
				Parsed = false;
		}
	}
	public class Driver520IMeasRequestGetCoeffs : Driver520Request
	{
		public Driver520IMeasRequestGetCoeffs()
		{
			Code = new CommandCode(CommandsIMeas.GetCoeffs);
		}
		internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520IMeasAnswerGetCoeffs(driver, request, array, length);
		}
	}
	public class Driver520IMeasAnswerGetCoeffs : Driver520Answer
	{
		internal Driver520IMeasAnswerGetCoeffs(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
		{
			// This is created before the length check, so CalibrationData is never null, even when
			// the parse fails.
			CalibrationData = new IUmeasCalibrationData();
			if (Parsed)
			{
				// The payload must match the calibration structure size exactly; its bytes are
				// copied one by one into the structure's Bytes array.
				if (Data.Length == IUmeasCalibrationData.Size)
				{
					for (int i = 0; i < IUmeasCalibrationData.Size; i++)
						CalibrationData.Bytes[i] = Data[i];
				}
				else
					Parsed = false;
			}
		}
		public IUmeasCalibrationData CalibrationData
		{
			get;
			private set;
		}
	}
	public class Driver520IMeasRequestSetCoeffs : Driver520Request
	{
		public Driver520IMeasRequestSetCoeffs(IUmeasCalibrationData calibrationData)
		{
			Code = new CommandCode(CommandsIMeas.SetCoeffs);
			// Sends exactly IUmeasCalibrationData.Size bytes taken from calibrationData.Bytes, the
			// same size the GetCoeffs answer requires.
			for (int i = 0; i < IUmeasCalibrationData.Size; i++)
			{
				Data.Add(calibrationData.Bytes[i]);
			}
		}
		internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520IMeasAnswerSetCoeffs(driver, request, array, length);
		}
	}
	public class Driver520IMeasAnswerSetCoeffs : Driver520Answer
	{
		internal Driver520IMeasAnswerSetCoeffs(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length) : base(driver, request, recvBuffer, length)
		{
			if (Parsed && Data.Length != 0)
				Parsed = false;
		}
	}
}
