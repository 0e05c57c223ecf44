/*
 * Shows a device's archive pages in a grid, fills three editors from one page, and lets the user
 * read, write, erase or export pages over the device driver. All driver exchanges run as async
 * jobs on a ThreadWorker, and every change to the grid, its DataTable or the editors is queued
 * back through EnqueueSyncMethod. IdleReader, registered as the worker's idle method, polls the
 * page map. When the map changes it rebuilds or reflags mTablePages and then queues ReadShortInfo,
 * which fills in each page's type and ranges. Export reads the selected pages and turns them into
 * an XML document through CreateArchiveDocument, CreateDevicesNode and per-type builders for
 * device info and check results. mSelectedIndex, taken from the grid's current row, is the page
 * number used by read, write and erase.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.InternalControls.StructureEditors;
using ServiceApplication.Devices.m520.Properties;

using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.Archives
{
	/// <summary>
	/// Kept out of the designer toolbox; the control is created with a library object and
	/// registered through GetDescriptor.
	/// </summary>
	[ToolboxItem(false)]
	public class ControlArchives : UserControl, ILibraryInterfacePart
	{
		
		
		/// <summary>
		/// Supplies the driver used for every exchange and the PluginInfo passed with each status
		/// message.
		/// </summary>
		private Selroren520 mLibObject;
		/// <summary>
		/// Runs the driver exchanges off the UI thread and carries the queued UI-side updates back;
		/// it is disposed in Dispose through BeforeDisposing.
		/// </summary>
		private ThreadWorker mWorker;
		/// <summary>
		/// Last page map accepted by IdleReader. A new map is acted on only when it differs from
		/// this one, so a map that has not changed does not reset the grid or start another
		/// short-info pass.
		/// </summary>
		private PagesMap mMap;
		
		/// <summary>
		/// Backing table for dgvPages, with one row per device page. Rows are added in page order
		/// 0..Total-1, so a row's position matches its "number" column; OnRowSelect relies on this.
		/// </summary>
		private DataTable mTablePages;
		/// <summary>
		/// Page number for read, write and erase. It starts at 0 until the grid reports a current
		/// row.
		/// </summary>
		private int mSelectedIndex;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelPresetsMap;
		private System.Windows.Forms.DataGridView dgvPages;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button bWrite;
		private System.Windows.Forms.Button bRead;
		private System.Windows.Forms.Button bClearAll;
		private System.Windows.Forms.Button bClear;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private DeviceInfoEditor deviceInfoEditor1;
		private CheckConditionsEditor checkConditionsEditor1;
		private PointsEditor pointsEditor1;
		private System.Windows.Forms.Button bExport;
		
		
		
		/// <summary>
		/// Builds the page table and its bound columns, and sets up the worker. The "used" column
		/// has no grid column; it only drives row colouring and decides which pages get a
		/// short-info request.
		/// </summary>
		public ControlArchives(Selroren520 libObject)
		{
			this.InitializeComponent();
			this.Text = "Архивы поверок";
			
			this.mLibObject = libObject;
			// SleepTime is set twice in this constructor; the later value, 1000, is the one left
			// in place once construction ends.
			this.mWorker = new ThreadWorker();
			this.mWorker.SleepTime = 10;
			
			// Writing starts disabled; nothing in this class turns the button on.
			this.mSelectedIndex = 0;
			this.bWrite.Enabled = false;
			
			// The grid is unbound while columns are added by hand. Because AutoGenerateColumns is
			// off, only the five columns defined below appear, and each one maps to a table column
			// through DataPropertyName.
			this.dgvPages.DataSource = null;
			this.mMap = new PagesMap();
			// Column types matter: "type" is a string column, so the enum values written into it
			// by the worker callbacks are stored as text. "urv" and "lrv" are floats, and "units"
			// holds the device's raw unit code as an int.
			this.mTablePages = new DataTable("tablePages");
			this.mTablePages.Columns.Add("number", typeof(int));
			this.mTablePages.Columns.Add("used", typeof(bool));
			this.mTablePages.Columns.Add("type", typeof(string));
			this.mTablePages.Columns.Add("urv", typeof(float));
			this.mTablePages.Columns.Add("lrv", typeof(float));
			this.mTablePages.Columns.Add("units", typeof(int));
			// Every column is NotSortable. The grid order therefore stays the insertion order,
			// which keeps row index equal to page number.
			this.dgvPages.AutoGenerateColumns = false;
			DataGridViewTextBoxColumn col;
			col = new DataGridViewTextBoxColumn();
			col.DataPropertyName = "number";
			col.HeaderText = "№";
			col.Name = col.DataPropertyName;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			col.ValueType = typeof(int);
			this.dgvPages.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.DataPropertyName = "type";
			col.HeaderText = "Тип";
			col.Name = col.DataPropertyName;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			col.ValueType = typeof(string);
			this.dgvPages.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.DataPropertyName = "urv";
			col.HeaderText = "ВПИ";
			col.Name = col.DataPropertyName;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			col.ValueType = typeof(float);
			this.dgvPages.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.DataPropertyName = "lrv";
			col.HeaderText = "НПИ";
			col.Name = col.DataPropertyName;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			col.ValueType = typeof(float);
			this.dgvPages.Columns.Add(col);
			col = new DataGridViewTextBoxColumn();
			col.DataPropertyName = "units";
			col.HeaderText = "Ед.изм.";
			col.Name = col.DataPropertyName;
			col.SortMode = DataGridViewColumnSortMode.NotSortable;
			col.ValueType = typeof(int);
			this.dgvPages.Columns.Add(col);
			// The grid is bound only after all columns exist, so each column picks up its data
			// through its DataPropertyName at bind time.
			this.dgvPages.DataSource = this.mTablePages;
			
			// From here on the worker calls IdleReader whenever it has no queued job, so map
			// polling begins as soon as the control is built.
			this.mWorker.IdleMethod = this.IdleReader;
			this.mWorker.SleepTime = 1000;
		}
		
		
		/// <summary>
		/// Called from Dispose on both the disposing and the finalizer paths, so the worker is
		/// released either way.
		/// </summary>
		private void BeforeDisposing()
		{
			this.mWorker.Dispose();
		}
		
		
		
		/// <summary>
		/// Queues one worker job that walks every page row and asks the driver for short info on
		/// pages marked used. Each row's update is queued separately back to the UI side. Unused
		/// pages and failed requests both end up showing type None and zero ranges. Progress counts
		/// every row, used or not, so a map with 10 pages reports steps 0..9 out of 10 before the
		/// final 10 of 10.
		/// </summary>
		private void ReadShortInfo()
		{
			this.mWorker.EnqueueAsyncMethod(delegate()
			                                {
			                                	int max, step, i;
			                                	bool used;
			                                	
			                                	// The row count is read on the worker thread when
			                                	// the job starts. A later map change that rebuilds
			                                	// the table does not stop this pass; the pass only
			                                	// checks NeedStop.
			                                	max = this.mTablePages.Rows.Count;
			                                	step = 0;
			                                	Statuses.Instance.Show(step, max, this.mLibObject.PluginInfo, "Сбор информации...");
			                                	foreach (DataRow row in this.mTablePages.Rows)
			                                	{
			                                		// Stopping the worker ends the walk at the current
			                                		// row. Updates already queued for earlier rows are
			                                		// still applied.
			                                		if (this.mWorker.NeedStop) { break; }
			                                		Statuses.Instance.Show(step++, max, this.mLibObject.PluginInfo, "Сбор информации...");
			                                		
			                                		// The page number comes from the row's "number"
			                                		// column, not from its position, and it is the page
			                                		// sent in the short-info request.
			                                		i = Convert.ToInt32(row["number"]);
			                                		used = Convert.ToBoolean(row["used"]);
			                                		if (used)
			                                		{
			                                			// The driver call blocks this worker job. Its result
			                                			// is captured by the closure below, so the UI-side
			                                			// update sees the answer for this specific row.
			                                			Driver520ArchivesAnswerGetShortInfo answer = this.mLibObject.Driver.Exchange(new Driver520ArchivesRequestGetShortInfo(i)) as Driver520ArchivesAnswerGetShortInfo;
			                                			this.mWorker.EnqueueSyncMethod(delegate()
			                                			                               {
			                                			                               	// The answer object is tested directly as a
			                                			                               	// condition through its own conversion to bool, as
			                                			                               	// every driver answer in this class is. A failed
			                                			                               	// request takes the else branch and resets the row.
			                                			                               	if (answer)
			                                			                               	{
			                                			                               		row["type"] = answer.Type.ToString();
			                                			                               		row["urv"] = answer.Urv;
			                                			                               		row["lrv"] = answer.Lrv;
			                                			                               		// The units value is stored as the raw device code
			                                			                               		// cast to int. Conversion to named units happens
			                                			                               		// only on export, through Units520Converter.
			                                			                               		row["units"] = (int)answer.Units;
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
			                                	// The final status is shown even after an early
			                                	// stop, so it reports completion whether or not
			                                	// every row was visited.
			                                	Statuses.Instance.Show(max, max, this.mLibObject.PluginInfo, "Сбор информации завершён");
			                                	
			                                	// The repaint runs on the UI thread, after the row
			                                	// changes queued above.
			                                	if (!this.mWorker.NeedStop)
			                                	{
			                                		this.mWorker.EnqueueSyncMethod(delegate()
			                                		                               {
			                                		                               	this.dgvPages.Invalidate();
			                                		                               });
			                                	}
			                                });
		}
		
		
		
		
		/// <summary>
		/// Reads the full page at mSelectedIndex on the worker thread, then hands device info,
		/// check conditions and check data to the three editors on the UI side. The conditions and
		/// points editors are filled only when the page's device type is not None, so an empty page
		/// leaves whatever they showed before.
		/// </summary>
		private void OnReadClick(object sender, EventArgs e)
		{
			this.mWorker.EnqueueAsyncMethod(delegate()
			                                {
			                                	Statuses.Instance.Show(1, 2, this.mLibObject.PluginInfo, "Чтение страницы...");
			                                	// mSelectedIndex is read when the job runs, not when
			                                	// the button is clicked. A selection change in
			                                	// between sends the newer page number.
			                                	Driver520ArchivesAnswerGetPage answer = this.mLibObject.Driver.Exchange(new Driver520ArchivesRequestGetPage(this.mSelectedIndex)) as Driver520ArchivesAnswerGetPage;
			                                	if (answer)
			                                	{
			                                		// The three parts are copied into locals before the
			                                		// UI job is queued, so the closure holds these
			                                		// values rather than re-reading the answer.
			                                		ArchiveDeviceInfo devInfo = answer.DeviceInfo;
			                                		ArchiveCheckConditions condInfo = answer.CheckConditions;
			                                		ArchiveCheckData checkData = answer.CheckData;
			                                		Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Чтение страницы завершено");
			                                		
			                                		this.mWorker.EnqueueSyncMethod(delegate()
			                                		                               {
			                                		                               	this.deviceInfoEditor1.SetValue(devInfo);
			                                		                               	// The device type also decides the layout of the
			                                		                               	// points editor, since SetValue receives both the
			                                		                               	// data and the type.
			                                		                               	if (devInfo.DeviceType != ArchiveDeviceType.None)
			                                		                               	{
			                                		                               		this.checkConditionsEditor1.SetValue(condInfo);
			                                		                               		this.pointsEditor1.SetValue(checkData, devInfo.DeviceType);
			                                		                               	}
			                                		                               });
			                                	}
			                                	else
			                                	{
			                                		Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Чтение страницы не удалось");
			                                	}
			                                });
		}
		
		
		/// <summary>
		/// Gathers the editors' current values on the UI thread first, then writes them to page
		/// mSelectedIndex on the worker. On success it updates the page's grid row from the written
		/// device info.
		/// </summary>
		private void OnWriteClick(object sender, EventArgs e)
		{
			// These GetValue calls stay outside the async delegate because they read controls. The
			// captured values are what gets written, even if the editors change afterwards.
			ArchiveDeviceInfo devInfo = this.deviceInfoEditor1.GetValue();
			ArchiveCheckConditions condInfo = this.checkConditionsEditor1.GetValue();
			ArchiveCheckData checkData = this.pointsEditor1.GetValue();
			
			this.mWorker.EnqueueAsyncMethod(delegate()
			                                {
			                                	Statuses.Instance.Show(1, 2, this.mLibObject.PluginInfo, "Запись страницы...");
			                                	Driver520ArchivesAnswerSetPage answer = this.mLibObject.Driver.Exchange(new Driver520ArchivesRequestSetPage(this.mSelectedIndex, devInfo, condInfo, checkData)) as Driver520ArchivesAnswerSetPage;
			                                	if (answer)
			                                	{
			                                		Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Запись страницы завершена");
			                                		
			                                		// Finds the grid row by its "number" column with a
			                                		// filter such as "number = 5". The update is applied
			                                		// only when exactly one row matches, so a table
			                                		// rebuilt to fewer pages skips the row update but
			                                		// still repaints.
			                                		DataRow[] rows = this.mTablePages.Select(string.Format("number = {0}", this.mSelectedIndex));
			                                		this.mWorker.EnqueueSyncMethod(delegate()
			                                		                               {
			                                		                               	if (rows.Length == 1)
			                                		                               	{
			                                		                               		// A page counts as used exactly when the written
			                                		                               		// device type is not None, which matches how the map
			                                		                               		// flags it on the next poll.
			                                		                               		rows[0]["used"] = devInfo.DeviceType != ArchiveDeviceType.None;
			                                		                               		rows[0]["type"] = devInfo.DeviceType;
			                                		                               		rows[0]["urv"] = devInfo.Urv;
			                                		                               		rows[0]["lrv"] = devInfo.Lrv;
			                                		                               		// Units is written here straight from the device
			                                		                               		// info. Elsewhere the column holds an int code, and
			                                		                               		// the DataTable converts the value to the column's
			                                		                               		// int type on assignment.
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
		/// Erases page mSelectedIndex on the device. On success it marks that row unused and zeroes
		/// its type and range columns, using the same one-row lookup as OnWriteClick.
		/// </summary>
		private void OnClearClick(object sender, EventArgs e)
		{
			this.mWorker.EnqueueAsyncMethod(delegate()
			                                {
			                                	Statuses.Instance.Show(1, 2, this.mLibObject.PluginInfo, "Очистка страницы...");
			                                	Driver520ArchivesAnswerErasePage answer = this.mLibObject.Driver.Exchange(new Driver520ArchivesRequestErasePage(this.mSelectedIndex)) as Driver520ArchivesAnswerErasePage;
			                                	if (answer)
			                                	{
			                                		Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Очистка страницы завершена");
			                                		
			                                		// The filter uses the same mSelectedIndex the erase
			                                		// request was sent with, because both are read
			                                		// inside one worker job.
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
		/// Erases every page and reports only the status. The grid is not changed here; it catches
		/// up when IdleReader next receives a map that differs from mMap.
		/// </summary>
		private void OnClearAllClick(object sender, EventArgs e)
		{
			this.mWorker.EnqueueAsyncMethod(delegate()
			                                {
			                                	Statuses.Instance.Show(1, 2, this.mLibObject.PluginInfo, "Очистка всех страниц...");
			                                	Driver520ArchivesAnswerEraseAll answer = this.mLibObject.Driver.Exchange(new Driver520ArchivesRequestEraseAll()) as Driver520ArchivesAnswerEraseAll;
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
		/// Asks for an XML file name and, if the user confirms, starts the export. Cancelling the
		/// dialog does nothing. The dialog is disposed when the using block ends.
		/// </summary>
		private void OnArchiveExportClick(object sender, EventArgs e)
		{
			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				sfd.AddExtension = true;
				sfd.CheckPathExists = true;
				sfd.DefaultExt = "xml";
				sfd.Filter = "Файлы XML (*.xml)|*.xml";
				// FilterIndex is 1-based in SaveFileDialog, and with a single filter entry a value
				// of 0 still selects that entry.
				sfd.FilterIndex = 0;
				sfd.OverwritePrompt = true;
				sfd.Title = "Сохранение архива";
				
				if (sfd.ShowDialog() == DialogResult.OK)
				{
					this.ExportArchiveToFile(sfd.FileName);
				}
			}
		}
		
		
		/// <summary>
		/// Collects the distinct page numbers behind the selected grid cells and sorts them
		/// ascending. It then reads each page on the worker, builds the XML and saves it to
		/// filename on the worker thread. Selecting three cells in pages 4 and 2 gives the list [2,
		/// 4]. An empty selection produces a document with an empty devices element.
		/// </summary>
		private void ExportArchiveToFile(string filename)
		{
			List<int> indexes = new List<int>();
			DataRowView drow;
			int index;
			
			foreach (DataGridViewCell cell in this.dgvPages.SelectedCells)
			{
				// A cell's row is mapped back to its DataRowView, and the page number is read from
				// the bound data. Rows with no bound item are skipped.
				drow = this.dgvPages.Rows[cell.RowIndex].DataBoundItem as DataRowView;
				if (drow != null)
				{
					index = Convert.ToInt32(drow["number"]);
					// Several selected cells in one row give only one entry, so each page is read
					// once.
					if (!indexes.Contains(index))
					{
						indexes.Add(index);
					}
				}
			}
			// Sorting makes the exported devices appear in ascending page order, whatever order
			// the cells were selected in.
			indexes.Sort();
			
			// The index list is captured by the closure. It is built fully on the UI thread before
			// the job is queued and is not changed afterwards.
			this.mWorker.EnqueueAsyncMethod(delegate()
			                                {
			                                	List<Driver520ArchivesAnswerGetPage> archives = new List<Driver520ArchivesAnswerGetPage>();
			                                	int i;
			                                	Driver520ArchivesAnswerGetPage answer;
			                                	
			                                	// читаем архивы
			                                	for (i = 0; i < indexes.Count; i++)
			                                	{
			                                		// Progress here is the position within the selected
			                                		// pages, for example 1 of 2 and then 2 of 2.
			                                		Statuses.Instance.Show(i + 1, indexes.Count, this.mLibObject.PluginInfo, "Чтение страницы...");
			                                		answer = this.mLibObject.Driver.Exchange(new Driver520ArchivesRequestGetPage(indexes[i])) as Driver520ArchivesAnswerGetPage;
			                                		// A page whose read fails is left out of the export.
			                                		// The loop goes on with the next page, so the file
			                                		// can hold fewer devices than were selected.
			                                		if (answer)
			                                		{
			                                			archives.Add(answer);
			                                		}
			                                		else
			                                		{
			                                			Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Чтение страницы не удалось");
			                                		}
			                                	}
			                                	Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Чтение страниц завершено");
			                                	
			                                	// конвертим в XML
			                                	XmlDocument doc = this.CreateArchiveDocument(archives);
			                                	// сохраняем в файл
			                                	doc.Save(filename);
			                                });
		}
		
		
		
		
		
		/// <summary>
		/// Creates the document skeleton: an XML declaration with UTF-8 encoding, a root "data"
		/// element and one "devices" child. CreateDevicesNode then fills the devices element with
		/// one device element per archive.
		/// </summary>
		private XmlDocument CreateArchiveDocument(List<Driver520ArchivesAnswerGetPage> archives)
		{
			// The declaration must be appended before the root element, because an XML declaration
			// is only valid as the document's first node.
			XmlDocument doc = new XmlDocument();
			// добавляем упоминание о формате
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
			// добавляем корневой элемент data
			doc.AppendChild(doc.CreateElement("data"));
			// упоминание о типе оборудования
			XmlNode nodeDevices = doc.DocumentElement.AppendChild(doc.CreateElement("devices"));
			
			
			// The archive list is passed on as given. An empty list leaves "devices" with no
			// children.
			this.CreateDevicesNode(archives, doc, nodeDevices);
			return doc;
		}
		
		
		
		// <devices>
		//   <device>
		private void CreateDevicesNode(List<Driver520ArchivesAnswerGetPage> archives, XmlDocument doc, XmlNode nodeDevices)
		{
			// For each read page, builds one device element with identity, type, range and unit
			// fields. It then delegates the type-specific info block and the check block, passing
			// the same devInfo to both so that their deviceId values match.
			XmlNode nodeDevice;
			
			for (int i = 0; i < archives.Count; i++)
			{
				// The three parts are taken from the answer once per page. devInfo is the object
				// the empty-id replacement below is applied to.
				ArchiveDeviceInfo devInfo = archives[i].DeviceInfo;
				ArchiveCheckConditions checkConds = archives[i].CheckConditions;
				ArchiveCheckData checkData = archives[i].CheckData;
				// добавляем новый ИД, если не задан
				if (devInfo.DeviceId == Guid.Empty) { devInfo.DeviceId = Guid.NewGuid(); }
				
				// Passing true requests a new device element for every archive; the repeated point
				// and points elements below follow the same pattern.
				nodeDevice = nodeDevices.GetNode("device", true);
				// deviceId
				nodeDevice.GetNode("deviceId").InnerText = Convert.ToString(devInfo.DeviceId, System.Globalization.CultureInfo.InvariantCulture);
				// typeId
				switch (devInfo.DeviceType)
				{
					// Each known device type maps to a fixed Guid that is written as typeId. A
					// device of type None gets no typeId element.
					case ArchiveDeviceType.Transducer :
						nodeDevice.GetNode("typeId").InnerText = Convert.ToString(new Guid("AD48CA37-563C-453d-987D-62EBBB4B5842"), System.Globalization.CultureInfo.InvariantCulture);
						break;
					case ArchiveDeviceType.Manometer :
						nodeDevice.GetNode("typeId").InnerText = Convert.ToString(new Guid("210B23CB-240B-41CF-A815-F22B8F7F5DF2"), System.Globalization.CultureInfo.InvariantCulture);
						break;
					case ArchiveDeviceType.Relay :
						nodeDevice.GetNode("typeId").InnerText = Convert.ToString(new Guid("EBEFDB9F-CDEC-4FE0-9783-58E244436E85"), System.Globalization.CultureInfo.InvariantCulture);
						break;
				}
				// serialNumber
				nodeDevice.GetNode("serialNumber").InnerText = devInfo.SerialNumber;
				// modelName
				nodeDevice.GetNode("modelName").InnerText = devInfo.Model;
				// checkIntervalYears
				nodeDevice.GetNode("checkIntervalYears").InnerText = Convert.ToString(devInfo.CheckIntervalYears, System.Globalization.CultureInfo.InvariantCulture);
				// accuracy
				nodeDevice.GetNode("accuracy").InnerText = Convert.ToString(devInfo.ErrorLimit, System.Globalization.CultureInfo.InvariantCulture);
				// urv
				nodeDevice.GetNode("urv").InnerText = Convert.ToString(devInfo.Urv, System.Globalization.CultureInfo.InvariantCulture);
				// lrv
				nodeDevice.GetNode("lrv").InnerText = Convert.ToString(devInfo.Lrv, System.Globalization.CultureInfo.InvariantCulture);
				// units
				nodeDevice.GetNode("units").InnerText = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)devInfo.Units));
				// inventoryNumber
				nodeDevice.GetNode("inventoryNumber").InnerText = devInfo.InventoryNumber;
				// workSiteName
				nodeDevice.GetNode("workSiteName").InnerText = devInfo.UsingPlace;
				// <infoCustom>
				this.CreateCustomInfoNode(devInfo, doc, nodeDevice);
				// <checks>
				this.CreateChecksNode(devInfo, checkConds, checkData, doc, nodeDevice);
			}
		}
		
		
		
		
		
		//       <infoCustom>
		private void CreateCustomInfoNode(ArchiveDeviceInfo info, XmlDocument doc, XmlNode nodeDevice)
		{
			// Creates the infoCustom/data pair and fills it according to device type. For type
			// None the data element stays empty.
			XmlNode node = nodeDevice.GetNode("infoCustom");
			XmlNode nodeData = node.GetNode("data");
			switch (info.DeviceType)
			{
				case ArchiveDeviceType.Transducer:
					this.CreateCustomInfoNodeTransducer(info, doc, nodeData);
					break;
				case ArchiveDeviceType.Manometer:
					this.CreateCustomInfoNodeManometer(info, doc, nodeData);
					break;
				case ArchiveDeviceType.Relay:
					this.CreateCustomInfoNodeRelay(info, doc, nodeData);
					break;
				case ArchiveDeviceType.None:
					break;
			}
		}
		
		// <data>
		private void CreateCustomInfoNodeTransducer(ArchiveDeviceInfo info, XmlDocument doc, XmlNode nodeData)
		{
			// Writes transducer details: signal type, output range, load resistance, supply and
			// the load points. The outer range and the inner subrange both carry the device's Urv
			// and Lrv; the subrange then gets one point element per configured point.
			XmlNode node1, node2;
			
			// тип
			nodeData.GetNode("type").InnerText = "transducer";
			// выходной сигнал
			switch (info.OutputType)
			{
				// Each known output type is written under its own name, and any other value is
				// written as "None".
				case ArchiveDeviceOutputType.Current:
					nodeData.GetNode("signalType").InnerText = "Current";
					break;
				case ArchiveDeviceOutputType.Voltage:
					nodeData.GetNode("signalType").InnerText = "Voltage";
					break;
				case ArchiveDeviceOutputType.Pressure:
					nodeData.GetNode("signalType").InnerText = "Pressure";
					break;
				case ArchiveDeviceOutputType.Hart:
					nodeData.GetNode("signalType").InnerText = "Hart";
					break;
				default:
					nodeData.GetNode("signalType").InnerText = "None";
					break;
			}
			// начальное значение выходного сигнала
			nodeData.GetNode("firstSignalValue").InnerText = Convert.ToString(info.OutputLrv, System.Globalization.CultureInfo.InvariantCulture);
			// конечное значение выходного сигнала
			nodeData.GetNode("lastSignalValue").InnerText = Convert.ToString(info.OutputUrv, System.Globalization.CultureInfo.InvariantCulture);
			// сопротивление
			nodeData.GetNode("resistance").InnerText = Convert.ToString(info.Resistance, System.Globalization.CultureInfo.InvariantCulture);
			// запас
			nodeData.GetNode("power").InnerText = Convert.ToString(info.Power, System.Globalization.CultureInfo.InvariantCulture);
			
			// общие точки
			node1 = nodeData.GetNode("loads");
			// диапазон
			node2 = node1.GetNode("range");
			// диапазон широкий
			XmlAttribute attr = node2.GetAttribute("urv"); attr.Value = Convert.ToString(info.Urv, System.Globalization.CultureInfo.InvariantCulture);
			// Each attribute is fetched and assigned in turn; every value is formatted with the
			// invariant culture, so decimals always use a dot.
			attr = node2.GetAttribute("lrv"); attr.Value = Convert.ToString(info.Lrv, System.Globalization.CultureInfo.InvariantCulture);
			attr = node2.GetAttribute("units"); attr.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)info.Units));
			attr = node2.GetAttribute("back"); attr.Value = Convert.ToString(info.BackLoad, System.Globalization.CultureInfo.InvariantCulture);
			attr = node2.GetAttribute("comment"); attr.Value = "-";
			// диапазон узкий
			XmlNode node3 = node2.AppendChild(doc.CreateElement("subrange"));
			attr = node3.GetAttribute("urv"); attr.Value = Convert.ToString(info.Urv, System.Globalization.CultureInfo.InvariantCulture);
			attr = node3.GetAttribute("lrv"); attr.Value = Convert.ToString(info.Lrv, System.Globalization.CultureInfo.InvariantCulture);
			attr = node3.GetAttribute("units"); attr.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)info.Units));
			// One point element is written per configured point, reading PointsList by index from
			// 0 to PointsCount-1. PointsList must therefore hold at least PointsCount entries.
			for (int i = 0; i < info.PointsCount; i++)
			{
				XmlNode node4 = node3.GetNode("point", true);
				// точка узкого диапазона
				attr = node4.GetAttribute("units"); attr.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)info.Units));
				node4.InnerText = Convert.ToString(info.PointsList[i], System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		
		
		// <data>
		private void CreateCustomInfoNodeManometer(ArchiveDeviceInfo info, XmlDocument doc, XmlNode nodeData)
		{
			// Writes manometer details: scale step, number of divisions, and the same range,
			// subrange and point layout used for transducers.
			XmlNode node1, node2;
			
			// тип
			nodeData.GetNode("type").InnerText = "industrial";
			// шаг
			nodeData.GetNode("step").InnerText = Convert.ToString(info.Step, System.Globalization.CultureInfo.InvariantCulture);
			// количество делений
			nodeData.GetNode("divisionCount").InnerText = Convert.ToString(info.Points, System.Globalization.CultureInfo.InvariantCulture);
			
			// общие точки
			node1 = nodeData.GetNode("loads");
			// диапазон
			node2 = node1.GetNode("range");
			// диапазон широкий
			XmlAttribute attr;
			attr = node2.GetAttribute("urv"); attr.Value = Convert.ToString(info.Urv, System.Globalization.CultureInfo.InvariantCulture);
			attr = node2.GetAttribute("lrv"); attr.Value = Convert.ToString(info.Lrv, System.Globalization.CultureInfo.InvariantCulture);
			attr = node2.GetAttribute("units"); attr.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)info.Units));
			attr = node2.GetAttribute("back"); attr.Value = Convert.ToString(info.BackLoad, System.Globalization.CultureInfo.InvariantCulture);
			attr = node2.GetAttribute("comment"); attr.Value = "-";
			// диапазон узкий
			XmlNode node3 = node2.GetNode("subrange");
			attr = node3.GetAttribute("urv"); attr.Value = Convert.ToString(info.Urv, System.Globalization.CultureInfo.InvariantCulture);
			attr = node3.GetAttribute("lrv"); attr.Value = Convert.ToString(info.Lrv, System.Globalization.CultureInfo.InvariantCulture);
			attr = node3.GetAttribute("units"); attr.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)info.Units));
			// Points are written the same way as for transducers, each tagged with the device's
			// units.
			for (int i = 0; i < info.PointsCount; i++)
			{
				XmlNode node4 = node3.GetNode("point", true);
				// точка узкого диапазона
				attr = node4.GetAttribute("units"); attr.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)info.Units));
				node4.InnerText = Convert.ToString(info.PointsList[i], System.Globalization.CultureInfo.InvariantCulture);
			}
		}
		
		
		// <data>
		private void CreateCustomInfoNodeRelay(ArchiveDeviceInfo info, XmlDocument doc, XmlNode nodeData)
		{
			// тип
			nodeData.GetNode("type").InnerText = "industrial";
			
		}
		
		
		
		// <checks>
		//     <check>
		private void CreateChecksNode(ArchiveDeviceInfo info, ArchiveCheckConditions conditions, ArchiveCheckData data, XmlDocument doc, XmlNode nodeDevice)
		{
			// Creates checks/check, writes the shared deviceId, and then wraps the raw check data
			// in a view for the device type before calling the matching builder. A device of type
			// None gets a check element with only deviceId.
			XmlNode node = nodeDevice.GetNode("checks");
			XmlNode nodeCheck = node.GetNode("check");
			// deviceId
			nodeCheck.GetNode("deviceId").InnerText = Convert.ToString(info.DeviceId, System.Globalization.CultureInfo.InvariantCulture);
			// и тут уже идёт различие по типу
			switch (info.DeviceType)
			{
				case ArchiveDeviceType.Transducer :
					// The ArchiveCheckData* wrappers give typed access to the same raw data:
					// indexed points for transducers and manometers, and named pressures and
					// errors for relays.
					this.CreateCheckNodeTransducer(info, conditions, new ArchiveCheckDataTransducer(data), doc, nodeCheck);
					break;
				case ArchiveDeviceType.Manometer :
					this.CreateCheckNodeManometer(info, conditions, new ArchiveCheckDataManometer(data), doc, nodeCheck);
					break;
				case ArchiveDeviceType.Relay :
					this.CreateCheckNodeRelay(info, conditions, new ArchiveCheckDataRelay(data), doc, nodeCheck);
					break;
			}
		}
		
		
		// <checks>
		//     <check>
		private void CreateCheckNodeTransducer(ArchiveDeviceInfo info, ArchiveCheckConditions conditions, ArchiveCheckDataTransducer data, XmlDocument doc, XmlNode nodeCheck)
		{
			// checkDate
			nodeCheck.GetNode("checkDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime);
			// nextDate
			nodeCheck.GetNode("nextDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime.AddMonths(Convert.ToInt32(info.CheckIntervalYears * 12)));// типа не к точке обновить, а с запасом
			
			// <pointsTable>
			XmlNode node = nodeCheck.GetNode("pointsTable");
			// The points and load elements here hold measured results, separate from the nominal
			// points written in infoCustom.
			XmlNode nodeLoad = node.GetNode("load");
			XmlNode nodePoint;
			for (int i = 0; i < info.PointsCount; i++)
			{
				nodePoint = nodeLoad.GetNode("points", true);
				
				// id
				nodePoint.GetNode("id").InnerText = Convert.ToString(i, System.Globalization.CultureInfo.InvariantCulture);
				// point
				nodePoint.GetNode("point").InnerText = Convert.ToString(data[i].Point, System.Globalization.CultureInfo.InvariantCulture);
				// standartValue
				nodePoint.GetNode("standartValue").InnerText = Convert.ToString(data[i].StandardPressure, System.Globalization.CultureInfo.InvariantCulture);
				// идет перебор по типу выходного сигнала
				// если выходной сигнал дискретный
				if (info.OutputType == ArchiveDeviceOutputType.Hart || info.OutputType == ArchiveDeviceOutputType.Pressure)
				{
					// electricValue
					nodePoint.GetNode("electricValue").InnerText = Convert.ToString(data[i].DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
					// standartSignal
					nodePoint.GetNode("standartSignal").InnerText = Convert.ToString(0, System.Globalization.CultureInfo.InvariantCulture);
				}
				// иначе если выходной сигнал аналоговый
				else
				{
					// electricValue
					nodePoint.GetNode("electricValue").InnerText = Convert.ToString(data[i].DeviceOutput, System.Globalization.CultureInfo.InvariantCulture);
					// standartSignal
					// пересчитываем эталонное давление в выходной сигнал датчика
					// из диапазона [ВПИ - НПИ], перводим в [0 - 1]
					float deviceRange = info.Urv - info.Lrv;
					// The reference pressure is mapped linearly from [Lrv, Urv] into [OutputLrv,
					// OutputUrv]. With range 0..100, output 4..20 and a reference of 25, the
					// result is (25-0)/100*16+4 = 8. If Urv equals Lrv, the float division yields
					// infinity or NaN, and that value is what gets written.
					float outputRange = info.OutputUrv - info.OutputLrv;
					float standartSignal = ((data[i].StandardPressure - info.Lrv) / deviceRange) * outputRange + info.OutputLrv;
					nodePoint.GetNode("standartSignal").InnerText = Convert.ToString(standartSignal, System.Globalization.CultureInfo.InvariantCulture);
				}
				// error
				nodePoint.GetNode("error").InnerText = Convert.ToString(data[i].Error, System.Globalization.CultureInfo.InvariantCulture);
				// variation
				nodePoint.GetNode("variation").InnerText = Convert.ToString(data[i].Variation, System.Globalization.CultureInfo.InvariantCulture);
			}
			
			
			// <data>
			XmlNode nodeData = nodeCheck.GetNode("data");
			// The outer data element holds an inner data element, and all summary blocks below are
			// children of the inner one.
			XmlNode nodeData2 = nodeData.GetNode("data");
			// deviceId
			nodeData2.GetNode("deviceId").InnerText = Convert.ToString(info.DeviceId, System.Globalization.CultureInfo.InvariantCulture);
			// title
			nodeData2.GetNode("title").InnerText = "industrial manometer check data";
			// checkDate
			nodeData2.GetNode("checkDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime);
			// nextDate
			nodeData2.GetNode("nextDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime.AddMonths(Convert.ToInt32(info.CheckIntervalYears * 12)));// типа не к точке обновить, а с запасом
			
			// <commonInfo>
			XmlNode nodeCommonInfo = nodeData2.GetNode("commonInfo");
			// modelName
			nodeCommonInfo.GetNode("modelName").InnerText = info.Model;
			// serialNumber
			nodeCommonInfo.GetNode("serialNumber").InnerText = info.SerialNumber;
			// inventoryNumber
			nodeCommonInfo.GetNode("inventoryNumber").InnerText = info.InventoryNumber;
			// usingSiteName
			nodeCommonInfo.GetNode("usingSiteName").InnerText = info.UsingPlace;
			// checkIntervalYears
			nodeCommonInfo.GetNode("checkIntervalYears").InnerText = Convert.ToString(info.CheckIntervalYears, System.Globalization.CultureInfo.InvariantCulture);
			
			// <checkConditions>
			XmlNode nodeCheckConditions = nodeData2.GetNode("checkConditions");
			// temperature
			nodeCheckConditions.GetNode("temperature").InnerText = Convert.ToString(conditions.Temperature, System.Globalization.CultureInfo.InvariantCulture);
			// temperatureNormal
			nodeCheckConditions.GetNode("temperatureNormal").InnerText = Convert.ToString(20, System.Globalization.CultureInfo.InvariantCulture);
			// humidity
			nodeCheckConditions.GetNode("humidity").InnerText = Convert.ToString(conditions.Humidity, System.Globalization.CultureInfo.InvariantCulture);
			// atmosphericPressure
			double pressure = UnitsConvertor.Convert(conditions.AtmPressure, Units520Converter.From520((uint)conditions.AtmPressureUnits), HartUnits.kilopascals);
			nodeCheckConditions.GetNode("atmosphericPressure").InnerText = Convert.ToString(pressure, System.Globalization.CultureInfo.InvariantCulture);
			// powerSupply
			nodeCheckConditions.GetNode("powerSupply").InnerText = Convert.ToString(info.Power, System.Globalization.CultureInfo.InvariantCulture);
			// resistance
			nodeCheckConditions.GetNode("resistance").InnerText = Convert.ToString(info.Resistance, System.Globalization.CultureInfo.InvariantCulture);
			// workingMediumName
			nodeCheckConditions.GetNode("workingMediumName").InnerText = info.Medium;
			// checkSiteName
			nodeCheckConditions.GetNode("checkSiteName").InnerText = conditions.CheckPlace;
			// checkMethod
			switch (conditions.CheckMethod)
			{
				// Each check method is written under its file name; any other value leaves
				// checkMethod out.
				case ArchiveCheckMethod.ByStandard :
					nodeCheckConditions.GetNode("checkMethod").InnerText = "ByStandart";
					break;
				case ArchiveCheckMethod.ByCheckingDevice :
					nodeCheckConditions.GetNode("checkMethod").InnerText = "ByChecking";
					break;
				case ArchiveCheckMethod.ByError :
					nodeCheckConditions.GetNode("checkMethod").InnerText = "ByErrorDifference";
					break;
			}
			
			// <specification>
			XmlNode nodeSpecification = nodeData2.GetNode("specification");
			// urv
			nodeSpecification.GetNode("urv").InnerText = Convert.ToString(info.Urv, System.Globalization.CultureInfo.InvariantCulture);
			// lrv
			nodeSpecification.GetNode("lrv").InnerText = Convert.ToString(info.Lrv, System.Globalization.CultureInfo.InvariantCulture);
			// units
			nodeSpecification.GetNode("units").InnerText = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)info.Units));
			// accuracy
			nodeSpecification.GetNode("accuracy").InnerText = Convert.ToString(info.ErrorLimit, System.Globalization.CultureInfo.InvariantCulture);
			// elecricOutput
			XmlNode nodeElectricOutput = nodeSpecification.GetNode("elecricOutput");
			// lrv
			nodeElectricOutput.GetNode("lrv").InnerText = Convert.ToString(info.OutputLrv, System.Globalization.CultureInfo.InvariantCulture);
			// urv
			nodeElectricOutput.GetNode("urv").InnerText = Convert.ToString(info.OutputUrv, System.Globalization.CultureInfo.InvariantCulture);
			// units
			nodeElectricOutput.GetNode("units").InnerText = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)info.OutputUnits));
			
			// <criterions>
			XmlNode nodeCriterions = nodeData2.GetNode("criterions");
			// accuracyLimit
			nodeCriterions.GetNode("accuracyLimit").InnerText = Convert.ToString(info.ErrorLimit, System.Globalization.CultureInfo.InvariantCulture);
			
			// <results>
			XmlNode nodeResults = nodeData2.GetNode("results");
			// accuracy
			// limit
			nodeResults.GetNode("accuracy").GetNode("limit").InnerText = Convert.ToString(info.ErrorLimit, System.Globalization.CultureInfo.InvariantCulture);
			// max
			float maxErr = data[0].Error;
			float maxVar = data[0].Variation;
			for (int i = 1; i < info.PointsCount; i++)
			{
				if (System.Math.Abs(maxErr) < System.Math.Abs(data[i].Error)) { maxErr = data[i].Error; }
				if (System.Math.Abs(maxVar) < System.Math.Abs(data[i].Variation)) { maxVar = data[i].Variation; }
			}
			nodeResults.GetNode("accuracy").GetNode("max").InnerText = Convert.ToString(maxErr, System.Globalization.CultureInfo.InvariantCulture);
			// variation
			// max
			nodeResults.GetNode("variation").GetNode("max").InnerText = Convert.ToString(maxVar, System.Globalization.CultureInfo.InvariantCulture);
			// success
			nodeResults.GetNode("success").InnerText = Convert.ToString(System.Math.Abs(maxErr) < System.Math.Abs(info.ErrorLimit), System.Globalization.CultureInfo.InvariantCulture);
			
			// successful
			nodeCheck.GetNode("successful").InnerText = (System.Math.Abs(maxErr) < System.Math.Abs(info.ErrorLimit)) ? "1" : "0";
		}
		
		// <checks>
		//     <check>
		private void CreateCheckNodeManometer(ArchiveDeviceInfo info, ArchiveCheckConditions conditions, ArchiveCheckDataManometer data, XmlDocument doc, XmlNode nodeCheck)
		{
			// checkDate
			nodeCheck.GetNode("checkDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime);
			// nextDate
			nodeCheck.GetNode("nextDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime.AddMonths(Convert.ToInt32(info.CheckIntervalYears * 12)));// типа не к точке обновить, а с запасом
			
			// <pointsTable>
			XmlNode node = nodeCheck.GetNode("pointsTable");
			// Each manometer point writes the reading from the dial as scaleValue, next to the
			// reference pressure.
			XmlNode nodeLoad = node.GetNode("load");
			XmlNode nodePoint;
			for (int i = 0; i < info.PointsCount; i++)
			{
				nodePoint = nodeLoad.GetNode("points", true);
				
				// id
				nodePoint.GetNode("id").InnerText = Convert.ToString(i, System.Globalization.CultureInfo.InvariantCulture);
				// point
				nodePoint.GetNode("point").InnerText = Convert.ToString(data[i].Point, System.Globalization.CultureInfo.InvariantCulture);
				// scaleValue
				nodePoint.GetNode("scaleValue").InnerText = Convert.ToString(data[i].DeviceValue, System.Globalization.CultureInfo.InvariantCulture);
				// standartValue
				nodePoint.GetNode("standartValue").InnerText = Convert.ToString(data[i].StandardPressure, System.Globalization.CultureInfo.InvariantCulture);
				// error
				nodePoint.GetNode("error").InnerText = Convert.ToString(data[i].Error, System.Globalization.CultureInfo.InvariantCulture);
				// variation
				nodePoint.GetNode("variation").InnerText = Convert.ToString(data[i].Variation, System.Globalization.CultureInfo.InvariantCulture);
			}
			
			
			// <data>
			XmlNode nodeData = nodeCheck.GetNode("data");
			// The summary block follows the transducer layout; its specification has no electric
			// output section.
			XmlNode nodeData2 = nodeData.GetNode("data");
			// deviceId
			nodeData2.GetNode("deviceId").InnerText = Convert.ToString(info.DeviceId, System.Globalization.CultureInfo.InvariantCulture);
			// title
			nodeData2.GetNode("title").InnerText = "industrial manometer check data";
			// checkDate
			nodeData2.GetNode("checkDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime);
			// nextDate
			nodeData2.GetNode("nextDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime.AddMonths(Convert.ToInt32(info.CheckIntervalYears * 12)));// типа не к точке обновить, а с запасом
			
			// <commonInfo>
			XmlNode nodeCommonInfo = nodeData2.GetNode("commonInfo");
			// modelName
			nodeCommonInfo.GetNode("modelName").InnerText = info.Model;
			// serialNumber
			nodeCommonInfo.GetNode("serialNumber").InnerText = info.SerialNumber;
			// inventoryNumber
			nodeCommonInfo.GetNode("inventoryNumber").InnerText = info.InventoryNumber;
			// usingSiteName
			nodeCommonInfo.GetNode("usingSiteName").InnerText = info.UsingPlace;
			// checkIntervalYears
			nodeCommonInfo.GetNode("checkIntervalYears").InnerText = Convert.ToString(info.CheckIntervalYears, System.Globalization.CultureInfo.InvariantCulture);
			
			// <checkConditions>
			XmlNode nodeCheckConditions = nodeData2.GetNode("checkConditions");
			// temperature
			nodeCheckConditions.GetNode("temperature").InnerText = Convert.ToString(conditions.Temperature, System.Globalization.CultureInfo.InvariantCulture);
			// temperatureNormal
			nodeCheckConditions.GetNode("temperatureNormal").InnerText = Convert.ToString(20, System.Globalization.CultureInfo.InvariantCulture);
			// humidity
			nodeCheckConditions.GetNode("humidity").InnerText = Convert.ToString(conditions.Humidity, System.Globalization.CultureInfo.InvariantCulture);
			// atmosphericPressure
			double pressure = UnitsConvertor.Convert(conditions.AtmPressure, Units520Converter.From520((uint)conditions.AtmPressureUnits), HartUnits.kilopascals);
			// Atmospheric pressure is converted to kilopascals here as well.
			nodeCheckConditions.GetNode("atmosphericPressure").InnerText = Convert.ToString(pressure, System.Globalization.CultureInfo.InvariantCulture);
			// workingMediumName
			nodeCheckConditions.GetNode("workingMediumName").InnerText = info.Medium;
			// checkSiteName
			nodeCheckConditions.GetNode("checkSiteName").InnerText = conditions.CheckPlace;
			// checkMethod
			switch (conditions.CheckMethod)
			{
				case ArchiveCheckMethod.ByStandard :
					nodeCheckConditions.GetNode("checkMethod").InnerText = "ByStandart";
					break;
				case ArchiveCheckMethod.ByCheckingDevice :
					nodeCheckConditions.GetNode("checkMethod").InnerText = "ByChecking";
					break;
				case ArchiveCheckMethod.ByError :
					nodeCheckConditions.GetNode("checkMethod").InnerText = "ByErrorDifference";
					break;
			}
			
			// <specification>
			XmlNode nodeSpecification = nodeData2.GetNode("specification");
			// urv
			nodeSpecification.GetNode("urv").InnerText = Convert.ToString(info.Urv, System.Globalization.CultureInfo.InvariantCulture);
			// lrv
			nodeSpecification.GetNode("lrv").InnerText = Convert.ToString(info.Lrv, System.Globalization.CultureInfo.InvariantCulture);
			// units
			nodeSpecification.GetNode("units").InnerText = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)info.Units));
			// accuracy
			nodeSpecification.GetNode("accuracy").InnerText = Convert.ToString(info.ErrorLimit, System.Globalization.CultureInfo.InvariantCulture);
			
			// <criterions>
			XmlNode nodeCriterions = nodeData2.GetNode("criterions");
			// accuracyLimit
			nodeCriterions.GetNode("accuracyLimit").InnerText = Convert.ToString(info.ErrorLimit, System.Globalization.CultureInfo.InvariantCulture);
			
			// <results>
			XmlNode nodeResults = nodeData2.GetNode("results");
			// accuracy
			// limit
			nodeResults.GetNode("accuracy").GetNode("limit").InnerText = Convert.ToString(info.ErrorLimit, System.Globalization.CultureInfo.InvariantCulture);
			// max
			float maxErr = data[0].Error;
			float maxVar = data[0].Variation;
			for (int i = 1; i < info.PointsCount; i++)
			{
				if (System.Math.Abs(maxErr) < System.Math.Abs(data[i].Error)) { maxErr = data[i].Error; }
				if (System.Math.Abs(maxVar) < System.Math.Abs(data[i].Variation)) { maxVar = data[i].Variation; }
			}
			nodeResults.GetNode("accuracy").GetNode("max").InnerText = Convert.ToString(maxErr, System.Globalization.CultureInfo.InvariantCulture);
			// variation
			// max
			nodeResults.GetNode("variation").GetNode("max").InnerText = Convert.ToString(maxVar, System.Globalization.CultureInfo.InvariantCulture);
			// success
			nodeResults.GetNode("success").InnerText = Convert.ToString(System.Math.Abs(maxErr) < System.Math.Abs(info.ErrorLimit), System.Globalization.CultureInfo.InvariantCulture);
			
			// successful
			nodeCheck.GetNode("successful").InnerText = (System.Math.Abs(maxErr) < System.Math.Abs(info.ErrorLimit)) ? "1" : "0";
		}
		
		// <checks>
		//		<check>
		private void CreateCheckNodeRelay(ArchiveDeviceInfo info, ArchiveCheckConditions conditions, ArchiveCheckDataRelay data, XmlDocument doc, XmlNode nodeCheck)
		{
			// checkDate
			nodeCheck.GetNode("checkDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime);
			// nextDate
			nodeCheck.GetNode("nextDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime.AddMonths(Convert.ToInt32(info.CheckIntervalYears * 12)));// типа не к точке обновить, а с запасом
			
			// <pointsTable>
			XmlNode node = nodeCheck.GetNode("pointsTable");
			XmlNode nodeLoad = node.GetNode("load");
			XmlNode nodeContactPoints1;
			// Only one contact entry is written, with id fixed at "0".
			nodeContactPoints1 = nodeLoad.GetNode("contactPoints1");
			
			// id
			nodeContactPoints1.GetNode("id").InnerText = "0";
			// поставка
			nodeContactPoints1.GetNode("preset").InnerText = Convert.ToString(data.Point, System.Globalization.CultureInfo.InvariantCulture);
			// параметры
			nodeContactPoints1.GetNode("pressureUp").InnerText = Convert.ToString(data.Pressure1, System.Globalization.CultureInfo.InvariantCulture);
			// Pressure1 and Error1 go to the "up" elements, Pressure2 and Error2 to the "down"
			// elements.
			nodeContactPoints1.GetNode("pressureDown").InnerText = Convert.ToString(data.Pressure2, System.Globalization.CultureInfo.InvariantCulture);
			nodeContactPoints1.GetNode("errorUp").InnerText = Convert.ToString(data.Error1, System.Globalization.CultureInfo.InvariantCulture);
			nodeContactPoints1.GetNode("errorDown").InnerText = Convert.ToString(data.Error2, System.Globalization.CultureInfo.InvariantCulture);
			nodeContactPoints1.GetNode("variation").InnerText = Convert.ToString(data.Variation, System.Globalization.CultureInfo.InvariantCulture);
			
			
			// <data>
			XmlNode nodeData = nodeCheck.GetNode("data");
			// The summary block matches the other builders, and its conditions include power
			// supply and resistance as in the transducer case.
			XmlNode nodeData2 = nodeData.GetNode("data");
			// deviceId
			nodeData2.GetNode("deviceId").InnerText = Convert.ToString(info.DeviceId, System.Globalization.CultureInfo.InvariantCulture);
			// title
			nodeData2.GetNode("title").InnerText = "pressure relay check data";
			// checkDate
			nodeData2.GetNode("checkDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime);
			// nextDate
			nodeData2.GetNode("nextDate").InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:o}", conditions.CheckDateTime.AddMonths(Convert.ToInt32(info.CheckIntervalYears * 12)));// типа не к точке обновить, а с запасом
			
			// <commonInfo>
			XmlNode nodeCommonInfo = nodeData2.GetNode("commonInfo");
			// modelName
			nodeCommonInfo.GetNode("modelName").InnerText = info.Model;
			// serialNumber
			nodeCommonInfo.GetNode("serialNumber").InnerText = info.SerialNumber;
			// inventoryNumber
			nodeCommonInfo.GetNode("inventoryNumber").InnerText = info.InventoryNumber;
			// usingSiteName
			nodeCommonInfo.GetNode("usingSiteName").InnerText = info.UsingPlace;
			// checkIntervalYears
			nodeCommonInfo.GetNode("checkIntervalYears").InnerText = Convert.ToString(info.CheckIntervalYears, System.Globalization.CultureInfo.InvariantCulture);
			
			// <checkConditions>
			XmlNode nodeCheckConditions = nodeData2.GetNode("checkConditions");
			// temperature
			nodeCheckConditions.GetNode("temperature").InnerText = Convert.ToString(conditions.Temperature, System.Globalization.CultureInfo.InvariantCulture);
			// temperatureNormal
			nodeCheckConditions.GetNode("temperatureNormal").InnerText = Convert.ToString(20, System.Globalization.CultureInfo.InvariantCulture);
			// humidity
			nodeCheckConditions.GetNode("humidity").InnerText = Convert.ToString(conditions.Humidity, System.Globalization.CultureInfo.InvariantCulture);
			// atmosphericPressure
			double pressure = UnitsConvertor.Convert(conditions.AtmPressure, Units520Converter.From520((uint)conditions.AtmPressureUnits), HartUnits.kilopascals);
			// Atmospheric pressure is converted to kilopascals, as in the other check builders.
			nodeCheckConditions.GetNode("atmosphericPressure").InnerText = Convert.ToString(pressure, System.Globalization.CultureInfo.InvariantCulture);
			// workingMediumName
			nodeCheckConditions.GetNode("workingMediumName").InnerText = info.Medium;
			// powerSupply
			nodeCheckConditions.GetNode("powerSupply").InnerText = Convert.ToString(info.Power, System.Globalization.CultureInfo.InvariantCulture);
			// resistance
			nodeCheckConditions.GetNode("resistance").InnerText = Convert.ToString(info.Resistance, System.Globalization.CultureInfo.InvariantCulture);
			// checkSiteName
			nodeCheckConditions.GetNode("checkSiteName").InnerText = conditions.CheckPlace;
			// checkMethod
			switch (conditions.CheckMethod)
			{
				case ArchiveCheckMethod.ByStandard :
					nodeCheckConditions.GetNode("checkMethod").InnerText = "ByStandart";
					break;
				case ArchiveCheckMethod.ByCheckingDevice :
					nodeCheckConditions.GetNode("checkMethod").InnerText = "ByChecking";
					break;
				case ArchiveCheckMethod.ByError :
					nodeCheckConditions.GetNode("checkMethod").InnerText = "ByErrorDifference";
					break;
			}
			
			// <specification>
			XmlNode nodeSpecification = nodeData2.GetNode("specification");
			// urv
			nodeSpecification.GetNode("urv").InnerText = Convert.ToString(info.Urv, System.Globalization.CultureInfo.InvariantCulture);
			// lrv
			nodeSpecification.GetNode("lrv").InnerText = Convert.ToString(info.Lrv, System.Globalization.CultureInfo.InvariantCulture);
			// units
			nodeSpecification.GetNode("units").InnerText = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(Units520Converter.From520((uint)info.Units));
			// accuracy
			nodeSpecification.GetNode("accuracy").InnerText = Convert.ToString(info.ErrorLimit, System.Globalization.CultureInfo.InvariantCulture);
			
			// <criterions>
			XmlNode nodeCriterions = nodeData2.GetNode("criterions");
			// accuracyLimit
			nodeCriterions.GetNode("accuracyLimit").InnerText = Convert.ToString(info.ErrorLimit, System.Globalization.CultureInfo.InvariantCulture);
			
			// <results>
			XmlNode nodeResults = nodeData2.GetNode("results");
			// accuracy
			// limit
			nodeResults.GetNode("accuracy").GetNode("limit").InnerText = Convert.ToString(info.ErrorLimit, System.Globalization.CultureInfo.InvariantCulture);
			// max
			float max = data.Error1;
			// Of the two errors, the one with the larger magnitude is kept with its sign, and
			// Error1 wins a tie. Results contain no variation maximum for relays.
			if (Math.Abs(data.Error1) < Math.Abs(data.Error2)) { max = data.Error2; }
			nodeResults.GetNode("accuracy").GetNode("max").InnerText = Convert.ToString(max, System.Globalization.CultureInfo.InvariantCulture);
			// success
			nodeResults.GetNode("success").InnerText = Convert.ToString(System.Math.Abs(max) < System.Math.Abs(info.ErrorLimit), System.Globalization.CultureInfo.InvariantCulture);
			
			// successful
			nodeCheck.GetNode("successful").InnerText = (System.Math.Abs(max) < System.Math.Abs(info.ErrorLimit)) ? "1" : "0";
		}
		
		
		
		/// <summary>
		/// Runs on the worker whenever it has no queued job. It asks the device for the page map;
		/// when the map differs from mMap, it stores the new map and queues a UI update that
		/// rebuilds or reflags the rows and then starts ReadShortInfo. A failed request only
		/// reports status and keeps mMap, so the next successful poll is compared with the last
		/// accepted map.
		/// </summary>
		private void IdleReader()
		{
			Driver520ArchivesAnswerGetMap answer = this.mLibObject.Driver.Exchange(new Driver520ArchivesRequestGetMap()) as Driver520ArchivesAnswerGetMap;
			if (answer)
			{
				PagesMap newMap = answer.Map;
				// Map equality is decided by PagesMap itself. An unchanged map causes no UI work,
				// so polling does not repeatedly restart short-info reads.
				if (this.mMap != newMap)
				{
					// mMap is updated on the worker before the UI job runs, so a later poll
					// already compares against this map.
					this.mMap = newMap;
					Statuses.Instance.Show(2, 2, this.mLibObject.PluginInfo, "Карта обновлена");
					this.mWorker.EnqueueSyncMethod(delegate()
					                               {
					                               	this.labelPresetsMap.Text = string.Format("Занято страниц: {0} из {1}", newMap.Used, newMap.Total);
					                               	// If the page count changed, the table is rebuilt
					                               	// with rows numbered 0..Total-1. The new rows' type
					                               	// and range columns stay empty until ReadShortInfo
					                               	// fills them. If the count is the same, only the
					                               	// "used" flags are refreshed, keeping the current
					                               	// rows and selection.
					                               	if (newMap.Total != this.mTablePages.Rows.Count)
					                               	{
					                               		this.mTablePages.Rows.Clear();
					                               		for (int i = 0; i < newMap.Total; i++)
					                               		{
					                               			DataRow row = mTablePages.NewRow();
					                               			row["number"] = i;
					                               			row["used"] = newMap.IsUsed(i);
					                               			mTablePages.Rows.Add(row);
					                               		}
					                               	}
					                               	else
					                               	{
					                               		int num;
					                               		foreach (DataRow row in this.mTablePages.Rows)
					                               		{
					                               			num = Convert.ToInt32(row["number"]);
					                               			if (newMap.IsUsed(num))
					                               			{
					                               				row["used"] = true;
					                               			}
					                               			else
					                               			{
					                               				row["used"] = false;
					                               			}
					                               		}
					                               	}
					                               	// Called on the UI side after the table is up to
					                               	// date. It only enqueues an async job, so the
					                               	// short-info pass sees the new used flags.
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
		/// Stores the grid's current row index as the page number. This is valid because rows sit
		/// in page order and cannot be sorted. With no current row, the previous index is kept.
		/// </summary>
		private void OnRowSelect(object sender, EventArgs e)
		{
			if (this.dgvPages.CurrentRow != null)
			{
				this.mSelectedIndex = this.dgvPages.CurrentRow.Index;
			}
		}
		
		
		/// <summary>
		/// Colours used pages green with white text and gives unused pages the grid's background
		/// and text colours. The formatting is set for every bound cell, so these two schemes
		/// replace the alternating row style.
		/// </summary>
		private void dgvPages_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			DataGridViewRow row = this.dgvPages.Rows[e.RowIndex];
			DataRowView drow = row.DataBoundItem as DataRowView;
			if (drow != null)
			{
				bool used = Convert.ToBoolean(drow["used"]);
				if (used)
				{
					e.CellStyle.BackColor = Color.Green;
					e.CellStyle.ForeColor = Color.White;
				} else
				{
					e.CellStyle.BackColor = this.dgvPages.BackgroundColor;
					e.CellStyle.ForeColor = this.dgvPages.ForeColor;
				}
			}
		}
		
		
		
		
		/// <summary>
		/// Reshapes the points editor when the device type is changed in the device info editor, so
		/// the points layout follows the selected type before a write.
		/// </summary>
		private void OnDeviceInfoChange(object sender, DeviceTypeChangeEventArgs e)
		{
			this.pointsEditor1.SetValue(e.DeviceType);
		}
		
		
		
		
		
		/// <summary>
		/// Part of ILibraryInterfacePart; this control does nothing when it is brought back from
		/// the stack.
		/// </summary>
		public void PrepareControlBackFromStack()
		{
		}
		
		
		
		
		/// <summary>
		/// Part of ILibraryInterfacePart; nothing is done when the control is removed from the
		/// interface.
		/// </summary>
		public void RevokeControlFromInterface()
		{
		}
		
		
		/// <summary>
		/// Sizes each grid column to fit all of its cells, headers and data alike.
		/// </summary>
		public void InitializeData()
		{
			foreach (DataGridViewColumn col in this.dgvPages.Columns)
			{
				col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			}
		}
		
		
		
		
		
		/// <summary>
		/// Registers this control as a mode with a title, a description, an icon and the control
		/// type, which the host uses to create it.
		/// </summary>
		public static ModeDescriptor GetDescriptor()
		{
			ModeDescriptor descriptor = new ModeDescriptor("Архивы", "Управление архивами поверок", Resources.icon_eeprom,
			                                               typeof(ControlArchives));
			return descriptor;
		}
		
		
		///<summary>
		/// Clean up any resources being used.
		///</summary>
		protected override void Dispose(bool disposing)
		{
			// The worker is released before the base disposal, on both paths, so no queued job
			// keeps running against controls being torn down.
			this.BeforeDisposing();
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		
		/// <summary>
		/// Designer layout: a three-column table holds the page grid, the button column and a flow
		/// panel with the three editors, with the map label docked above. This is also where the
		/// grid's selection and formatting handlers, the button click handlers and the device type
		/// change handler are attached.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.Label label1;
			System.Windows.Forms.Label label2;
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.labelPresetsMap = new System.Windows.Forms.Label();
			this.dgvPages = new System.Windows.Forms.DataGridView();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.bExport = new System.Windows.Forms.Button();
			this.bWrite = new System.Windows.Forms.Button();
			this.bClearAll = new System.Windows.Forms.Button();
			this.bClear = new System.Windows.Forms.Button();
			this.bRead = new System.Windows.Forms.Button();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.deviceInfoEditor1 = new DeviceInfoEditor();
			this.checkConditionsEditor1 = new CheckConditionsEditor();
			this.pointsEditor1 = new PointsEditor();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dgvPages)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(3, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(100, 13);
			label1.TabIndex = 0;
			label1.Text = "Страницы памяти:";
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(406, 0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(58, 13);
			label2.TabIndex = 0;
			label2.Text = "Свойства:";
			// 
			// labelPresetsMap
			// 
			this.labelPresetsMap.AutoSize = true;
			this.labelPresetsMap.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelPresetsMap.Location = new System.Drawing.Point(0, 0);
			this.labelPresetsMap.Name = "labelPresetsMap";
			this.labelPresetsMap.Size = new System.Drawing.Size(136, 13);
			this.labelPresetsMap.TabIndex = 0;
			this.labelPresetsMap.Text = "Ожидается обновление...";
			// 
			// dgvPages
			// 
			this.dgvPages.AllowUserToAddRows = false;
			this.dgvPages.AllowUserToDeleteRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
			this.dgvPages.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvPages.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvPages.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgvPages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvPages.Location = new System.Drawing.Point(3, 16);
			this.dgvPages.Name = "dgvPages";
			this.dgvPages.ReadOnly = true;
			this.dgvPages.Size = new System.Drawing.Size(294, 727);
			this.dgvPages.TabIndex = 1;
			this.dgvPages.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvPages_CellFormatting);
			this.dgvPages.SelectionChanged += new System.EventHandler(this.OnRowSelect);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(label2, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.dgvPages, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 2, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 13);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(1290, 746);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panel1.Controls.Add(this.bExport);
			this.panel1.Controls.Add(this.bWrite);
			this.panel1.Controls.Add(this.bClearAll);
			this.panel1.Controls.Add(this.bClear);
			this.panel1.Controls.Add(this.bRead);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(303, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(97, 727);
			this.panel1.TabIndex = 3;
			// 
			// bExport
			// 
			this.bExport.Location = new System.Drawing.Point(4, 63);
			this.bExport.Name = "bExport";
			this.bExport.Size = new System.Drawing.Size(90, 23);
			this.bExport.TabIndex = 1;
			this.bExport.Text = "Выгрузить...";
			this.bExport.UseVisualStyleBackColor = true;
			this.bExport.Click += new System.EventHandler(this.OnArchiveExportClick);
			// 
			// bWrite
			// 
			this.bWrite.Location = new System.Drawing.Point(4, 34);
			this.bWrite.Name = "bWrite";
			this.bWrite.Size = new System.Drawing.Size(90, 23);
			this.bWrite.TabIndex = 1;
			this.bWrite.Text = "<< Записать";
			this.bWrite.UseVisualStyleBackColor = true;
			this.bWrite.Click += new System.EventHandler(this.OnWriteClick);
			// 
			// bClearAll
			// 
			this.bClearAll.Location = new System.Drawing.Point(4, 199);
			this.bClearAll.Name = "bClearAll";
			this.bClearAll.Size = new System.Drawing.Size(90, 23);
			this.bClearAll.TabIndex = 0;
			this.bClearAll.Text = "< Удалить всё";
			this.bClearAll.UseVisualStyleBackColor = true;
			this.bClearAll.Click += new System.EventHandler(this.OnClearAllClick);
			// 
			// bClear
			// 
			this.bClear.Location = new System.Drawing.Point(4, 170);
			this.bClear.Name = "bClear";
			this.bClear.Size = new System.Drawing.Size(90, 23);
			this.bClear.TabIndex = 0;
			this.bClear.Text = "< Удалить";
			this.bClear.UseVisualStyleBackColor = true;
			this.bClear.Click += new System.EventHandler(this.OnClearClick);
			// 
			// bRead
			// 
			this.bRead.Location = new System.Drawing.Point(4, 4);
			this.bRead.Name = "bRead";
			this.bRead.Size = new System.Drawing.Size(90, 23);
			this.bRead.TabIndex = 0;
			this.bRead.Text = ">> Считать";
			this.bRead.UseVisualStyleBackColor = true;
			this.bRead.Click += new System.EventHandler(this.OnReadClick);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.deviceInfoEditor1);
			this.flowLayoutPanel1.Controls.Add(this.checkConditionsEditor1);
			this.flowLayoutPanel1.Controls.Add(this.pointsEditor1);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(406, 16);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(881, 727);
			this.flowLayoutPanel1.TabIndex = 4;
			// 
			// deviceInfoEditor1
			// 
			this.deviceInfoEditor1.AutoScroll = true;
			this.deviceInfoEditor1.BackColor = System.Drawing.Color.Transparent;
			this.deviceInfoEditor1.Location = new System.Drawing.Point(3, 3);
			this.deviceInfoEditor1.MaximumSize = new System.Drawing.Size(562, 344);
			this.deviceInfoEditor1.MinimumSize = new System.Drawing.Size(562, 344);
			this.deviceInfoEditor1.Name = "deviceInfoEditor1";
			this.deviceInfoEditor1.Size = new System.Drawing.Size(562, 344);
			this.deviceInfoEditor1.TabIndex = 5;
			this.deviceInfoEditor1.DeviceTypeChange += new System.EventHandler<DeviceTypeChangeEventArgs>(this.OnDeviceInfoChange);
			// 
			// checkConditionsEditor1
			// 
			this.checkConditionsEditor1.BackColor = System.Drawing.Color.Transparent;
			this.checkConditionsEditor1.Location = new System.Drawing.Point(571, 3);
			this.checkConditionsEditor1.Name = "checkConditionsEditor1";
			this.checkConditionsEditor1.Size = new System.Drawing.Size(239, 225);
			this.checkConditionsEditor1.TabIndex = 6;
			// 
			// pointsEditor1
			// 
			this.pointsEditor1.BackColor = System.Drawing.Color.Transparent;
			this.pointsEditor1.Location = new System.Drawing.Point(3, 353);
			this.pointsEditor1.Name = "pointsEditor1";
			this.pointsEditor1.Size = new System.Drawing.Size(562, 254);
			this.pointsEditor1.TabIndex = 7;
			// 
			// ControlArchives
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.labelPresetsMap);
			this.Name = "ControlArchives";
			this.Size = new System.Drawing.Size(1290, 759);
			((System.ComponentModel.ISupportInitialize)(this.dgvPages)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
