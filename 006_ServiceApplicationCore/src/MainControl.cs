/*
 * Hosts the start page and one tab per opened plug-in library, and acts as the host window for
 * plug-ins. Each device change from the form's handler goes to DeviceChange subscribers and, if
 * the background worker is idle, starts a licence key search; when it finishes, the start page
 * buttons are rebuilt. Libraries are opened from start page commands or ShowLibrary. GetLibrary
 * gates them with the Defender check, and a page tagged as a singleton is reselected rather than
 * duplicated. UpdatePages shows the start page only while no other tab is open, and disposal
 * removes every tab and empties ObjectsContainer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Properties;
using ServiceApplication.Core.Classes;
using ServiceApplication.Security;
using System.ComponentModel;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Главная панель
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
	public class MainControl : TabControl, IHostWindow
    {
        private FormMain mForm;

        private StartPage mStartPage;

        private EventHandler<DeviceChangeEventArgs> mDeviceChange;

        private object mCurrentControl;

        private string mNavigationPath;

        private BackgroundWorker mTryFindWorker;

        private IContainer components;

        public MainControl(FormMain form)
        {
            mForm = form;
            // The sender is dropped; OnDeviceChange raises the event again with this control as
            // sender.
            mForm.DeviceHandler.DeviceChange += (sender, e) => OnDeviceChange(e);
            EventLogger.Instance.SetHostWindow(this);
            // The database layer gets this window too, for its own messages.
            DB.Database.SetHostWindow(this);
			// DoWork runs on a pool thread. RunWorkerCompleted is raised on the thread that
			// started the worker, which is the UI thread reached through the device timer's tick.
			this.mTryFindWorker = new BackgroundWorker();
			this.mTryFindWorker.DoWork += new DoWorkEventHandler(this.WorkerFindingKey);
			this.mTryFindWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.WorkerFindingKeyCompleted);
            Statuses.Instance.SetProgress(0);
            Statuses.Instance.SetMessage("Создание интерфейса");
            
            // Размещение компонентов панели
            this.InitializeComponent();

            mNavigationPath = string.Empty;

            Statuses.Instance.SetProgress(0);
            Statuses.Instance.SetMessage("Создание стартовой страницы");

            // Оптимизация 
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // Стартовая страница
            mStartPage = new StartPage();
            TabPages.Add(mStartPage);
            mCurrentControl = mStartPage;
            mStartPage.Parent = this;
            mStartPage.Dock = DockStyle.Fill;
            mStartPage.OnCommand += new StartPageCommandHandler(mStartPage_OnCommand);
            Statuses.Instance.SetProgress(100);
            Statuses.Instance.SetMessage("Готово");          
            
            //логотип вкладки
            ImageList imgList = new ImageList();
            imgList.Images.Add(Resources.icon_home);
            this.ImageList = imgList;																							
            // Index 0 is the home icon, the only image in the list.
            mStartPage.ImageIndex = 0;
        }

        public bool IsModeActive
        {
            get
            {
                // True whenever a library tab is open. Example: the start page plus one library
                // gives Count 2 and true; one library with the start page removed gives Count 1
                // and true; the start page alone gives false.
                return (TabPages.Contains(mStartPage) && TabPages.Count>1) || (!TabPages.Contains(mStartPage) && TabPages.Count>0);
            }
        }

		#region Detect key
		private void WorkerFindingKey(object sender, DoWorkEventArgs e)
		{
			Statuses.Instance.SetMessage("Поиск лицензионного ключа...");
			// TryFind runs outside the SyncRoot lock; only the button refresh in the completion
			// handler takes that lock.
			Defender.Instance.TryFind();
			Statuses.Instance.SetMessage("Поиск лицензионного ключа завершен.");
		}

		private void WorkerFindingKeyCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// This is the same lock GetLibrary takes, so the button list is not rebuilt while a
			// licence check for opening a library is in progress.
			lock (Defender.Instance.SyncRoot)
			{
				this.mStartPage.UpdateButtonsList();
			}
		}
		#endregion

        public ILibraryControl GetLibrary(IPluginInfo info)
        {
            ILibraryControl result;
            lock (Defender.Instance.SyncRoot)
            {
                // A plug-in is instantiated when Defender accepts its Guid flag or its Tags
                // include "use always". Otherwise null is returned and no instance is created.
                if (Defender.Instance.VerifyBitFlag(info.Guid) || info.Tags.Contains("use always"))
                {
                    result = info.GetPluginInstance(this) as ILibraryControl;
                }
                else
                {
                    result = null;
                }
            }
            return result;
        }

        public void ShowLibrary(IPluginInfo info)
        {
            if (!ShowSingletoneIfExists(info))
			{
				// GetLibrary may return null; ObjectsContainer.Add then adds nothing and the page
				// is built with no library. A non-null library is registered under a unique name:
				// its plug-in Name, then Name_1, Name_2 and so on.
				var lib = GetLibrary(info);
				ObjectsContainer.Instance.Add(lib);
				ShowLibrary(lib);
			}
        }

        public void ShowLibrary(ILibraryControl lib)
        {
            // Создание формы и добавление ее в нужную вкладку
            LibraryControl page = new LibraryControl(this, lib);
            AppendPage(page);
        }

		#region IHostWindow Members
        /// <summary>
        /// Событие проверки доступности входа в сервис
        /// </summary>
        /// <remarks>
        /// Отслеживается WinAPI событие о смене устройства в системе. 
        /// В случае изменения устройства проверяетя наличие ключа.
        /// </remarks>
        public event EventHandler<DeviceChangeEventArgs> DeviceChange
        {
            add { mDeviceChange += value; }
            remove { mDeviceChange -= value; }
        }

        /// <summary>
        /// Блокирование кнопок навигации
        /// </summary>
        /// <param name="value">true - блокировать, false - не блокировать</param>
        public void BlockNavigation(bool value)
        {

        }

		/// <summary>
		/// Окно
		/// </summary>
		public  Win32Window Win
		{
			get 
            {
                return mForm.Win;
			}
		}
		#endregion

		#region IFormAccessor Members

		/// <summary>
		/// Обработчик диалогов
		/// </summary>
		public DialogInvoker DialogInvoker
		{
			get {
				return mForm.DialogInvoker;
			}
		}
        #endregion

        #region ILibraryInitialize Members
        private void CallInitializeData(ILibraryInterfacePart libpart)
        {
            libpart.InitializeData();
        }

        private object InitializeDataAsync(object data)
        {
            ILibraryInterfacePart part = (ILibraryInterfacePart)data;
            part.InitializeData();
            return null;
        }
        #endregion

        private void OnDeviceChange(DeviceChangeEventArgs e)
        {
            if (mDeviceChange != null)
            {
                // Subscribers hear of the change first. A key search then starts, unless one is
                // still running; in that case this change starts no new search.
                mDeviceChange(this, e);
            }
            if (!this.mTryFindWorker.IsBusy)
	            this.mTryFindWorker.RunWorkerAsync();
        }

        private void mStartPage_OnCommand(object sender, StartPageCommandEventArgs args)
        {
            // Only an "openlib" command whose Data[0] reads "IPluginInfo" and whose Data[1] is an
            // IPluginInfo opens a page; other commands are ignored.
            if (args.Command == "openlib" && Convert.ToString(args.Data[0]) == "IPluginInfo")
            {
                var lib = args.Data[1] as IPluginInfo;
                if (lib != null && !ShowSingletoneIfExists(lib))
                {
                    LibraryControl page = new LibraryControl(this, lib);
                    AppendPage(page);
                }
            }
        }

        // подготовка к закрытию
        private void BeforeDisposing()
        {
			mTryFindWorker.Dispose();
            // Tabs are removed from the end so the remaining indexes stay valid. Each page is
            // disposed after it leaves the collection. Focus leaves the pages first: Mono moves it
            // to a tab index that no longer exists otherwise.
            Focus();
            for (int i = TabPages.Count - 1; i >= 0; i--)
            {
                TabPage page = TabPages[i];
                TabPages.RemoveAt(i);
                page.Dispose();
            }
            mStartPage = null;
            // Clear calls MainControlReturn and Dispose on each library still registered, then
            // empties the list.
            ObjectsContainer.Instance.Clear();
        }

        void page_RemoveMe(object sender, EventArgs e)
        {
            if (sender is LibraryControl)
            {
                LibraryControl page = sender as LibraryControl;
                Focus();
                TabPages.Remove(page);
                LibraryControlBase lib = page.LibraryInstanse;
                // A page of a plug-in the licence refused has no library.
                if (lib != null)
                {
                    // Return and dispose happen here, which is why the registry entry is dropped
                    // from the list directly: ObjectsContainer.Remove would call both again.
                    lib.MainControlReturn();
                    lib.Dispose();
                    // A closed library leaves the registry, so GetByName no longer finds it.
                    ObjectsContainer.Instance.Objects.Remove(lib);
                }
                page.Dispose();
                // If this was the last library tab, UpdatePages puts the start page back.
                UpdatePages();
            }
        }

        // добавление в страниц
        private void AppendPage(LibraryControl page)
        {
            page.RemoveMe += new EventHandler(page_RemoveMe);
            // New pages go just after the start page and take its place once UpdatePages removes
            // it (Mono does not move the selection when a page goes in before the selected one).
            var curIndexTab = TabPages.IndexOf(mStartPage);
            // Example: tabs [Start] give index 0, so the page goes to index 1 and is selected, and
            // UpdatePages then removes Start, leaving [page]. With no start page present (index
            // -1) the page is appended at the end.
            if (curIndexTab < 0)
            { 
                TabPages.Add(page);
            }
            else
            {
                TabPages.Insert(curIndexTab + 1, page);
            }
            SelectedTab = page;
            UpdatePages();
        }

        private bool ShowSingletoneIfExists(IPluginInfo info)
        {
            bool singleton = false;
            // Only plug-ins tagged "singletone" are matched. If an open page's library has the
            // same Guid, that page is selected and true is returned, so the caller creates
            // nothing.
            if (info.Tags.Contains("singletone"))
            {
                foreach (TabPage p in TabPages)
                {
                    var page = p as LibraryControl;
                    if (page != null && page.LibraryInstanse != null && page.LibraryInstanse.PluginInfo.Guid == info.Guid)
                    {
                        singleton = true;
                        SelectedTab = page;
                        break;
                    }
                }
            }
            return singleton;
        }

        private void UpdatePages()
        {
            // The start page stays present only while it is the only tab, and it is restored when
            // the last tab goes.
            if (TabCount > 1 && TabPages.Contains(mStartPage))
            {
                TabPages.Remove(mStartPage);
            }

            if (TabCount == 0)
            {
                TabPages.Add(mStartPage);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Tabs and registered libraries are torn down before the components container and the
            // base TabControl are disposed.
            this.BeforeDisposing();
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = Color.Transparent;
            this.Name = "MainControl";
            this.Size = new Size(769, 437);
            this.ResumeLayout(false);
        }
    }
}
