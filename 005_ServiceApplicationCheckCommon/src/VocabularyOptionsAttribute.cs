/*
 * Attaches to a property the vocabulary to choose from and the names of the sibling properties
 * holding the chosen Guid (Id) and text (Value); VocabularyTypeEditor reads it.
 */
using System;
using System.Security.Permissions;

namespace ServiceApplication.Check.Common
{
	/// <summary>
	/// Several may be applied, but the editor reads only the first.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
	public class VocabularyOptionsAttribute : Attribute
	{
		private Vocabulary mVocabularyType;
		private string mId;
		private string mValue;

		public VocabularyOptionsAttribute(Vocabulary vocabularyType, string id, string value)
		{
			mVocabularyType = vocabularyType;
			mId = id;
			mValue = value;
		}

		public Vocabulary VocabularyType { get { return mVocabularyType; } }
		public string Id { get { return mId; } }
		public string Value { get { return mValue; } }
	}
}
