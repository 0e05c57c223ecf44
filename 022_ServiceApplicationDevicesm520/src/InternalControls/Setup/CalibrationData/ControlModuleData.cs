using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m518module.Classes;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.CalibrationData
{
    /// <summary>
    /// Память модуля давления (команды 0x020B/0x020C): страницы 0..rangesCount-1 - характеристики
    /// диапазонов, 5 - дополнительная информация, 6 - список диапазонов, 7 - основная информация.
    /// Наследник задаёт адрес модуля в mModuleAddress.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ControlModuleData : UserControl
    {
        protected Selroren520 mLibObject;
        protected int mModuleAddress;
        private int mRangesCount;
        private ThreadWorker mWorker;
        private ListBox lbPages;
        private PropertyGrid pgBlock;
        private Button bRead;
        private Button bWrite;
        private Label lStatus;
        private object[] mBlocks;

        public ControlModuleData(Selroren520 libObject, int rangesCount)
        {
            mLibObject = libObject;
            mRangesCount = rangesCount;
            mModuleAddress = 0;
            mWorker = new ThreadWorker();
            // Slots are indexed by page number, not list position: range pages 0..rangesCount-1,
            // then 5, 6 and 7. Range pages must stay below 5 so they do not share a slot with
            // those three.
            mBlocks = new object[8];

            lbPages = new ListBox { Name = "lbPages", Dock = DockStyle.Left, Width = 200, IntegralHeight = false };
            for (int page = 0; page < mRangesCount; page++)
                lbPages.Items.Add(string.Format("Диапазон {0}", page));
            lbPages.Items.Add("Дополнительная информация");
            lbPages.Items.Add("Список диапазонов");
            lbPages.Items.Add("Основная информация");
            // pgBlock is read only when the handler runs, so subscribing before it is created
            // works as long as nothing is selected during construction. Before the first read
            // every slot is null, and the grid shows nothing.
            lbPages.SelectedIndexChanged += (s, e) => pgBlock.SelectedObject = mBlocks[PageOf(lbPages.SelectedIndex)];
            pgBlock = new PropertyGrid { Name = "pgBlock", Dock = DockStyle.Fill, ToolbarVisible = false };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            bRead = new Button { Name = "bRead", Text = "Считать", AutoSize = true };
            bWrite = new Button { Name = "bWrite", Text = "Записать", AutoSize = true, Enabled = false };
            lStatus = new Label { Name = "lStatus", AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
            bRead.Click += OnRead;
            bWrite.Click += OnWrite;
            buttons.Controls.AddRange(new Control[] { bRead, bWrite, lStatus });
            // Docked controls are laid out from the last one added, so the buttons strip spans the
            // full width, the list takes the left, and the grid fills what remains.
            Controls.Add(pgBlock);
            Controls.Add(lbPages);
            Controls.Add(buttons);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                mWorker.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Example with rangesCount = 3: list indices 0, 1, 2 map to pages 0, 1, 2, and indices 3,
        /// 4, 5 map to pages 5, 6, 7.
        /// </summary>
        private int PageOf(int listIndex)
        {
            return listIndex < mRangesCount ? listIndex : listIndex - mRangesCount + 5;
        }

        private static int SizeOf(int page)
        {
            switch (page)
            {
                case 5: return CustomModuleInfo.Size;
                case 6: return RangesList.Size;
                case 7: return ModuleInfo.Size;
                // Every range page has the same layout.
                default: return ModuleRange.Size;
            }
        }

        private void OnRead(object sender, EventArgs e)
        {
            // The address and page list are captured on the UI thread, so the background step
            // reads no controls.
            int address = mModuleAddress;
            var pages = new List<int>();
            for (int i = 0; i < lbPages.Items.Count; i++)
                pages.Add(PageOf(i));
            mWorker.EnqueueAsyncMethod(() =>
            {
                // The shown blocks are replaced only after every page has been tried. A page that
                // fails leaves its slot null.
                var blocks = new object[8];
                int failed = 0;
                foreach (int page in pages)
                {
                    var answer = mLibObject.Driver.Exchange(new Driver520ModulesRequestGetMemory(address, page, 0, SizeOf(page))) as Driver520ModulesAnswerGetMemory;
                    if (answer)
                        blocks[page] = answer.ReadedMemoryBlock;
                    else
                        failed++;
                }
                mWorker.EnqueueSyncMethod(() =>
                {
                    mBlocks = blocks;
                    // Writing is enabled only when every page was read.
                    bWrite.Enabled = failed == 0;
                    lStatus.Text = failed == 0 ? "Память модуля считана" : string.Format("Не считано страниц: {0}", failed);
                    // Picks the first page so the grid shows something after the first read.
                    if (lbPages.SelectedIndex < 0)
                        lbPages.SelectedIndex = 0;
                    pgBlock.SelectedObject = mBlocks[PageOf(lbPages.SelectedIndex)];
                });
            });
        }

        private void OnWrite(object sender, EventArgs e)
        {
            int address = mModuleAddress;
            int page = PageOf(lbPages.SelectedIndex);
            // Only a page held as DataBytes can be written. An unread page does nothing.
            var block = mBlocks[page] as DataBytes;
            if (block == null)
                return;
            // The copy keeps grid edits made while the write is queued from changing the bytes
            // being sent.
            byte[] bytes = (byte[])block.Bytes.Clone();
            mWorker.EnqueueAsyncMethod(() =>
            {
                var answer = mLibObject.Driver.Exchange(new Driver520ModulesRequestSetMemory(address, page, 0, bytes, 0, SizeOf(page)));
                string text = answer ? "Страница записана" : string.Format("Ошибка записи: {0}", answer.Status);
                mWorker.EnqueueSyncMethod(() => { lStatus.Text = text; });
            });
        }
    }
}
