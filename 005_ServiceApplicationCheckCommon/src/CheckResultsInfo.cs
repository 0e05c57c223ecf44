/*
 * Holds the outcome of a check: maximum error and variation with a message for each, a success
 * flag, and conclusion, comment and methodology text. Each getter returns what CallGetValue
 * reports for the property name and otherwise falls back to its field. Each setter calls
 * CallSetValue, stores the field and then calls CallValueChanged. FillEmptyFromDefault copies a
 * property from another CheckResultsInfo only when CallGetValue reports no value for it at all.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Xml.Serialization;
using ServiceApplication.Check.Common.Properties;
using ServiceApplication.Core;
using ServiceApplication.Types;

namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// Результаты поверки
    /// </summary>
    [ Serializable() ]
    [ TypeConverter( typeof( ExpandableObjectConverter ) ) ]
    public class CheckResultsInfo : InfoBase
    {
        #region Fields

        /// <summary>
        /// These are stored values only. This class neither calculates either maximum nor compares
        /// it with any limit.
        /// </summary>
        private double mAccuracyMax;
        private string mAccuracyMessage;
        private double mVariationMax;
        private string mVariationMessage;
        private bool mSuccess;
        private string mConclusion;
        private string mComment;
        private string mMethodology;
        #endregion
        #region Construction
        /// <summary>
        /// Конструктор
        /// </summary>
        public CheckResultsInfo()
        {
			// The defaults are zeros, empty strings and Success false, so a fresh object reports a
			// failed check until Success is set or supplied by CallGetValue.
			mAccuracyMax = 0.0;
			mAccuracyMessage = string.Empty;
			mVariationMax = 0.0;
			mVariationMessage = string.Empty;
			mSuccess = false;
			mConclusion = string.Empty;
        	mComment = string.Empty;
        	mMethodology = string.Empty;
		}

		#endregion
		#region Properties
		/// <summary>
        /// Приведенное к ВПИ максимальное отклонение выходного сигнала прибора
        /// от заданного значения, т.е. приведенная погрешность
        /// </summary>
        [ LocalDisplayName( typeof( Resources ), "AccuracyMax" ) ]
        public double AccuracyMax
        {
            get
            {
                double ret;
                // CallGetValue is checked before mAccuracyMax, and when it reports a value the
                // field is not read.
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
				return mAccuracyMax;
			}

			set
			{
                // CallSetValue comes before the field write and CallValueChanged after it. Keep
                // this order when adding properties.
                CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mAccuracyMax = value;
                CallValueChanged();
			}
		}

        /// <summary>
        /// Сообщение точности
        /// </summary>
        [ LocalDisplayName( typeof( Resources ), "AccuracyMessage" ) ]
        public string AccuracyMessage   // Сообщение точности
        {
            get
            {
                string ret;
                if( CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ) )
                    return ret;
                return mAccuracyMessage;
            }

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mAccuracyMessage = value;
				CallValueChanged();
            }
		}

        /// <summary>
        /// Приведенное к ВПИ максимальное расхождение показаний для одинаковых точек прибора
        /// при возрастании и убывании входного сигнала
        /// </summary>
        [ LocalDisplayName( typeof( Resources ), "VariationMax" ) ]
        public double VariationMax
        {
            get
            {
                double ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mVariationMax;
			}

			set
            {
                CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
                mVariationMax = value;
				CallValueChanged();
			}
		}

        /// <summary>
        /// Сообщение вариации
        /// </summary>
        [ LocalDisplayName( typeof( Resources ), "VariationMessage" ) ]
        public string VariationMessage
        {
            get
            {
                string ret;
                // A reported empty or null string is returned as is, and the field is not
                // consulted.
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mVariationMessage;
            }

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mVariationMessage = value;
				CallValueChanged();
			}
		}

        /// <summary>
        /// Успешность поверки
        /// </summary>
        [ LocalDisplayName( typeof( Resources ), "Success" ) ]
        public bool Success
        {
            get
            {
                bool ret;
                // A reported false still wins over mSuccess, because only the lookup's return
                // value decides, not the bool it yields.
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mSuccess;
            }

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mSuccess = value;
				CallValueChanged();
			}
		}

        /// <summary>
        /// Вывод по поверке
        /// </summary>
        [ LocalDisplayName( typeof( Resources ), "Conclusion" ) ]
        public string Conclusion
        {
            get
            {
                string ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mConclusion;
            }

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mConclusion = value;
				CallValueChanged();
			}
		}

        /// <summary>
        /// Комментарий к поверке
        /// </summary>
        [ LocalDisplayName( typeof( Resources ), "Comment" ) ]
        public string Comment
        {
            get
            {
                string ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mComment;
			}

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mComment = value;
				CallValueChanged();
			}
		}

        /// <summary>
        /// Методология поверки
        /// </summary>
        [ LocalDisplayName( typeof( Resources ), "Methodology" ) ]
        public string Methodology
        {
            get
            {
                string ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mMethodology;
            }

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mMethodology = value;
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
            // A null or other InfoBase type fails the is test, leaving every property unchanged.
            if (defaultData is CheckResultsInfo)
            {
                CheckResultsInfo df = defaultData as CheckResultsInfo;
                double dble;
                // Only existence matters here. A reported 0.0 is kept as a real value and is not
                // replaced by df.AccuracyMax.
                if (!CallGetValue( "AccuracyMax", out dble ))
                    AccuracyMax = df.AccuracyMax;

				string str;
				// Strings follow the same rule: a reported empty AccuracyMessage counts as
				// present. CheckExaminationInfo differs because it also rejects empty values.
				if (!CallGetValue( "AccuracyMessage", out str ))
					AccuracyMessage = df.AccuracyMessage;
             
                if (!CallGetValue( "VariationMax", out dble ))
                    VariationMax = df.VariationMax;

				if (!CallGetValue( "VariationMessage", out str ))
					VariationMessage = df.VariationMessage;

                bool bl;
                // Success is filled from df only when no value at all is reported, so a reported
                // false blocks the copy. Example: with nothing reported for Success and df.Success
                // true, Success becomes true.
                if (!CallGetValue( "Success", out bl ))
                    Success = df.Success;

				if (!CallGetValue( "Conclusion", out str ))
					Conclusion = df.Conclusion;

				if (!CallGetValue( "Comment", out str ))
					Comment = df.Comment;

				// The keys are literal property names. Renaming a property without updating its
				// string here makes the lookup ask for a different name.
				if (!CallGetValue( "Methodology", out str ))
					Methodology = df.Methodology;
			}
		}
		#endregion
	}
}
