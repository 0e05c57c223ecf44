using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ServiceApplication.Types;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m520.Driver;
using System.ComponentModel;

namespace ServiceApplication.Devices.m520.Classes
{
    /// <summary>Модель измерительного блока</summary>
    public class MeasuringDevicePart
    {
		#region Служебные переменные

		private Selroren520 mLibObject;

        private LoadPoint mDesiredPressureLrv;
        private LoadPoint mDesiredPressureUrv;
        private LoadPoint mDesiredCurrentLrv;
        private LoadPoint mDesiredCurrentUrv;
        private LoadPoint mDesiredVoltageLrv;
        private LoadPoint mDesiredVoltageUrv;

        [TypeConverter(typeof(EnumTypeConverter))]
        public enum PressureModuleLocation
        {
            [LocalDescription(typeof(Properties.Resources), "ModuleLocationInternal")]
            Internal,

            [LocalDescription(typeof(Properties.Resources), "ModuleLocationExternal")]
            External = 2,
        }

        public PressureModuleLocation ModuleLocation { get; set; }

		#endregion

        #region Коструктор         
		
		public MeasuringDevicePart(Selroren520 libObject)
        {
            mLibObject = libObject;

            // Defaults: pressure 0...0 bar, current 0...20, voltage 0...5. The 5 V range is
            // therefore requested until SetRange changes the voltage limits.
            ModuleLocation = PressureModuleLocation.Internal;
            mDesiredPressureLrv = new LoadPoint(0, HartUnits.bars);
            mDesiredPressureUrv = new LoadPoint(0, HartUnits.bars);
            mDesiredCurrentLrv = new LoadPoint(0, HartUnits.milliamperes);
            mDesiredCurrentUrv = new LoadPoint(20, HartUnits.milliamperes);
            mDesiredVoltageLrv = new LoadPoint(0, HartUnits.volts);
            mDesiredVoltageUrv = new LoadPoint(5, HartUnits.volts);
        }

        #endregion

        #region Методы = Публичные =       
		
		#region GetValue
        
		/// <summary>Запрос измеренной переменной (разовый)</summary>
        /// <param name="varId">Идентификатор переменной</param>
        /// <returns>FALSE - в случае ошибки</returns>
        public bool GetValue(Guid varId)
        {
            bool isOk = false;
            // A single attempt per request. The checks are independent, so an unknown id leaves
            // the result false.
            if(varId == Variable.PressureId)
            {
                isOk = this.ReadValue(mLibObject.Vars.Pmeas, 1);
            }
            if(varId == Variable.CurrentId)
            {
                isOk = this.ReadValue(mLibObject.Vars.Imeas, 1);
            }
            if(varId == Variable.VoltageId)
            {
                isOk = this.ReadValue(mLibObject.Vars.Umeas, 1);
            }
            return isOk;
        }

        #endregion
        #region SetZero

        /// <summary>Задать нулевое значение переменной</summary>
        /// <param name="varId">Идентификатор переменной</param>
        /// <returns>FALSE - в случае ошибки</returns>
        public bool SetZero(Guid varId)
        {
            bool isOk = false;
            if(varId == Variable.PressureId)
            {
                float currPressure = 0;
                // Zeroing sends an offset of 0 and applies to pressure only; any other id returns
                // false.
                Driver520ModulesAnswerSetOffset answer = mLibObject.Driver.Exchange(new Driver520ModulesRequestSetOffset(GetModuleAddress(), currPressure)) as Driver520ModulesAnswerSetOffset;
                if (answer)
                {
                    isOk = true;
                }                
            }
            return isOk;
        }

        #endregion
        #region GetLastValue

        /// <summary>Запрос последнего измеренного значения переменной</summary>
        /// <returns>FALSE - в случае ошибки</returns>
        public bool GetLastValue()
        {
            bool isOk = false;

            return isOk;
        }

        #endregion
        #region SetUnits
      
