/*
 * Marks a property with the kinds of entries its port list may offer; without arguments both ports
 * and switches are allowed.
 */
using System;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
	/// <summary>
	/// Атрибут, определяющие список доступных значений для поля
	/// </summary>
	public class PortListOptionsAttribute : Attribute
	{
		private PortListOptions mOptions;

		public PortListOptionsAttribute()
		{
			mOptions = PortListOptions.Port | PortListOptions.Switch;
		}

		public PortListOptionsAttribute(PortListOptions options)
			: this()
		{
			mOptions = options;
		}

		public PortListOptions Options
		{
			get
			{
				return mOptions;
			}
			set
			{
				mOptions = value;
			}
		}

	}


}
