/*
 * A WinForms user control that shows one vocabulary entry in a read-only text box and lets the
 * user pick another through a dialog. Setting TextValue or TextGuid queries Database.Instance by
 * the given value and UsingVocabularyItemType, and the callback passed to
 * InvokeFunctionIfDatabaseContains updates the text, the Guid and the box together and raises
 * ValueChanged. UsingVocabularyItemType must therefore be set before either property.
 */
#region
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core.DB;
using ServiceApplication.PneumaticOutputCheck.Extensions;

#endregion

namespace ServiceApplication.PneumaticOutputCheck.Controls
{
	[DefaultEvent("ValueChanged")]
	[ToolboxItem(true)]
	public partial class VocabularyBox : UserControl
	{
		#region Properties
		[DefaultValue(false)]
		[Browsable(true)]
		public bool FreezeValues { get; set; } /* Устанавливает возможность выбора только переопределённых значений (из справочника) */

		[Browsable(false)]
		public string TextValue
		{
			get
			{
				return mTextValue;
			}

			set
			{
				// In the designer the setter does nothing, so no database is touched at design
				// time.
				if (!DesignMode)
				{
					// Repeating the current text returns early, with no lookup and no
					// ValueChanged.
					if (mTextValue == value) return;

					Database.Instance.InvokeFunctionIfDatabaseContains(
						value,
						"textValue",
						UsingVocabularyItemType,
						item =>
						{
							mTextValue = value;
							// The Guid constructor throws FormatException if the stored textId is
							// not Guid text.
							mTextGuid = new Guid(item["textId"].ToString());

							textBoxValue.Text = value;

							OnValueChanged(EventArgs.Empty);
						});
				}
			}
		}

		[Browsable(false)]
		public Guid TextGuid
		{
			get
			{
				return mTextGuid;
			}
			// Unlike TextValue there is no equality check, so assigning the current Guid runs the
			// lookup again and can raise ValueChanged again.
			set
			{
				if (!DesignMode)
				{
					Database.Instance.InvokeFunctionIfDatabaseContains(
						value,
						"textId",
						UsingVocabularyItemType,
						item =>
						{
							mTextValue = item["textValue"].ToString();
							mTextGuid = value;

							textBoxValue.Text = item["textValue"].ToString();

							OnValueChanged(EventArgs.Empty);
						});
				}
			}
		}

		#endregion

		public VocabularyBox()
		{
			InitializeComponent();

			mTextGuid = Guid.Empty;
			mTextValue = string.Empty;
		}

		#region Events
		private event EventHandler mValueChanged;

		[Description("Event rised when the TextId or TextValue changed")]
		[Category("Property Changed")]
		public event EventHandler ValueChanged
		{
			add { mValueChanged += value; }
			remove { mValueChanged -= value; }
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (mValueChanged != null)
			{
				mValueChanged.Invoke(this, e);
			}
		}
		#endregion

		private void butonDialog_Click(object sender, EventArgs e)
		{
			using (var mVocabularyForm = new VocabularyForm(this.UsingVocabularyItemType, mTextGuid, FreezeValues))
			{
				// Cancel or an empty result leaves the value as it was; otherwise the text goes
				// through the TextValue setter and is looked up again.
				if (mVocabularyForm.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(mVocabularyForm.ResultTextValue))
				{
					this.TextValue = mVocabularyForm.ResultTextValue;
				}
			}
		}

		#region Fields
		private string mTextValue;
		internal Guid mTextGuid;
		#endregion

		[Browsable(false)]
		public Database.VocabularyItemTypes UsingVocabularyItemType { get; set; }

		public bool IsTextValueValid
		{
			get
			{
				return !string.IsNullOrEmpty(mTextValue);
			}
		}

		/// <summary>
		/// Добавляет значение слова, переопределённое для этого продукта
		/// </summary>
		public void AddVocabularyItem(Guid itemTextGuid, string itemTextValue)
		{
			Database.Instance.AddVocabularyItem(itemTextGuid, itemTextValue, UsingVocabularyItemType);
		}

		public void SetParams(string textValue, Database.VocabularyItemTypes usingVocabularyType)
		{
			// Set first because the TextValue setter queries by this type.
			this.UsingVocabularyItemType = usingVocabularyType;
			TextValue = textValue;
		}

		/// <summary>
		/// Clears the fields directly without raising ValueChanged; IsTextValueValid becomes false.
		/// </summary>
		public void ResetVocabularyBox()
		{
			textBoxValue.Text = string.Empty;
			mTextValue = string.Empty;
			mTextGuid = Guid.Empty;
		}
	}
}
