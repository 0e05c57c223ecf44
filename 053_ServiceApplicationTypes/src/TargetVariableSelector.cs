using System.ComponentModel;

using ServiceApplication.Types;
using System.Collections.Generic;

namespace ServiceApplication.Types {
	/// <summary>
	/// Редактор выбора целевой переменной в функциональном узле
	/// </summary>
	public class TargetVariableSelector : StringConverter {
		#region Конструктор

		/// <summary>
		/// Конструктор
		/// </summary>
		public TargetVariableSelector() {
		}

		#endregion

		#region Методы

		/// <summary>
		/// Поправлять Standard Values только из списка
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
			// Exclusive means the property grid offers a drop-down list only, with no free-text
			// entry.
			return true;
		}

		/// <summary>
		/// Список Standard Values поддерживается
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			return true;
		}

		/// <summary>
		/// Возвращает список Standard Values, которые поддерживают
		/// переменные, описанные в приборе и реально им поддерживаемые
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			List<string> values = new List<string>();

			// If the edited object is not IDeviceTargetSaved, the list is empty. This includes
			// several objects selected at once, because Instance is then an array.
			if ( context.Instance is IDeviceTargetSaved ) {
				IDeviceTargetSaved device = context.Instance as IDeviceTargetSaved;

				foreach ( Variable var in device.TargetVars ) {
					// Names appear in TargetVars order, and duplicates are not removed.
					values.Add(var.Name);
				}
			}

			return new TypeConverter.StandardValuesCollection(values);
		}

		#endregion
	}
}
