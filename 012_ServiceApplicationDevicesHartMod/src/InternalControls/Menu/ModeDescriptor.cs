/*
 * Describes one selectable mode by name, description and bitmap, and builds that mode's WinForms
 * control on demand. Each constructor sets one creation route: a Type instantiated by reflection,
 * or a creator delegate. CreateModeControl tries the type first, then the delegate, and falls back
 * to an empty Control when neither is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceApplication.Devices.HartModem.InternalControls.Menu
{
    public class ModeDescriptor
    {
        public string Name { get; private set; }
        public string Description { get; private set; }
        public Bitmap Bitmap { get; private set; }
        public Type ObjectType { get; private set; }
        public ModeDescriptorCreateObjectDelegate ObjectCreator { get; private set; }
        public object[] Args { get; set; }
        public ModeDescriptor(string name, string description, Bitmap bitmap, Type objectType)
        {
            Name = name;
            Description = description;
            Bitmap = bitmap;
            ObjectType = objectType;
            ObjectCreator = null;
            Args = null;
        }
        public ModeDescriptor(string name, string description, Bitmap bitmap, ModeDescriptorCreateObjectDelegate objectCreator)
        {
            Name = name;
            Description = description;
            Bitmap = bitmap;
            ObjectType = null;
            ObjectCreator = objectCreator;
            Args = null;
        }
        public Control CreateModeControl(object[] args)
        {
            Control obj;

            if (ObjectType != null)
            {
                // Activator picks the constructor whose parameters match args. It throws when no
                // constructor matches, and the cast throws when the type is not a Control.
                obj = (Control)Activator.CreateInstance(ObjectType, args);
            }
            else if (ObjectCreator != null)
            {
                // The delegate receives this descriptor, so it can read Name or Args when building
                // the control.
                obj = ObjectCreator(this, args);
            }
            else
            {
                obj = new Control();
            }

            return obj;
        }
    }
}
