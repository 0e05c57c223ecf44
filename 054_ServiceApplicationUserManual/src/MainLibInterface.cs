/*
 * Builds a scrolling panel with one button for each PDF found anywhere beneath the application's
 * folder. The constructor scans once and gives every button the width of the widest file name. It
 * stores each full path in the button's Tag. Clicking a button opens that path through the shell,
 * and any failure is shown in a dialog owned by the host window. The shared tooltip is released
 * before the control itself is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.UserManual
{
    [ToolboxItem(false)]
    public partial class MainLibInterface : UserControl
    {
        /// <summary>
        /// Used only as the owner of error message boxes.
        /// </summary>
        private IHostWindow mHostWindow;
        private ToolTip mToolTip;

        #region Выполнить при уничтожении компонента
        protected override void Dispose(bool disposing)
        {
            // Runs ahead of base disposal and regardless of the disposing flag, so the tooltip
            // created in the constructor is always released.
            BeforeDisposing();

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
        #endregion

        #region Конструктор
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="hostWindow">Хост окно</param>
        public MainLibInterface(IHostWindow hostWindow)
        {
            InitializeComponent();

            // Установка заголовка библиотеки
            this.Text = "Справка";
            this.mHostWindow = hostWindow;

            mToolTip = new ToolTip();

            // Получаем путь к папке с приложением
            string path = Path.GetDirectoryName(Application.ExecutablePath);

            // Получаем список файлов pdf
            string[] files = Directory.GetFiles(path, "*.pdf", SearchOption.AllDirectories);

            // Определяем максимальную ширину кнопок
            int maxWidth = 0;
            // This first pass finds the widest caption so all buttons share one width. For
            // example, captions of 80 and 120 pixels give 140-pixel buttons. With no files, no
            // buttons are added.
            foreach (string fname in files)
            {
                string text = Path.GetFileNameWithoutExtension(fname);
                Size s = TextRenderer.MeasureText(text, Font);
                if (s.Width > maxWidth)
                    maxWidth = s.Width;
            }

            // Добавляем кнопки
            foreach (string fname in files)
            {
                Button btn = new Button();
                btn.Width = maxWidth + 20;
                btn.Click += new EventHandler(btn_Click);
                btn.Text = Path.GetFileNameWithoutExtension(fname);
                btn.Tag = fname;
                mToolTip.SetToolTip(btn, "Открыть файл:\n" + fname);

                this.flpMain.Controls.Add(btn);
            }
        }
        #endregion

        #region Перед удалением компонента
        /// <summary>
        /// Действия перед удалением компонента
        /// </summary>
        private void BeforeDisposing()
        {
            mToolTip.Dispose();
        }
        #endregion

        private void btn_Click(object sender, EventArgs e)
        {
            // The Tag holds the full path set at construction, so a file deleted since then is
            // skipped silently.
            string filename = Convert.ToString((sender as Button).Tag);
            if (!File.Exists(filename))
                return;

            try
            {
                ServiceApplication.Core.AppOptions.OpenWithShell(filename);
            }
            catch (Exception exc)
            {
                // Shell errors are shown in a message box instead of propagating out of the click
                // handler.
                MessageBox.Show(mHostWindow.Win, exc.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Загрузка формы
        private void MainLibInterface_Load(object sender, EventArgs e)
        {

        }
        #endregion



    }
}
