using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using MChart2;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
	/// <summary>
	/// Property drop-down of instance names of container objects that pass the property's
	/// DeviceListFilter attributes. It is exclusive, so only listed names can be picked.
	/// </summary>
	public class DeviceListTypeConverter : StringConverter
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
			// The leading empty entry lets the user clear the reference.
			result.Add(string.Empty);

			List<DeviceListFilterAttribute> devAttributes = new List<DeviceListFilterAttribute>();

			// For a single object, filters come from the property descriptor. For a
			// multi-selection (array instance), they are read by reflection from each selected
			// object's own property.
			if ((context.Instance is Array) == false)
			{
				// Получить атрибуты свойства
				foreach (Attribute attr in context.PropertyDescriptor.Attributes)
				{
					if (attr is DeviceListFilterAttribute)
					{
						devAttributes.Add((DeviceListFilterAttribute)attr);
					}
				}

				// Получить все библиотечные объекты в контейнере
				foreach (object o in ObjectsContainer.Instance.Objects)
				{
					ILibraryControl control = o as ILibraryControl;

					// В списке доступных объектов не может быть пустого объекта или объект, владеющего доменным свойством
					if (control != null && control != context.Instance)
					{
						// A property with no filter attribute yields only the empty entry, because
						// ObjectSuitable returns false for an empty array.
						if (ObjectSuitable(o, devAttributes.ToArray()))
							result.Add(control.InstanceName);

					}
				}
			}
			else
			{
				IDeviceCommon[] arr = context.Instance as IDeviceCommon[];

				// Инициализировать выходной список объектов и множество атрибутов, которым объект должен удовлетворять
				devAttributes.Clear();
				List<ILibraryControl> lResults = new List<ILibraryControl>();

				if (arr != null)
				{
					// Получить атрибуты свойства для всех объектов массива
					foreach (IDeviceCommon obj in arr)
					{
						PropertyInfo pi = obj.GetType().GetProperty(context.PropertyDescriptor.Name);
						DeviceListFilterAttribute[] attr = (DeviceListFilterAttribute[])Attribute.GetCustomAttributes(pi, typeof(DeviceListFilterAttribute));

						// Filters of all selected objects are merged, so a device matching the
						// filter of any one of them is offered.
						foreach(DeviceListFilterAttribute a in attr)
						{
							devAttributes.Add(a);
						}

						// Выбираем все объекты из контейнера, каждый объект будет проверяться на соответствие атрибутам на сележующем шаге
						foreach (ILibraryControl ctrl in ObjectsContainer.Instance.Objects)
						{
							// The container is scanned once per selected object. Contains keeps
							// each control only once.
							if (!lResults.Contains(ctrl))
								lResults.Add(ctrl);

						}

					}
				}

				foreach (ILibraryControl plugin in lResults)
				{
					if (plugin != null && Array.IndexOf(arr, (object)plugin) < 0)
					{
						if (ObjectSuitable(plugin, devAttributes.ToArray()))
						{
							result.Add(plugin.InstanceName);
						}
					}
				}
			}


			return new StandardValuesCollection(result);
		}

		/// <summary>
		/// Проверить объект на соответствие хотя бы одному фильтру в массиве атрибутов
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="attributes"></param>
		/// <returns></returns>
		private bool ObjectSuitable(object obj, DeviceListFilterAttribute[] attributes)
		{
			// Filters combine as OR. An empty array matches nothing.
			bool result = false;
			foreach (DeviceListFilterAttribute attr in attributes)
			{
				if (ObjectSuitableByAttribute(obj, attr))
				{
					result = true;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Within one filter, every condition that applies must hold. A filter with neither tag nor
		/// id matches nothing. Example: Tag "X" plus id G matches only a control tagged "X" whose
		/// SupportedSignals contains G.
		/// </summary>
		private bool ObjectSuitableByAttribute(object obj, DeviceListFilterAttribute attr)
		{
			bool result = false;

			ILibraryControl control = obj as ILibraryControl;
			IDeviceVariabled vds = obj as IDeviceVariabled;

			if (control != null)
			{
				bool isTagSuitable = false;
				bool isTagSpecified = false;
				bool isVariableIdSuitable = false;
				bool isVariableIdSpecified = false;

				if (!string.IsNullOrEmpty(attr.LibraryTag))
				{
					isTagSpecified = true;
					if (control.PluginInfo.Tags.Contains(attr.LibraryTag))
						isTagSuitable = true;
					else
						isTagSuitable = false;
				}

				// The signal condition applies only to IDeviceVariabled objects. Any other control
				// is judged by its tag alone, and fails if no tag is set.
				if (vds != null && attr.SupportedVariableId != Guid.Empty)
				{
					isVariableIdSpecified = true;

					// Проверить этот VD
					foreach (Guid id in vds.SupportedSignals)
					{
						if (id == attr.SupportedVariableId)
						{
							isVariableIdSuitable = true;
							break;
						}
					}
				}

				// Хотя бы одно условие задано и оно выполнено
				if (isVariableIdSpecified || isTagSpecified)
				{
					result = true;

					if (isTagSpecified)
					{
						result &= isTagSuitable;
					}

					if (isVariableIdSpecified)
					{
						result &= isVariableIdSuitable;
					}
				}
			}

			return result;
		}
	}




}
