/*
 * Exposes the device settings and the diagnostic state to the property grid. The setters for port,
 * speed, ready wait and stability update the field and also SavedContainer<Options>.Instance. No
 * setter here reconnects or reconfigures the driver. The read-only diagnostic properties return
 * state that Initialize, GetReady and the range methods fill in.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Collections.Generic;

using ServiceApplication.Types;
using ServiceApplication.Devices.m530.Classes;
using ServiceApplication.Devices.m530.Classes.Options;
using Options = ServiceApplication.Devices.m530.Classes.Options.Options;
using ServiceApplication.Devices.m530.Driver;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m518module;
using ServiceApplication.Devices.m530.Properties;
using ServiceApplication.Devices.m530.ExternalControls.Calibration;
using ServiceApplication.Devices.m518module.Classes;

namespace ServiceApplication.Devices.m530
{
	partial class Selroren530
	{
		/// <summary>
		/// Перебор только в пределах первого диапазона (для редактора свойств)
		/// </summary>
		[LocalDisplayName(typeof(Resources), "FirstSubrangeOnly")]
		public BooleanType FirstSubrangeOnly2
		{
			get
			{
				// Maps the bool field to the Yes/No type shown in the grid; any value other than
				// Yes stores false.
				if(mFirstSubrangeOnly)
				{
					return BooleanType.Yes;
				}
				return BooleanType.No;
			}
			set
			{
				mFirstSubrangeOnly = value == BooleanType.Yes;
			}
		}

		[TypeConverter(typeof(EnumTypeConverter))]
		[LocalDisplayName(typeof(Resources), "PressureType")]
		[LocalCategory(typeof(Resources), "CatControllerSettings")]
		[LocalDescription(typeof(Resources), "DescPressureType")]
        public PressureType PressureType
        {
            get
            {
                return mPressureType;
            }
            set
            {
                mPressureType = value;
            }
        }


		/// <summary>
		/// Имя порта
		/// </summary>
		[TypeConverter(typeof(PortListTypeConverter))]
		[LocalDisplayName(typeof(Resources), "CommunicationPortName")]
		[LocalCategory(typeof(Resources), "CategorySerialPort")]
		public string PortName
		{
			get
			{
                return this.mPortName;
			}
			set
			{
                this.mPortName = value;
				// Only the field and the saved options change; an open connection keeps its port
				// until the next Connect.
				Core.SavedContainer<Options>.Instance.Connection.PortName = this.mPortName;
			}
		}
		/// <summary>
		/// Скорость
		/// </summary>
		[LocalCategory(typeof(Resources), "CategorySerialPort")]
		[LocalDisplayName(typeof(Resources), "CommunicationPortSpeed")]
		public int PortSpeed
		{
			get
			{
                return this.mPortSpeed;
			}
			set
			{
                this.mPortSpeed = value;
				Core.SavedContainer<Options>.Instance.Connection.Speed = this.mPortSpeed;
			}
		}
		/// <summary>
		/// Серийный номер прибора
		/// </summary>
		[LocalDisplayName(typeof(Resources), "SerialNumber")]
		[TypeConverter(typeof(ReadDataTypeConverter))]
		public override string SerialNumber
		{
			get
			{
				return this.CalibrationData.DeviceInfoBlock.SerialNumber;
			}
			set
			{
				try
				{
					// "Read..." starts the background read when a port name is set, "New..." is
					// ignored, and any other text becomes the serial number, after which
					// CallSerialNumberChanged is called.
					if(value == "Read...")
					{
						if(!string.IsNullOrEmpty(mPortName))
						{
							StartWork("read serial number");
						}
					}
					else if(value == "New...")
					{
					}
					else
					{
						this.CalibrationData.DeviceInfoBlock.SerialNumber = value;
						CallSerialNumberChanged();
					}
				}
				catch(Exception e)
				{
					Core.Logger.EventLogger.Instance.Log(e);
				}
			}
		}
        /// <summary>
        /// Переменные
        /// </summary>
		[LocalCategory(typeof(Resources), "CategoryVariables")]
		[LocalDisplayName(typeof(Resources), "Pstandard")]
		public Variable Pstandard
		{
			get
			{
				return this.Vars.Pstandard;
			}
		}

		/// <summary>
		/// Время ожидания готовности, с
		/// </summary>
		[LocalCategory(typeof(Resources), "CatControllerSettings")]
		[LocalDisplayName(typeof(Resources), "ReadyWaitSeconds")]
		[LocalDescription(typeof(Resources), "DescReadyWaitSeconds")]
		public int ReadyWaitSeconds
		{
			get
			{
				return this.mReadyWaitSeconds;
			}
			set
			{
				// The value is clamped to 5..86400 seconds: 3 becomes 5 and 100000 becomes 86400;
				// the low branch returns before the saved options are written, so only in-range
				// and high values are stored there.
				if(value < 5)
				{
					this.mReadyWaitSeconds = 5;
					return;
				}
				else if(value > 86400)
				{
					this.mReadyWaitSeconds = 86400;
				}
				else
				{
					this.mReadyWaitSeconds = value;
				}

				// The driver receives this value on the next Connect, which copies
				// mReadyWaitSeconds into it.
				Core.SavedContainer<Options>.Instance.Device.ReadyWaitSeconds = this.mReadyWaitSeconds;
			}
		}

		[LocalDisplayName(typeof(Resources), "AccuracyPressure")]
		[LocalDescription(typeof(Resources), "DescAccuracyPressure")]
		public double AccuracyPressure
		{
			get
			{
				return this.mAccuracyPressure;
			}
			set
			{
				// This setter does not write to the saved options; Dispose stores the value.
				this.mAccuracyPressure = value;
			}
		}

		[LocalDisplayName(typeof(Resources), "DescriptionFormat")]
		[LocalDescription(typeof(Resources), "DescDescriptionFormat")]
		public string DescriptionFormat
		{
			get
			{
				return mDescriptionFormat;
			}
			set
			{
				// The new format is tried through GetDescription; a bad format such as "{2}"
				// throws, the previous format is restored and an error box is shown, while a good
				// format is previewed and saved.
				string currentFormat = mDescriptionFormat;
				try
				{
					this.mDescriptionFormat = value;
					string description = GetDescription();
					MessageBox.Show(description, "Принят новый формат описания", MessageBoxButtons.OK, MessageBoxIcon.Information);

					Core.SavedContainer<Options>.Instance.DescriptionFormat = this.mDescriptionFormat;
				}
				catch(Exception e)
				{
					this.mDescriptionFormat = currentFormat;
					MessageBox.Show(mHostWindow.Win, e.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}


		[LocalDescription(typeof(Resources), "DescStabilityLimit")]
		[LocalDisplayName(typeof(Resources), "StabilityLimit")]
		[LocalCategory(typeof(Resources), "CatControllerSettings")]
		public double StabilityLimit
		{
			get
			{
				return this.mStabilityLimit;
			}
			set
			{
				// GetReady compares the gap between target and reading against this limit.
				this.mStabilityLimit = value;
				Core.SavedContainer<Options>.Instance.Device.StabilityLimit = value;
			}
		}

		public DateTime LastNotReadyTime
		{
			get
			{
				// Time of the last GetReady reading that was outside StabilityLimit.
				return mLastUnreadyTime;
			}
		}

		public string RangeString
		{
			get
			{
				// Set whenever a range is read back; null until the first such read.
				return mRangeString;
			}
		}

		public bool TestEeprom
		{
			get
			{
				// The diagnostic flags are stored by Initialize from GetDiagnostic and are false
				// until then.
				return mTestEeprom;
			}
		}

		public bool TestAlu
		{
			get
			{
				return mTestAlu;
			}
		}

		public bool TestM0
		{
			get
			{
				return mTestM0;
			}
		}

		public bool TestM1
		{
			get
			{
				return mTestM1;
			}
		}

		public bool TestM2
		{
			get
			{
				return mTestM2;
			}
		}

		public List<Subrange518> RangesM1
		{
			get
			{
				// Returns the live list, which Initialize clears and refills.
				return mRangesM1;
			}
		}

		public List<Subrange518> RangesM2
		{
			get
			{
				return mRangesM2;
			}
		}

		public M530driver Driver
		{
			get
			{
				// Calls made directly on the driver bypass mLockSem, so they are not serialized
				// with this class's exchanges.
				return this.mDevice;
			}
		}
	}
}
