/*
 * Defines request and answer pairs for HART modem commands. Each request sets its command Code,
 * appends a payload to Data, and uses its CreateAnswer override to build the matching answer type
 * from the received buffer. Each answer constructor first lets the Driver520Answer base parse the
 * buffer. If Parsed is still true, it checks that Data has the exact length its command expects,
 * decodes the fields, and clears Parsed on a length mismatch. Fields are set to defaults first, so
 * a failed answer still exposes readable values.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ServiceApplication.Devices.m520.Driver
{
	public class Driver520HartRequestGetHartState : Driver520Request
	{
		public Driver520HartRequestGetHartState()
		{
			Code = new CommandCode(CommandsHart.GetHartState);
		}
		/// <summary>
		/// Создает объект ответа и возвращает его, если объект создан.
		/// </summary>
		internal override Driver520Answer CreateAnswer( Classes.IDriver520 driver, Driver520Request request, byte[] array, int length )
		{
			return new Driver520HartAnswerGetHartState( driver, request, array, length );
		}
	}
	/// <summary>
	/// Класс объекта ответа интерфейса "Hart-модем"
	/// </summary>
	public class Driver520HartAnswerGetHartState : Driver520Answer
	{
		internal Driver520HartAnswerGetHartState(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length )
			: base(driver, request, recvBuffer, length )
		{
			// Disabled is the default. When the reply has exactly one byte, 0, 1 and 2 select a
			// state; any other byte keeps Disabled and leaves Parsed true.
			State = HartGeneratorState.Disabled;
			if( Parsed )
			{
				if (Data.Length == 1)
				{
					switch (Data[0])
					{
						case 0:
							State = HartGeneratorState.Disabled;
							break;
						case 1:
							State = HartGeneratorState.LogicOne;
							break;
						case 2:
							State = HartGeneratorState.LogicZero;
							break;
					}
				}
				else
				{
					Parsed = false;
				}
			}
		}

		public HartGeneratorState State { get; private set; }
	}

	public class Driver520HartRequestSetHartState : Driver520Request
	{
		public Driver520HartRequestSetHartState(HartGeneratorState state)
		{
			Code = new CommandCode(CommandsHart.SetHartState);
			// The state's numeric value becomes the single payload byte.
			Data.Add(Convert.ToByte(state));
		}
		/// <summary>
		/// Создает объект ответа и возвращает его, если объект создан.
		/// </summary>
		internal override Driver520Answer CreateAnswer( Classes.IDriver520 driver, Driver520Request request, byte[] array, int length )
		{
			return new Driver520HartAnswerSetHartState( driver, request, array, length );
		}
	}
	/// <summary>
	/// Класс объекта ответа интерфейса "Hart-модем"
	/// </summary>
	public class Driver520HartAnswerSetHartState : Driver520Answer
	{
		internal Driver520HartAnswerSetHartState( Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length )
			: base(driver, request, recvBuffer, length )
		{
			if( Parsed )
			{
				// A successful set is confirmed with an empty payload; any data at all marks the
				// answer unparsed.
				if (Data.Length != 0)
				{
					Parsed = false;
				}
			}
		}
	}

	public class Driver520HartRequestSendCommand : Driver520Request
	{
		public Driver520HartRequestSendCommand(byte[] packet)
		{
			Code = new CommandCode(CommandsHart.SendCommand);
			// The packet is forwarded unchanged as the whole payload.
			Data.AddRange(packet);
		}
		/// <summary>
		/// Создает объект ответа и возвращает его, если объект создан.
		/// </summary>
		internal override Driver520Answer CreateAnswer( Classes.IDriver520 driver, Driver520Request request, byte[] array, int length )
		{
			return new Driver520HartAnswerSendCommand( driver, request, array, length );
		}
	}
	/// <summary>
	/// Класс объекта ответа интерфейса "Hart-модем"
	/// </summary>
	public class Driver520HartAnswerSendCommand : Driver520Answer
	{
		internal Driver520HartAnswerSendCommand(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length )
			: base(driver, request, recvBuffer, length )
		{
			if( Parsed )
			{
				// An empty reply is treated as a timeout: Parsed is cleared and Status is set to
				// Timeout. A non-empty reply is exposed through Packet.
				if (Data.Length == 0)
				{
					Parsed = false;
					Status = CommandStatus.Timeout;
				}
			}
		}
		public byte[] Packet { get { return Data; } }
	}
	public class Driver520HartRequestGetDeviceId : Driver520Request
	{
		public Driver520HartRequestGetDeviceId(ulong hartAddress)
		{
			Code = new CommandCode(CommandsHart.GetDeviceId);
			// добавляем длинный адрес 
			var values = BitConverter.GetBytes(hartAddress);
			// Appends bytes 4 down to 0 of the address as BitConverter returns them, five bytes in
			// all. On a little-endian host this sends the low five bytes most significant first,
			// so 0x1122334455 goes out as 11 22 33 44 55. Bytes 5 to 7 are ignored.
			Data.Add(values[4]);
			Data.Add(values[3]);
			Data.Add(values[2]);
			Data.Add(values[1]);
			Data.Add(values[0]);
		}
		/// <summary>
		/// Создает объект ответа и возвращает его, если объект создан.
		/// </summary>
		internal override Driver520Answer CreateAnswer( Classes.IDriver520 driver, Driver520Request request, byte[] array, int length )
		{
			return new Driver520HartAnswerGetDeviceId( driver, request, array, length );
		}
	}
	/// <summary>
	/// Класс объекта ответа интерфейса "Hart-модем"
	/// </summary>
	public class Driver520HartAnswerGetDeviceId : Driver520Answer
	{
		internal Driver520HartAnswerGetDeviceId(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length )
			: base(driver, request, recvBuffer, length )
		{
			Found = false;
			ManufacturerId = 0;
			DeviceTypeId = 0;
			// This preamble count stays in place when the reply has the wrong length or reports no
			// device.
			Preambles = 6;	//6 значение по умолчанию из спецификации
			CommonVersion = 0;
			SpecificVersion = 0;
			SoftwareVersion = 0;
			HardwareVersion = 0;
			Flags = 0;
			Id = 0;

			if( Parsed )
			{
				if (Data.Length == 13)
				{
					// A zero first byte sets Found false and leaves the other fields at their
					// defaults, even though Parsed stays true.
					Found = !(Data[0] == 0);
					if (Found)
					{
						ManufacturerId = Data[1];
						DeviceTypeId = Data[2];
						Preambles = Data[3];
						CommonVersion = Data[4];
						SpecificVersion = Data[5];
						SoftwareVersion = Data[6];
						HardwareVersion = Data[7];
						Flags = Data[8];
						// Id is read from bytes 9 to 12 in host byte order.
						Id = BitConverter.ToUInt32(Data, 9);
					}
				}
				else
				{
					Parsed = false;
				}
			}
		}

		public bool Found { get; private set; }
		public int ManufacturerId { get; private set; }
		public int DeviceTypeId { get; private set; }
		public int Preambles { get; private set; }
		public int CommonVersion { get; private set; }
		public int SpecificVersion { get; private set; }
		public int SoftwareVersion { get; private set; }
		public int HardwareVersion { get; private set; }
		public int Flags { get; private set; }
		public uint Id { get; private set; }

		public ulong LongId
		{
			get
			{
				// Rebuilds the five-byte address that the requests take: ManufacturerId goes in
				// byte 4, DeviceTypeId in byte 3 and the low 24 bits of Id in bytes 2 to 0, so the
				// top byte of Id is dropped. With ManufacturerId 0x11, DeviceTypeId 0x22 and Id
				// 0x00334455, a little-endian host gives 0x1122334455, which the requests send as
				// 11 22 33 44 55.
				byte[] valuesBytes = new byte[8];
				valuesBytes[7] = 0;
				valuesBytes[6] = 0;
				valuesBytes[5] = 0;
				valuesBytes[4] = Convert.ToByte(ManufacturerId);
				valuesBytes[3] = Convert.ToByte(DeviceTypeId);
				valuesBytes[2] = Convert.ToByte((Id >> 16) & 0xFF);
				valuesBytes[1] = Convert.ToByte((Id >> 8) & 0xFF);
				valuesBytes[0] = Convert.ToByte((Id >> 0) & 0xFF);

				var result = BitConverter.ToUInt64(valuesBytes, 0);
				return result;
			}
		}
	}

	public class Driver520HartRequestGetPV : Driver520Request
	{
		public Driver520HartRequestGetPV(ulong hartAddress)
		{
			Code = new CommandCode(CommandsHart.GetPVValue);
			// добавляем длинный адрес 
			var values = BitConverter.GetBytes(hartAddress);
			// Uses the same five-byte address encoding as the device-id request.
			Data.Add(values[4]);
			Data.Add(values[3]);
			Data.Add(values[2]);
			Data.Add(values[1]);
			Data.Add(values[0]);
		}
		/// <summary>
		/// Создает объект ответа и возвращает его, если объект создан.
		/// </summary>
		internal override Driver520Answer CreateAnswer( Classes.IDriver520 driver, Driver520Request request, byte[] array, int length )
		{
			return new Driver520HartAnswerGetPV( driver, request, array, length );
		}
	}
	/// <summary>
	/// Класс объекта ответа интерфейса "Hart-модем"
	/// </summary>
	public class Driver520HartAnswerGetPV : Driver520Answer
	{
		internal Driver520HartAnswerGetPV(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length )
			: base(driver, request, recvBuffer, length )
		{
			Value = 0;
			Units = 0;
			if( Parsed )
			{
				// The reply is a float value followed by one units byte, five bytes in total.
				if (Data.Length == 5)
				{
					Value = BitConverter.ToSingle(Data, 0);
					Units = Data[4];
				}
				else
				{
					Parsed = false;
				}
			}
		}
		public float Value { get; private set; }
		public int Units { get; private set; }
	}

	public class Driver520HartRequestGetCurrent : Driver520Request
	{
		public Driver520HartRequestGetCurrent(ulong hartAddress)
		{
			Code = new CommandCode(CommandsHart.GetCurrent);
			// добавляем длинный адрес 
			var values = BitConverter.GetBytes(hartAddress);
			Data.Add(values[4]);
			Data.Add(values[3]);
			Data.Add(values[2]);
			Data.Add(values[1]);
			Data.Add(values[0]);
		}
		/// <summary>
		/// Создает объект ответа и возвращает его, если объект создан.
		/// </summary>
		internal override Driver520Answer CreateAnswer( Classes.IDriver520 driver, Driver520Request request, byte[] array, int length )
		{
			return new Driver520HartAnswerGetCurrent( driver, request, array, length );
		}
	}
	/// <summary>
	/// Класс объекта ответа интерфейса "Hart-модем"
	/// </summary>
	public class Driver520HartAnswerGetCurrent : Driver520Answer
	{
		internal Driver520HartAnswerGetCurrent(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			Current = 0;
			Percent = 0;
			if (Parsed)
			{
				// The reply is eight bytes: Current as a float at offset 0 and Percent as a float
				// at offset 4.
				if (Data.Length == 8)
				{
					Current = BitConverter.ToSingle(Data, 0);
					Percent = BitConverter.ToSingle(Data, 4);
				}
				else
				{
					Parsed = false;
				}
			}
		}
		public float Current { get; private set; }
		public float Percent { get; private set; }
	}

	public class Driver520HartRequestGetRange : Driver520Request
	{
		public Driver520HartRequestGetRange(ulong hartAddress)
		{
			Code = new CommandCode(CommandsHart.GetRange);
			// добавляем длинный адрес 
			var values = BitConverter.GetBytes(hartAddress);
			Data.Add(values[4]);
			Data.Add(values[3]);
			Data.Add(values[2]);
			Data.Add(values[1]);
			Data.Add(values[0]);
		}
		/// <summary>
		/// Создает объект ответа и возвращает его, если объект создан.
		/// </summary>
		internal override Driver520Answer CreateAnswer( Classes.IDriver520 driver, Driver520Request request, byte[] array, int length )
		{
			return new Driver520HartAnswerGetRange( driver, request, array, length );
		}
	}
	/// <summary>
	/// Класс объекта ответа интерфейса "Hart-модем"
	/// </summary>
	public class Driver520HartAnswerGetRange : Driver520Answer
	{
		internal Driver520HartAnswerGetRange(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length )
			: base(driver, request, recvBuffer, length )
		{
			SerialNumber = 0;
			Units = 0;
			Urv = 0;
			Lrv = 0;
			Span = 0;
			if (Parsed)
			{
				// The reply is seventeen bytes: a 32-bit serial number, one units byte, then Urv,
				// Lrv and Span as floats at offsets 5, 9 and 13. The upper value comes before the
				// lower one.
				if (Data.Length == 17)
				{
					SerialNumber = BitConverter.ToUInt32(Data, 0);
					Units = Data[4];
					Urv = BitConverter.ToSingle(Data, 5);
					Lrv = BitConverter.ToSingle(Data, 9);
					Span = BitConverter.ToSingle(Data, 13);
				}
				else
				{
					Parsed = false;
				}
			}
		}
		public uint SerialNumber { get; private set; }
		public int Units { get; private set; }
		public float Urv { get; private set; }
		public float Lrv { get; private set; }
		public float Span { get; private set; }
	}
}
