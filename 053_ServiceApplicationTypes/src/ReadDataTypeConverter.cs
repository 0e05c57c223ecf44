using System.ComponentModel;

using ServiceApplication.Types;

namespace ServiceApplication.Types {
	/// <summary>
	/// Перечень возможных типов данных целевого устройства
	/// </summary>
	public class ReadDataTypeConverter : StringConverter {

		/// <summary>
		/// Список Standard Values поддерживается
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			return true;
		}


		/// <summary>
		/// Допускаются значения не из списка Standard Values
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			// Not exclusive, so the user may type a value that is not in the list.
			return false;
		}

		/// <summary>
		/// Возвращает список возможных значений типов данных прибора
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			// The list holds a single fixed entry and does not depend on context.
			object[] values = {
				"Read..."
								  };

			return new TypeConverter.StandardValuesCollection(values);
		}
	}
}
