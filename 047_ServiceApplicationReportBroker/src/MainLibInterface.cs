using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Report.Broker
{
    /// <summary>
    /// Визуальная компонента плагина
    /// </summary>
    [ToolboxItem(false)]
    public class MainLibInterface : Button
    {
        /// <summary>
        /// Descriptors of every plugin tagged "document builder", read once in the constructor; the
        /// menu is not rebuilt if plugins change later.
        /// </summary>
        private IPluginInfo[] mAdaptersInfo;
        private LibBroker mLibObject;
        private IContainer components;
        private ContextMenuStrip cmsDocumentFormat;

        /// <summary>
        /// Конструктор
        /// </summary>
        public MainLibInterface(LibBroker libObject)
            : base()
        {
            InitializeComponent();
            Text = "Выбор формата документа";
            mLibObject = libObject;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Same lookup as in LibBroker, so the menu lists the same builders the broker asked
            // for formats.
            mAdaptersInfo = Plugins.Instance.GetByCustomInfo("document builder");

            // The button and every menu item share OnClick, which tells them apart by the sender.
            Click += new System.EventHandler(OnClick);
            cmsDocumentFormat.Items.Clear();
            
            // добавляем форматы плагинов в список
            Guid[] guids;
            string[] formats;
            mLibObject.SupportedFormats(out guids, out formats);
            for (int i = 0; i < guids.Length; i++)
            {
                ToolStripItem item = new ToolStripMenuItem(formats[i]);
                // The format id is what the broker saves and restores.
                item.Tag = guids[i];
                item.Click += new System.EventHandler(OnClick);
                cmsDocumentFormat.Items.Add(item);
            }

            // Only sets the caption; with no format selected the default caption stays.
            Guid guid;
            string format;
            mLibObject.GetCurrentFormat(out guid, out format);
            if (guid != Guid.Empty)
                Text = format;

            // With no builders installed the button is disabled, so the empty menu can never be
            // shown.
            if (mAdaptersInfo.Length == 0)
                Enabled = false;
        }

        /// <summary>
        /// Отписывание от событий
        /// </summary>
        private void BeforeDisposing()
        {
            Click -= OnClick;
        }

        #region Обработчики событий

        /// <summary>
        /// Вызывается при активизации контрола
        /// </summary>
        private void OnClick(object sender, System.EventArgs e)
        {
            if (sender == this)
            {
                // Opens the menu just below the button: x = 0, y = the button height.
                cmsDocumentFormat.Show(this, 0, Height);                
            }
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem item = sender as ToolStripMenuItem;
                // The broker disposes the old builder, loads the format's one and saves the format.
                if (mLibObject.SelectFormatById((Guid)item.Tag))
                    Text = item.Text;
            }            
        }

        #endregion

        #region Блабла для Технологии

        /// <summary>
        /// Очистка используемых ресурсов.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribing runs on every Dispose call, including from the finalizer path.
            BeforeDisposing();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            cmsDocumentFormat = new ContextMenuStrip(components);
            SuspendLayout();
            cmsDocumentFormat.Name = "cmsDocumentFormat";
            Name = "MainLibInterface";
            ResumeLayout(false);
        }
        #endregion
    }
}