		/// <summary>Задать единицы измерения для переменной</summary>
        /// <param name="units">Единицы измерения</param>
        /// <returns>FALSE - в случае ошибки</returns>
        public bool SetUnits(HartUnits units)
        {
            bool isOk = true;
            return isOk;
        }

        #endregion
        #region SetRange

        /// <summary>Задать пределы измерения переменной</summary>
        /// <param name="urv">ВГИ</param>
        /// <param name="lrv">НГИ</param>
        /// <param name="varId">Идентификатор переменной</param>
        /// <returns>FALSE - в случае ошибки</returns>
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            bool isOk = false;
            if (varId == Variable.PressureId)
            {
                // The device receives limits in bar, while the stored desired limits keep the
                // caller's units.
                LoadPoint newPressureLrvBar = UnitsConvertor.Convert(lrv, HartUnits.bars);
                LoadPoint newPressureUrvBar = UnitsConvertor.Convert(urv, HartUnits.bars);
                Driver520ModulesAnswerSetRange answer = mLibObject.Driver.Exchange(
                    new Driver520ModulesRequestSetRange(GetModuleAddress(), Convert.ToSingle(newPressureLrvBar.Value), Convert.ToSingle(newPressureUrvBar.Value))) as Driver520ModulesAnswerSetRange;
                if (answer)
                {
                    // Stored only after the device answered the range request.
                    mDesiredPressureLrv = lrv;
                    mDesiredPressureUrv = urv;
                    isOk = true;
                }
            }
            if (varId == Variable.CurrentId)
            {
                // Current limits are kept locally only and compared without unit conversion. The
                // 0.001 slack accepts limits of exactly 0 and 22.
                if (lrv.Value > -0.001 && urv.Value < 22.001)
                {
                    mDesiredCurrentLrv = lrv;
                    mDesiredCurrentUrv = urv;
                    isOk = true;
                }
            }
            if (varId == Variable.VoltageId)
            {
                // Limits within 0...5 and within 0...50 are both accepted. GetVoltageRange later
                // picks the 5 V range only for the first case.
                if (lrv.Value > -0.001 && urv.Value < 5.001)
                {
                    mDesiredVoltageLrv = lrv;
                    mDesiredVoltageUrv = urv;
                    isOk = true;
                }
                else if (lrv.Value > -0.001 && urv.Value < 50.001)
                {
                    mDesiredVoltageLrv = lrv;
                    mDesiredVoltageUrv = urv;
                    isOk = true;
                }
            }
            return isOk;
        }

        #endregion
        #region GetAccuracy

