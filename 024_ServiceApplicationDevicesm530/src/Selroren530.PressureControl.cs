/*
 * Drives the pressure controller: it reads pressure, sets a target with automatic subrange
 * selection, switches subranges, toggles the vent and generator keys, and runs the start-up
 * diagnostic that fills the module range lists. Every public exchange here except Gen and
 * Initialize takes the one-slot mLockSem before talking to the driver. This keeps display readings
 * and calibration steps from interleaving on the port. SetPressure is the main path: it calls
 * SetRangeIfNeed, sends the target in kilopascals, records the point and its units on Pstandard,
 * and turns the generator on with Gen. A subrange is picked by Ranges518.FindRangeFromList from
 * the list the driver returns for the module in use: module 1 when mUseInternalModule is true,
 * module 2 otherwise.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Reflection;
using System.Threading;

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
using ServiceApplication.Devices.m530.ExternalControls.Calibration;

namespace ServiceApplication.Devices.m530
{
	partial class Selroren530
	{
		protected override System.Windows.Forms.Control MainControlCreate()
		{
			// The control receives this instance so it can call back into the device methods.
			return new MainLibInterface(mHostWindow, this);
		}

		/// <summary>
		/// Вычитывание давления о устройства
		/// </summary>
		/// <returns></returns>
		public bool GetPressure()
		{
			bool res = false;
			CommandStatus result = CommandStatus.CommonError;

			// On a 5 s lock timeout nothing is read and the method returns false without any
			// message.
			if (mLockSem.WaitOne(5000, false))
			{
				try
				{
					Core.Statuses.Instance.SetMessage(string.Format("{0}: Измерение давления", mInstanceName));
					LoadPoint value;
					double pressure;
					result = mDevice.GetPressure(out pressure);
					value = new LoadPoint(pressure, HartUnits.kilopascals);
					// The kPa reading is stored in UsedUnits, the units of the point last set.
					value = UnitsConvertor.Convert(value, Vars.Pstandard.UsedUnits);
					Vars.Pstandard.SubValues["Value"].Value = value.Value;
				}
				catch(Exception e)
				{
					Core.Logger.EventLogger.Instance.Log(e);
				}
				mLockSem.Release();
			}
			// Only CommandStatus.Ok counts as success, so an exception or any other driver status
			// gives false.
			if(result == CommandStatus.Ok)
			{
				res = true;
			}
			return res;
		}

		/// <summary>
		/// Установка давления в устройста
		/// </summary>
		/// <param name="lrv">НПИ</param>
		/// <param name="urv">ВПИ</param>
		/// <param name="value">Соответствует Var.UsedUnits</param>
		/// <returns></returns>
		public bool SetPressure(LoadPoint lrv, LoadPoint urv, LoadPoint value)
		{
			CommandStatus result = CommandStatus.CommonError;

			try
			{
				// 10 s lock wait; on timeout a message box is shown and the method returns false.
				if (mLockSem.WaitOne(10*1000, false))
				{
					try
					{
					Core.Statuses.Instance.SetMessage(string.Format("{0}: Установка давления {1} {2}", mInstanceName, value.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(value.Units)));
					
					// The driver target is always in kilopascals: 250 mbar becomes 25 kPa here,
					// while Point below keeps 250 in mbar.
					LoadPoint inputPressureInternal = UnitsConvertor.Convert(value, HartUnits.kilopascals);

					// The range is checked and, if needed, switched before the target is sent; if
					// this step fails, both the target and the generator are skipped.
					result = SetRangeIfNeed(lrv, urv, value); 

					if(result == CommandStatus.Ok)
					{
						result = mDevice.SetPressureTarget(inputPressureInternal.Value);

						if(result == CommandStatus.Ok)
						{
							Vars.Pstandard.SubValues["Point"].Value = value.Value;
							Vars.Pstandard.UsedUnits = value.Units;

							Thread.Sleep(200);	//без задержки GEN случайным образом не выключается

							// Gen runs while mLockSem is still held, which is why Gen does not
							// take the lock itself.
							Gen(true);
						}
						else
						{
							Core.Statuses.Instance.SetMessage(string.Format("{0}: Ошибка при установке величины давления {1}", mInstanceName, value.Value));
						}
					}
					else
					{
						Core.Statuses.Instance.SetMessage(string.Format("{0}: Ошибка при проверке диапазона", mInstanceName));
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
			}
			catch(Exception e)
			{
				Core.Logger.EventLogger.Instance.Log(e);
			}

			return result == CommandStatus.Ok;
		}

		/// <summary>
		/// Установка диапазона измерения давления при необходимости
		/// </summary>
		/// <param name="value">Hart значение</param>
		/// <returns></returns>
		private CommandStatus SetRangeIfNeed(LoadPoint lrv, LoadPoint urv, LoadPoint value)
		{
			CommandStatus result = CommandStatus.CommonError;
			double deviceUpper, deviceLower;
			HartUnits deviceHartUnits;
			string rangeString = string.Empty;

			deviceUpper = 0.0;
			deviceLower = 0.0;
			deviceHartUnits = HartUnits.kilopascals;
			result = CommandStatus.CommonError;

			int count = 0;
			int currentModule = -1;
			int currentSubrange = -1;
			// GetRange is retried up to 10 times until it returns Ok, and the last status decides
			// whether the rest of the method runs.
			while((result != CommandStatus.Ok) && (count < 10))
			{
				result = mDevice.GetRange(out currentModule, out currentSubrange, out deviceLower, out deviceUpper);
				rangeString = string.Format("M{0},{1}: {2}...{3}", currentModule, currentSubrange, deviceLower, deviceUpper);
				count++;
			}

			if(result == CommandStatus.Ok)
			{
				// mRangeString shows module, subrange and bounds, for example "M1,2: 0...250".
				mRangeString = rangeString;
			}

			if(result == CommandStatus.Ok)
			{
				double userLower = 0.0;
				double userUpper = 1.0;

				// During an enumerated calibration, the LRV and URV of the current setup point, in
				// that point's own units, replace the lrv and urv arguments.
				if(mSetupPointValue != null)
				{
					userLower = UnitsConvertor.Convert(mSetupPointValue.SubValues["LRV"].Value, mSetupPointValue.UsedUnits, HartUnits.kilopascals);
					userUpper = UnitsConvertor.Convert(mSetupPointValue.SubValues["URV"].Value, mSetupPointValue.UsedUnits, HartUnits.kilopascals);
					double point = UnitsConvertor.Convert(mSetupPointValue.SubValues["Point"].Value, mSetupPointValue.UsedUnits, HartUnits.kilopascals);
				}
				else
				{
					userLower = UnitsConvertor.Convert(lrv.Value, lrv.Units, HartUnits.kilopascals);
					userUpper = UnitsConvertor.Convert(urv.Value, urv.Units, HartUnits.kilopascals);
					double point = UnitsConvertor.Convert(value.Value, value.Units, HartUnits.kilopascals);
				}


				deviceUpper = UnitsConvertor.Convert(deviceUpper, deviceHartUnits, HartUnits.kilopascals);



				//Здесь обязательно указывается КПа так как все закодированные в устройстве диапазоны к нему одинаковы
				List<double> userUpperRanges;
				List<double> userLowerRanges;
				// The subrange list comes from the module in use, and FindRangeFromList returns a
				// negative index when no subrange covers userLower..userUpper.
				result = mDevice.GetRanges(mUseInternalModule, out userUpperRanges, out userLowerRanges);
				int diNumber = -1;
				if(result == CommandStatus.Ok)
				{
					List<Subrange518> subranges = new List<Subrange518>(); ;

					for(int i = 0; i < userUpperRanges.Count; i++)
					{
						subranges.Add(new Subrange518(userUpperRanges[i], userLowerRanges[i]));
					}

					
					double narrowesUpper, narrowesLower;
					diNumber = Ranges518.FindRangeFromList(subranges.ToArray(), userUpper, userLower, 0, out narrowesUpper, out narrowesLower);
				}


				// If no subrange matches, the device stays on its current range and result keeps
				// the Ok from GetRange, so SetPressure still sends the target.
				bool diDetected = (diNumber >= 0);
				if(diDetected)
				{
					bool available = false;
					// Module 1 is the internal module; the switch and its 300 ms wait are skipped
					// when the device already reports the wanted module and subrange.
					if(currentModule != (this.mUseInternalModule ? 1 : 2) || currentSubrange != diNumber)
					{
						available = true;
					}

					if(available)
					{
						mDevice.SetRange(this.mUseInternalModule ? 1 : 2, diNumber);

						// After the switch, the range is read back after 300 ms, and the status
						// returned is that of this read, not of SetRange.
						Thread.Sleep(300);

						result = mDevice.GetRange(out currentModule, out currentSubrange, out deviceLower, out deviceUpper);
						rangeString = string.Format("M{0},{1}: {2}...{3}", currentModule, currentSubrange, deviceLower, deviceUpper);
						mRangeString = rangeString;
					}
				}
			}

			return result;
		}

        /// <summary>
        /// Устанавливаем переключатель единиц измерения
        /// </summary>
        /// <returns></returns>
        public bool SetUnits()
		{
			// No device exchange takes place; the call returns true.
			return true;
		}


        /// <summary>
        /// Выбор диапазона по набору точек
        /// </summary>
        /// <param name="range"></param>
        public void SelectRange(double[] range)
		{
			try
			{
				//блокируем процессы, так как есть циклические повторные вызовы функции измерения
				if (mLockSem.WaitOne())
				{
					try
					{
					List<double> userUpper, userLower;
					CommandStatus result = mDevice.GetRanges(mUseInternalModule, out userUpper, out userLower);
					int rangeIndex = -1;

					if(result == CommandStatus.Ok)
					{
						List<Subrange518> subranges = new List<Subrange518>(); ;

						for(int i = 0; i < userUpper.Count; i++)
						{
							subranges.Add(new Subrange518(userUpper[i], userLower[i]));
						}

						// The bounds are the extremes of the points: {0, 40, 100} gives upper 100
						// and lower 0, which are passed to the search without unit conversion.
						double upper = Arrays.Max(range);
						double lower = Arrays.Min(range);

						double narrowesUpper, narrowesLower;
						rangeIndex = Ranges518.FindRangeFromList(subranges.ToArray(), upper, lower, 0, out narrowesUpper, out narrowesLower);
						if(rangeIndex >= 0)
						{
							// URV and LRV on Pstandard are updated once a subrange is found,
							// whatever status SetRange returns.
							result = mDevice.SetRange(this.mUseInternalModule ? 1 : 2, rangeIndex);
							Vars.Pstandard.SubValues["URV"].Value = upper;
							Vars.Pstandard.SubValues["LRV"].Value = lower;
						}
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
			}
			catch(Exception e)
			{
				Core.Logger.EventLogger.Instance.Log(e);
			}
		}

		/// <summary>
		/// Управление корпусным вентилем
		/// </summary>
		/// <param name="enable"></param>
		public void Vent(bool enable)
		{
			try
			{
				if (mLockSem.WaitOne())
				{
					try
					{
					bool cur;
					// The first OnKeyVent call reports the key state in cur, and a second call is
					// made only when that state differs from enable.
					CommandStatus result = mDevice.OnKeyVent(out cur);

					if(result == CommandStatus.Ok)
					{
						if(cur != enable)
						{
							Thread.Sleep(100);	//без задержек что-то глючит
							result = mDevice.OnKeyVent(out cur);
							Thread.Sleep(100);	//без задержек что-то глючит
						}
						else
						{
							Thread.Sleep(100);	//без задержек что-то глючит
						}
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
			}
			catch(Exception e)
			{
				Core.Logger.EventLogger.Instance.Log(e);
			}
		}

		/// <summary>
		/// Управление корпусным вентилем считай Gen
		/// </summary>
		/// <param name="enable"></param>
		public void Gen(bool enable)
		{
			// Gen runs without mLockSem; its callers here, SetPressure and Abort, already hold it,
			// and taking it again would block, because the semaphore has one slot and is not
			// reentrant.
			try
			{
				bool cur;
				// This follows the same pattern as Vent, using the start key: OnKeyStart is called
				// a second time only when the reported state differs from enable.
				CommandStatus result = mDevice.OnKeyStart(out cur);

				if(result == CommandStatus.Ok)
				{
					if(cur != enable)
					{
						System.Threading.Thread.Sleep(100);
						result = mDevice.OnKeyStart(out cur);
						System.Threading.Thread.Sleep(100);
					}
					else
					{
						Thread.Sleep(100);	//without before disabling start after changing pressure to pulse start without stopping sometimes
					}
				}
			}
			catch(Exception e)
			{
				Core.Logger.EventLogger.Instance.Log(e);
			}
		}

		/// <summary>
		/// Инициализация
		/// </summary>
		/// <returns></returns>
		public bool Initialize()
		{
			// Unlike the other exchanges in this class, Initialize does not take mLockSem.
			bool res = false;

			mRangesM1.Clear();
			mRangesM2.Clear();

			Core.Statuses.Instance.SetMessage(string.Format("{0}: Диагностика...", mInstanceName));

			bool eeprom, alu, m0, m1, m2;
			// The five diagnostic flags are stored only when GetDiagnostic returns Ok; otherwise
			// the earlier values remain.
			CommandStatus result = mDevice.GetDiagnostic(out eeprom, out alu, out m0, out m1, out m2);
			if(result == CommandStatus.Ok)
			{
				mTestEeprom = eeprom;
				mTestAlu = alu;
				mTestM0 = m0;
				mTestM1 = m1;
				mTestM2 = m2;

				//поиск модулей
				System.Threading.Thread.Sleep(500);

				Core.Statuses.Instance.SetMessage(string.Format("{0}: Поиск модулей...", mInstanceName));
				result = mDevice.SetSeekModules();
				if(result == CommandStatus.Ok)
				{
					//получение информации о диапазонах
					if(m1)
					{
						// Module ranges are read only when module 1 is present; module 2 is read
						// after module 1 has succeeded, and m2 is not consulted.
						mRangesM1.Clear();

						System.Threading.Thread.Sleep(500);

						Core.Statuses.Instance.SetMessage(string.Format("{0}: Модуль 1...", mInstanceName));

						List<double> userUpper, userLower;
						result = mDevice.GetRanges(true, out userUpper, out userLower);

						for(int i = 0; i < userUpper.Count; i++)
						{
							mRangesM1.Add(new Subrange518(userUpper[i], userLower[i]));
						}

						if(result == CommandStatus.Ok)
						{
							mRangesM2.Clear();

							System.Threading.Thread.Sleep(500);

							Core.Statuses.Instance.SetMessage(string.Format("{0}: Модуль 2...", mInstanceName));

							result = mDevice.GetRanges(false, out userUpper, out userLower);

							for(int i = 0; i < userUpper.Count; i++)
							{
								mRangesM2.Add(new Subrange518(userUpper[i], userLower[i]));
							}
						}
					}
				}
			}

			// When m1 is false, the result is that of SetSeekModules, so initialization can
			// succeed with both range lists empty.
			if(result == CommandStatus.Ok)
			{
				Core.Statuses.Instance.SetMessage(string.Format("{0}: Иницализация завершена", mInstanceName));
				res = true;
			}
			return res;
		}
	}
}
