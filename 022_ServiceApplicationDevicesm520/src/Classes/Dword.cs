using System;
using System.Text;

namespace ServiceApplication.Devices.m520.Classes
{
	public class Dword
	{
		#region Служебные переменные
		private uint mData;
		#endregion

		#region Конструкторы
		public Dword()
		{
			mData = 0;
		}
		public Dword(uint value)
		{
			mData = value;
		}
		#endregion

		#region Методы = Внутренние =
		/// <summary>
		/// A null Dword throws NullReferenceException here.
		/// </summary>
		public static implicit operator UInt32(Dword value)
		{
			return value.mData;
		}
		public static implicit operator Dword(UInt32 value)
		{
			return new Dword(value);
		}
		#endregion
		#region Методы = Публичные =
		public byte this[int index]
		{
			get
			{
				if ((index < 0) || (index > 3))
				{
					throw new ArgumentOutOfRangeException("index", index, "Index must be in range 0...3");
				}
				// Byte order follows BitConverter.IsLittleEndian. On a little-endian host index 0
				// is the lowest byte, e.g. 0x12345678 gives 0x78 at index 0.
				byte[] bytes = BitConverter.GetBytes(this.mData);
				return bytes[index];
			}
			set
			{
				if ((index < 0) || (index > 3))
				{
					throw new ArgumentOutOfRangeException("index", index, "Index must be in range 0...3");
				}
				byte[] bytes = BitConverter.GetBytes(this.mData);
				bytes[index] = value;
				this.mData = BitConverter.ToUInt32(bytes, 0);
			}
		}
		#endregion
	}
}
