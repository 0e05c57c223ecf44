/*
 * Holds the names of the auxiliary devices used during a check: a pressure controller, reference
 * pressure and current meters, and a contact tester, plus a one-line device list. Each of the five
 * properties returns the value CallGetValue reports, or else its field. Each is set through
 * CallSetValue, a field write and CallValueChanged. FillEmptyFromDefault copies each of the five
 * from another CheckSecondaryDevices when CallGetValue reports nothing for it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ServiceApplication.Check.Common.Properties;
using ServiceApplication.Core;

namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// Информация о вспомагательных устройствах
    /// </summary>
    [ Serializable() ]
    [ TypeConverter( typeof( ExpandableObjectConverter ) ) ]
	public class CheckSecondaryDevices : InfoBase
	{
		#region Fields
		/// <summary>
		/// mValueControllerName and mValueMeasurerName back the PressureControllerName and
		/// PressureMeasurerName properties, so the field and property names differ.
		/// </summary>
		private string mValueControllerName;
		private string mValueMeasurerName;
		private string mElectricMeasurerName;
		private string mContactTesterName;
		private string mValueControllerInstanceName;
		private string mValueMeasurerInstanceName;
		private string mElectricMeasurerInstanceName;
		private string mContactTesterInstanceName;
		private string mDevicesShortList;
		#endregion
		#region Construction

		/// <summary>
		/// Конструктор
		/// </summary>
        public CheckSecondaryDevices()
        {
			// All strings start empty rather than null, so reading a property with nothing
			// reported gives an empty string.
			mValueControllerName = string.Empty;
			mValueMeasurerName = string.Empty;
			mElectricMeasurerName = string.Empty;
			mContactTesterName = string.Empty;
			mValueControllerInstanceName = string.Empty;
			mValueMeasurerInstanceName = string.Empty;
			mElectricMeasurerInstanceName = string.Empty;
			mContactTesterInstanceName = string.Empty;

			mDevicesShortList = string.Empty;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Имя контроллера давления
		/// </summary>
		[ LocalDisplayName( typeof( Resources ), "PressureControllerName" ) ]
        public string PressureControllerName
		{
			get
			{
                string ret;
                // A value supplied by CallGetValue takes priority, and mValueControllerName is
                // only a fallback.
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mValueControllerName;
			}

			set
			{
				// The setter notifies through CallSetValue, then stores the field, then raises
				// CallValueChanged.
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mValueControllerName = value;
				CallValueChanged();
			}
		}

		/// <summary>
		///  Имя эталонного измерителя давления
		/// </summary>
		[ LocalDisplayName( typeof( Resources ), "PressureMeasurerName" ) ]
        public string PressureMeasurerName
		{
			get
			{
                string ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mValueMeasurerName;
			}

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mValueMeasurerName = value;
				CallValueChanged();
			}
		}

		/// <summary>
		/// Имя эталонного измерителя тока
		/// </summary>
		[ LocalDisplayName( typeof( Resources ), "ElectricMeasurerName" ) ]
		public string ElectricMeasurerName
		{
			get
			{
				string ret;
				if ( CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ) )
					return ret;
				return mElectricMeasurerName;
			}

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mElectricMeasurerName = value;
				CallValueChanged();
			}
		}

        /// <summary>
        /// Имя устройства проверки контактов
        /// </summary>
        [ LocalDisplayName( typeof( Resources ), "ContactTesterName" ) ]
        public string ContactTesterName
		{
			get
			{
				string ret;
				if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mContactTesterName;
			}

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mContactTesterName = value;
				CallValueChanged();
			}
		}

		/// <summary>
		/// Список устройств поверки одной строкой
		/// </summary>
		[ LocalDisplayName( typeof( Resources ), "DevicesShortList" ) ]
        public string DevicesShortList
		{
			get
			{
                string ret;
                // DevicesShortList is stored on its own. Nothing in this class builds it from the
                // four device names, so it can disagree with them.
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mDevicesShortList;
			}

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mDevicesShortList = value;
				CallValueChanged();
			}
		}

		#endregion

        #region InfoBase Members

        /// <summary>
        /// Возвращает строковое отображение данных
        /// </summary>
        /// <returns>Строка</returns>
        public override string ToString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Заполняет поля, не имеющие значений, значениями по умолчанию
        /// </summary>
        /// <param name="defaultData">Объект со значениями по умолчанию</param>
		public override void FillEmptyFromDefault( InfoBase defaultData )
		{
            // A null or other type skips the copy entirely.
            if (defaultData is CheckSecondaryDevices)
            {
                CheckSecondaryDevices df = defaultData as CheckSecondaryDevices;
                string val;
                // The lookup keys are the property names, not the mValue field names. Only
                // presence matters, so a reported empty string is kept and not replaced from df.
                if (!CallGetValue( "PressureControllerName", out val ))
					PressureControllerName = df.PressureControllerName;

				if (!CallGetValue( "PressureMeasurerName", out val ))
					PressureMeasurerName = df.PressureMeasurerName;

				if (!CallGetValue( "ElectricMeasurerName", out val ))
					ElectricMeasurerName = df.ElectricMeasurerName;

				if (!CallGetValue( "ContactTesterName", out val ))
					ContactTesterName = df.ContactTesterName;

				// Example: with only DevicesShortList reported, the four device names come from df
				// and the list stays as reported, possibly not matching them.
				if (!CallGetValue( "DevicesShortList", out val ))
					DevicesShortList = df.DevicesShortList;
			}
		}
		#endregion
	}
}
