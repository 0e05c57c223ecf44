/*
 * Holds four numeric criteria for a check, with defaults set in the constructor. Every property
 * first asks CallGetValue for its name and returns its backing field only when that call reports
 * no value. Every setter passes the name and value to CallSetValue, stores the field, then calls
 * CallValueChanged. FillEmptyFromDefault copies a value from another CheckCriterions only for
 * names CallGetValue reports as absent.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using ServiceApplication.Check.Common.Properties;
using ServiceApplication.Core;

namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// Критерии проведения поверки
    /// </summary>
    [ Serializable() ]
    [ TypeConverter( typeof( ExpandableObjectConverter ) ) ]
	public class CheckCriterions : InfoBase
	{
		#region Fields
		private double mAlphaP;
        private double mAccuracyLimit;
        private double mVariationLimit;
        private double mGammaK;
		#endregion
		#region Construction
        /// <summary>
        /// Конструктор
        /// </summary>
        public CheckCriterions()
        {
            // The defaults are AlphaP 0.2 and GammaK 0.86, and both limits start at 0.0. These are
            // only field values, returned while CallGetValue reports nothing for the name.
            mAlphaP = 0.2;
            mAccuracyLimit = 0.0;
            mVariationLimit = 0.0;
            mGammaK = 0.86;
		}

		#endregion
		#region Properties
		/// <summary>
		/// Критериальный параметр AlphaP
		/// </summary>
		[ Browsable( false ) ]
		public double AlphaP
		{
			set
			{
                // The order matters. CallSetValue sees the new value before the field changes, and
                // CallValueChanged runs only after mAlphaP holds it.
                CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mAlphaP = value;
                CallValueChanged();
            }

            get
            {
                double ret;
                // A value reported by CallGetValue wins. mAlphaP is read only when the lookup
                // returns false.
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mAlphaP;
			}
		}

		/// <summary>
        /// Критериальное отношение для точности прибора
		/// </summary>
        [ LocalDisplayName( typeof( Resources ), "AccuracyLimit" ) ]
        public double AccuracyLimit
		{
			set
			{
                CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
                mAccuracyLimit = value;
				CallValueChanged();
            }

            get
            {
                double ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mAccuracyLimit;
			}
		}

		/// <summary>
        /// Критериальное отношение для вариации прибора
		/// </summary>
        [ LocalDisplayName( typeof( Resources ), "VariationLimit" ) ]
        public double VariationLimit
		{
			set
			{
                CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
                mVariationLimit = value;
				CallValueChanged();
            }

            get
            {
                double ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mVariationLimit;
			}
		}

		/// <summary>
		/// Критериальный параметр GammaK
		/// </summary>
		[ Browsable( false ) ]
		public double GammaK
		{
			set
			{
                CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
                mGammaK = value;
                CallValueChanged();
            }

            get
            {
                double ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mGammaK;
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
            return String.Empty;
        }

        /// <summary>
        /// Заполняет поля, не имеющие значений, значениями по умолчанию
        /// </summary>
        /// <param name="defaultData">Объект со значениями по умолчанию</param>
		public override void FillEmptyFromDefault( InfoBase defaultData )
		{
            // A null or differently typed defaultData fails the is test, so the call leaves every
            // property unchanged.
            if (defaultData is CheckCriterions)
            {
                CheckCriterions df = defaultData as CheckCriterions;
                double val;
                // Each string key must be the name the accessors look up, so renaming a property
                // means updating its literal here. The out value is discarded, and only whether a
                // value exists decides. Example: if only AccuracyLimit is reported present,
                // AlphaP, VariationLimit and GammaK are set from df and AccuracyLimit is kept.
                if (!CallGetValue( "AlphaP", out val ))
                    AlphaP = df.AlphaP;

                if (!CallGetValue( "AccuracyLimit", out val ))
                    AccuracyLimit = df.AccuracyLimit;

                if (!CallGetValue( "VariationLimit", out val ))
                    VariationLimit = df.VariationLimit;

                if (!CallGetValue( "GammaK", out val ))
                    GammaK = df.GammaK;
			}
		}
		#endregion
	}
}
