using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceApplication.Devices.m520.InternalControls.Menu
{
	/// <summary>
	/// Builds a mode control when no type is given; receives its descriptor and the caller's
	/// arguments.
	/// </summary>
	public delegate Control ModeDescriptorCreateObjectDelegate( ModeDescriptor descr, params object[] args );

	public class ModeDescriptor
	{
		public String Name { get; private set; }
		public String Description { get; private set; }
		public Bitmap Bitmap { get; private set; }
		public Type ObjectType { get; private set; }
		public ModeDescriptorCreateObjectDelegate ObjectCreator { get; private set; }
		public object[] Args { get; set; }

		public ModeDescriptor( String name, String description, Bitmap bitmap, Type objectType )
		{
			Name = name;
			Description = description;
			Bitmap = bitmap;
			ObjectType = objectType;
			ObjectCreator = null;
			Args = null;
		}

		public ModeDescriptor( String name, String description, Bitmap bitmap, ModeDescriptorCreateObjectDelegate objectCreator )
		{
			Name = name;
			Description = description;
			Bitmap = bitmap;
			ObjectType = null;
			ObjectCreator = objectCreator;
			Args = null;
		}

		/// <summary>
		/// A type takes precedence over a creator. The arguments must match a constructor of the
		/// type, for example one Selroren520 for ControlRemote. With neither a type nor a creator,
		/// an empty Control is returned.
		/// </summary>
		public Control CreateModeControl( params object[] args )
		{
			Control c;
			if ( ObjectType != null )
			{
				c = Activator.CreateInstance( ObjectType, args ) as Control;
			}
			else if ( ObjectCreator != null )
			{
				c = ObjectCreator( this, args );
			}
			else
			{
				c = new Control();
			}
			return c;
		}
	}
}
