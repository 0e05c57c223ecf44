/*
 * Supplies the fixed drop-down choices for a string property: serial port names, then one entry
 * per channel of each switch, as chosen by the property's PortListOptionsAttribute. Both overrides
 * return true, so the list is exclusive and only these values can be picked.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MChart2;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
	public class PortListTypeConverter : StringConverter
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
			// Получить атрибуты
			PortListOptionsAttribute attr = (PortListOptionsAttribute)context.PropertyDescriptor.Attributes[typeof(PortListOptionsAttribute)];
			// Without the attribute both kinds are listed, the same as the attribute's own
			// default.
			PortListOptions options = PortListOptions.Port | PortListOptions.Switch;

			if (attr != null)
			{
				options = attr.Options;
			}

			List<string> result = new List<string>();

			// Если указан порт, возвращаем все порты системы
			if ((options & PortListOptions.Port) == PortListOptions.Port)
			{
				result.AddRange(SerialPorts.GetSerialPortNames());
			}

			// Если указан коммутатор и владелец свойства - библиотечный объект, выдать все доступные коммутаторы
			if ((options & PortListOptions.Switch) == PortListOptions.Switch && context.Instance is ILibraryControl)
			{
				List<ILibraryControl> controls = ObjectsContainer.Instance.GetByAttribute("serial port");

				foreach (ILibraryControl obj in controls)
				{
					if (obj is ISwitch)
					{
						ISwitch sw = obj as ISwitch;
						string name = obj.InstanceName;
						for (int i = 0; i < sw.Count; ++i)
						{
							// A switch named S1 with Count 2 adds "S1 : 0" and "S1 : 1".
							result.Add(string.Format("{0} : {1}", name, i));
						}
					}
				}
			}


			return new StandardValuesCollection(result);
		}


	}


}
