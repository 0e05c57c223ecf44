/*
 * Lets a property grid show only the properties that a class lists in its
 * PropertyVisibleListAttribute, in the listed order. GetProperties reads that list from the
 * value's type. It skips names marked with an asterisk unless the value turns on extended
 * properties, and looks up a descriptor for each remaining name. Names that match no property are
 * gathered and reported together in one error box.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System;
using ServiceApplication.Types;
namespace ServiceApplication.Types
{
	public class PropertyFilterConverter : TypeConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection allprop = TypeDescriptor.GetProperties(value, attributes, true);
			PropertyVisibleListAttribute lAttr = (PropertyVisibleListAttribute)Attribute.GetCustomAttribute(value.GetType(), typeof(PropertyVisibleListAttribute));
			
			IPropertySetupExtender setupExt = value as IPropertySetupExtender;

			List<PropertyDescriptor> lPList = new List<PropertyDescriptor>();
			List<string> lErrorProps = null;
			foreach (String lPStr in lAttr.Properties)
			{
				String lPName = lPStr;

				// An entry like "*Name" is dropped only when the value implements the extender and
				// ExtendedProperties is false; without the extender it is shown like any other
				// entry.
				if (lPName.Contains("*") && setupExt != null && !setupExt.ExtendedProperties)
				{
					continue;
				}

				lPName = lPName.Replace("*", "");

				if(allprop[lPName] != null)
				{
					lPList.Add(allprop[lPName]);
				} 
				else
				{
					if(lErrorProps == null)
					{
						lErrorProps = new List<string>();
					}
					lErrorProps.Add(lPName);
				}

			}

			if (lErrorProps != null)
			{
				string lErrMsg = String.Format("У класса {0} указаны, но отсутствуют следующие свойства:\n{1}", context.Instance.GetType(), String.Join("\n", lErrorProps.ToArray()));
				MessageBox.Show(lErrMsg, "Ошибка в описании атрибута класса", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// The returned collection is read-only and holds only the found descriptors.
			return new PropertyDescriptorCollection(lPList.ToArray(), true);
		}
	}

	public class PropertyVisibleListAttribute : Attribute
	{
		private string[] mProperties;
		public PropertyVisibleListAttribute(params string[] properties)
		{
			mProperties = properties;
		}

		public string[] Properties
		{
			get
			{
				return mProperties;
			}
		}
	}
}
