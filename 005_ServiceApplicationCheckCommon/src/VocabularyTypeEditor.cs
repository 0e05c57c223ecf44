/*
 * Drop-down property-grid editor for vocabulary-backed properties. It finds the
 * VocabularyOptionsAttribute on the edited property and reads the current Guid from the property
 * the attribute names as Id. It then shows a VocabularyValueSelector for that vocabulary and, on
 * success, writes the chosen Guid and text into the Id and Value properties by reflection.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ServiceApplication.Check.Common
{
	public class VocabularyTypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service != null)
			{
				PropertyInfo propertyInfo = context.Instance.GetType().GetProperty(context.PropertyDescriptor.Name);
				// The edited property must carry at least one VocabularyOptionsAttribute, because
				// element 0 is read without a check.
				VocabularyOptionsAttribute[] attribute = (VocabularyOptionsAttribute[])Attribute.GetCustomAttributes(propertyInfo, typeof(VocabularyOptionsAttribute));
				PropertyInfo property1 = context.Instance.GetType().GetProperty(attribute[0].Id);
				PropertyInfo property2 = context.Instance.GetType().GetProperty(attribute[0].Value);
				// The Id property's value is turned into text and parsed, so it must hold a Guid
				// or a Guid-formatted string.
				Guid defaultId = new Guid(Convert.ToString(property1.GetValue(context.Instance, null)));
				using (VocabularyValueSelector selector = new VocabularyValueSelector(attribute[0].VocabularyType, defaultId, service, false))
				{
					// DropDownControl blocks until the selector calls CloseDropDown from its Ok or
					// Cancel handler. Success is true only when Ok saved the table and read the
					// current row.
					service.DropDownControl(selector);
					if (selector.Success)
					{
						property1.SetValue(context.Instance, selector.ResultId, null);
						property2.SetValue(context.Instance, selector.ResultValue, null);
						value = selector.ResultValue;
					}
				}
			}

			// The chosen text is returned as the edited value (the edited property is the Value
			// sibling), so a grid that writes the returned value back keeps the choice.
			return base.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a context there is no property to inspect, so the base style is used.
			if (context != null)
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle(context);
		}

		public override bool IsDropDownResizable
		{
			get
			{
				return true;
			}
		}

		public override string ToString()
		{
			return "<data>";
		}
	}
}
