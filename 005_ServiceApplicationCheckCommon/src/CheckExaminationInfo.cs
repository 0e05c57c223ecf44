/*
 * Stores the outcome of an external inspection as four pairs, Hermetical, Operability, Revision
 * and Zero, each made of a Guid identifier and a string value. Only the string half of each pair
 * is shown in the property grid. There it uses a Resources display name and VocabularyTypeEditor,
 * and a VocabularyOptions attribute names its Vocabulary entry and both members of its pair. Each
 * getter asks CallGetValue first and falls back to its field. Each setter calls CallSetValue,
 * stores the field, then CallValueChanged. FillEmptyFromDefault treats each pair as one unit and
 * replaces both halves from a default object when either half is missing or empty.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Xml.Serialization;
using ServiceApplication.Check.Common.Properties;
using ServiceApplication.Core;

namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// Данные наружного осмотра
    /// </summary>
    [ TypeConverter( typeof( ExpandableObjectConverter ) ) ]
    public class CheckExaminationInfo : InfoBase
    {
        #region Fields

		/// <summary>
		/// These fields hold the display text for each check. The matching Guid field below holds
		/// the identifier for the same check, and FillEmptyFromDefault replaces both of a pair
		/// together.
		/// </summary>
		private string mHermeticalValue;
		private string mOperabilityValue;
		private string mRevisionValue;
		private string mZeroValue;

		private Guid mHermeticalId;
		private Guid mOperabilityId;
		private Guid mRevisionId;
		private Guid mZeroId;
		#endregion
        #region Construction

        /// <summary>
        /// Конструктор
        /// </summary>
		public CheckExaminationInfo()
        {
			// Guid.Empty and string.Empty mark a check with no selection, and FillEmptyFromDefault
			// treats either one as empty.
			mHermeticalId = Guid.Empty;
			mOperabilityId = Guid.Empty;
			mRevisionId = Guid.Empty;
			mZeroId = Guid.Empty;
			
			mHermeticalValue = string.Empty;
			mOperabilityValue = string.Empty;
			mRevisionValue = string.Empty;
			mZeroValue = string.Empty;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Идентификатор значения проверки герметичности
		/// </summary>
		[ Browsable( false ) ]
		public Guid HermeticalId
		{
			// This Id is hidden from the property grid by Browsable(false), and the
			// VocabularyOptions attribute on HermeticalValue names it as that property's
			// identifier partner.
			get
			{
                Guid ret;
                // A value reported by CallGetValue overrides mHermeticalId. The field is returned
                // only when the lookup reports none.
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                  return ret;
				return mHermeticalId;
			}

			set
			{
                // CallSetValue is told first, then the field is updated, then CallValueChanged
                // fires. Every setter in this class follows the same order.
                CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mHermeticalId = value;
				CallValueChanged();
			}
		}

		/// <summary>
		/// Идентификатор значения проверки работоспособности
		/// </summary>
		[ Browsable( false ) ]
		public Guid OperabilityId
		{
			get
			{
                Guid ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mOperabilityId;
			}

			set
			{
				// Setting an Id alone leaves its Value unchanged. Only FillEmptyFromDefault in
				// this class writes both halves of a pair together.
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mOperabilityId = value;
				CallValueChanged();
			}
		}

		/// <summary>
		/// Идентификатор значения проверки редукционного клапана
		/// </summary>
		[ Browsable( false ) ]
		public Guid RevisionId
		{
			get
			{
                Guid ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mRevisionId;
			}

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mRevisionId = value;
				CallValueChanged();
			}
		}

		/// <summary>
		/// Идентификатор значения проверки нулевого положения стрелок
		/// </summary>
		[ Browsable( false ) ]
		public Guid ZeroId
		{
			get
			{
                Guid ret;
                if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mZeroId;
			}

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mZeroId = value;
				CallValueChanged();
			}
		}

		/// <summary>
		/// Наименование значения проверки герметичности
		/// </summary>
		[ LocalDisplayName( typeof( Resources ), "HermeticalValue" ) ]
        [ VocabularyOptions( Vocabulary.Hermetical, "HermeticalId", "HermeticalValue" ) ]
        [ Editor( typeof( VocabularyTypeEditor ), typeof( UITypeEditor ) ) ]
		public string HermeticalValue
		{
			// The VocabularyOptions attribute ties this string to Vocabulary.Hermetical and names
			// HermeticalId and HermeticalValue as the two halves of the pair.
			get
			{
				string ret;
				if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mHermeticalValue;
			}

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mHermeticalValue = value;
				CallValueChanged();
			}
		}

		/// <summary>
		/// Наименование значения проверки работоспособности
		/// </summary>
		[ LocalDisplayName( typeof( Resources ), "OperabilityValue" ) ]
        [ VocabularyOptions( Vocabulary.Operability, "OperabilityId", "OperabilityValue" ) ]
        [ Editor( typeof( VocabularyTypeEditor ), typeof( UITypeEditor ) ) ]
        public string OperabilityValue
		{
			get
			{
				string ret;
				if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mOperabilityValue;
			}

			set
			{
				// Assigning OperabilityValue does not touch OperabilityId, so callers setting a
				// new selection must set both.
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mOperabilityValue = value;
				CallValueChanged();
			}
		}

		/// <summary>
		/// Наименование значения проверки редукционного клапана
		/// </summary>
		[ LocalDisplayName( typeof( Resources ), "RevisionValue" ) ]
        [ VocabularyOptions( Vocabulary.Revision, "RevisionId", "RevisionValue" ) ]
        [ Editor( typeof( VocabularyTypeEditor ), typeof( UITypeEditor ) ) ]
        public string RevisionValue
		{
			get
			{
				string ret;
				if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mRevisionValue;
			}

			set
			{
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mRevisionValue = value;
				CallValueChanged();
			}
		}

		/// <summary>
		/// Наименование значения проверки нулевого положения стрелок
		/// </summary>
		[ LocalDisplayName( typeof( Resources ), "ZeroValue" ) ]
        [ VocabularyOptions( Vocabulary.Zero, "ZeroId", "ZeroValue" ) ]
        [ Editor( typeof( VocabularyTypeEditor ), typeof( UITypeEditor ) ) ]
        public string ZeroValue
		{
			get
			{
				string ret;
				if (CallGetValue( GetName( MethodBase.GetCurrentMethod() ), out ret ))
                    return ret;
                return mZeroValue;
			}

			set
			{
				// The setter for the last pair follows the same notify, store, then
				// CallValueChanged order.
				CallSetValue( GetName( MethodBase.GetCurrentMethod() ), value );
				mZeroValue = value;
				CallValueChanged();
			}
		}

		/// <summary>
		/// Признак достоверности данных о результатах наружного осмотра.
		/// </summary>
		[ XmlIgnore ]
		public bool Valid
		{
			get
			{
				return HermeticalId == Guid.Empty &&
					OperabilityId == Guid.Empty &&
					RevisionId == Guid.Empty &&
					ZeroId == Guid.Empty;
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
			// A non-matching or null defaultData fails the is test, and nothing changes.
			if (defaultData is CheckExaminationInfo)
			{
                CheckExaminationInfo df = defaultData as CheckExaminationInfo;

                Guid gid;
                string str;
                // The || chain short-circuits, so a missing or empty Id skips the string lookup.
                // The pair is replaced whole from df, Id first and then Value. Example:
                // HermeticalId reported as a non-empty Guid but HermeticalValue reported as an
                // empty string makes the condition true, so both are overwritten, including the Id
                // that was present.
                if ( !CallGetValue( "HermeticalId", out gid ) ||
                     gid == Guid.Empty ||
                     !CallGetValue( "HermeticalValue", out str ) || 
                     string.IsNullOrEmpty( str ) )
                {
                    HermeticalId = df.HermeticalId;
                    HermeticalValue = df.HermeticalValue;
                }

                // The operability pair follows the same rule. Each pair is tested on its own, so a
                // complete pair is kept while the others are filled.
                if ( !CallGetValue( "OperabilityId", out gid ) ||
                     gid == Guid.Empty ||
                     !CallGetValue( "OperabilityValue", out str ) ||
                     string.IsNullOrEmpty( str ) )
                {
                    OperabilityId = df.OperabilityId;
                    OperabilityValue = df.OperabilityValue;
                }

                if ( !CallGetValue( "RevisionId", out gid ) ||
                     gid == Guid.Empty ||
                     !CallGetValue( "RevisionValue", out str ) ||
                     string.IsNullOrEmpty( str ) )
                {
                    RevisionId = df.RevisionId;
                    RevisionValue = df.RevisionValue;
                }

                // For the last pair, the zero position, a reported empty value counts as missing.
                // In CheckResultsInfo and CheckSecondaryDevices only the presence of a value is
                // checked.
                if (!CallGetValue( "ZeroId", out gid ) ||
                     gid == Guid.Empty ||
                     !CallGetValue( "ZeroValue", out str ) ||
                     string.IsNullOrEmpty( str ))
                {
                    ZeroId = df.ZeroId;
                    ZeroValue = df.ZeroValue;
                }				
			}
		}
		#endregion
	}
}
