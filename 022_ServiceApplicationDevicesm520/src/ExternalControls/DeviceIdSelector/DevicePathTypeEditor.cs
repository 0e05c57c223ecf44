/*
 * Lets a property grid edit a string value through a ControlDevicePathTypeEditor shown in a
 * drop-down. The control's Id becomes the new value only when the control reports success. In
 * every other case the base editor's result is returned, which is the unchanged value.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace ServiceApplication.Devices.m520.ExternalControls.DeviceIdSelector
{
	public class DevicePathTypeEditor : UITypeEditor
	{
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// A missing editor service or a non-string value skips the drop-down entirely.
			if (edSvc != null && value is string)
			{
				string data = value.ToString();

				// DropDownControl blocks until the drop-down closes, so Success and Id are read
				// after the user is done, and the using block then disposes the control.
				using (ControlDevicePathTypeEditor cde = new ControlDevicePathTypeEditor(data, edSvc))
				{
					// Drop the control
					edSvc.DropDownControl(cde);

					// Only if OK was pressed
					if (cde.Success)
					{
						return cde.Id;
					}
				}
			}
			return base.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a context the base style applies, which shows no drop-down button.
			if (context != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}

		public override bool IsDropDownResizable
		{
			get { return true; }
		}
	}
}
