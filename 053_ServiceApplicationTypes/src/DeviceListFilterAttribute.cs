/*
 * Holds one filter that a property can declare for its device list: a library tag and a supported
 * variable id, both empty at first. SupportedVariableIdString reads and writes the same id as
 * text.
 */
using System;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
	/// <summary>
	/// AllowMultiple lets one property carry several filters.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple=true)]
	public class DeviceListFilterAttribute : Attribute
	{
		private string mLibraryTag;
		private Guid mSupportedVariableId;

		public DeviceListFilterAttribute()
		{
			mLibraryTag = string.Empty;
			mSupportedVariableId = Guid.Empty;
		}

		public string LibraryTag
		{
			get
			{
				return mLibraryTag;
			}
			set
			{
				mLibraryTag = value;
			}
		}

		public Guid SupportedVariableId
		{
			get
			{
				return mSupportedVariableId;
			}
			set
			{
				mSupportedVariableId = value;
			}
		}

		public string SupportedVariableIdString
		{
			get
			{
				return mSupportedVariableId.ToString();
			}
			set
			{
				// new Guid throws on text that is not a GUID, and the stored id is then left
				// unchanged.
				mSupportedVariableId = new Guid(value);
			}
		}

	}


}
