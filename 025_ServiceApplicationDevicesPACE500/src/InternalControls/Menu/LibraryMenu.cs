using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.PACE5000.InternalControls.Menu
{
    /// <summary>
    /// Меню режимов: по плитке на каждый ModeDescriptor; щелчок по плитке отдаётся через
    /// OnItemClicked с дескриптором режима.
    /// </summary>
    [ToolboxItem(false)]
    public class LibraryMenu : FlowLayoutPanel
    {
        /// <summary>
        /// Wraps one descriptor and relays its tile's Click, so the menu's handler gets this item
        /// as sender rather than the control.
        /// </summary>
        private class LibraryMenuItem
        {
            public EventHandler OnClicked;

            public LibraryMenuItem(ModeDescriptor descriptor)
            {
                Descriptor = descriptor;
            }

            public ModeDescriptor Descriptor { get; private set; }

            public StartPageCommandItem CreateMenuItem()
            {
                StartPageCommandItem menuItem = new StartPageCommandItem((Image)(Descriptor.Bitmap),
                    Descriptor.Name, Descriptor.Description, "click");
                menuItem.Click += ItemClicked;
                menuItem.TextAlign = ContentAlignment.TopLeft;
                menuItem.TextImageRelation = TextImageRelation.ImageBeforeText;
                return menuItem;
            }

            private void ItemClicked(object sender, EventArgs e)
            {
                if (OnClicked != null)
                {
                    OnClicked(this, EventArgs.Empty);
                }
            }
        }

        public class LibraryMenuEventArgs : EventArgs
        {
            public ModeDescriptor Descriptor { get; private set; }

            public LibraryMenuEventArgs(ModeDescriptor descriptor)
            {
                Descriptor = descriptor;
            }
        }

        /// <summary>
        /// This is a public delegate field, not an event, so assigning it replaces any earlier
        /// subscriber.
        /// </summary>
        public EventHandler<LibraryMenuEventArgs> OnItemClicked;

        public void AddItem(ModeDescriptor descriptor)
        {
            LibraryMenuItem item = new LibraryMenuItem(descriptor);
            // The item raises OnClicked with itself as sender. ItemClicked below relies on that to
            // reach the descriptor.
            item.OnClicked = new EventHandler(ItemClicked);
            StartPageCommandItem ctrl = item.CreateMenuItem();
            // Tag links the tile back to its item. The click path uses the sender, not the Tag.
            ctrl.Tag = item;
            Controls.Add(ctrl);
        }

        /// <summary>
        /// When no handler is assigned, the click is dropped.
        /// </summary>
        private void ItemClicked(object sender, EventArgs e)
        {
            if (OnItemClicked != null)
            {
                LibraryMenuItem item = sender as LibraryMenuItem;
                OnItemClicked(this, new LibraryMenuEventArgs(item.Descriptor));
            }
        }
    }
}