        /// <summary>Получить данные по погрешности переменной</summary>
        /// <param name="accuracy">Погрешность (% от ВПИ)</param>
        /// <param name="descriptions">Список примечаний к погрешности</param>
        /// <param name="varId">Идентификатор переменной</param>
        /// <returns>FALSE - в случае ошибки</returns>
        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            bool isOk = false;
            accuracy = 0;
            if(varId == Variable.PressureId)
            {
                isOk = true;
            }
            return isOk;
        }

        #endregion
        #region GetDescription
        
		/// <summary>Получить описание</summary>
        /// <returns>Описание</returns>
        public string GetDescription()
        {
            return string.Empty;
        }

		#endregion

		#region ReadValue
        /// <summary>Запрос значения измеренной переменной (разовый)</summary>
        /// <param name="cycleCount">Кол-во попыток опроса датчика</param>
        /// <param name="var">Переменная</param>
        /// <returns>FALSE - в случае ошибки</returns>
        public bool ReadValue(Variable var, int cycleCount)
        {
            bool isOk = false;
            // When disconnected nothing is sent; a status message is posted and false returned.
            if(mLibObject.IsConnected)
            {                
                if (var == mLibObject.Vars.Pmeas) // Преобразователь давления многопредельный
                {
					isOk = ReadPressureCode(cycleCount);
					// &= always evaluates the right side, so the value is read even when the code
					// read failed. The result is true only when both succeed; ExchangeResult
					// converts to bool here.
					isOk &= ReadPressureValue(cycleCount);                  
                }
                else if (var == mLibObject.Vars.Imeas) // Преобразователь интерфейса I-порта
                {
					isOk = ReadCurrentCode(cycleCount);
					isOk &= ReadCurrentValue(cycleCount);
				}
				else if (var == mLibObject.Vars.Umeas) // Преобразователь интерфейса U-порта
				{
					isOk = ReadVoltageCode(cycleCount);
					isOk &= ReadVoltageValue(cycleCount);
				}
			}
            else
            {
                Statuses.Instance.SetMessage(string.Format("{0}: Соединение утеряно", mLibObject.InstanceName), mLibObject.StatusId);
            }
            return isOk;
        }

		#endregion

		#region ReadPressureCode
		/// <summary>Запрос кода давления (разовый)</summary>
		/// <param name="cycleCount">Кол-во попыток опроса датчика</param>
		/// <returns>Результат запроса</returns>
		private ExchangeResult ReadPressureCode(int cycleCount)
		{
			ExchangeResult exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);

			List<double> pressureCodes = new List<double>();
			List<double> temperatureCodes = new List<double>();

			for (int i = 0; i < cycleCount; i++)
			{
				// The coefficients are read again on every attempt, so a change between attempts
				// is picked up.
				int pcoeff = Convert.ToInt32(mLibObject.Vars.Pmeas.SubValues["Pcoeff"].Value);
				int tcoeff = Convert.ToInt32(mLibObject.Vars.Pmeas.SubValues["Tcoeff"].Value);				

				Driver520ModulesAnswerGetAdc answer = mLibObject.Driver.Exchange(new Driver520ModulesRequestGetAdc(GetModuleAddress(), pcoeff, tcoeff))
											as Driver520ModulesAnswerGetAdc;
				if (answer)
				{
					exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
					// An attempt with a NaN or infinite code is discarded and counts as a timeout
					// for that attempt only. The method's outcome depends solely on whether any
					// valid sample was collected.
					if(float.IsNaN(answer.PressureCode) ||
					   float.IsNaN(answer.TemperatureCode) ||
					   float.IsInfinity(answer.PressureCode) ||
					   float.IsInfinity(answer.TemperatureCode))
					{
						exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);
					}
					
					if(exchangeResult)
					{
                        pressureCodes.Add(answer.PressureCode);
                        temperatureCodes.Add(answer.TemperatureCode);						

						// Per-sample values are written at once and replaced by the aggregate
						// below when the loop ends.
						mLibObject.Vars.Pmeas.SubValues["Pcode"].Value = answer.PressureCode;
						mLibObject.Vars.Pmeas.SubValues["Tcode"].Value = answer.TemperatureCode;
					}
				}
			}

            // With cycleCount of zero or less, or no valid sample, the result is Timeout and
            // Pcode/Tcode keep their earlier contents.
            if(pressureCodes.Count > 0 && temperatureCodes.Count > 0)
            {
                // The pressure code uses the median, the temperature code the filtered mean. Both
                // are rounded to whole numbers with Math.Round's default to-even rule, e.g. 2.5
                // becomes 2.
                mLibObject.Vars.Pmeas.SubValues["Pcode"].Value = Math.Round(GetMedianValue(pressureCodes.ToArray()), 0);
                mLibObject.Vars.Pmeas.SubValues["Tcode"].Value = Math.Round(GetAverageValue(temperatureCodes.ToArray()), 0);
                exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
            }
            else
            {
                exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);
            }

			return exchangeResult;
		}
		#endregion

		#region ReadCurrentCode
		/// <summary>Запрос кода тока (разовый)</summary>
		/// <param name="cycleCount">Кол-во попыток опроса датчика</param>
		/// <returns>Результат запроса</returns>
		private ExchangeResult ReadCurrentCode(int cycleCount)
		{
			ExchangeResult exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);

			List<double> currentCodes = new List<double>();
			List<double> temperatureCodes = new List<double>();

			for (int i = 0; i < cycleCount; i++)
			{
				Driver520IMeasAnswerGetAdc answer = mLibObject.Driver.Exchange(new Driver520IMeasRequestGetAdc()) as Driver520IMeasAnswerGetAdc;
				if (answer)
				{
					exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
					if(float.IsNaN(answer.AdcI) ||
					   float.IsNaN(answer.AdcT) ||
					   float.IsInfinity(answer.AdcI) ||
					   float.IsInfinity(answer.AdcT))
					{
						exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);
					}
					
					if(exchangeResult)
					{						
						currentCodes.Add(answer.AdcI);						
						temperatureCodes.Add(answer.AdcT);

						mLibObject.Vars.Imeas.SubValues["Icode"].Value = answer.AdcI;						
						mLibObject.Vars.Imeas.SubValues["Tcode"].Value = answer.AdcT;						
					}
				}
			}

            if(currentCodes.Count > 0 && temperatureCodes.Count > 0)
            {
				// Same aggregation as for pressure: median for the current code, filtered mean for
				// temperature, both rounded to whole numbers.
				mLibObject.Vars.Imeas.SubValues["Icode"].Value = Math.Round(GetMedianValue(currentCodes.ToArray()), 0);
				mLibObject.Vars.Imeas.SubValues["Tcode"].Value = Math.Round(GetAverageValue(temperatureCodes.ToArray()), 0);
                exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
            }
            else
            {
                exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);
            }

			return exchangeResult;
		}
		#endregion

		#region ReadVoltageCode
		/// <summary>Запрос кода напряжения (разовый)</summary>
		/// <param name="cycleCount">Кол-во попыток опроса датчика</param>
		/// <returns>Результат запроса</returns>
		private ExchangeResult ReadVoltageCode(int cycleCount)
		{
			ExchangeResult exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);

			List<double> voltageCodes = new List<double>();
			List<double> temperatureCodes = new List<double>();

			for (int i = 0; i < cycleCount; i++)
			{				
				// The requested range comes from the stored desired voltage limits, so SetRange
				// decides whether 5 V or 50 V is asked for.
				Driver520UMeasAnswerGetAdc answer = mLibObject.Driver.Exchange(new Driver520UMeasRequestGetAdc(GetVoltageRange()))
											as Driver520UMeasAnswerGetAdc;
				if (answer)
				{
					exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
					if(float.IsNaN(answer.AdcU) || float.IsNaN(answer.AdcT) || float.IsInfinity(answer.AdcU) || float.IsInfinity(answer.AdcT))
					{
						exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);
					}
					
					if(exchangeResult)
					{
						voltageCodes.Add(answer.AdcU);						
						temperatureCodes.Add(answer.AdcT);

						mLibObject.Vars.Umeas.SubValues["Ucode"].Value = answer.AdcU;						
						mLibObject.Vars.Umeas.SubValues["Tcode"].Value = answer.AdcT;						
					}
				}
			}

			if(voltageCodes.Count > 0 && temperatureCodes.Count > 0)
			{
				// Same aggregation as for pressure: median for the voltage code, filtered mean for
				// temperature, both rounded to whole numbers.
				mLibObject.Vars.Umeas.SubValues["Ucode"].Value = Math.Round(GetMedianValue(voltageCodes.ToArray()), 0);
				mLibObject.Vars.Umeas.SubValues["Tcode"].Value = Math.Round(GetAverageValue(temperatureCodes.ToArray()), 0);
				exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
			}
			else
			{
				exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);
			}

			return exchangeResult;
		}
		#endregion
		
		 
		#region ReadPressureValue

		/// <summary>Запрос значения давления (разовый)</summary>
		/// <param name="cycleCount">Кол-во попыток опроса датчика</param>
		/// <returns>Результат запроса</returns>
		private ExchangeResult ReadPressureValue(int cycleCount)
        {
            // Plain mean of the attempts that replied. Unlike the code reads, values are not
            // checked for NaN or infinity. The result becomes Success once any attempt replies,
            // and later failed attempts do not reset it.
            ExchangeResult exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);
            double value = 0;
            int avgCount = 0;
            for (int i = 0; i < cycleCount; i++)
            {
                Driver520ModulesAnswerGetPressure answer = mLibObject.Driver.Exchange(new Driver520ModulesRequestGetPressure(GetModuleAddress())) as Driver520ModulesAnswerGetPressure;
                if (answer)
                {
                    exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
                    // Результирующие переменные
                    mLibObject.Vars.Pmeas.SubValues["Value"].Value = answer.Value;
                    avgCount++;
                    value += answer.Value;
                }
            }
            // If no attempt replied, Value keeps its earlier contents.
            if (avgCount > 0) mLibObject.Vars.Pmeas.SubValues["Value"].Value = value / avgCount;
            return exchangeResult;
        }

        #endregion
        #region ReadCurrentValue
        /// <summary>Запрос значения тока (разовый)</summary>
        /// <param name="cycleCount">Кол-во попыток опроса датчика</param>
        /// <returns>Результат запроса</returns>
        private ExchangeResult ReadCurrentValue(int cycleCount)
        {
            // Same averaging and result rules as ReadPressureValue.
            ExchangeResult exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);
            double value = 0;
            int avgCount = 0;
            for (int i = 0; i < cycleCount; i++)
            {
                Driver520IMeasAnswerMeas answer = mLibObject.Driver.Exchange(new Driver520IMeasRequestMeas()) as Driver520IMeasAnswerMeas;
                if (answer)
                {
                    exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
                    // Результирующие переменные
                    mLibObject.Vars.Imeas.SubValues["Value"].Value = answer.Value;
                    avgCount++;
                    value += answer.Value;
                }
            }
            if (avgCount > 0) mLibObject.Vars.Imeas.SubValues["Value"].Value = value / avgCount;
            return exchangeResult;
        }

        #endregion
        #region ReadVoltageValue
        /// <summary>Запрос значения напряжения (разовый)</summary>
        /// <param name="cycleCount">Кол-во попыток опроса датчика</param>
        /// <returns>Результат запроса</returns>
        private ExchangeResult ReadVoltageValue(int cycleCount)
        {
            // Same averaging and result rules as ReadPressureValue, using the range from
            // GetVoltageRange.
            ExchangeResult exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Timeout);
            double value = 0;
            int avgCount = 0;
            for (int i = 0; i < cycleCount; i++)
            {
                Driver520UMeasAnswerMeas answer = mLibObject.Driver.Exchange(new Driver520UMeasRequestMeas(GetVoltageRange())) as Driver520UMeasAnswerMeas;
                if (answer)
                {
                    exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
                    // Результирующие переменные
                    mLibObject.Vars.Umeas.SubValues["Value"].Value = answer.Value;
                    avgCount++;
                    value += answer.Value;
                }
            }
            if (avgCount > 0) mLibObject.Vars.Umeas.SubValues["Value"].Value = value / avgCount;
            return exchangeResult;
        }

        #endregion

        #endregion

        #region Методы -- Приватные --

        /// <summary>
        /// Mean of the points. With more than five points, values at least 1.5 standard deviations
        /// from the mean are excluded first.
        /// </summary>
        private double GetAverageValue(double[] points)
        {
            double result = 0;
            if(points.Length > 5)
            {
                double avg = 0;
                double sko = 0;
                for(int i = 0; i < points.Length; i++)
                {
                    avg += points[i];
                }
                avg = avg / (points.Length);
                for(int j = 0; j < points.Length; j++)
                {
                    sko += (avg - points[j]) * (avg - points[j]);
                }
                sko = Math.Sqrt(sko / points.Length);

                double avg2 = 0;
                int count = 0;
                List<double> rejected = new List<double>();
                for(int i = 0; i < points.Length; i++)
                {
                    // Population deviation (divided by N). Example {10,10,10,10,10,40}: mean 15,
                    // deviation about 11.18, cutoff about 16.77, so 40 (off by 25) is dropped and
                    // the result is 10.
                    if(Math.Abs(points[i] - avg) >= (1.5 * sko))
                    {
                        rejected.Add(points[i]);
                    }
                    else
                    {
                        avg2 += points[i];
                        count++;
                    }
                }
                result = avg2 / count;
                // When all points are equal the deviation is 0, so every point meets ">= 0" and is
                // rejected; 0/0 gives NaN and the plain mean is used instead.
                if(double.IsNaN(result) || double.IsInfinity(result))
                {
                    avg2 = 0;
                    count = points.Length;
                    for(int i = 0; i < points.Length; i++)
                    {
                        avg2 += points[i];
                    }
                    result = avg2 / count;
                }
            }
            else
            {
                double avg2 = 0;
                double count = points.Length;
                for (int i = 0; i < points.Length; i++)
                {
                    avg2 += points[i];
                }
                // An empty array gives 0/0, i.e. NaN; the shown callers only pass non-empty
                // arrays.
                result = avg2 / count;
            }            
            return result;
        }


        /// <summary>
        /// Median without changing the input order. Example {8,1,4,3} sorts to {1,3,4,8} and gives
        /// (3+4)/2 = 3.5. An empty array indexes -1 and throws, so callers check the count first.
        /// </summary>
        private double GetMedianValue(double[] points)
        {
            double result = 0;
            List<double> ordered = new List<double>();
            for(int i = 0; i < points.Length; i++)
            {
                ordered.Add(points[i]);
            }
            ordered.Sort();
            if((points.Length % 2) == 0)
            {
                result = (ordered[(points.Length / 2) - 1] + ordered[points.Length / 2]) / 2;
            }
            else
            {
                result = (ordered[((points.Length - 1) / 2)]);
            }
            return result;
        }

        private double getRobustAverageValue(double[] points)
        {
            double avg = 0;
            double median = 0;

            List<double> ordered = new List<double>();
            for(int i = 0; i < points.Length; i++)
            {
                ordered.Add(points[i]);
                avg += points[i];
            }
            avg = avg / points.Length;
            ordered.Sort();
            median = Math.Abs(avg - ordered[points.Length/2]);

            double result = 0;
            int count = 0;
            List<double> rejected = new List<double>();
            for(int i = 0; i < points.Length; i++)
            {
                if((points[i] > (avg + (5.2 * median))) || (points[i] < (avg - (5.2 * median))))
                {
                    rejected.Add(points[i]);
                }
                else
                {
                    result += points[i];
                    count++;
                }
            }            
            return result / count;
        }

        /// <summary>
        /// The returned addresses equal the PressureModuleLocation values (Internal 0, External 2).
        /// </summary>
        private int GetModuleAddress()
        {
            if(ModuleLocation == PressureModuleLocation.External)
            {
                return 2;
            }
            return 0;
        }

        private UmeasRange GetVoltageRange()
        {
            UmeasRange voltageRange = UmeasRange.Umeas50V;
            // The 0.001 slack lets exact limits 0 and 5 select the 5 V range; any other limits
            // fall back to 50 V.
            if (mDesiredVoltageLrv.Value > -0.001 && mDesiredVoltageUrv.Value < 5.001)
            {
                voltageRange = UmeasRange.Umeas5V;
            }
            return voltageRange;
        }
        
        #endregion
    }
}
