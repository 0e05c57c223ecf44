using System.Collections.Generic;
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
	/// <summary>
	/// Список каналов контроля контактов для сетки свойств: "имя экземпляра : канал" для объектов
	/// контейнера с тегом "contact tester" (разбирается SerialPorts.ExtractSwitchAndChannel).
	/// Коммутатор (ISwitch) даёт каналы 1..Count, иной IContactTester - контакты 1 и 2
	/// (нумерация IContactTester.GetState; канал 0 приборы не опрашивают).
	/// </summary>
	public class ContactTesterNameTypeConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			List<string> result = new List<string>();

			foreach (ILibraryControl obj in ObjectsContainer.Instance.GetByAttribute("contact tester"))
			{
				if (obj is ISwitch)
				{
					for (int i = 1; i <= (obj as ISwitch).Count; ++i)
					{
						result.Add(string.Format("{0} : {1}", obj.InstanceName, i));
					}
				}
				else if (obj is IContactTester)
				{
					result.Add(string.Format("{0} : {1}", obj.InstanceName, 1));
					result.Add(string.Format("{0} : {1}", obj.InstanceName, 2));
				}
			}

			return new StandardValuesCollection(result);
		}
	}
}
