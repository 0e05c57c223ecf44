/*
 * Manages device passports kept in numbered memory pages of the connected instrument through
 * mLibObject.Driver. It lists the pages, reads, writes and erases them, and loads passports from
 * an XML file into free pages. Device exchanges run inside delegates given to
 * mWorker.EnqueueAsyncMethod or in IdleReader, while changes to the grid, its DataTable, the label
 * and the passport editor are routed back through EnqueueSyncMethod. IdleReader requests the page
 * map, rebuilds or refreshes mTablePages when the map changes and then starts ReadShortInfo, which
 * fills each row's type and ranges. The buttons act on mSelectedIndex, which OnRowSelect keeps
 * equal to the page number of the current grid row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.InternalControls.StructureEditors;
using ServiceApplication.Types;
using ServiceApplication.Devices.m520.Properties;

namespace ServiceApplication.Devices.m520.InternalControls.Presets
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ControlPresets : UserControl,ILibraryInterfacePart 
    {
        /// <summary>
        /// Owner object that supplies the driver used for every exchange here and the PluginInfo
        /// passed to each status message.
        /// </summary>
        private Selroren520 mLibObject;
		/// <summary>
		/// Runs the queued asynchronous device exchanges and the idle map reader, and queues the
		/// synchronous delegates that touch the controls. It is disposed in BeforeDisposing.
		/// </summary>
		private ThreadWorker mWorker;

		/// <summary>
		/// Last page map accepted by IdleReader. It decides which pages count as used, sets the
		/// number of table rows and supplies the free pages for an import. It is replaced only when
		/// a newly read map differs from it.
		/// </summary>
		private PagesMap mMap = null;
		/// <summary>
		/// Holds one row per page with the columns number, used, type, urv, lrv and units. The used
		/// column is not shown in the grid but drives the row colour in dgvPages_CellFormatting.
		/// </summary>
		private DataTable mTablePages = null;
        /// <summary>
        /// Page number that read, write and erase act on. It stays 0 until a grid row becomes
        /// current.
        /// </summary>
        private int mSelectedIndex = 0;

        public ControlPresets(Selroren520 libObject)
        {
            InitializeComponent();

            this.Text = "Заготовки приборов";

            this.mLibObject = libObject;

			this.mWorker = new ThreadWorker();
            this.mWorker.SleepTime = 10;

            // The editor starts with an empty passport so it holds a value before any page has
            // been read.
            this.deviceInfoEditor1.SetValue(new ArchiveDeviceInfo());

            this.mSelectedIndex = 0;
            this.dgvPages.DataSource = null;
            this.mMap = new PagesMap();
            this.mTablePages = new DataTable("tablePages");
			this.mTablePages.Columns.Add("number", typeof(int));
            this.mTablePages.Columns.Add("used", typeof(bool));
            this.mTablePages.Columns.Add("type", typeof(string));
            this.mTablePages.Columns.Add("urv", typeof(float));
            this.mTablePages.Columns.Add("lrv", typeof(float));
            this.mTablePages.Columns.Add("units", typeof(int));

            // The grid was detached above and is bound again only after AutoGenerateColumns is off
            // and the five columns are defined, so only these columns appear and the used column
            // stays hidden.
            this.dgvPages.AutoGenerateColumns = false;
            DataGridViewTextBoxColumn dgvColumn;
            dgvColumn = new DataGridViewTextBoxColumn();
            dgvColumn.DataPropertyName = "number";
            dgvColumn.HeaderText = "№";
            dgvColumn.Name = dgvColumn.DataPropertyName;
            // Sorting is disabled on every column, so the grid row order stays the page order
            // built in IdleReader and the row index taken in OnRowSelect matches the number
            // column.
            dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvColumn.ValueType = typeof(int);
            this.dgvPages.Columns.Add(dgvColumn);
            dgvColumn = new DataGridViewTextBoxColumn();
            dgvColumn.DataPropertyName = "type";
            dgvColumn.HeaderText = "Тип";
            dgvColumn.Name = dgvColumn.DataPropertyName;
            dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvColumn.ValueType = typeof(string);
            this.dgvPages.Columns.Add(dgvColumn);
            dgvColumn = new DataGridViewTextBoxColumn();
            dgvColumn.DataPropertyName = "urv";
            dgvColumn.HeaderText = "ВПИ";
            dgvColumn.Name = dgvColumn.DataPropertyName;
            dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvColumn.ValueType = typeof(float);
            this.dgvPages.Columns.Add(dgvColumn);
            dgvColumn = new DataGridViewTextBoxColumn();
            dgvColumn.DataPropertyName = "lrv";
            dgvColumn.HeaderText = "НПИ";
            dgvColumn.Name = dgvColumn.DataPropertyName;
            dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvColumn.ValueType = typeof(float);
            this.dgvPages.Columns.Add(dgvColumn);
            dgvColumn = new DataGridViewTextBoxColumn();
            dgvColumn.DataPropertyName = "units";
            dgvColumn.HeaderText = "Ед.изм.";
            dgvColumn.Name = dgvColumn.DataPropertyName;
            dgvColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvColumn.ValueType = typeof(int);
            this.dgvPages.Columns.Add(dgvColumn);

            this.dgvPages.DataSource = this.mTablePages;

            // IdleReader becomes the worker's idle method and is the only code here that requests
            // the page map and builds the table rows. The last SleepTime value, 1000, is the one
            // left on the worker.
            this.mWorker.IdleMethod = this.IdleReader;
            this.mWorker.SleepTime = 1000;
        }


        /// <summary>
        /// Действия перед уничтожением
        /// </summary>
        private void BeforeDisposing()
        {
			// Called from Dispose before the designer components are released, so the worker is
			// disposed ahead of the controls its queued delegates use.
			this.mWorker.Dispose(); 
        }

        /// <summary>
        /// Sweeps every table row on the worker and fills in its type, upper and lower range values
        /// and units, querying the device only for used pages.
        /// </summary>
        private void ReadShortInfo()
        {
			this.mWorker.EnqueueAsyncMethod(delegate()
			{
                // The row count is taken once and used as the progress total. With 4 rows,
                // progress shows 0, 1, 2 and 3 during the loop and 4 of 4 at the end.
                int maxRuns = this.mTablePages.Rows.Count;
				int runs = 0;
                Statuses.Instance.Show(runs, maxRuns, this.mLibObject.PluginInfo, "Сбор информации...");

                foreach (DataRow row in this.mTablePages.Rows)
                {
					// A stop request ends the sweep early, but the final status message and the
					// grid redraw below still run.
					if (this.mWorker.NeedStop)
					{
						break;
					}

					Statuses.Instance.Show(runs++, maxRuns, this.mLibObject.PluginInfo, "Сбор информации...");

                    // number is the page index sent to the device, and used comes from the last
                    // accepted map.
                    int index = Convert.ToInt32(row["number"]);
                    bool used = Convert.ToBoolean(row["used"]);
                    // Only used pages are queried on the device. Free pages are reset locally to
                    // None and zero ranges without an exchange, which keeps the sweep to
                    // roughly one request per used page.
                    if (used)
                    {
                        Driver520PresetsAnswerGetShortInfo devShortInfo = this.mLibObject.Driver.Exchange(new Driver520PresetsRequestGetShortInfo(index)) as Driver520PresetsAnswerGetShortInfo;
						this.mWorker.EnqueueSyncMethod(delegate()
						{
							// An answer that tests false resets the row exactly as for a free
							// page, so values from an earlier sweep do not linger.
							if (devShortInfo)
							{
								row["type"] = devShortInfo.Type.ToString();
								row["urv"] = devShortInfo.Urv;
								row["lrv"] = devShortInfo.Lrv;
								row["units"] = devShortInfo.Units;
							}
							else
							{
								row["type"] = ArchiveDeviceType.None;
								row["urv"] = 0;
								row["lrv"] = 0;
								row["units"] = 0;
							}
						});
                    }
                    else
                    {
						this.mWorker.EnqueueSyncMethod(delegate()
						{
							row["type"] = ArchiveDeviceType.None;
							row["urv"] = 0;
							row["lrv"] = 0;
							row["units"] = 0;
						});
                    }
                }

				Statuses.Instance.Show(maxRuns, maxRuns, this.mLibObject.PluginInfo, "Сбор информации завершён");

				// The device is read on the worker thread. The table values and the redraw are sent
				// back through the sync queue to the control's thread.
				this.mWorker.EnqueueSyncMethod(delegate()
				{
					this.dgvPages.Invalidate();
				});
            });
        }

        /// <summary>
        /// Reads the full passport of page mSelectedIndex and, on success, loads it into the editor
        /// on the control's thread. On failure only a status message is shown and the editor keeps
        /// its current passport.
        /// </summary>
        private void ReadData()
        {
			this.mWorker.EnqueueAsyncMethod(delegate()
			{
				Statuses.Instance.Show(1, 2, this.mLibObject.PluginInfo, "Чтение страницы...");

                // mSelectedIndex is read when the queued method runs, not when the button is
                // pressed.
                Driver520PresetsAnswerGetPage devInfo = this.mLibObject.Driver.Exchange(new Driver520PresetsRequestGetPage(this.mSelectedIndex)) as Driver520PresetsAnswerGetPage;
                if (devInfo) 
                {
					Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Чтение страницы завершено");

					this.mWorker.EnqueueSyncMethod(delegate()
					{
						this.deviceInfoEditor1.SetValue(devInfo.DeviceInfo);
					});
                }
				else
				{
					Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Чтение страницы не удалось");
				}
			});
        }

        /// <summary>
        /// Writes the editor's passport to page mSelectedIndex. On success it copies the used flag,
        /// type, ranges and units into that page's row, so the table matches without waiting for a
        /// new sweep.
        /// </summary>
        private void WriteData()
        {
            // The passport is taken from the editor on the control's thread before queueing, so
            // the worker never touches the editor.
            ArchiveDeviceInfo devInfo = this.deviceInfoEditor1.GetValue();

			this.mWorker.EnqueueAsyncMethod(delegate()
			{
				Statuses.Instance.Show(1, 2, this.mLibObject.PluginInfo, "Запись страницы...");

                Driver520PresetsAnswerSetPage answer = this.mLibObject.Driver.Exchange(new Driver520PresetsRequestSetPage(this.mSelectedIndex, devInfo)) as Driver520PresetsAnswerSetPage;
                if (answer) 
                {
					Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Запись страницы завершена");

                    // The filter picks the row by its number value; for page 3 it is "number = 3".
                    // Only a single match is updated, and with no match the grid is just redrawn.
                    DataRow[] rows = this.mTablePages.Select(string.Format("number = {0}",this.mSelectedIndex));

					this.mWorker.EnqueueSyncMethod(delegate()
					{
						if (rows.Length == 1)
						{
							// Writing a passport whose type is None marks the page as free in the
							// table. Any other type marks it as used.
							rows[0]["used"] = !(devInfo.DeviceType == ArchiveDeviceType.None);
							rows[0]["type"] = devInfo.DeviceType;
							rows[0]["urv"] = devInfo.Urv;
							rows[0]["lrv"] = devInfo.Lrv;
							rows[0]["units"] = devInfo.Units;
						}
						this.dgvPages.Invalidate();
					});
                }
				else
				{
					Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Запись страницы не удалась");
				}
			});
        }

        /// <summary>
        /// Erases page mSelectedIndex and, on success, marks its row free with type None and zero
        /// ranges. On failure the row is left unchanged.
        /// </summary>
        private void Clear()
        {
            this.mWorker.EnqueueAsyncMethod(delegate()
			{
				Statuses.Instance.Show(1, 2, this.mLibObject.PluginInfo, "Очистка страницы...");

                Driver520PresetsAnswerErasePage answer = this.mLibObject.Driver.Exchange(new Driver520PresetsRequestErasePage(this.mSelectedIndex)) as Driver520PresetsAnswerErasePage;
                if (answer) 
                {
					Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Очистка страницы завершена");

                    DataRow[] rows = this.mTablePages.Select(string.Format("number = {0}", this.mSelectedIndex));

					this.mWorker.EnqueueSyncMethod(delegate()
					{
						if (rows.Length == 1)
						{
							rows[0]["used"] = false;
							rows[0]["type"] = ArchiveDeviceType.None;
							rows[0]["urv"] = 0;
							rows[0]["lrv"] = 0;
							rows[0]["units"] = 0;
						}
						this.dgvPages.Invalidate();
					});
                }
				else
				{
					Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Очистка страницы не удалась");
				}
			});
        }

        /// <summary>
        /// Erases all pages but leaves the table untouched. Rows change only when IdleReader later
        /// reads a map that differs from mMap.
        /// </summary>
        private void ClearAll()
        {
			this.mWorker.EnqueueAsyncMethod(delegate()
			{
				Statuses.Instance.Show(1, 2, this.mLibObject.PluginInfo, "Очистка всех страниц...");

                Driver520PresetsAnswerEraseAll answer = this.mLibObject.Driver.Exchange(new Driver520PresetsRequestEraseAll()) as Driver520PresetsAnswerEraseAll;
                if (answer) 
                {
					Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Очистка всех страниц завершена");
                }
				else
				{
					Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Очистка всех страниц не удалась");
				}
			});
        }

        /// <summary>
        /// Reads the page map from the device as the worker's idle method. Nothing is updated while
        /// the read map equals the stored one, so the label and table change only after the map
        /// changes.
        /// </summary>
        private void IdleReader()
        {
            Driver520PresetsAnswerGetMap map;
			map = this.mLibObject.Driver.Exchange(new Driver520PresetsRequestGetMap()) as Driver520PresetsAnswerGetMap;
			if (map) 
            {
                PagesMap newMap = map.Map;
                // The first successful read is compared with the empty map created in the
                // constructor.
                if (this.mMap != newMap)
                {
					this.mMap = map.Map;

                    Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Карта обновлена");

					this.mWorker.EnqueueSyncMethod(delegate()
					{
						// Shows the used and total page counts, for example 3 of 16 pages
						// occupied.
						this.labelPresetsMap.Text = string.Format("Занято страниц: {0} из {1}", this.mMap.Used, this.mMap.Total);

						// When the page count changed, the table is rebuilt with rows 0 to Total-1
						// that hold only number and used; type and ranges stay empty until
						// ReadShortInfo fills them. With Total 16 and an empty table this gives 16
						// rows numbered 0 to 15. Otherwise only the used flags are refreshed in
						// place.
						if (this.mMap.Total != this.mTablePages.Rows.Count)
						{
							this.mTablePages.Rows.Clear();
							for (int index = 0; index < this.mMap.Total; index++)
							{
								DataRow row = this.mTablePages.NewRow();

								row["number"] = index;
								row["used"] = this.mMap.IsUsed(index);

								this.mTablePages.Rows.Add(row);
							}
						}
						else
						{
							int indexPage;
							foreach (DataRow row in this.mTablePages.Rows)
							{
								indexPage = Convert.ToInt32(row["number"]);
								if (this.mMap.IsUsed(indexPage))
								{
									row["used"] = true;
								}
								else
								{
									row["used"] = false;
								}
							}
						}

						// Called inside the sync delegate after the rows are in place, so the
						// sweep queued here works on the new row set.
						this.ReadShortInfo();

					});
                }
            }
			else
			{
				Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Чтение карты не удалось");
			}
        }

        /// <summary>
        /// Нажатие кнопки чтения
        /// </summary>
        private void OnReadClick(object sender, EventArgs e)
        {
			this.ReadData();
        }

        /// <summary>
        /// Нажатие кнопки записи
        /// </summary>
        private void OnWriteClick(object sender, EventArgs e)
        {
			this.WriteData();
        }

        /// <summary>
        /// Выбор строки
        /// </summary>
        private void OnRowSelect(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid has no current row, for example while the table is
            // empty; the previous index is kept then.
            if (this.dgvPages.CurrentRow != null) 
            {
                // The grid row index serves as the page number, which holds because rows are added
                // in page order and the columns cannot be sorted.
                this.mSelectedIndex = this.dgvPages.CurrentRow.Index;
            }
        }

        /// <summary>
        /// Нажатие кнопки удаления
        /// </summary>
        private void OnClearClick(object sender, EventArgs e)
        {
			this.Clear();
        }

        /// <summary>
        /// Нажатие кнопки удаления всех
        /// </summary>
        private void OnClearAllClick(object sender, EventArgs e)
        {
			this.ClearAll();
        }

        /// <summary>
        /// Нажатие загрузить данные
        /// </summary>
        private void OnImportClick(object sender, EventArgs e)
        {
            // Only an existing .xml file can be chosen, and cancelling the dialog does nothing.
            using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
            {
                openFileDialog1.AddExtension = true;
                openFileDialog1.CheckPathExists = true;
                openFileDialog1.CheckFileExists = true;
                openFileDialog1.DefaultExt = "xml";
				openFileDialog1.Filter = "Файлы XML (*.xml)|*.xml";
                openFileDialog1.FilterIndex = 0;
                openFileDialog1.Title = "Выбор данных приборов";

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    this.ImportFromFile(openFileDialog1.FileName);
                }
            }
        }

        /// <summary>
        /// Загрузка из файла
        /// </summary>
        /// <param name="filename">файл хранения данных приборов</param>
        private void ImportFromFile(string filename)
        {
            // Parses every device node into a passport on the control's thread, then, on the
            // worker, writes the passports to the free pages of mMap in ascending page order.
            XmlDocument document = new XmlDocument();
            // With no resolver, external resources such as DTDs and entities referenced by the
            // file are not fetched while loading.
            document.XmlResolver = null;
            document.Load(filename);

            XmlNode nodeDevices = document.DocumentElement.GetNode("devices", false);

            XmlNodeList nodesDevice = nodeDevices.SelectNodes("device");

            List<ArchiveDeviceInfo> devicesInfoList = new List<ArchiveDeviceInfo>();
            
            ArchiveDeviceInfo devInfo;
            foreach (XmlNode nodeDevice in nodesDevice)
            {
                devInfo = this.CreateArchiveDeviceInfoFromXmlNode(nodeDevice);
                devicesInfoList.Add(devInfo);
            }

            this.mWorker.EnqueueAsyncMethod(delegate()
            {
                // Free pages come from the map stored at the time the queued method runs.
                List<int> freePages = new List<int>();
                
                for (int index = 0; index < this.mMap.Total; index++)
                {
                    if (this.mMap.IsFree(index))
                    {
                        freePages.Add(index);
                    }
                }

                // Devices and free pages are paired by position, and the shorter list sets the
                // count. With free pages 2, 5 and 7 and two devices, device 0 goes to page 2 and
                // device 1 to page 5, while page 7 stays free; devices beyond the free pages are
                // not written. The table is not touched here and follows the next changed map read
                // by IdleReader.
                for (int index = 0; index < freePages.Count && index < devicesInfoList.Count; index++)
                {
                    Driver520PresetsAnswerSetPage answer = this.mLibObject.Driver.Exchange(new Driver520PresetsRequestSetPage(freePages[index], devicesInfoList[index])) as Driver520PresetsAnswerSetPage;
                }
            });
        }

        /// <summary>
        /// Создание информации о паспорте из узла файла
        /// </summary>
        /// <param name="nodeDevice">описание паспорта из файла</param>
        /// <returns>паспорт</returns>
        private ArchiveDeviceInfo CreateArchiveDeviceInfoFromXmlNode(XmlNode nodeDevice)
        {
            // Builds one passport from a device node. Each common field is set only when its child
            // node exists and has text; otherwise the value of the new ArchiveDeviceInfo remains.
            ArchiveDeviceInfo devInfo = new ArchiveDeviceInfo();

            // These four identifiers are matched against the typeId text of each device node. Both
            // the transducer and the pressure sensor identifiers map to the same Transducer type;
            // any other identifier leaves the type None.
            Guid typeIdTransducer = new Guid("ad48ca37-563c-453d-987d-62ebbb4b5842");
            Guid typeIdManometer = new Guid("210b23cb-240b-41cf-a815-f22b8f7f5df2");
            Guid typeIdHartServerModule = new Guid("ebefdb9f-cdec-4fe0-9783-58e244436e85");
            Guid typeIdPressureSensor = new Guid("2ad63d5e-0725-49b6-b031-8caf12fd7b54");

            XmlNode nodeTypeId = nodeDevice.GetNode("typeId", false);
            devInfo.DeviceType = ArchiveDeviceType.None;
            if (nodeTypeId != null && nodeTypeId.InnerText != string.Empty)
            {
                // The typeId text must be valid Guid text; otherwise the Guid constructor throws
                // FormatException.
                Guid typeId = new Guid(nodeTypeId.InnerText);
                if (typeId == typeIdTransducer || typeId == typeIdPressureSensor)
                {
                    devInfo.DeviceType = ArchiveDeviceType.Transducer;
                }
                else if (typeId == typeIdManometer)
                {
                    devInfo.DeviceType = ArchiveDeviceType.Manometer;
                }
                else if (typeId == typeIdHartServerModule)
                {
                    devInfo.DeviceType = ArchiveDeviceType.Relay;
                }
            }

            XmlNode nodeDeviceId = nodeDevice.GetNode("deviceId", false);
            if (nodeDeviceId != null && nodeDeviceId.InnerText != string.Empty)
            {
                devInfo.DeviceId = new Guid(nodeDeviceId.InnerText);
            }

            XmlNode nodeSerialNumber = nodeDevice.GetNode("serialNumber", false);
            if (nodeSerialNumber != null && nodeSerialNumber.InnerText != string.Empty)
            {
                devInfo.SerialNumber = nodeSerialNumber.InnerText;
            }

            XmlNode nodeModelName = nodeDevice.GetNode("modelName", false);
            if (nodeModelName != null && nodeModelName.InnerText != string.Empty)
            {
                devInfo.Model = nodeModelName.InnerText;
            }

            XmlNode nodeCheckIntervalYears = nodeDevice.GetNode("checkIntervalYears", false);
            if (nodeCheckIntervalYears != null && nodeCheckIntervalYears.InnerText != string.Empty)
            {
                // Numbers are parsed with the invariant culture, so a decimal point is expected
                // whatever the system locale, and "0.25" reads as 0.25.
                float checkIntervalYears = Convert.ToSingle(nodeCheckIntervalYears.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                devInfo.CheckIntervalYears = checkIntervalYears;
            }

            XmlNode nodeErrorLimit = nodeDevice.GetNode("accuracy", false);
            if (nodeErrorLimit != null && nodeErrorLimit.InnerText != string.Empty)
            {
                // The accuracy node fills ErrorLimit.
                float errorLimit = Convert.ToSingle(nodeErrorLimit.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                devInfo.ErrorLimit = errorLimit;
            }

            XmlNode nodeUrv = nodeDevice.GetNode("urv", false);
            if (nodeUrv != null && nodeUrv.InnerText != string.Empty)
            {
                float urv = Convert.ToSingle(nodeUrv.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                devInfo.Urv = urv;
            }

            XmlNode nodeLrv = nodeDevice.GetNode("lrv", false);
            if (nodeLrv != null && nodeLrv.InnerText != string.Empty)
            {
                float lrv = Convert.ToSingle(nodeLrv.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                devInfo.Lrv = lrv;
            }

            XmlNode nodeUnits = nodeDevice.GetNode("units", false);
            if (nodeUnits != null && nodeUnits.InnerText != string.Empty)
            {
                // The unit text is first converted to a HartUnits value and then mapped to the
                // instrument's Units520 code. Units are read before the type-specific part because
                // the Pressure and Hart outputs copy them.
                HartUnits units = (HartUnits)GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromInvariantString(nodeUnits.InnerText);
                devInfo.Units = (Units520)Units520Converter.To520(units);
            }

            XmlNode nodeInventoryNumber = nodeDevice.GetNode("inventoryNumber", false);
            if (nodeInventoryNumber != null && nodeInventoryNumber.InnerText != string.Empty)
            {
                devInfo.InventoryNumber = nodeInventoryNumber.InnerText;
            }

            XmlNode nodeUsingPlace = nodeDevice.GetNode("workSiteName", false);
            if (nodeUsingPlace != null && nodeUsingPlace.InnerText != string.Empty)
            {
                // The workSiteName node fills UsingPlace.
                devInfo.UsingPlace = nodeUsingPlace.InnerText;
            }

            // Only Transducer and Manometer nodes carry an infoCustom section that is read.
            // Relay and None passports keep just the common fields read above.
            switch (devInfo.DeviceType)
            {
                case ArchiveDeviceType.Transducer:
                    {
                        // The passport is passed by ref, so the helper fills this same variable
                        // before it is returned.
                        this.CreateTransducerCustomInfoFronXmlNode(nodeDevice, ref devInfo);
                    }
                    break;
                case ArchiveDeviceType.Manometer:
                    {
                        this.CreateManometerCustomInfoFronXmlNode(nodeDevice, ref devInfo);
                    }
                    break;
                case ArchiveDeviceType.Relay:
                    break;
                case ArchiveDeviceType.None:
                    break;
            }

            return devInfo;
        }

        /// <summary>
        /// Создание информации о паспорте из узла файла 
        /// </summary>
        /// <param name="nodeDevice">описание паспорта из файла</param>
        /// <param name="deviceInfo">паспорт</param>
        private void CreateTransducerCustomInfoFronXmlNode(XmlNode nodeDevice, ref ArchiveDeviceInfo deviceInfo)
        {
            // Reads the transducer part from infoCustom/data: output signal type and units, output
            // range, resistance, power and calibration points. Nothing changes when infoCustom or
            // data is absent.
            XmlNode nodeInfoCustom = nodeDevice.GetNode("infoCustom", false);
            if (nodeInfoCustom != null)
            {
                XmlNode nodeData = nodeInfoCustom.GetNode("data", false);
                if (nodeData != null)
                {
                    XmlNode nodeSignalType = nodeData.GetNode("signalType", false);
                    // The output type is reset to None before parsing. A missing or
                    // unrecognised signalType leaves it None and leaves OutputUnits as they
                    // were.
                    deviceInfo.OutputType = ArchiveDeviceOutputType.None;
                    if (nodeSignalType != null && nodeSignalType.InnerText != string.Empty)
                    {
                        switch (nodeSignalType.InnerText)
                        {
                            // Current and Voltage fix the output units to milliamperes and volts,
                            // while Pressure and Hart reuse the measured Units already read by the
                            // caller.
                            case "Current":
                                {
                                    deviceInfo.OutputType = ArchiveDeviceOutputType.Current;
                                    deviceInfo.OutputUnits = Units520.milliamperes;
                                }
                                break;
                            case "Voltage":
                                {
                                    deviceInfo.OutputType = ArchiveDeviceOutputType.Voltage;
                                    deviceInfo.OutputUnits = Units520.volts;
                                }
                                break;
                            case "Pressure":
                                {
                                    deviceInfo.OutputType = ArchiveDeviceOutputType.Pressure;
                                    deviceInfo.OutputUnits = deviceInfo.Units;
                                }
                                break;
                            case "Hart":
                                {
                                    deviceInfo.OutputType = ArchiveDeviceOutputType.Hart;
                                    deviceInfo.OutputUnits = deviceInfo.Units;
                                }
                                break;
                        }
                    }

                    // firstSignalValue becomes the lower output value OutputLrv and
                    // lastSignalValue the upper one OutputUrv.
                    XmlNode nodeFirstSignalValue = nodeData.GetNode("firstSignalValue", false);
                    if (nodeFirstSignalValue != null && nodeFirstSignalValue.InnerText != string.Empty)
                    {
                        float firstSignalValue = Convert.ToSingle(nodeFirstSignalValue.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        deviceInfo.OutputLrv = firstSignalValue;
                    }
                    XmlNode nodeLastSignalValue = nodeData.GetNode("lastSignalValue", false);
                    if (nodeLastSignalValue != null && nodeLastSignalValue.InnerText != string.Empty)
                    {
                        float lastSignalValue = Convert.ToSingle(nodeLastSignalValue.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        deviceInfo.OutputUrv = lastSignalValue;
                    }

                    XmlNode nodeResistance = nodeData.GetNode("resistance", false);
                    if (nodeResistance != null && nodeResistance.InnerText != string.Empty)
                    {
                        float resistance = Convert.ToSingle(nodeResistance.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        deviceInfo.Resistance = resistance;
                    }
                    XmlNode nodePower = nodeData.GetNode("power", false);
                    if (nodePower != null && nodePower.InnerText != string.Empty)
                    {
                        float power = Convert.ToSingle(nodePower.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                        deviceInfo.Power = power;
                    }

                    XmlNode nodeLoads = nodeData.GetNode("loads", false);
                    // PointsCount is reset to 0 first, so a node without loads, range or subrange
                    // gives no points.
                    deviceInfo.PointsCount = 0;
                    if (nodeLoads != null)
                    {
                        XmlNode nodeRange = nodeLoads.GetNode("range", false);
                        if (nodeRange != null)
                        {
                            XmlNode nodeSubrange = nodeRange.GetNode("subrange", false);
                            if (nodeSubrange != null)
                            {
                                // Each point element's text is parsed as a float and stored at the
                                // same position, so three points give PointsCount 3 and PointsList
                                // entries 0 to 2.
                                XmlNodeList points = nodeSubrange.SelectNodes("point");
                                deviceInfo.PointsCount = points.Count;
                                for (int index = 0; index < deviceInfo.PointsCount; index++)
                                {
                                    XmlNode nodePoint = points[index];
                                    float point = Convert.ToSingle(nodePoint.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                    deviceInfo.PointsList[index] = point;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Создание информации о паспорте из узла файла
        /// </summary>
        /// <param name="nodeDevice">описание паспорта из файла</param>
        /// <param name="deviceInfo">паспорт</param>
        private void CreateManometerCustomInfoFronXmlNode(XmlNode nodeDevice, ref ArchiveDeviceInfo deviceInfo)
        {
            // Reads the manometer part from infoCustom/data. Step, division count and points are
            // taken only when type is exactly "industrial"; for any other or missing type the
            // passport keeps what the common part set.
            XmlNode nodeInfoCustom = nodeDevice.GetNode("infoCustom", false);
            if (nodeInfoCustom != null)
            {
                XmlNode nodeData = nodeInfoCustom.GetNode("data", false);
                if (nodeData != null)
                {
                    XmlNode nodeType = nodeData.GetNode("type", false);
                    bool industrial = false;
                    if (nodeType != null && nodeType.InnerText != string.Empty)
                    {
                        industrial = (nodeType.InnerText == "industrial");
                    }
                    if (industrial)
                    {
                        XmlNode nodeStep = nodeData.GetNode("step", false);
                        if (nodeStep != null && nodeStep.InnerText != string.Empty)
                        {
                            // Integers here are parsed with Convert.ToInt32 under the current
                            // culture.
                            int step = Convert.ToInt32(nodeStep.InnerText);
                            deviceInfo.Step = step;
                        }

                        XmlNode nodeDivisionCount = nodeData.GetNode("divisionCount", false);
                        if (nodeDivisionCount != null && nodeDivisionCount.InnerText != string.Empty)
                        {
                            int divisionCount = Convert.ToInt32(nodeDivisionCount.InnerText);
                            // divisionCount is stored in Points, separate from PointsCount, which
                            // counts the point elements under loads.
                            deviceInfo.Points = divisionCount;
                        }

                        XmlNode nodeLoads = nodeData.GetNode("loads", false);
                        // Reset as in the transducer reader, so only points present in the file
                        // are counted.
                        deviceInfo.PointsCount = 0;
                        if (nodeLoads != null)
                        {
                            XmlNode nodeRange = nodeLoads.GetNode("range", false);
                            if (nodeRange != null)
                            {
                                XmlNode nodeSubrange = nodeRange.GetNode("subrange", false);
                                if (nodeSubrange != null)
                                {
                                    XmlNodeList points = nodeSubrange.SelectNodes("point");
                                    deviceInfo.PointsCount = points.Count;
                                    for (int index = 0; index < deviceInfo.PointsCount; index++)
                                    {
                                        XmlNode nodePoint = points[index];
                                        float point = Convert.ToSingle(nodePoint.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        deviceInfo.PointsList[index] = point;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Colours each cell by its row's used flag: used pages get white text on green, free pages
		/// the grid's background and fore colours. Rows without a bound DataRowView keep their
		/// default style.
		/// </summary>
		private void dgvPages_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			DataGridViewRow row = this.dgvPages.Rows[e.RowIndex];
			DataRowView drv = row.DataBoundItem as DataRowView;
			if (drv != null)
			{
				bool enabled = Convert.ToBoolean(drv["used"]);
				if(enabled)
				{
					e.CellStyle.BackColor = Color.Green;
					e.CellStyle.ForeColor = Color.White;
				}
				else
				{
					e.CellStyle.BackColor = this.dgvPages.BackgroundColor;
					e.CellStyle.ForeColor = this.dgvPages.ForeColor;
				}
			}
		}

        #region ILibraryInterfacePart Members

        /// <summary>
        /// Both interface callbacks below do nothing.
        /// </summary>
        public void PrepareControlBackFromStack()
        {
            
        }

        public void RevokeControlFromInterface()
        {
            
        }

		/// <summary>
		/// Sets every column to size itself to the content of all its cells, header included.
		/// </summary>
		public void InitializeData()
		{
			foreach (DataGridViewColumn column in this.dgvPages.Columns)
			{
				column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			}
		}

        #endregion

        /// <summary>
        /// Pairs the mode caption, description and icon with this control's type without creating a
        /// control.
        /// </summary>
        public static ModeDescriptor GetDescriptor()
        {
            ModeDescriptor descriptor = new ModeDescriptor
                (
                    "Заготовки",
                    "Управление заготовками приборов в калибраторе",
                    Resources.icon_eeprom,
                    typeof(ControlPresets)
                );

            return descriptor;
        }
    }
}
