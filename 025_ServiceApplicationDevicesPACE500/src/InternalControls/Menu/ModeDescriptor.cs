/*
 * Describes one selectable mode by name, description and picture, together with the way to build
 * its control: either a control type or a factory delegate. Args is set by the caller and passed
 * on at creation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ServiceApplication.Devices.PACE5000.InternalControls.Menu
{
	public class ModeDescriptor
	{
		public string Name {
			get;
			private set;
		}

		public string Description {
			get;
			private set;
		}

		public Bitmap Bitmap {
			get;
			private set;
		}

		public Type ObjectType {
			get;
			private set;
		}

		public ModeDescriptorCreateObjectDelegate ObjectCreator {
			get;
			private set;
		}

		public Object[] Args {
			get;
			set;
		}

		public ModeDescriptor(string name, string description, Bitmap bitmap, Type objectType) {
			Name = name;
			Description = description;
			Bitmap = bitmap;
			ObjectType = objectType;
			ObjectCreator = null;
			Args = null;
		}

		public ModeDescriptor(string name, string description, Bitmap bitmap, ModeDescriptorCreateObjectDelegate objectCreator) {
			Name = name;
			Description = description;
			Bitmap = bitmap;
			ObjectType = null;
			ObjectCreator = objectCreator;
			Args = null;
		}

		/// <summary>
		/// The type takes priority, and Activator picks a constructor matching args, for example
		/// one taking the library object. Without a type the delegate receives this descriptor and
		/// args; with neither, an empty Control is returned.
		/// </summary>
		public Control CreateModeControl(object[] args)
		{
			if(ObjectType!=null) {
				return (Control)Activator.CreateInstance(ObjectType, args);
			}
			else if(ObjectCreator!=null) {
				return ObjectCreator(this, args);
			}
			else {
				return new Control();
			}
		}
	}
}
