using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.HartModem.InternalControls.Menu
{
    /// <summary>
    /// ≈лемент - меню.
    /// </summary>
    [ToolboxItem(false)]
    public class LibraryMenu : FlowLayoutPanel
    {
        /// <summary>
        /// Ёлемент.
        /// </summary>
        private class LibraryMenuItem
        {
            /// <summary>
            /// Дескриптор режима.
            /// </summary>
            public ModeDescriptor Descriptor { get; private set; }

            /// <summary>
            /// —обытие щелчка.
            /// </summary>
            public EventHandler OnClicked;

            #region ctor

            /// <summary>
            /// Конструктор.
            /// </summary>
            /// <param name="descriptor">дескриптор</param>
            public LibraryMenuItem(ModeDescriptor descriptor)
            {
                Descriptor = descriptor;
            }

            #endregion ctor

            #region Methods
            /// <summary>
            /// —оздание элемента дл€ отображени€.
            /// </summary>
            /// <returns>объект, с информацией об иполнителе</returns>
            public StartPageCommandItem CreateMenuItem()
            {
                // The tile's Click goes to ItemClicked below, which raises OnClicked with this
                // LibraryMenuItem as sender so the menu can read its descriptor. This subscription
                // keeps the item reachable for as long as the tile lives.
                StartPageCommandItem item = new StartPageCommandItem((Image)Descriptor.Bitmap,
                    Descriptor.Name, Descriptor.Description, "click");
                item.Click += ItemClicked;
                item.TextAlign = ContentAlignment.TopLeft;
                item.TextImageRelation = TextImageRelation.ImageBeforeText;
                return item;
            }

            /// <summary>
            /// —оздание элемента дл€ отображени€.
            /// </summary>
            /// <param name="libObject">исполнительный объект</param>
            /// <returns>объект, с информацией об иполнителе</returns>
            public Control CreateControl(HartModem libObject)
            {
                return Descriptor.CreateModeControl(new object[] { libObject });
            }

            #endregion Methods

            /// <summary>
            /// ќбработчик событи€ щелчка.
            /// </summary>
            /// <param name="sender">объект</param>
            /// <param name="e">аргументы</param>
            private void ItemClicked(object sender, System.EventArgs e)
            {
                // With no subscriber the click is dropped. The sender is replaced by this item
                // because the menu's handler casts it to LibraryMenuItem.
                if (OnClicked != null)
                    OnClicked.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// ƒанные про событие меню
        /// </summary>
        public class LibraryMenuEventArgs : System.EventArgs
        {
            /// <summary>
            /// —отребитель.
            /// </summary>
            public ModeDescriptor Descriptor { get; private set; }

            /// <summary>
            /// Конструктор.
            /// </summary>
            /// <param name="descriptor">дескриптор</param>
            public LibraryMenuEventArgs(ModeDescriptor descriptor)
            {
                Descriptor = descriptor;
            }
        }

        /// <summary>
        /// событие - щелчок
        /// </summary>
        public System.EventHandler<LibraryMenuEventArgs> OnItemClicked;

        /// <summary>
        /// IContainer
        /// </summary>
        private IContainer components;

        #region ctor

        /// <summary>
        /// Конструктор.
        /// </summary>
        public LibraryMenu()
        {
            InitializeComponent();
        }

        #endregion ctor

        #region Methods

        /// <summary>
        /// јдабтер.
        /// </summary>
        /// <param name="descriptor">дескриптор</param>
        public void AddItem(ModeDescriptor descriptor)
        {
            LibraryMenuItem item = new LibraryMenuItem(descriptor);
            // This must be set before the tile can be clicked. The menu's ItemClicked expects the
            // sender to be this item.
            item.OnClicked = ItemClicked;
            var con = item.CreateMenuItem(); 
            // Tag lets code that holds the tile get back to its item and descriptor.
            con.Tag = item;
            Controls.Add(con);
        }

        /// <summary>
        /// јдабтер.
        /// </summary>
        /// <param name="descriptor">дескриптор</param>
        /// <param name="flowBreak">врод как новый элемент</param>
        /// <param name="size">размер элемента</param>
        public void AddItem(ModeDescriptor descriptor, bool flowBreak, Size size)
        {
            LibraryMenuItem item = new LibraryMenuItem(descriptor);
            item.OnClicked = ItemClicked;
            Control con = item.CreateMenuItem();
            // Size.Empty keeps the size the tile was created with.
            if (!size.IsEmpty)
            {
                con.Size = size;
            }
            Controls.Add(con);
            // With flowBreak true, the next control in the panel starts on a new row.
            SetFlowBreak(con, flowBreak);
        }

        /// <summary>
        /// јдабтер.
        /// </summary>
        /// <param name="ctrl">дескриптор</param>
        /// <param name="flowBreak">врод как новый элемент</param>
        public void AddItem(Control ctrl, bool flowBreak)
        {
            Controls.Add(ctrl);
            SetFlowBreak(ctrl, flowBreak);
        }

        /// <summary>
        /// ”далить все.
        /// </summary>
        public void RemoveItems()
        {
            // Walk backwards so that RemoveAt does not shift the indices still to be visited. Each
            // control is taken out of the panel before it is disposed.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                if (Controls[i] != null)
                {                    
                    var con = Controls[i];
                    Controls.RemoveAt(i);
                    con.Dispose();
                }
            }
        }


        /// <summary>
        /// ќбработчик событи€ щелчка.
        /// </summary>
        /// <param name="sender">объект</param>
        /// <param name="e">аргументы</param>
        private void ItemClicked(object sender, System.EventArgs e)
        {
            // With no subscriber, a tile click has no effect.
            if (OnItemClicked != null)
            {
                // Precondition: the sender is the LibraryMenuItem passed by its own click handler,
                // never the tile itself.
                LibraryMenuItem tag = sender as LibraryMenuItem;
                LibraryMenuEventArgs args = new LibraryMenuEventArgs(tag.Descriptor);
                OnItemClicked.Invoke(this, args);
            }
        }

        #endregion Methods

        #region ѕереопределЄнные
        /// <summary>
        /// ѕочтистка ресурсов.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion ѕереопределЄнные

        /// <summary>
        /// Инициализация компонентов.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
