/*
 * Shows a menu of clickable command buttons, built from mode descriptors and laid out in a flowing
 * panel. Each button sends its click to a private wrapper, which passes it to the panel; the panel
 * then raises OnItemClicked with that descriptor. Plain controls can also be added with flow
 * breaks. RemoveItems disposes every control the panel holds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.m520.InternalControls.Menu
{
    [ToolboxItem(false)]
    public class LibraryMenu : FlowLayoutPanel
    {
        private IContainer components;

        /// <summary>
        /// Raised with the clicked entry's descriptor; while it is null, clicks are ignored.
        /// </summary>
        public EventHandler<LibraryMenuEventArgs> OnItemClicked;

        /// <summary>
        /// Ties a descriptor to the button made for it, so a click can be traced back to the
        /// descriptor that built it.
        /// </summary>
        private class LibraryMenuItem
        {
            public EventHandler OnClicked;

            public ModeDescriptor Descriptor { get; private set; }

            public LibraryMenuItem(ModeDescriptor descriptor)
            {
                Descriptor = descriptor;
            }

            public StartPageCommandItem CreateMenuItem()
            {
                StartPageCommandItem menuItem = new StartPageCommandItem((Image)(Descriptor.Bitmap), 
                    Descriptor.Name, Descriptor.Description, "click");
                menuItem.Click += ItemClicked;
                menuItem.TextAlign = ContentAlignment.TopLeft;//texe vertical align
                menuItem.TextImageRelation = TextImageRelation.ImageBeforeText;
                return menuItem;
            }

            public Control CreateControl(Selroren520 libObject)
            {
                Control ctrl = Descriptor.CreateModeControl(libObject);
                return ctrl;
            }

            private void ItemClicked(object sender, EventArgs e)
            {
                if (OnClicked != null)
                {
                    // Passes the wrapper itself, not the button, as sender, because the panel's
                    // handler casts the sender back to LibraryMenuItem to read its descriptor.
                    OnClicked(this, EventArgs.Empty);
                }
            }
        }

        public class LibraryMenuEventArgs:EventArgs
        {
            public ModeDescriptor Descriptor { get; private set; }
            public LibraryMenuEventArgs(ModeDescriptor descriptor)
            { 
                Descriptor = descriptor;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        public LibraryMenu()
        {
            InitializeComponent();
        }

        public void AddItem(ModeDescriptor descriptor)
        {
            LibraryMenuItem item = new LibraryMenuItem(descriptor);
            item.OnClicked = new EventHandler(ItemClicked);
            StartPageCommandItem ctrl = item.CreateMenuItem();
            // The Tag keeps the wrapper reachable from its button.
            ctrl.Tag = item;
            Controls.Add(ctrl);
        }

        public void AddItem(ModeDescriptor descriptor, bool flowBreak, Size size)
        {
            LibraryMenuItem item = new LibraryMenuItem(descriptor);
            item.OnClicked = new EventHandler(ItemClicked);
            StartPageCommandItem ctrl = item.CreateMenuItem();

            // An empty size, such as new Size(0, 0), leaves the button at the size it was created
            // with.
            if (!size.IsEmpty)
            {
                ctrl.Size = size;
            }

            Controls.Add(ctrl);
            // When flowBreak is true, the next control starts on a new row or column.
            this.SetFlowBreak(ctrl, flowBreak);

        }

        /// <summary>
        /// The control is added as it is, so its clicks do not raise OnItemClicked.
        /// </summary>
        public void AddItem(Control ctrl, bool flowBreak)
        {
            Controls.Add(ctrl);
            SetFlowBreak(ctrl, flowBreak);
        }

        public void RemoveItems()
        {
            // Walks backwards so that RemoveAt never shifts a control that has not been visited
            // yet; with three controls it removes index 2, then 1, then 0.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                if (Controls[i] != null)
                {
                    Control ctrl = Controls[i];
                    Controls.RemoveAt(i);
                    ctrl.Dispose();
                }
            }
        }
        #region Event Handlers
        private void ItemClicked(object sender, EventArgs e)
        {
            if (OnItemClicked != null)
            {
                // The sender is the wrapper passed on by LibraryMenuItem.ItemClicked, which
                // carries the descriptor.
                LibraryMenuItem item = sender as LibraryMenuItem;
                LibraryMenuEventArgs args = new LibraryMenuEventArgs(item.Descriptor);
                OnItemClicked(this, args);
            }
        }
        #endregion
    }
}
