/*
 * Translates between the device's one-byte unit codes and HartUnits, and implements the IDevice
 * read calls for the Pstandard variable. Both ReadValue overloads go through GetDeviceValue. That
 * method asks the driver for pressure in kilopascals while holding mLockSem, converts it to the
 * variable's UsedUnits and stores it in the "Value" sub-value. Device reads are throttled to one
 * exchange per 500 ms, and calls in between report success with the value already stored.
 */
using System;
using System.Windows.Forms;

using System.Reflection;

using ServiceApplication.Types;
using ServiceApplication.Devices.m530.Classes;
using ServiceApplication.Devices.m530.Classes.Options;
using ServiceApplication.Devices.m530.Driver;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m530.InternalControls;
using ServiceApplication.Devices.m518module.Classes;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m530.Properties;

namespace ServiceApplication.Devices.m530
{
	partial class Selroren530
	{
		/// <summary>
		/// Maps the device's unit codes 1 to 9 to HartUnits. Codes 4 and 9 (psig) both map to psi, and
		/// unknown codes give 0 kPa.
		/// </summary>
		public static LoadPoint InternalUnitsToHart(double value, byte unit)
		{
			LoadPoint res = null;
			try
			{
				switch(unit)
				{
					case 1:	res = new LoadPoint(value, HartUnits.kilopascals); break;
					case 2:	res = new LoadPoint(value, HartUnits.millibars); break;
					case 3:	res = new LoadPoint(value, HartUnits.millimeters_of_water_per_4_degress_C); break;// mm H2O
					case 4:	res = new LoadPoint(value, HartUnits.pounds_per_square_inch); break;
					case 5:	res = new LoadPoint(value, HartUnits.inches_of_water_per_4_degress_C); break;// inH20
					case 6:	res = new LoadPoint(value, HartUnits.millimeters_of_mercury_per_0_degress_C); break;// mmHg
					case 7:	res = new LoadPoint(value, HartUnits.kilograms_per_square_centimeter); break;
					case 8:	res = new LoadPoint(value, HartUnits.bars); break;
					case 9:	res = new LoadPoint(value, HartUnits.pounds_per_square_inch); break;// psig	
					default:res = new LoadPoint(0.0, HartUnits.kilopascals); break;
				}
			}
			catch
			{
			}

			return res;
		}

		/// <summary>
		/// Inverse mapping: psi encodes as 4, code 9 is never produced, and unsupported units give
		/// value 0 with code 1 (kPa).
		/// </summary>
		public static void HartUnitsToInternal(LoadPoint valueUnit, out double value, out byte unit)
		{
			// The outputs are preset before the try, so a null valueUnit, which throws inside and
			// is swallowed, still yields 0 with code 1.
			value = 0.0;
			unit = 1;
			try
			{
				switch(valueUnit.Units)
				{
					case HartUnits.kilopascals:		value = valueUnit.Value; unit = 1; break;
					case HartUnits.millibars:	value = valueUnit.Value; unit = 2; break;
					case HartUnits.millimeters_of_water_per_4_degress_C:	value = valueUnit.Value; unit = 3; break;// mm H2O
					case HartUnits.pounds_per_square_inch:		value = valueUnit.Value; unit = 4; break;
					case HartUnits.inches_of_water_per_4_degress_C:	value = valueUnit.Value; unit = 5; break;// inH20
					case HartUnits.millimeters_of_mercury_per_0_degress_C:	value = valueUnit.Value; unit = 6; break;// mmHg
					case HartUnits.bars:		value = valueUnit.Value; unit = 8; break;
					case HartUnits.kilograms_per_square_centimeter:		value = valueUnit.Value; unit = 7; break;
					// Inches of mercury has no device code and shares the default branch, so 10
					// inHg comes out as 0 with code 1.
					case HartUnits.inches_of_mercury_per_0_degrees_C:
					default:				value = 0.0; unit = 1; break;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Реализация IDevice. Вычитывание переменной по ее ID
		/// </summary>
		/// <param name="var"></param>
		/// <returns></returns>
		private bool ReadValue(Variable var)
		{
			bool res = false;
			// Any other variable is not read and gives false.
			if(var == Vars.Pstandard)
			{
				res = GetDeviceValue(var, false);
			}
			return res;
		}

		/// <summary>
		/// Реализация IDevice. Вычитывание значения из подпараметра переменной
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private bool ReadValue(SubValue value)
		{
			bool res = false;
			// A request for any sub-value of Pstandard refreshes the whole variable.
			if(value.Parent == Vars.Pstandard)
			{
				res = GetDeviceValue(value.Parent, false);
			}
			return res;
		}

		/// <summary>
		/// Реализация IDevice. Вычитывание значения переменной по ее ID
		/// </summary>
		/// <param name="var"></param>
		/// <param name="getCodes"></param>
		/// <returns></returns>
		private bool GetDeviceValue(Variable var, bool getCodes)
		{
			bool res = false;

			try
			{
				if(var == Vars.Pstandard)
				{
					// If the last attempt was at t = 0 ms, a call at t = 300 returns true without
					// a device exchange, and a call at t = 600 reads again.
					if(mGetDeviceValueTime.AddMilliseconds(500) < DateTime.Now)
					{
						if (mLockSem.WaitOne(10 * 1000, false))
						{
							try
							{
							LoadPoint valueRes;
							double deviation;
                            CommandStatus result = mDevice.GetPressure(out deviation);
							// Only ResponseReceived is taken as a valid reading here; any other
							// status leaves the stored value unchanged and res false.
							if(result == CommandStatus.ResponseReceived)
							{
								valueRes = new LoadPoint(deviation, HartUnits.kilopascals);
								valueRes = UnitsConvertor.Convert(valueRes, Vars.Pstandard.UsedUnits);

								Vars.Pstandard.SubValues["Value"].Value = valueRes.Value;

								res = true;
							}
							}
							finally
							{
							mLockSem.Release();
							}
						}
						else
						{
							MessageBox.Show(mHostWindow.Win, string.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
						}
						// The timestamp is updated after every attempt, including a lock timeout
						// or a failed read, so a retry also waits 500 ms.
						mGetDeviceValueTime = DateTime.Now;
					}
					else
					{
						res = true;
					}
				}

			}
			catch(Exception e)
			{
				// Exceptions from the driver or the unit conversion are logged and give false.
				ServiceApplication.Core.Logger.EventLogger.Instance.Log(e);
			}
			return res;
		}
	}
}
