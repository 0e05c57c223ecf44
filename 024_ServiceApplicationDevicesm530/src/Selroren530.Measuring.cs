/*
 * Measuring members of the IDeviceMeasuring implementation: a fresh pressure reading, the accuracy
 * figure and the user-formatted description of this reference device. Both the accuracy line and
 * GetDescription combine the calibration block's serial number with mAccuracyPressure.
 * GetDescription passes them to mDescriptionFormat as placeholders {0} and {1}.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;

using ServiceApplication.Types;
using ServiceApplication.Devices.m530.Classes;
using ServiceApplication.Devices.m530.Classes.Options;
using ServiceApplication.Devices.m530.Driver;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m530.InternalControls;
using ServiceApplication.Devices.m518module.Classes;

namespace ServiceApplication.Devices.m530
{
	partial class Selroren530
	{
														#region Measuring

        public bool SetZero(System.Guid varId)
        {
            throw new Exception("Method not implemented");
        }

        /// <summary>
        /// This starts a new reading through GetValue and GetPressure rather than returning a
        /// stored one.
        /// </summary>
        public bool GetLastValue()
        {
            return GetValue(Types.Variable.PressureId);
        }

		public bool SetUnits(HartUnits unitsNew)
		{
			bool res = false;

			return res;
		}

        /// <summary>
        /// Вычитывание точности по номеру переменной.
        /// </summary>
        /// <param name="varId"></param>
        /// <param name="accuracy"></param>
        /// <returns></returns>
        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
		{
			// varId is not consulted, so every variable gets the same accuracy; the method returns
			// true once a line has been appended to descriptions, which must not be null.
			accuracy = mAccuracyPressure;


			descriptions.Add(string.Format("{0} № {1} КТ {2}", mPluginInfo.Name, this.CalibrationData.DeviceInfoBlock.SerialNumber, mAccuracyPressure));

			return true;
		}

		/// <summary>
		/// Вычитывание описания вычисленной переменной в формате указанном пользователем
		/// </summary>
		/// <returns></returns>
		public string GetDescription()
		{
			// string.Format uses the current culture: with format "X № {0} КТ {1}", serial "123"
			// and accuracy 0.05, a comma-decimal locale gives "X № 123 КТ 0,05"; a format
			// containing {2} throws FormatException, and the DescriptionFormat setter relies on
			// that.
			return string.Format(this.mDescriptionFormat, 
				this.CalibrationData.DeviceInfoBlock.SerialNumber, 
				this.mAccuracyPressure);
		}
														#endregion
	}
}
