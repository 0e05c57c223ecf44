/*
 * Wraps a pressure calibrator on a serial line as a plugin device. It connects to the device,
 * unlocks it with stored or newly entered keys, reads averaged pressure and raw codes into one
 * Variable, and appends measurement rows to an XML rowset. Four XML data blocks are chained by id:
 * assigning the device id sets the parent ids of the other blocks and reloads the saved settings.
 * Long jobs run one at a time on a single BackgroundWorker, picked by a command string, and a
 * completion handler finishes them using the same string. These jobs are reading or writing
 * calibration memory, calculating coefficients or nonlinearity, and reading the serial number or
 * address. Driver calls are bracketed by Wait and Release, and the retry loops ask the user
 * through the connection-lost event whether to retry, ignore or abort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Devices.m502
{
	/// <summary>
	/// The attribute lists the property names passed to PropertyFilterConverter, which is the type
	/// converter attached to the class. The class owns one driver instance and four XML data
	/// blocks, and every interface it implements works on that same driver and those same blocks.
	/// </summary>
	[PropertyVisibleList("InstanceName", "*DeviceInfo", "*DeviceSetupInfo", "SerialNumber", "PortName",
		"DescriptionFormat", "*Pmeas", "*PScale", "*TScale", "*PressureController", "*TemperatureController",
		"*PressureMeasurer", "*TemperatureMeasurer", "*DeviceRowset", "*Gain", "Damping", "Average", "*Address")]
	[TypeConverter(typeof(PropertyFilterConverter))]
	public class LibM502 : DeviceBase, IDeviceMeasuring, IDeviceCommon, IDeviceVariabled, IDeviceSaved, IContactTester, IDeviceTargetSaved
	{
		/// <summary>
		/// Root of the block chain. When its id changes, mDataBlock_BlockIdChanged reloads it and
		/// hands its id on as the parent of the setup block.
		/// </summary>
		private DeviceDataBlock mDeviceInfoBlock;
		/// <summary>
		/// Holds the Pmeas settings, port name, gain, average, damping, address and both scales as
		/// child nodes. SaveDataBlock writes them and LoadDataBlock reads them. Its id is the
		/// parent id of the rowset and memory blocks.
		/// </summary>
		private XmlDataBlock mDeviceSetupBlock;
		/// <summary>
		/// Holds the "columns" and "rowset" elements that ReadValues appends to and DataFromDevice
		/// overwrites. DataCalc and NonlinearityCalc read their input rows from here.
		/// </summary>
		private XmlDataBlock mDeviceRowsetBlock;
		/// <summary>
		/// Holds the ModuleSettings, ModuleInformation and calibration rows that go to or come from
		/// device memory. Its id is chosen in FormCoeffsBlockSelector and loaded explicitly,
		/// because no IdChanged handler is attached to it.
		/// </summary>
		private XmlDataBlock mDeviceMemoryBlock;
		/// <summary>
		/// The one driver shared by UI calls and the background worker. Connect assigns its port
		/// and Disconnect detaches it.
		/// </summary>
		private DriverSelroren502.Driver502Uart	mDriverUart;
		private string							mPortName;
		/// <summary>
		/// Only the Variable entries are read by ReadVars. The constructor seeds the list with
		/// mPmeas.
		/// </summary>
		private List<object>					mGraphicsVars;
		/// <summary>
		/// Set only when the port name resolves to a switch and channel. Its port is then lent to
		/// the driver.
		/// </summary>
		private ISerialPort						mSwitch;
		/// <summary>
		/// The key that unlocked the device in Connect, or an empty string until a key succeeds. A
		/// key entered by hand is kept with its hyphens. GetHash returns this value.
		/// </summary>
		private string							mSerialKey;
		/// <summary>
		/// The only measured variable. It carries the Point, Pcode and Tcode subvalues, and
		/// GetDeviceValue also writes a "Value" subvalue.
		/// </summary>
		private Variable						mPmeas;
		private Variable						mTargetVar;
		private Variable[]						mTargetVars;
		private XmlDocument						mDocNonlinearity;
		/// <summary>
		/// The variable id that GetLastValue reads again. GetValue stores only the pressure id, so
		/// this field stays on pressure.
		/// </summary>
		private Guid							mLastMeasuredId;
		/// <summary>
		/// Range 0..7, enforced by the Gain setter. InitializeCalibration and DataCalc pass it on
		/// to the device.
		/// </summary>
		private byte							mGain;
		/// <summary>
		/// The pressure scale (1..4, default 3) and temperature scale (1..3, default 2) set the
		/// coefficient count (PScale+1)*(TScale+1) in DataCalc. For example, 3 and 2 give 12
		/// coefficients.
		/// </summary>
		private byte							mPScale;
		private byte							mTScale;
		/// <summary>
		/// Number of read cycles per row in ProcessPoint, 1..20. Damping (1..9) is copied into
		/// mPmeas.Damping.
		/// </summary>
		private int								mAverage;
		private int								mDamping;
		/// <summary>
		/// These instance names are resolved through ObjectsContainer each time ProcessPoint runs.
		/// An empty name means that role is not used.
		/// </summary>
		private string							mTemperatureMeasurerName;
		private string							mPressureMeasurerName;
		private string							mTemperatureControllerName;
		private string							mPressureControllerName;
		private string							mDescriptionFormat;
		/// <summary>
		/// Created lazily by AsyncRun. IsBusy is what keeps the jobs to one at a time.
		/// </summary>
		private BackgroundWorker bw;
		/// <summary>
		/// The entries hold relays 1 and 2 at indexes 0 and 1. Read fills both arrays, and the
		/// pressures are kept in the module's own units.
		/// </summary>
		private bool[] relayState = new bool[2];
		private LoadPoint[] relayPressure = new LoadPoint[] { new LoadPoint(0, HartUnits.kilopascals), new LoadPoint(0, HartUnits.kilopascals) };
		/// <summary>
		/// The command of the last job that was started. bw_RunWorkerCompleted branches on
		/// substrings of it.
		/// </summary>
		private string cmd = string.Empty;

		/// <summary>
		/// Builds the pressure variable, the data blocks and the driver with their default
		/// settings. Any exception is logged and swallowed, so a failure leaves the object partly
		/// set up rather than failing to construct.
		/// </summary>
		public LibM502(IHostWindow hostWindow)
			: base(hostWindow)
		{
			try
			{
				mPluginInfo = new PluginInfo();
				mPressureMeasurerName = String.Empty;
				mTemperatureMeasurerName = String.Empty;
				mPressureControllerName = String.Empty;
				mTemperatureControllerName = String.Empty;

				// Pressure can be shown in kPa, Pa or MPa. Point is marked virtual and receives
				// the set point copied from a pressure controller. Pcode and Tcode receive the raw
				// codes in GetDeviceValue.
				mPmeas = new Variable(Variable.PressureId, "Pmeas", "Давление", new HartUnits[] { HartUnits.kilopascals, HartUnits.pascals, HartUnits.megapascals });
				var sub = mPmeas.AddSubValue("Point");
				sub.Parameters.Add("virtual", true);
				sub = mPmeas.AddSubValue("Pcode");
				sub = mPmeas.AddSubValue("Tcode");
				mTargetVars = new Variable[] { mPmeas };
				mTargetVar = mPmeas;


				mGraphicsVars = new List<object>();
				mGraphicsVars.Add(mPmeas);

				mDeviceInfoBlock = new DeviceDataBlock();
				mDeviceInfoBlock.LibraryId = mPluginInfo.Guid;
				// The device, setup and rowset blocks all use the same handler, which tells them
				// apart by sender and cascades parent ids downward.
				mDeviceInfoBlock.IdChanged += mDataBlock_BlockIdChanged;

				mDeviceSetupBlock = new XmlDataBlock("calibr_datablocks", "blockId", "deviceId");
				mDeviceSetupBlock.IdChanged += mDataBlock_BlockIdChanged;

				mDeviceRowsetBlock = new XmlDataBlock("calibr_rowsets", "rowsetId", "blockId");
				mDeviceRowsetBlock.IdChanged += mDataBlock_BlockIdChanged;

				// The table, id and parent-id column names match the ones the other blocks use.
				// The memory block is not subscribed, so its data loads only when code calls
				// LoadData.
				mDeviceMemoryBlock = new XmlDataBlock("calibr_memory", "memoryId", "blockId");

				// The port name and description format come from the saved options. The PortName
				// and DescriptionFormat setters write back to those options, and Dispose saves
				// them.
				mPortName = SavedContainer<Options>.Instance.PortName;
				mDriverUart = new DriverSelroren502.Driver502Uart();
				mGain = 0;
				mAverage = 16;
				mDamping = 1;
				mPScale = 3;
				mTScale = 2;

				mSerialKey = String.Empty;
				mLastMeasuredId = Variable.PressureId;

				// The host may call ReadVars, and relay testing goes through Read and GetState.
				mDeviceAbilities = DeviceAbilities.ReadVars | DeviceAbilities.TestRelays;

				// Every CallConnectionLost in this class lands in LibM502_ConnectionLost. That
				// handler decides whether the retry loops repeat, skip or cancel.
				ConnectionLost += new EventHandler<ConnectionLostEventArgs>(LibM502_ConnectionLost);

				mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
				if (string.IsNullOrEmpty(mDescriptionFormat))
				{
					// The doubled braces survive as {0} and {1} after this first Format, leaving
					// placeholders for GetDescription, which fills them with the serial number and
					// 0.15. With plugin name N the format becomes "N № {0}, Погр. по давл. {1}".
					mDescriptionFormat = string.Format("{0} № {{0}}, Погр. по давл. {{1}}", mPluginInfo.Name);
				}
			}
			catch (Exception ex)
			{
				EventLogger.Instance.Log(ex);
			}
		}

		/// <summary>
		/// Turns the user's choice into the action the caller reads back from the event args. Abort
		/// and Ignore map directly, and Retry or any other dialog result maps to Retry.
		/// </summary>
		void LibM502_ConnectionLost(object sender, ConnectionLostEventArgs e)
		{
			switch (MessageBox.Show(mHostWindow.Win, String.Format("Обнаружена потеря связи ({0}). Дальнейшие действия?", e.Data), "Внимание",
				MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Question))
			{
				case DialogResult.Abort:
					e.Action = ConnectionLostAction.Abort;
					break;
				case DialogResult.Ignore:
					e.Action = ConnectionLostAction.Ignore;
					break;
				case DialogResult.Retry:
				default:
					e.Action = ConnectionLostAction.Retry;
					break;
			}
		}

		/// <summary>
		/// Cascades when a block id changes. A new device id loads the device block, gives it to
		/// the setup block as parent and creates that block's default row. The memory and rowset
		/// blocks then take the setup id as parent, and the rowset gets its default row. A new
		/// setup id reloads the setup data and pushes it into fields through LoadDataBlock, and a
		/// new rowset id only reloads the rows. Any exception, including bad numbers in
		/// LoadDataBlock, is logged here.
		/// </summary>
		void mDataBlock_BlockIdChanged(object sender, EventArgs e)
		{
			try
			{
				if (sender == mDeviceInfoBlock)
				{
					mDeviceInfoBlock.LoadData();
					mDeviceSetupBlock.ParentId = mDeviceInfoBlock.Id;
					mDeviceSetupBlock.InitDefaultDataRow();
					mDeviceMemoryBlock.ParentId = mDeviceSetupBlock.Id;
					mDeviceRowsetBlock.ParentId = mDeviceSetupBlock.Id;
					mDeviceRowsetBlock.InitDefaultDataRow();
				}
				if (sender == mDeviceSetupBlock)
				{
					mDeviceSetupBlock.LoadData();
					LoadDataBlock();
				}
				if (sender == mDeviceRowsetBlock)
				{
					mDeviceRowsetBlock.LoadData();
				}
			}
			catch (Exception ex)
			{
				EventLogger.Instance.Log(ex);
			}
		}

		/// <summary>
		/// Dispatches the buttons of DataDisplayControl by their ICommand.Command string. Unknown
		/// commands, and senders that are not ICommand, are ignored.
		/// </summary>
		private void OnDataOperationClick(object sender, EventArgs e)
		{
			if (sender is ICommand)
			{
				try
				{
					var command = (ICommand)sender;
					switch (command.Command)
					{
						// The selector lists memory blocks under the current setup block. The
						// chosen block is loaded before the job starts, because the worker reads
						// mDeviceMemoryBlock.XmlData directly.
						case "calc coeffs":
							using (FormCoeffsBlockSelector fs = new FormCoeffsBlockSelector(mDeviceSetupBlock.Id, mDeviceMemoryBlock.Id))
							{
								if (fs.ShowDialog() == DialogResult.OK)
								{
									mDeviceMemoryBlock.Id = fs.MemoryId;
									mDeviceMemoryBlock.LoadData();
									AsyncRun("calc coeffs");
								}
							}
							break;
						case "write data":
							using (FormCoeffsBlockSelector fs = new FormCoeffsBlockSelector(mDeviceSetupBlock.Id, mDeviceMemoryBlock.Id))
							{
								if (fs.ShowDialog() == DialogResult.OK)
								{
									mDeviceMemoryBlock.Id = fs.MemoryId;
									mDeviceMemoryBlock.LoadData();
									// Calibration mode must be on before memory is written. If it
									// cannot be switched on, no job starts. The completion handler
									// switches the mode off again after "write" and "read data"
									// jobs.
									if (SetCalLocked(true))
									{
										AsyncRun("write data");
									}
									else
									{
										MessageBox.Show(mHostWindow.Win, "Ошибка перевода калибратора в монопольный режим для записи", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}
							}
							break;
						case "read data":
							using (FormCoeffsBlockSelector fs = new FormCoeffsBlockSelector(mDeviceSetupBlock.Id, mDeviceMemoryBlock.Id))
							{
								if (fs.ShowDialog() == DialogResult.OK)
								{
									mDeviceMemoryBlock.Id = fs.MemoryId;
									mDeviceMemoryBlock.LoadData();
									if (SetCalLocked(true))
									{
										AsyncRun("read data");
									}
									else
									{
										MessageBox.Show(mHostWindow.Win, "Ошибка перевода калибратора в монопольный режим для записи", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}
							}
							break;
						case "view data":
							using (FormCoeffsBlockSelector fs = new FormCoeffsBlockSelector(mDeviceSetupBlock.Id, mDeviceMemoryBlock.Id))
							{
								if (fs.ShowDialog() == DialogResult.OK)
								{
									mDeviceMemoryBlock.Id = fs.MemoryId;
									mDeviceMemoryBlock.LoadData();
									// The first plugin with custom info "htmlviewer" renders the
									// memory XML through the data_style XSL resource. If that
									// plugin does not implement IHtmlViewer, the library it
									// created is disposed.
									IPluginInfo[] plugins = Plugins.Instance.GetByCustomInfo("htmlviewer");
									if (plugins != null && plugins.Length > 0)
									{
										IPluginInfo plugin = plugins[0];
										ILibraryControl lib = mHostWindow.GetLibrary(plugin);
										IHtmlViewer view = lib as IHtmlViewer;
										if (view != null)
										{
											view.ShowXmlXsl("Привет", mDeviceMemoryBlock.XmlData.InnerXml, global::ServiceApplication.Devices.m502.Properties.Resources.data_style);
											mHostWindow.ShowLibrary(lib);
										}
										else
										{
											lib.Dispose();
										}
									}
									else
									{
										MessageBox.Show(mHostWindow.Win, "Библиотека вывода html/xml не найдена");
									}
								}
							}
							break;
						// Zeroing runs only after a Yes answer, on the UI thread, under the
						// driver's 50 s wait.
						case "setzero":
							if (MessageBox.Show(mHostWindow.Win, "Произвести обнуление?", "Вопрос", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
							{
								break;
							}
							SetZero(Variable.PressureId);
							break;
						case "calc nonlinearity":
							// The rowset block is re-parented to the current setup block and
							// reloaded so that the nonlinearity is calculated from its rows.
							// NonlinearityCalc also needs ModuleInformation in the memory block
							// that is already loaded.
							mDeviceRowsetBlock.ParentId = mDeviceSetupBlock.Id;
							mDeviceRowsetBlock.LoadData();
							AsyncRun("calc nonlinearity");
							break;
					}
				}
				catch (Exception ex)
				{
					EventLogger.Instance.Log(ex);
				}
			}
		}

		/// <summary>
		/// Opens the transport, checks that the device answers, and unlocks it. A shared switch
		/// port is used when the port name contains a switch and channel, and a private 4800-baud
		/// 8-O-1 port is used otherwise. If already connected, it returns Success without any
		/// exchange. Any failure shows the driver's last error in the status bar and calls
		/// Disconnect.
		/// </summary>
		public override ExchangeResult Connect()
		{
			ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
			if (!IsConnected)
			{
				// The driver is held for the whole connect sequence, with a 5 s wait. If the wait
				// fails, the result stays Failed.
				if (mDriverUart.Wait(5000, mInstanceName))
				{
					String switchName;
					Int32 channelNumber;
					if (SerialPorts.ExtractSwitchAndChannel(mPortName, out switchName, out channelNumber))
					{
						// If no switch object has that name, the result stays Failed and the
						// unlock steps are skipped.
						if (ObjectsContainer.Instance.GetByName(switchName) != null)
						{
							mSwitch = (ISerialPort)ObjectsContainer.Instance.GetByName(switchName);
							mDriverUart.Port = mSwitch.Port;
							
							// The shared port is reconfigured to the calibrator's line settings
							// before use, whatever settings the switch had.
							mDriverUart.Port.BaudRate = 4800;

							mDriverUart.Port.Parity = Parity.Odd;
							mDriverUart.Port.DataBits = 8;
							mDriverUart.Port.StopBits = StopBits.One;

							// The switch is connected only when the driver reports its port
							// closed. Otherwise the open port is reused as a success.
							if (!mDriverUart.Opened)
							{
								result = ((IDeviceCommon)mSwitch).Connect();
							}
							else
							{
								result = ExchangeResult.With(ExchangeResult.Codes.Success);
							}
						}
					}
					else
					{
						mDriverUart.Port = new SerialPort(SerialPorts.ExtractComPortName(mPortName), 4800, Parity.Odd, 8, StopBits.One);
						if (mDriverUart.Open())
						{
							result = ExchangeResult.With(ExchangeResult.Codes.Success);
						}
					}

					if (result)
					{
						SerialNumbersList serials = new SerialNumbersList(mHostWindow);
						serials.Load();

						// GetDeviceInfo is the first exchange, and its failure fails the
						// connection. GetModuleInfo(15) is called for its effect on the driver's
						// module data, and its status is not checked.
						if (mDriverUart.GetDeviceInfo() != DriverSelroren502.M502Status.ESUCCESS)
						{
							result = ExchangeResult.With(ExchangeResult.Codes.Failed);
						}
						else
						{
							mDriverUart.GetModuleInfo(15);
						}

						if (result)
						{
							// Stored keys for this plugin are tried first. CheckCode returns
							// loop=true only for a locked-key answer, so a key that works ends the
							// loop with Success. A connection error closes the port and fails.
							// When every stored key is rejected or none exist, the user is asked
							// for a key. Cancel ends with AccessRestricted, and a key that works
							// is saved to the serial list. A rejected key repeats the stored keys
							// and then asks again.
							Boolean loop = true;
							Boolean connErr = false;
							mSerialKey = String.Empty;

							while (loop)
							{
								foreach (String key in serials.GetKeys(mPluginInfo.Guid))
								{
									Boolean res = CheckCode(key, out connErr, out loop);
									if (res)
									{
										mSerialKey = key;
										break;
									}
									if (connErr)
										break;
								}

								if (connErr)
								{
									mDriverUart.Close();
									result = ExchangeResult.With(ExchangeResult.Codes.Failed);
								}
								else if (loop)
								{
									object nkey;
									// The key entry form gets the plugin's key mask. The typed key
									// is returned through nkey.
									DialogResult dr = mHostWindow.DialogInvoker.ShowDialog(typeof(FormSerialCode), new QuerySerialCodeData(((PluginInfo)mPluginInfo).Mask), out nkey);
									if (dr == DialogResult.Cancel)
									{
										mDriverUart.Close();
										result = ExchangeResult.With(ExchangeResult.Codes.AccessRestricted);
										break;
									}
									else if (dr == DialogResult.OK)
									{
										String skey = Convert.ToString(nkey);
										// Hyphens are only formatting. The device checks the bare
										// key, while the serial list stores the key as typed,
										// together with the device number.
										String dkey = skey.Replace("-", "");
										Boolean res = CheckCode(dkey, out connErr, out loop);
										if (res)
										{
											serials.AddSerial(mPluginInfo.Guid, mPluginInfo.Name, skey, mDriverUart.DeviceInfo.DevNum.ToString());
											serials.Save();
											mSerialKey = skey;
											result = ExchangeResult.With(ExchangeResult.Codes.Success);
										}
										if (connErr)
										{
											mDriverUart.Close();
											result = ExchangeResult.With(ExchangeResult.Codes.Failed);
										}
									}
								}
								else
								{
									result = ExchangeResult.With(ExchangeResult.Codes.Success);
								}
							}
						}
					}
					// The driver is released whatever the outcome, including after the Cancel
					// break.
					mDriverUart.Release();
				}
			}
			else
			{
				result = ExchangeResult.With(ExchangeResult.Codes.Success);
			}

			if (!result)
			{
				// Failure is reported with the driver's last error code. Disconnect then closes
				// whatever the steps above opened.
				Statuses.Instance.Show(0, 1, String.Format("Ошибка соединения, код {0}", mDriverUart.LastError));
				Disconnect();
			}

			return result;
		}

		/// <summary>
		/// Detaches or closes the port under a 5 s driver wait. Not being connected counts as
		/// Success. Exceptions make the result Failed, and the driver is still released.
		/// </summary>
		public override ExchangeResult Disconnect()
		{
			ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
			if (IsConnected)
			{
				if (mDriverUart.Wait(5000, mInstanceName))
				{
					try
					{
						// A port that is an ISwitch is only detached from the driver. It is
						// neither closed nor disposed here.
						if (mDriverUart.Port is ISwitch)
						{
							mDriverUart.Port = null;
						}
						else
						{
							if (mDriverUart.Close())
							{
								result = ExchangeResult.With(ExchangeResult.Codes.Success);
							}
							else
							{
								result = ExchangeResult.With(ExchangeResult.Codes.Failed);
							}
							// A port this class created is disposed after Close, so the next
							// Connect builds a new SerialPort.
							mDriverUart.Port.Dispose();
							mDriverUart.Port = null;
						}
					}
					catch
					{
						result = ExchangeResult.With(ExchangeResult.Codes.Failed);
					}
					mDriverUart.Release();
				}
			}
			else
			{
				result = ExchangeResult.With(ExchangeResult.Codes.Success);
			}

			return result;
		}

		/// <summary>
		/// The value lives in the device data block. Setting the literal "Read..." starts a
		/// background "read serial number" job instead, provided a port name is set, and the
		/// completion handler then offers the value read.
		/// </summary>
		[global::System.ComponentModel.TypeConverter(typeof(ReadDataTypeConverter))]
		[global::ServiceApplication.Core.LocalDisplayName(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "SerialNumber")]
		public override string SerialNumber
		{
			get
			{
				return mDeviceInfoBlock.SerialNumber;
			}
			set
			{
				if (value == "Read...")
				{
					if (!string.IsNullOrEmpty(mPortName))
					{
						AsyncRun("read serial number");
					}
				}
				else
				{
					mDeviceInfoBlock.SerialNumber = value;
					CallSerialNumberChanged();
				}
			}
		}

		protected override Control DataOperationControlCreate()
		{
			// The rowset block is passed by reference to the display control. Every button in its
			// pButtons panel is routed to OnDataOperationClick.
			DataDisplayControl control = new DataDisplayControl(ref mDeviceRowsetBlock, this);
			// The data operation buttons are commands handled by OnDataOperationClick.
			foreach (Control button in control.pButtons.Controls)
			{
				button.Click += OnDataOperationClick;
			}
			return control;
		}

		protected override Control MainControlCreate()
		{
			// Returns null if the main interface control throws while being created. The exception
			// is logged.
			MainLibInterface mli = null;
			try
			{
				mli = new MainLibInterface(mHostWindow, this);
			}
			catch (Exception ex)
			{
				EventLogger.Instance.Log(ex);
			}
			return mli;
		}

		/// <summary>
		/// Writes the current settings into the setup block's XML and saves it, creating any child
		/// node that is missing. Numbers are written in invariant culture so that LoadDataBlock can
		/// parse them. The rowset block is saved only when the setup save succeeded and the rowset
		/// has an id. Errors are shown in a message box and Failed is returned.
		/// </summary>
		public DatabaseResult SaveDataBlock()
		{
			DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);
			string error = string.Empty;
			if (mDeviceSetupBlock != null)
			{
				if (mDeviceSetupBlock.Id != Guid.Empty)
				{
					var block = mDeviceSetupBlock.XmlData;

					var xmlPmeas = block.SelectSingleNode(mPmeas.Name);
					if (xmlPmeas == null)
					{
						xmlPmeas = block.AppendChild(block.OwnerDocument.CreateElement(mPmeas.Name));
					}
					mPmeas.SaveToXmlNode(xmlPmeas);

					XmlNode nodePortName = block.SelectSingleNode("portname");
					if (nodePortName == null)
					{
						nodePortName = block.AppendChild(block.OwnerDocument.CreateElement("portname"));
					}
					nodePortName.InnerText = mPortName;
					XmlNode nodeGain = block.SelectSingleNode("gain");
					if (nodeGain == null)
					{
						nodeGain = block.AppendChild(block.OwnerDocument.CreateElement("gain"));
					}
					nodeGain.InnerText = Convert.ToString(mGain, CultureInfo.InvariantCulture);
					XmlNode nodeAverage = block.SelectSingleNode("average");
					if (nodeAverage == null)
					{
						nodeAverage = block.AppendChild(block.OwnerDocument.CreateElement("average"));
					}
					nodeAverage.InnerText = Convert.ToString(mAverage, CultureInfo.InvariantCulture);
					XmlNode nodeDamping = block.SelectSingleNode("damping");
					if (nodeDamping == null)
					{
						nodeDamping = block.AppendChild(block.OwnerDocument.CreateElement("damping"));
					}
					nodeDamping.InnerText = Convert.ToString(mDamping, CultureInfo.InvariantCulture);
					XmlNode nodeAddress = block.SelectSingleNode("address");
					if (nodeAddress == null)
					{
						nodeAddress = block.AppendChild(block.OwnerDocument.CreateElement("address"));
					}
					nodeAddress.InnerText = Convert.ToString(mDriverUart.DeviceAddress, CultureInfo.InvariantCulture);

					XmlNode nodePScale = block.SelectSingleNode("PScale");
					if (nodePScale == null)
					{
						nodePScale = block.AppendChild(block.OwnerDocument.CreateElement("PScale"));
					}
					nodePScale.InnerText = Convert.ToString(mPScale, CultureInfo.InvariantCulture);

					XmlNode nodeTScale = block.SelectSingleNode("TScale");
					if (nodeTScale == null)
					{
						nodeTScale = block.AppendChild(block.OwnerDocument.CreateElement("TScale"));
					}
					nodeTScale.InnerText = Convert.ToString(mTScale, CultureInfo.InvariantCulture);

					result = mDeviceSetupBlock.SaveData();

					if ((mDeviceRowsetBlock.Id != Guid.Empty) && result)
					{
						mDeviceRowsetBlock.SaveData();
					}
				}
				else
				{
					error = string.Format("{0}: Необходимо выбрать блок настроек", mInstanceName);
				}
			}
			else
			{
				error = "Блок данных не определён (null)";
			}
			if (!string.IsNullOrEmpty(error))
			{
				MessageBox.Show(mHostWindow.Win, error, string.Format("Ошибка сохранения '{0}'", InstanceName), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return result;
		}

		/// <summary>
		/// Reads back what SaveDataBlock wrote. Nodes that are missing leave the current field
		/// unchanged. Returns true whenever the setup block has an id, even if no nodes were found.
		/// Convert throws on text that is not a number, and mDataBlock_BlockIdChanged catches it.
		/// </summary>
		private bool LoadDataBlock()
		{
			bool loaded = false;
			if (mDeviceSetupBlock.Id != Guid.Empty)
			{
				var block = mDeviceSetupBlock.XmlData;

				var xmlPmeas = block.SelectSingleNode(mPmeas.Name);
				if (xmlPmeas != null)
				{
					mPmeas.LoadFromXmlNode(xmlPmeas);
				}

				loaded = true;

				XmlNode node = block.SelectSingleNode("portname");
				if (node != null)
				{
					mPortName = node.InnerText;
				}

				node = block.SelectSingleNode("gain");
				if (node != null)
				{
					mGain = Convert.ToByte(node.InnerText, CultureInfo.InvariantCulture);
				}
				node = block.SelectSingleNode("TScale");
				if (node != null)
				{
					mTScale = Convert.ToByte(node.InnerText, CultureInfo.InvariantCulture);
				}
				node = block.SelectSingleNode("PScale");
				if (node != null)
				{
					mPScale = Convert.ToByte(node.InnerText, CultureInfo.InvariantCulture);
				}
				node = block.SelectSingleNode("average");
				if (node != null)
				{
					mAverage = Convert.ToInt32(node.InnerText, CultureInfo.InvariantCulture);
				}
				node = block.SelectSingleNode("damping");
				if (node != null)
				{
					mDamping = Convert.ToInt32(node.InnerText, CultureInfo.InvariantCulture);
				}
				node = block.SelectSingleNode("address");
				if (node != null)
				{
					mDriverUart.DeviceAddress = Convert.ToInt32(node.InnerText, CultureInfo.InvariantCulture);
				}
			}
			return loaded;
		}

		/// <summary>
		/// Restores block ids and device role names from a node's attributes. deviceId is applied
		/// first, because its IdChanged cascade re-parents the other blocks before blockId and
		/// rowsetId are set. Empty id attributes are skipped. A malformed Guid throws, is logged,
		/// and returns Failed, with the ids before it already applied.
		/// </summary>
		public DatabaseResult ReadIds(XmlNode node)
		{
			DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);
			try
			{
				if ((node.Attributes["deviceId"] != null) && (node.Attributes["deviceId"].Value != string.Empty))
				{
					mDeviceInfoBlock.Id = new Guid(node.Attributes["deviceId"].Value);
				}
				if ((node.Attributes["blockId"] != null) && (node.Attributes["blockId"].Value != string.Empty))
				{
					mDeviceSetupBlock.Id = new Guid(node.Attributes["blockId"].Value);
				}
				if ((node.Attributes["rowsetId"] != null) && (node.Attributes["rowsetId"].Value != string.Empty))
				{
					mDeviceRowsetBlock.Id = new Guid(node.Attributes["rowsetId"].Value);
				}
				if ((node.Attributes["measP"] != null))
				{
					mPressureMeasurerName = node.Attributes["measP"].Value;
				}
				if ((node.Attributes["measT"] != null))
				{
					mTemperatureMeasurerName = node.Attributes["measT"].Value;
				}
				if ((node.Attributes["contP"] != null))
				{
					mPressureControllerName = node.Attributes["contP"].Value;
				}
				if ((node.Attributes["contT"] != null))
				{
					mTemperatureControllerName = node.Attributes["contT"].Value;
				}
				result = DatabaseResult.With(DatabaseResult.Codes.Success);
			}
			catch (Exception ex)
			{
				EventLogger.Instance.Log(ex);
				result = DatabaseResult.With(DatabaseResult.Codes.Failed);
			}
			return result;
		}

		/// <summary>
		/// The mirror of ReadIds. All seven attributes are written, and any that are missing are
		/// created.
		/// </summary>
		public DatabaseResult WriteIds(XmlNode node)
		{
			DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);
			try
			{
				XmlAttribute attr = node.Attributes["deviceId"];
				if (attr == null)
				{
					attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("deviceId"));
				}
				attr.Value = mDeviceInfoBlock.Id.ToString();
				attr = node.Attributes["blockId"];
				if (attr == null)
				{
					attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("blockId"));
				}
				attr.Value = mDeviceSetupBlock.Id.ToString();
				attr = node.Attributes["rowsetId"];
				if (attr == null)
				{
					attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("rowsetId"));
				}
				attr.Value = mDeviceRowsetBlock.Id.ToString();
				attr = node.Attributes["measT"];
				if (attr == null)
				{
					attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("measT"));
				}
				attr.Value = mTemperatureMeasurerName;
				attr = node.Attributes["measP"];
				if (attr == null)
				{
					attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("measP"));
				}
				attr.Value = mPressureMeasurerName;
				attr = node.Attributes["contT"];
				if (attr == null)
				{
					attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("contT"));
				}
				attr.Value = mTemperatureControllerName;
				attr = node.Attributes["contP"];
				if (attr == null)
				{
					attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("contP"));
				}
				attr.Value = mPressureControllerName;
				result = DatabaseResult.With(DatabaseResult.Codes.Success);
			}
			catch (Exception ex)
			{
				result = DatabaseResult.With(DatabaseResult.Codes.Failed);
				EventLogger.Instance.Log(ex);
			}
			return result;
		}

		/// <summary>
		/// Records one calibration row when pressure is the target. The pressure and temperature
		/// measurers are asked for fresh values first, and the pressure controller's set point is
		/// copied into Pmeas.Point. Then ReadValues averages mAverage cycles and appends the row.
		/// Returns false only when the target is not Pmeas.
		/// </summary>
		public bool ProcessPoint()
		{
			bool ok = false;
			IDeviceController tres = (IDeviceController)ObjectsContainer.Instance.GetByName(mTemperatureControllerName);
			IDeviceController pres = (IDeviceController)ObjectsContainer.Instance.GetByName(mPressureControllerName);
			IDeviceMeasuring tmeas = (IDeviceMeasuring)ObjectsContainer.Instance.GetByName(mTemperatureMeasurerName);
			IDeviceMeasuring pmeas = (IDeviceMeasuring)ObjectsContainer.Instance.GetByName(mPressureMeasurerName);

			if (mTargetVar == mPmeas)
			{
				if (tmeas != null)
				{
					tmeas.GetValue(Variable.TemperatureId);
				}

				if (pmeas != null)
				{
					pmeas.GetValue(Variable.PressureId);
				}

				if (pres != null)
				{
					// Copying the set point before ReadValues stores the controller's point in the
					// same row as the reading.
					mPmeas.SubValues["Point"].Value = pres.GetVariable(Variable.PressureId).SubValues["Point"].Value;
				}

				// The list alternates a column name with the SubValue that fills it. A measurer's
				// "Value" takes priority over a controller's "Point" for TemperatureValue and
				// PressureValue, and the controller's point is always logged as TemperaturePoint
				// or PressurePoint when one exists.
				List<object> vars = new List<object>();
				vars.Add(mPmeas);

				if (tmeas != null)
				{
					Variable t = tmeas.GetVariable(Variable.TemperatureId);
					vars.Add("TemperatureValue");
					vars.Add(t.SubValues["Value"]);
				}
				else if (tres != null)
				{
					Variable t = tres.GetVariable(Variable.TemperatureId);
					vars.Add("TemperatureValue");
					vars.Add(t.SubValues["Point"]);
				}

				if (tres != null)
				{
					Variable t = tres.GetVariable(Variable.TemperatureId);
					vars.Add("TemperaturePoint");
					vars.Add(t.SubValues["Point"]);
				}

				if (pmeas != null)
				{
					Variable p = pmeas.GetVariable(Variable.PressureId);
					vars.Add("PressureValue");
					vars.Add(p.SubValues["Value"]);
				}
				else if (pres != null)
				{
					Variable p = pres.GetVariable(Variable.PressureId);
					vars.Add("PressureValue");
					vars.Add(p.SubValues["Point"]);
				}

				if (pres != null)
				{
					Variable p = pres.GetVariable(Variable.PressureId);
					vars.Add("PressurePoint");
					vars.Add(p.SubValues["Point"]);
				}

				ReadValues(mAverage, vars.ToArray());
				ok = true;
			}

			return ok;
		}

		/// <summary>
		/// Claims a controller only for the roles still empty. A device with both pressure and
		/// temperature variables can fill both roles at once. Returns true if any role was taken.
		/// </summary>
		public bool UseController(IDeviceController device)
		{
			bool res = false;
			if (device != null)
			{
				if (device.GetVariable(Variable.PressureId) != null && string.IsNullOrEmpty(mPressureControllerName))
				{
					mPressureControllerName = ((ILibraryControl)device).InstanceName;
					res = true;
				}
				if (device.GetVariable(Variable.TemperatureId) != null && string.IsNullOrEmpty(mTemperatureControllerName))
				{
					mTemperatureControllerName = ((ILibraryControl)device).InstanceName;
					res = true;
				}
			}
			return res;
		}

		/// <summary>
		/// Same rule as UseController, applied to the measurer roles.
		/// </summary>
		public bool UseMeasurerDevice(IDeviceMeasuring device)
		{
			bool res = false;
			if (device != null)
			{
				if (device.GetVariable(Variable.PressureId) != null && string.IsNullOrEmpty(mPressureMeasurerName))
				{
					mPressureMeasurerName = ((ILibraryControl)device).InstanceName;
					res = true;
				}
				if (device.GetVariable(Variable.TemperatureId) != null && string.IsNullOrEmpty(mTemperatureMeasurerName))
				{
					mTemperatureMeasurerName = ((ILibraryControl)device).InstanceName;
					res = true;
				}
			}
			return res;
		}

		/// <summary>
		/// Does a single unaveraged read of each Variable in mGraphicsVars. Always returns true,
		/// whatever the reads return.
		/// </summary>
		public bool ReadVars()
		{
			foreach (var o in mGraphicsVars)
			{
				if (o is Variable)
				{
					var v = o as Variable;
					ReadValue(v, 1);
				}
			}
			
			return true;
		}

		public Variable[] TargetVars
		{
			get
			{
				return mTargetVars;
			}
		}

		public bool PointNeedToProcess(Variable value)
		{
			return true;
		}

		[global::ServiceApplication.Core.LocalDisplayName(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "TargetVarName")]
		[global::System.ComponentModel.TypeConverter(typeof(TargetVariableSelector))]
		[global::ServiceApplication.Core.LocalCategory(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "CategoryVariables")]
		public string TargetVarName
		{
			get
			{
				return mTargetVar.Name;
			}
			set
			{
				// Only the name of Pmeas is accepted. Any other name leaves the target unchanged.
				if (value == mPmeas.Name)
				{
					mTargetVar = mPmeas;
				}
			}
		}

		public Variable TargetVar
		{
			get
			{
				return mTargetVar;
			}
		}

		[global::ServiceApplication.Core.LocalDescription(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "DescDescriptionFormat")]
		[global::ServiceApplication.Core.LocalDisplayName(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "DescriptionFormat")]
		public string DescriptionFormat
		{
			get
			{
				return mDescriptionFormat;
			}
			// The new format is tried at once through GetDescription. A format exception restores
			// the previous value and shows the error, and a format that works is shown as a sample
			// and saved to the options.
			set
			{
				string prev = mDescriptionFormat;
				try
				{
					mDescriptionFormat = value;
					string buf = GetDescription();
					MessageBox.Show(mHostWindow.Win, buf, "Принят новый формат описания", MessageBoxButtons.OK, MessageBoxIcon.Information);
					SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
				}
				catch (Exception ex)
				{
					mDescriptionFormat = prev;
					MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		[global::ServiceApplication.Core.LocalCategory(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "CategoryExternalDevices")]
		public string PressureController
		{
			get
			{
				return mPressureControllerName;
			}
			// Accepts an empty name, which clears the role, or a name registered in
			// ObjectsContainer. Any other value is silently ignored.
			set
			{
				if ((string.IsNullOrEmpty(value)) || (ObjectsContainer.Instance.GetByName(value) != null))
				{
					mPressureControllerName = value;
				}
			}
		}
		[global::ServiceApplication.Core.LocalCategory(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "CategoryExternalDevices")]
		public string TemperatureController
		{
			get
			{
				return mTemperatureControllerName;
			}
			set
			{
				if ((string.IsNullOrEmpty(value)) || (ObjectsContainer.Instance.GetByName(value) != null))
				{
					mTemperatureControllerName = value;
				}
			}
		}
		[global::ServiceApplication.Core.LocalCategory(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "CategoryExternalDevices")]
		public string PressureMeasurer
		{
			get
			{
				return mPressureMeasurerName;
			}
			set
			{
				if ((string.IsNullOrEmpty(value)) || (ObjectsContainer.Instance.GetByName(value) != null))
				{
					mPressureMeasurerName = value;
				}
			}
		}
		[global::ServiceApplication.Core.LocalCategory(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "CategoryExternalDevices")]
		public string TemperatureMeasurer
		{
			get
			{
				return mTemperatureMeasurerName;
			}
			set
			{
				if ((string.IsNullOrEmpty(value)) || (ObjectsContainer.Instance.GetByName(value) != null))
				{
					mTemperatureMeasurerName = value;
				}
			}
		}
		public bool IsModuleConnected
		{
			get
			{
				return mDriverUart.IsModuleConnected;
			}
		}
		[global::ServiceApplication.Core.LocalCategory(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "CatSettings")]
		[global::ServiceApplication.Core.LocalDescription(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "DescAverage")]
		[global::ServiceApplication.Core.LocalDisplayName(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "Average")]
		public int Average
		{
			get
			{
				return mAverage;
			}
			set
			{
				// Values outside 1..20 are ignored.
				if ((value > 0) && (value <= 20))
				{
					mAverage = value;
				}
			}
		}
		[global::ServiceApplication.Core.LocalDisplayName(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "Damping")]
		[global::ServiceApplication.Core.LocalCategory(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "CatSettings")]
		[global::ServiceApplication.Core.LocalDescription(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "DescDamping")]
		public int Damping
		{
			get
			{
				return mDamping;
			}
			set
			{
				// Values outside 1..9 and unchanged values are ignored. A new value is pushed into
				// mPmeas at once.
				if ((value > 0) && (value < 10) && (value != mDamping))
				{
					mDamping = value;
					mPmeas.Damping = mDamping;
				}
			}
		}

		public List<object> GraphicsVars
		{
			get { return mGraphicsVars; }
			set { mGraphicsVars = value; }
		}

		public string ModuleName
		{
			get
			{
				return mDriverUart.ModuleInfo.Name;
			}
		}

		[global::System.ComponentModel.TypeConverter(typeof(PortListTypeConverter))]
		[global::ServiceApplication.Core.LocalDisplayName(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "CommunicationPortName")]
		public string PortName
		{
			get
			{
				return mPortName;
			}
			// The value goes straight into the saved options. SavedContainer is written to disk in
			// Dispose.
			set
			{
				mPortName = value;
				SavedContainer<Options>.Instance.PortName = mPortName;
			}
		}
		[global::ServiceApplication.Core.LocalCategory(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "CategoryVariables")]
		public Variable Pmeas
		{
			get { return mPmeas; }
			set { mPmeas = value; }
		}

		[global::ServiceApplication.Core.LocalDisplayName(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "Gain")]
		public byte Gain
		{
			get
			{
				return mGain;
			}
			set
			{
				// Values of 8 and above are dropped.
				if (value >= 8)
				{
					return;
				}
				mGain = value;
			}
		}

		[global::System.ComponentModel.TypeConverter(typeof(ReadDataTypeConverter))]
		[ServiceApplication.Core.LocalDisplayName(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "Address")]
		public string Address
		{
			get
			{
				return mDriverUart.DeviceAddress.ToString();
			}
			// The address is kept only in the driver. "Read..." starts a background "read address"
			// job, and any other text must parse to 1..31 or it is ignored.
			set
			{
				if (value == "Read...")
				{
					if (!string.IsNullOrEmpty(mPortName))
					{
						AsyncRun("read address");
					}
				}
				else
				{
					int addr;
					if (int.TryParse(value, out addr) && (addr > 0) && (addr < 32))
					{
						mDriverUart.DeviceAddress = addr;
					}
				}
			}
		}

		
		[global::ServiceApplication.Core.LocalDisplayName(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "PScale")]
		public byte PScale
		{
			get
			{
				return mPScale;
			}
			set
			{
				// An out-of-range value resets to the default of 3 instead of being ignored.
				// TScale does the same with its default of 2.
				if ((value < 5) && (value > 0))
				{
					mPScale = value;
					return;
				}
				mPScale = 3;
			}
		}
		[global::ServiceApplication.Core.LocalDisplayName(typeof(global::ServiceApplication.Devices.m502.Properties.Resources), "TScale")]
		public byte TScale
		{
			get
			{
				return mTScale;
			}
			set
			{
				if ((value < 4) && (value > 0))
				{
					mTScale = value;
					return;
				}
				mTScale = 2;
			}
		}

		public string MeasurerDevices
		{
			get
			{
				// Joined as "pressure,temperature". An unset role leaves an empty field, for
				// example ",T".
				String[] devices = { PressureMeasurer, TemperatureMeasurer };
				return String.Join(",", devices);
			}
		}
		public string Controllers
		{
			get
			{
				String[] ctrls = { PressureController, TemperatureController };
				return String.Join(",", ctrls);
			}
		}

		public DriverSelroren502.Driver502Uart Driver
		{
			get
			{
				return mDriverUart;
			}
		}

		public DeviceDataBlock DeviceInfo
		{
			get
			{
				return mDeviceInfoBlock;
			}
			set
			{
				mDeviceInfoBlock = value;
			}
		}
		public XmlDataBlock DeviceSetupInfo
		{
			get
			{
				return mDeviceSetupBlock;
			}
			set
			{
				mDeviceSetupBlock = value;
			}
		}
		public XmlDataBlock DeviceRowset
		{
			get
			{
				return mDeviceRowsetBlock;
			}
			set
			{
				mDeviceRowsetBlock = value;
			}
		}

		public override bool IsConnected
		{
			get
			{
				// Connected means the driver reports its port open. A null driver counts as
				// disconnected.
				if (mDriverUart == null)
					return false;
				return mDriverUart.Opened;
			}
		}
		
		/// <summary>
		/// Turns on calibration mode and writes the current gain for the active module code. Always
		/// returns true, whatever the driver returns.
		/// </summary>
		public bool InitializeCalibration()
		{
			mDriverUart.SetCal(true);
			mDriverUart.WriteGain(mDriverUart.ModuleInfo.MCode, mGain);
			return true;
		}

		/// <summary>
		/// Switches calibration mode under a 50 s driver wait. Returns false if the wait times out.
		/// </summary>
		private bool SetCalLocked(bool value)
		{
			bool ok = false;
			if (mDriverUart.Wait(50000, mInstanceName))
			{
				ok = mDriverUart.SetCal(value);
				mDriverUart.Release();
			}
			return ok;
		}
		
		/// <summary>
		/// Appends one row to the rowset block, creating the "columns" and "rowset" elements as
		/// needed. The row gets a new id and the local time as "date". A string names the next
		/// SubValue's column. A Variable is read and every one of its subvalues becomes a column
		/// under its own name. A SubValue whose parent was not just read triggers a read of that
		/// parent first. Any new column name is added to "columns". The display control is
		/// refreshed afterwards.
		/// </summary>
		public void ReadValues(int cycleCount, params object[] values)
		{
			var block = mDeviceRowsetBlock.XmlData;
			XmlNode xmlColumns = block["columns"];
			XmlNode rowset = block["rowset"];
			if (rowset == null)
			{
				rowset = block.AppendChild(block.OwnerDocument.CreateElement("rowset"));
			}
			if (xmlColumns == null)
			{
				xmlColumns = block.AppendChild(block.OwnerDocument.CreateElement("columns"));
			}
			if (xmlColumns["id"] == null)
			{
				xmlColumns.AppendChild(block.OwnerDocument.CreateElement("id"));
			}
			if (xmlColumns["date"] == null)
			{
				xmlColumns.AppendChild(block.OwnerDocument.CreateElement("date"));
			}

			var row = rowset.AppendChild(block.OwnerDocument.CreateElement("row"));
			
			var att = row.Attributes.Append(block.OwnerDocument.CreateAttribute("id"));
			att.Value = Guid.NewGuid().ToString();
			
			att = row.Attributes.Append(block.OwnerDocument.CreateAttribute("date"));
			att.Value = String.Format("{0:yyyy.MM.dd HH:mm:ss}", DateTime.Now);
			
			string n = null;
			Variable lastVar = null;
			SubValue lastSub = null;
			foreach (var v in values)
			{
				if (v is string)
				{
					n = Convert.ToString(v);
				}

				if (v is Variable)
				{
					lastVar = (v as Variable);
					ReadValue(lastVar, cycleCount);
					foreach (SubValue sv in lastVar.SubValues.Values)
					{
						if (xmlColumns[sv.Name] == null)
						{
							var e = xmlColumns.AppendChild(block.OwnerDocument.CreateElement(sv.Name));
							e.InnerText = sv.Name;
						}
						att = row.Attributes.Append(row.OwnerDocument.CreateAttribute(sv.Name));
						att.Value = sv.Value.ToString();
					}
					// A pending name applies only to the SubValue right after it, so a Variable
					// entry clears it.
					n = null;
				}

				if (v is SubValue)
				{
					lastSub = (v as SubValue);
					if (lastVar != lastSub.Parent)
					{
						lastVar = lastSub.Parent;
						ReadValue(lastVar, cycleCount);
					}
					string name;
					if (n != null)
					{
						name = n;
					}
					else
					{
						name = lastSub.Name;
					}

					if (xmlColumns[name] == null)
					{
						var e = xmlColumns.AppendChild(block.OwnerDocument.CreateElement(name));
						e.InnerText = name;
					}
					att = row.Attributes.Append(row.OwnerDocument.CreateAttribute(name));
					att.Value = lastSub.Value.ToString();

					n = null;
				}
			}
			if (mDataDisplayControl != null)
			{
				(mDataDisplayControl as DataDisplayControl).UpdateRows();
			}
		}

		public override void Dispose()
		{
			// Disposes the display control and the base, saves the options, and then disconnects.
			// Disconnect runs last, after the options file is written.
			if (mDataDisplayControl != null)
			{
				mDataDisplayControl.Dispose();
			}
			base.Dispose();
			// The port and description format set on the options are kept for the next start.
			SavedContainer<Options>.Save();
			Disconnect();
		}

		#region Multithreaded operations

		/// <summary>
		/// Starts a background job for the command string and disables the display buttons while it
		/// runs. If a job is already running, a second request offers to cancel it, or only warns
		/// when a cancel is already pending. Returns false in that case without queuing anything.
		/// </summary>
		private bool AsyncRun(string value)
		{
			// cmd is set only when the job is started, so the completion handler of a running
			// job keeps its own command.
			if (bw == null)
			{
				bw = new BackgroundWorker();
				bw.DoWork += bw_DoWork;
				bw.ProgressChanged += bw_ProgressChanged;
				bw.RunWorkerCompleted += bw_RunWorkerCompleted;
				bw.WorkerSupportsCancellation = true;
				bw.WorkerReportsProgress = true;
			}
			if (bw.IsBusy)
			{
				if (bw.CancellationPending)
				{
					MessageBox.Show(mHostWindow.Win, "Калибратор занят обменом, подождите", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					if (MessageBox.Show(mHostWindow.Win, "Отменить текущую операцию?", "Внимание",
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					{
						bw.CancelAsync();
					}
				}
				return false;
			}
			else
			{
				// The fixed Guid keys a single status entry. bw_ProgressChanged updates it and
				// bw_RunWorkerCompleted removes it.
				Statuses.Instance.Show(0, "Запуск чтения", new Guid("{E01AEE3A-799E-4c23-A489-132CB089C358}"));
				if (mDataDisplayControl != null)
				{
					(mDataDisplayControl as DataDisplayControl).pButtons.Enabled = false;
				}
				cmd = value;
				bw.RunWorkerAsync(cmd);
			}
			return true;
		}

		/// <summary>
		/// Finishes the job named by cmd. BackgroundWorker raises this event through the
		/// synchronization context captured when RunWorkerAsync was called, so a UI caller gets it
		/// on the UI thread. The dialogs, the property setters and the SetCal(false) calls all run
		/// after a job that was not cancelled. The buttons are re-enabled and the status entry is
		/// removed either way.
		/// </summary>
		void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (!e.Cancelled)
			{
				if (cmd.Contains("read serial number") && e.Result != null)
				{
					var serial = e.Result.ToString();
					if (!string.IsNullOrEmpty(serial))
					{
						if (MessageBox.Show(mHostWindow.Win, String.Format("Считан серийный номер {0}. Применить?", serial), "Внимание",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							// Going through the SerialNumber setter stores the value in the device
							// block and raises the serial-number-changed notification.
							SerialNumber = serial;
						}
					}
				}
				if (cmd.Contains("read address") && e.Result != null)
				{
					var addr = e.Result.ToString();
					if (!string.IsNullOrEmpty(addr))
					{
						// Going through the Address setter applies the 1..31 check to the address
						// read from the device.
						Address = addr;
					}
				}
				if (cmd.Contains("read data"))
				{
					IPluginInfo[] plugins = Plugins.Instance.GetByCustomInfo("htmlviewer");
					if (plugins != null && plugins.Length > 0)
					{
						IPluginInfo plugin = plugins[0];
						ILibraryControl lib = mHostWindow.GetLibrary(plugin);
						IHtmlViewer view = lib as IHtmlViewer;
						if (view != null)
						{
							view.ShowXmlXsl("Чтение данных", mDeviceMemoryBlock.XmlData.InnerXml, global::ServiceApplication.Devices.m502.Properties.Resources.data_style);
							mHostWindow.ShowLibrary(lib);
						}
						else
						{
							lib.Dispose();
						}
					}
					else
					{
						MessageBox.Show(mHostWindow.Win, "Библиотека вывода html/xml не найдена");
					}
					// Ends the calibration mode that OnDataOperationClick switched on before the
					// read. The "write" branch below does the same after a write.
					mDriverUart.SetCal(false);
				}

				if (cmd.Contains("write"))
				{
					mDriverUart.SetCal(false);
				}

				if (cmd.Contains("calc coeffs"))
				{
					IPluginInfo[] plugins = Plugins.Instance.GetByCustomInfo("htmlviewer");
					if (plugins != null && plugins.Length > 0)
					{
						IPluginInfo plugin = plugins[0];
						ILibraryControl lib = mHostWindow.GetLibrary(plugin);
						IHtmlViewer view = lib as IHtmlViewer;
						if (view != null)
						{
							view.ShowXmlXsl("Калк коеффс", mDeviceMemoryBlock.XmlData.InnerXml, global::ServiceApplication.Devices.m502.Properties.Resources.data_style);
							mHostWindow.ShowLibrary(lib);
						}
						else
						{
							lib.Dispose();
						}
					}
					else
					{
						MessageBox.Show(mHostWindow.Win, "Библиотека вывода html/xml не найдена");
					}
				}
				// NonlinearityCalc returns "OK" on success or an empty string. Only success opens
				// the view built from mDocNonlinearity.
				if (cmd.Contains("calc nonlinearity"))
				{
					if (!string.IsNullOrEmpty(e.Result.ToString()))
					{
						NonlinearityView nonl = new NonlinearityView(mDocNonlinearity);
						ShowNextControl(nonl);
					}
				}
			}
			if (mDataDisplayControl != null)
			{
				(mDataDisplayControl as DataDisplayControl).pButtons.Enabled = true;
			}
			Statuses.Instance.Remove(new Guid("{E01AEE3A-799E-4c23-A489-132CB089C358}"));
		}

		void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// UserState must be non-null, and every ReportProgress call in this class passes a
			// formatted string.
			Statuses.Instance.Show(e.ProgressPercentage, e.UserState.ToString(), new Guid("{E01AEE3A-799E-4c23-A489-132CB089C358}"));
		}

		/// <summary>
		/// Runs the job on the worker thread by testing the argument for each command substring. An
		/// argument can match more than one block. Device jobs connect inside the job and
		/// disconnect in finally. The string result (serial number, address, or the nonlinearity
		/// "OK") is handed to the completion handler through e.Result.
		/// </summary>
		void bw_DoWork(object sender, DoWorkEventArgs e)
		{
			string argument = e.Argument.ToString();
			string result = string.Empty;
			BackgroundWorker bw = sender as BackgroundWorker;

			e.Result = null;

			if (argument.Contains("read serial number"))
			{
				try
				{
					// When the argument also mentions "address", the read starts at address 31,
					// and the address reported by the device is adopted afterwards.
					if (argument.Contains("address"))
					{
						mDriverUart.DeviceAddress = 31;
					}
					bw.ReportProgress(0, String.Format("{0}: Подсоединение...", mInstanceName));
					// Пытаемся подключиться
					if (Connect())
					{
						bw.ReportProgress(100, String.Format("{0}: Считывание серийного номера завершено", mInstanceName));
						result = mDriverUart.DeviceInfo.DevNum.ToString();
						if (argument.Contains("address"))
						{
							mDriverUart.DeviceAddress = mDriverUart.DeviceInfo.DevAddr;
						}
					}
					else
					{
						bw.ReportProgress(100, String.Format("{0}: Ошибка чтения серийного номера", mInstanceName));

					}
				}
				catch (Exception ex)
				{
					EventLogger.Instance.Log(ex);
				}
				finally
				{
					if (IsConnected)
					{
						Disconnect();
					}
				}
			}

			if (argument.Contains("read address"))
			{
				try
				{
					// The address is read by connecting at 31. The device's own address then
					// replaces it in the driver.
					mDriverUart.DeviceAddress = 31;
					bw.ReportProgress(0, String.Format("{0}: Подсоединение...", mInstanceName));
					// Пытаемся подключиться
					if (Connect())
					{
						bw.ReportProgress(100, String.Format("{0}: Считывание адреса завершено", mInstanceName));
						result = mDriverUart.DeviceInfo.DevAddr.ToString();
						mDriverUart.DeviceAddress = mDriverUart.DeviceInfo.DevAddr;
					}
					else
					{
						bw.ReportProgress(100, String.Format("{0}: Ошибка чтения адреса", mInstanceName));

					}
				}
				catch (Exception ex)
				{
					EventLogger.Instance.Log(ex);
				}
				finally
				{
					if (IsConnected)
					{
						Disconnect();
					}
				}
			}

			if (argument.Contains("read data"))
			{
				try
				{
					// The Connect result is not checked. A failed exchange surfaces in the
					// ReadData502 retry loops or as an exception, and the finally block still
					// disconnects.
					Connect();
					DataFromDevice(mDeviceMemoryBlock.XmlData, bw, e);
					// Both blocks are saved, because DataFromDevice writes settings into the
					// memory block and calibration rows into the rowset block.
					mDeviceMemoryBlock.SaveData();
					mDeviceRowsetBlock.SaveData();
				}
				catch
				{
				}
				finally
				{
					if (IsConnected)
					{
						Disconnect();
					}
				}
			}

			if (argument.Contains("write data"))
			{
				try
				{
					Connect();
					DataToDevice(mDeviceMemoryBlock.XmlData, bw, e);
				}
				catch
				{
				}
				finally
				{
					if (IsConnected)
					{
						Disconnect();
					}
				}
			}

			// The calculation needs no connection. It works only on the rowset XML and the module
			// data the driver already holds.
			if (argument.Contains("calc coeffs"))
			{
				DataCalc(mDeviceMemoryBlock.XmlData);
				mDeviceMemoryBlock.SaveData();
			}

			if (argument.Contains("calc nonlinearity"))
			{
				result = NonlinearityCalc(mDeviceRowsetBlock.XmlData);
			}

			e.Result = result;
		}

		/// <summary>
		/// Приостановка выполнения потока с минимальным временем
		/// </summary>
		/// <param name="ms"></param>
		public void Sleep(int ms)
		{
			// Sleeps the full ms only when the last driver exchange was less than ms ago. With ms
			// 100 and the last exchange 30 ms back, it sleeps 100 ms, and with it 200 ms back it
			// does not sleep. With no driver it always sleeps.
			if (mDriverUart != null)
			{
				if (mDriverUart.LastExchange.AddMilliseconds(ms) > DateTime.Now)
				{
					Thread.Sleep(ms);
				}
			}
			else
			{
				Thread.Sleep(ms);
			}
		}
		#endregion


		#region Support functions and procedures
		/// <summary>
		/// Maps host units to the driver's pressure units. Unlisted units, including water column,
		/// fall back to kPa.
		/// </summary>
		public static DriverSelroren502.M502Units HartUnitsTo502(HartUnits units)
		{
			DriverSelroren502.M502Units result = DriverSelroren502.M502Units.kPa;
			switch (units)
			{
				case HartUnits.kilopascals:
					result = DriverSelroren502.M502Units.kPa;
					break;
				case HartUnits.megapascals:
					result = DriverSelroren502.M502Units.MPa;
					break;
				case HartUnits.pascals:
					result = DriverSelroren502.M502Units.Pa;
					break;
				case HartUnits.bars:
					result = DriverSelroren502.M502Units.Bar;
					break;
				case HartUnits.atmospheres:
					result = DriverSelroren502.M502Units.Atm;
					break;
				case HartUnits.kilograms_per_square_centimeter:
					result = DriverSelroren502.M502Units.Kgfcm;
					break;
				case HartUnits.millimeters_of_mercury_per_0_degress_C:
					result = DriverSelroren502.M502Units.mmHg;
					break;
				case HartUnits.pounds_per_square_inch:
					result = DriverSelroren502.M502Units.Psi;
					break;
			}
			return result;
		}
		/// <summary>
		/// The reverse map. Unlisted driver units fall back to kilopascals, and mmWa maps to water
		/// column at 68 °F.
		/// </summary>
		public static HartUnits Units502ToHart(DriverSelroren502.M502Units units)
		{
			HartUnits result = HartUnits.kilopascals;
			switch (units)
			{
				case DriverSelroren502.M502Units.kPa:
					result = HartUnits.kilopascals;
					break;
				case DriverSelroren502.M502Units.MPa:
					result = HartUnits.megapascals;
					break;
				case DriverSelroren502.M502Units.Pa:
					result = HartUnits.pascals;
					break;
				case DriverSelroren502.M502Units.Bar:
					result = HartUnits.bars;
					break;
				case DriverSelroren502.M502Units.Atm:
					result = HartUnits.atmospheres;
					break;
				case DriverSelroren502.M502Units.Kgfcm:
					result = HartUnits.kilograms_per_square_centimeter;
					break;
				case DriverSelroren502.M502Units.mmWa:
					result = HartUnits.millimeters_of_water_per_68_degress_F;
					break;
				case DriverSelroren502.M502Units.mmHg:
					result = HartUnits.millimeters_of_mercury_per_0_degress_C;
					break;
				case DriverSelroren502.M502Units.Psi:
					result = HartUnits.pounds_per_square_inch;
					break;
			}
			return result;
		}

		public static LoadPoint InternalUnitsToHart(double value, DriverSelroren502.M502Units unit)
		{
			return new LoadPoint(value, Units502ToHart(unit));
		}

		public static void HartUnitsToInternal(LoadPoint valueUnit, out double value, out DriverSelroren502.M502Units unit)
		{
			value = valueUnit.Value;
			unit = HartUnitsTo502(valueUnit.Units);
		}

		/// <summary>
		/// MSB-first CRC-16 with polynomial 0x1021, initial value 0xFFFF and no final XOR, over the
		/// first len bytes. For len 0 it returns 0xFFFF.
		/// </summary>
		public static ushort Crc16(byte[] pcBlock, int len)
		{
			ushort crc = 0xFFFF;
			int index = 0;

			while (len-- > 0)
			{
				crc ^= (ushort)(pcBlock[index] << 8);
				++index;
				for (Byte i = 0; i < 8; ++i)
				{
					crc = (ushort)(((crc & 32768) != 0) ? (crc << 1) ^ 0x1021 : crc << 1);
				}
			}
			return crc;
		}

			#endregion
		#region Read region
		
		private bool ReadValue(Variable var, int cycleCount)
		{
			bool ok = false;

			ok = GetDeviceValue(var, cycleCount);
			return ok;
		}
		/// <summary>
		/// Selects a pressure subrange by its lower and upper values under a 10 s driver wait. A
		/// timeout reports false.
		/// </summary>
		public bool SelectPressureRange(int lval, int uval)
		{
			DriverSelroren502.M502Status result = DriverSelroren502.M502Status.EINVPAR;
			if (mDriverUart.Wait(10000, mInstanceName))
			{
				result = mDriverUart.SelectRange(lval, uval);
				mDriverUart.Release();
			}
			return result == DriverSelroren502.M502Status.ESUCCESS;
		}
		/// <summary>
		/// Averages cycleCount reads of codes and pressure into mPmeas, and needs a connection plus
		/// the driver within 1 s. Cycles whose codes are NaN or infinite do not count toward the
		/// code averages. Pressure counts only when both reads of the cycle succeeded. With 16
		/// cycles and 14 good pressures, Value becomes their sum divided by 14. The return value
		/// and the connection-lost event depend only on the last cycle.
		/// </summary>
		private bool GetDeviceValue(Variable var, int cycleCount)
		{
			bool validated;
			validated = false;

			mPmeas.Damping = mDamping;

			if (IsConnected && mDriverUart.Wait(1000, mInstanceName))
			{
				if (var == mPmeas)
				{
					double paccum1, paccum2, paccum3, paccum4;
					paccum1 = 0;
					paccum2 = 0;
					paccum3 = 0;
					paccum4 = 0;
					int countOK = 0;
					int cycleCount2 = 0;

					if (cycleCount > 1)
					{
						Statuses.Instance.SetMessage(String.Format("{0}: Усреднение {1} до {2}", mInstanceName, var.Name, mAverage));
					}
					else
					{
						Statuses.Instance.SetMessage(String.Format("{0}: Считывание {1}", mInstanceName, var.Name));
					}
					
					HartUnits u;
					DriverSelroren502.M502CODES codes;
					DriverSelroren502.M502PRESSURE val;
					for (int i = 0; i < cycleCount; i++)
					{
						validated = mDriverUart.ReadCodes(out codes);
						if (Double.IsNaN(codes.PCode) || Double.IsNaN(codes.TCode) || Double.IsInfinity(codes.PCode) || Double.IsInfinity(codes.TCode))
						{
							validated = false;
						}
						else
						{
							cycleCount2++;
							mPmeas.SubValues["Pcode"].Value = codes.PCode;
							mPmeas.SubValues["Tcode"].Value = codes.TCode;
							// Reading the subvalues back after assigning them makes the sums use
							// the values as the SubValue stores them, not the raw codes.
							codes.PCode = (float)mPmeas.SubValues["Pcode"].Value;
							codes.TCode = (float)mPmeas.SubValues["Tcode"].Value;
							paccum1 += codes.PCode;
							paccum2 += codes.TCode;
						}
						validated &= mDriverUart.ReadPressure(out val);
						paccum3 = (double)val.Pressure;
						u = Units502ToHart(val.MeasUnits);
						if (validated)
						{
							// A change of the device's measuring units restarts the Value subvalue
							// before the new value goes in, so readings in old units are not mixed
							// with new ones.
							if (u != mPmeas.UsedUnits)
							{
								mPmeas.SubValues["Value"].ColdRestart();
							}
							mPmeas.UsedUnits = u;
							mPmeas.SubValues["Value"].Value = paccum3;
							paccum3 = mPmeas.SubValues["Value"].Value;
							countOK++;
							paccum4 += paccum3;
						}
						if (cycleCount > 1)
						{
							// Between averaged cycles the thread pauses 100 ms when the last
							// exchange was less than 100 ms ago (see Sleep).
							Sleep(100);
						}
					}
					if (cycleCount2 > 0)
					{
						mPmeas.SubValues["Pcode"].Value = paccum1 / cycleCount2;
						mPmeas.SubValues["Tcode"].Value = paccum2 / cycleCount2;
					}
					if (countOK > 0)
					{
						mPmeas.SubValues["Value"].Value = paccum4 / countOK;
					}
					if (!validated)
					{
						CallConnectionLost(mDriverUart.LastError);
					}
				}
				mDriverUart.Release();
			}
			return validated;
		}
		/// <summary>
		/// Gets or creates the named child and writes the value as invariant-culture text.
		/// </summary>
		private void AddChildValue(XmlNode parent, string childName, object value)
		{
			var node = parent.SelectSingleNode(childName);
			if (node == null)
			{
				node = parent.OwnerDocument.CreateElement(childName);
				parent.AppendChild(node);
			}
			node.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private XmlNode GetDataNode(XmlNode file, string name, string attrName, object attrValue)
		{
			string query = name;
			if (attrName != null && attrValue != null)
			{
				query += string.Format("[@{0}='{1}']", attrName, attrValue);
			}
			XmlNode node = file.SelectSingleNode(query);
			if (node == null)
			{
				node = file.OwnerDocument.CreateElement(name);
				if (attrName != null && attrValue != null)
				{
					SetAttributeValue(node, attrName, attrValue);
				}
				file.AppendChild(node);
			}
			return node;
		}

		private void SetAttributeValue(XmlNode parent, string attributeName, object value)
		{
			XmlAttribute attr = parent.Attributes[attributeName];
			if (attr == null)
			{
				attr = parent.OwnerDocument.CreateAttribute(attributeName);
				parent.Attributes.Append(attr);
			}
			attr.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
		}
			
		#endregion
		#region Data blocks functionality
		
		/// <summary>
		/// Replaces the whole ModuleSettings node: first the coefficients as k00, k01, … in order,
		/// then each settings field. TCState is stored as the UInt32 made from its first four
		/// bytes.
		/// </summary>
		private void SaveModuleSettings(XmlNode file, DriverSelroren502.M502MODSETT msett, float[] coeffts)
		{
			XmlNode nodeModuleSettings = GetDataNode(file, "ModuleSettings", null, null);

			while (nodeModuleSettings.HasChildNodes)
			{
				nodeModuleSettings.RemoveChild(nodeModuleSettings.FirstChild);
			}
			for (int i = 0; i < coeffts.Length; i++)
			{
				AddChildValue(nodeModuleSettings, String.Format("k{0:D2}", i),  coeffts[i]);
			}
			AddChildValue(nodeModuleSettings, "Gain", msett.Gain);
			AddChildValue(nodeModuleSettings, "KQcrc", msett.KQcrc);
			AddChildValue(nodeModuleSettings, "LRV", msett.LRV);
			AddChildValue(nodeModuleSettings, "pCount", msett.pCount);
			AddChildValue(nodeModuleSettings, "tCount", msett.tCount);
			AddChildValue(nodeModuleSettings, "pScale", msett.pScale);
			AddChildValue(nodeModuleSettings, "UGain", msett.UGain);
			AddChildValue(nodeModuleSettings, "URV", msett.URV);
			AddChildValue(nodeModuleSettings, "Zero", msett.Zero);
			AddChildValue(nodeModuleSettings, "tScale", msett.tScale);
			AddChildValue(nodeModuleSettings, "TCState", BitConverter.ToUInt32(msett.TCState, 0));
			AddChildValue(nodeModuleSettings, "CalDate", msett.CalDate);
			AddChildValue(nodeModuleSettings, "OvrldCnt", msett.OvrldCnt);
			AddChildValue(nodeModuleSettings, "OvrldMaxD", msett.OvrldMaxD);
			AddChildValue(nodeModuleSettings, "OvrldMax", msett.OvrldMax);
		}
		/// <summary>
		/// Reads what SaveModuleSettings wrote. A missing child node throws a
		/// NullReferenceException. The coefficient count is taken from the scales that were read,
		/// not from how many k nodes exist.
		/// </summary>
		private void LoadModuleSettings(XmlNode file, out DriverSelroren502.M502MODSETT msett, out float[] coeffts)
		{
			int count;
			XmlNode nodeModuleSettings = GetDataNode(file, "ModuleSettings", null, null);

			msett.Gain	= Convert.ToByte	(nodeModuleSettings.SelectSingleNode("Gain").InnerText, CultureInfo.InvariantCulture);
			msett.KQcrc = Convert.ToUInt16	(nodeModuleSettings.SelectSingleNode("KQcrc").InnerText, CultureInfo.InvariantCulture);
			msett.LRV	= Convert.ToByte	(nodeModuleSettings.SelectSingleNode("LRV").InnerText, CultureInfo.InvariantCulture);
			msett.URV	= Convert.ToByte	(nodeModuleSettings.SelectSingleNode("URV").InnerText, CultureInfo.InvariantCulture);
			msett.pCount= Convert.ToByte	(nodeModuleSettings.SelectSingleNode("pCount").InnerText, CultureInfo.InvariantCulture);
			msett.tCount= Convert.ToByte	(nodeModuleSettings.SelectSingleNode("tCount").InnerText, CultureInfo.InvariantCulture);
			msett.pScale= Convert.ToByte	(nodeModuleSettings.SelectSingleNode("pScale").InnerText, CultureInfo.InvariantCulture);
			msett.tScale= Convert.ToByte	(nodeModuleSettings.SelectSingleNode("tScale").InnerText, CultureInfo.InvariantCulture);
			msett.UGain	= Convert.ToSingle	(nodeModuleSettings.SelectSingleNode("UGain").InnerText, CultureInfo.InvariantCulture);
			msett.Zero	= Convert.ToSingle	(nodeModuleSettings.SelectSingleNode("Zero").InnerText, CultureInfo.InvariantCulture);
			msett.CalDate = DateTime.Parse	(nodeModuleSettings.SelectSingleNode("CalDate").InnerText, CultureInfo.InvariantCulture);
			msett.URV	= Convert.ToByte	(nodeModuleSettings.SelectSingleNode("URV").InnerText, CultureInfo.InvariantCulture);
			msett.LRV	= Convert.ToByte	(nodeModuleSettings.SelectSingleNode("LRV").InnerText, CultureInfo.InvariantCulture);
			msett.OvrldCnt = Convert.ToByte	(nodeModuleSettings.SelectSingleNode("OvrldCnt").InnerText, CultureInfo.InvariantCulture);
			msett.OvrldMaxD = DateTime.Parse(nodeModuleSettings.SelectSingleNode("OvrldMaxD").InnerText, CultureInfo.InvariantCulture);
			msett.OvrldMax = Convert.ToSingle(nodeModuleSettings.SelectSingleNode("OvrldMax").InnerText, CultureInfo.InvariantCulture);
			msett.TCState = new Byte[4];
			msett.TCState = BitConverter.GetBytes(Convert.ToUInt32(nodeModuleSettings.SelectSingleNode("TCState").InnerText, CultureInfo.InvariantCulture));
			Array.Copy(BitConverter.GetBytes(Convert.ToUInt32(nodeModuleSettings.SelectSingleNode("TCState").InnerText, CultureInfo.InvariantCulture)), msett.TCState, 4);

			// With pScale 3 and tScale 2 this reads k00 through k11.
			count = (msett.pScale + 1) * (msett.tScale + 1);
			coeffts = new float[count];
			for (int i = 0; i < count; i++)
			{
				coeffts[i] = Convert.ToSingle(nodeModuleSettings.SelectSingleNode(
					String.Format("k{0:D2}", i)).InnerText, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Replaces the ModuleInformation node. Enum fields are stored as their byte values so that
		/// LoadModuleInformation can cast them back.
		/// </summary>
		private void SaveModuleInformation(XmlNode file, DriverSelroren502.M502MODINFO minfo)
		{
			XmlNode nodeModuleInformation = GetDataNode(file, "ModuleInformation", null, null);

			while (nodeModuleInformation.HasChildNodes)
			{
				nodeModuleInformation.RemoveChild(nodeModuleInformation.FirstChild);
			}

			AddChildValue(nodeModuleInformation, "LRV", minfo.lrv);
			AddChildValue(nodeModuleInformation, "URV", minfo.urv);
			AddChildValue(nodeModuleInformation, "MCode", minfo.MCode);
			AddChildValue(nodeModuleInformation, "ModuleType", (Byte)(minfo.ModuleType));
			AddChildValue(nodeModuleInformation, "ModuleName", minfo.Name);
			AddChildValue(nodeModuleInformation, "RangeCount", minfo.RangeCount);
			AddChildValue(nodeModuleInformation, "Units", (Byte)(minfo.Units));
			
		}
		private void LoadModuleInformation(XmlNode file, out DriverSelroren502.M502MODINFO minfo)
		{
			XmlNode nodeModuleInformation = GetDataNode(file, "ModuleInformation", null, null);

			minfo.lrv = Convert.ToInt16(nodeModuleInformation.SelectSingleNode("LRV").InnerText, CultureInfo.InvariantCulture);
			minfo.urv = Convert.ToInt16(nodeModuleInformation.SelectSingleNode("URV").InnerText, CultureInfo.InvariantCulture);
			minfo.MCode = Convert.ToByte(nodeModuleInformation.SelectSingleNode("MCode").InnerText, CultureInfo.InvariantCulture);
			minfo.ModuleType = (DriverSelroren502.M502ModTypes)Convert.ToByte(nodeModuleInformation.SelectSingleNode("ModuleType").InnerText, CultureInfo.InvariantCulture);
			minfo.Name = Convert.ToString(nodeModuleInformation.SelectSingleNode("ModuleName").InnerText, CultureInfo.InvariantCulture);
			minfo.RangeCount = Convert.ToByte(nodeModuleInformation.SelectSingleNode("RangeCount").InnerText, CultureInfo.InvariantCulture);
			minfo.Units = (DriverSelroren502.M502Units)Convert.ToByte(nodeModuleInformation.SelectSingleNode("Units").InnerText, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Rewrites the rowset with one row per point, registering the column names it uses.
		/// Existing rows are removed first. The pressure point goes into both PressurePoint and
		/// PressureValue.
		/// </summary>
		private void SaveModuleCalData(XmlNode file, float[] Pdata, float[] Tdata, short[] Ppts)
		{
			var rowset = GetDataNode(file, "rowset", null, null);
			var columns = GetDataNode(file, "columns", null, null);

			if (rowset == null)
			{
				rowset = file.AppendChild(file.OwnerDocument.CreateElement("rowset"));
			}
			if (columns == null)
			{
				columns = file.AppendChild(file.OwnerDocument.CreateElement("columns"));
			}
			if (columns["id"] == null)
			{
				columns.AppendChild(file.OwnerDocument.CreateElement("id"));
			}
			if (columns["date"] == null)
			{
				columns.AppendChild(file.OwnerDocument.CreateElement("date"));
			}
			if (columns["PmeasPcode"] == null)
			{
				columns.AppendChild(file.OwnerDocument.CreateElement("PmeasPcode"));
			}
			if (columns["PmeasTcode"] == null)
			{
				columns.AppendChild(file.OwnerDocument.CreateElement("PmeasTcode"));
			}
			if (columns["PressureValue"] == null)
			{
				columns.AppendChild(file.OwnerDocument.CreateElement("PressureValue"));
			}
			if (columns["PressurePoint"] == null)
			{
				columns.AppendChild(file.OwnerDocument.CreateElement("PressurePoint"));
			}
			if (columns["TemperaturePoint"] == null)
			{
				columns.AppendChild(file.OwnerDocument.CreateElement("TemperaturePoint"));
			}
			while (rowset.HasChildNodes)
			{
				rowset.RemoveChild(rowset.FirstChild);
			}

			// Rows are split into thirds by index and tagged with temperature 0, 20 or 50. For 12
			// points, indexes 0–3 get 0, 4–7 get 20 and 8–11 get 50.
			int temp = 0;
			for (int i = 0; i < Pdata.Length; i++)
			{
				if (i < Pdata.Length / 3)
				{
					temp = 0;
				}
				else
				{
					if(i < 2 * Pdata.Length / 3)
					{
						temp = 20;
					}
					else
					{
						temp = 50;
					}
				}
				var row = rowset.AppendChild(file.OwnerDocument.CreateElement("row"));
				row.Attributes.Append(file.OwnerDocument.CreateAttribute("id")).Value = Convert.ToString(Guid.NewGuid(), CultureInfo.InvariantCulture);
				row.Attributes.Append(file.OwnerDocument.CreateAttribute("date")).Value = Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture);
				row.Attributes.Append(file.OwnerDocument.CreateAttribute("PmeasPcode")).Value = Convert.ToString(Pdata[i], CultureInfo.InvariantCulture);
				row.Attributes.Append(file.OwnerDocument.CreateAttribute("PmeasTcode")).Value = Convert.ToString(Tdata[i], CultureInfo.InvariantCulture);
				row.Attributes.Append(file.OwnerDocument.CreateAttribute("PressurePoint")).Value = Convert.ToString(Ppts[i], CultureInfo.InvariantCulture);
				row.Attributes.Append(file.OwnerDocument.CreateAttribute("PressureValue")).Value = Convert.ToString(Ppts[i], CultureInfo.InvariantCulture);
				row.Attributes.Append(file.OwnerDocument.CreateAttribute("TemperaturePoint")).Value = Convert.ToString(temp, CultureInfo.InvariantCulture);
			}			
		}

		/// <summary>
		/// Reads the first count rows by position, not by id. PressureValue must be whole-number
		/// text, because it is parsed as Int16.
		/// </summary>
		private void LoadModuleCalData(XmlNode file, int count, out float[] Pdata, out float[] Tdata, out short[] Ppts)
		{
			XmlNode rowset = GetDataNode(file, "rowset", null, null);
			Pdata = new float[count];
			Tdata = new float[count];
			Ppts = new short[count];

			for (int i = 0; i < count; i++)
			{
				XmlNode row = rowset.ChildNodes[i];
				
				Pdata[i] = Convert.ToSingle(row.Attributes["PmeasPcode"].Value, CultureInfo.InvariantCulture);
				Tdata[i] = Convert.ToSingle(row.Attributes["PmeasTcode"].Value, CultureInfo.InvariantCulture);
				Ppts[i] = Convert.ToInt16(row.Attributes["PressureValue"].Value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Reads the device and module information, the coefficients and the calibration codes into
		/// a Data502. Each exchange is retried until it succeeds, unless the user chooses Ignore or
		/// Abort. Abort cancels the worker, and the method returns null at the next cancellation
		/// check. When the module settings fall outside the accepted ranges, the result has no
		/// settings, coefficients or codes. Progress moves from 0 to about 95.
		/// </summary>
		public Data502 ReadData502(byte ModuleNum, BackgroundWorker b, DoWorkEventArgs d)
		{
			Data502 d5 = new Data502();
			bool ok = false;
			DriverSelroren502.M502CODES[] codes = null;
			DriverSelroren502.M502CODES code;
			float[] coeffts = null;
			bool ctRes = true;
			DriverSelroren502.M502Status lastErr = DriverSelroren502.M502Status.ESUCCESS;
			ConnectionLostAction action = ConnectionLostAction.Retry;


			b.ReportProgress(0, String.Format("{0}: Чтение информации о калибраторе", mInstanceName));

			// Every read below follows this loop: a failure asks the user, Ignore treats it as
			// success, Abort cancels the worker, and Retry repeats the exchange.
			do
			{
				lastErr = mDriverUart.GetDeviceInfo();
				if (lastErr != DriverSelroren502.M502Status.ESUCCESS)
				{
					action = CallConnectionLost(lastErr);
					switch (action)
					{
						case ConnectionLostAction.Abort:
							b.CancelAsync();
							break;
						case ConnectionLostAction.Ignore:
							lastErr = DriverSelroren502.M502Status.ESUCCESS;
							break;
						default:
							break;
					}
				}
				if (b.CancellationPending)
				{
					return null;
				}
			}
			while (lastErr != DriverSelroren502.M502Status.ESUCCESS);
			d5.DeviceSettings = mDriverUart.DeviceInfo;
			b.ReportProgress(10, String.Format("{0}: Чтение информации о модуле", mInstanceName));
			do
			{
				lastErr = mDriverUart.GetModuleInfo(ModuleNum);
				if (lastErr != DriverSelroren502.M502Status.ESUCCESS)
				{
					action = CallConnectionLost(lastErr);
					switch (action)
					{
						case ConnectionLostAction.Abort:
							b.CancelAsync();
							break;
						case ConnectionLostAction.Ignore:
							lastErr = DriverSelroren502.M502Status.ESUCCESS;
							break;
						default:
							break;
					}
				}
				if (b.CancellationPending)
				{
					return null;
				}
			}
			while (lastErr != DriverSelroren502.M502Status.ESUCCESS);
			d5.ModuleInfo = mDriverUart.ModuleInfo;
			if (mDriverUart.CalPoints != null)
				d5.CalPoints = mDriverUart.CalPoints;
			d5.Ranges = mDriverUart.Subranges.ToArray();
			// Accepted ranges are pCount 2..16, tCount 0..4, pScale 1..4 and tScale 0..3. These
			// are the limits the coefficient and code arrays below are sized from.
			ok = mDriverUart.ModuleSettings.pCount >= 2 && mDriverUart.ModuleSettings.pCount <= 16
				&& mDriverUart.ModuleSettings.tCount >= 0 && mDriverUart.ModuleSettings.tCount <= 4
				&& mDriverUart.ModuleSettings.pScale >= 1 && mDriverUart.ModuleSettings.pScale <= 4
				&& mDriverUart.ModuleSettings.tScale >= 0 && mDriverUart.ModuleSettings.tScale <= 3;
			if (ok)
			{
				d5.ModuleSettings = mDriverUart.ModuleSettings;

				if (b.CancellationPending)
				{
					return null;
				}
				b.ReportProgress(20, String.Format("{0}: Считывание коэффициентов калибровки", mInstanceName));

				// One coefficient per pair of scale powers. For tScale 2 and pScale 3 that is 3*4
				// = 12, reported from progress 20 up to 38.
				int count = (mDriverUart.ModuleSettings.tScale + 1) * (mDriverUart.ModuleSettings.pScale + 1);
				coeffts = new float[count];
				for (int i = 0; i < count; i++)
				{
					float coefft;

					do
					{
						ctRes = mDriverUart.ReadCalCoeff(mDriverUart.ModuleInfo.MCode, (byte)(i), out coefft);
						if (ctRes)
						{
							coeffts[i] = coefft;
						}
						else
						{
							action = CallConnectionLost(mDriverUart.LastError);
							switch (action)
							{
								case ConnectionLostAction.Abort:
									b.CancelAsync();
									break;
								case ConnectionLostAction.Ignore:
									ctRes = true;
									break;
								default:
									break;
							}
						}
						if (b.CancellationPending)
						{
							return null;
						}
					}
					while (!ctRes);
					b.ReportProgress(20 + (i * 20 / count),
					                 String.Format("{0}: Считывание коэффициентов калибровки: {1}% ({2})", mInstanceName, (i*100/count),
					                               ctRes ? "успешно" : "ошибка"));
				}

				d5.ModuleCoeffts = coeffts;

				b.ReportProgress(40, String.Format("{0}: Считывание данных калибровки", mInstanceName));

				// Codes are stored temperature-major: index i*pCount+j holds temperature point i
				// and pressure point j. For pCount 8, i=1 and j=2 the index is 10.
				int numCodes = mDriverUart.ModuleSettings.pCount * mDriverUart.ModuleSettings.tCount;
				codes = new DriverSelroren502.M502CODES[numCodes];

				for (int i = 0; i < mDriverUart.ModuleSettings.tCount; i++)
				{
					for (int j = 0; j < mDriverUart.ModuleSettings.pCount; j++)
					{
						do
						{
							ctRes = mDriverUart.ReadCalValues(mDriverUart.ModuleInfo.MCode, (byte)j, (byte)i, out code);
							if (ctRes)
							{
								codes[i * mDriverUart.ModuleSettings.pCount + j] = code;
							}
							else
							{
								action = CallConnectionLost(mDriverUart.LastError);
								switch (action)
								{
									case ConnectionLostAction.Abort:
										b.CancelAsync();
										break;
									case ConnectionLostAction.Ignore:
										ctRes = true;
										break;
									default:
										break;
								}
							}
							if (b.CancellationPending)
							{
								return null;
							}
							b.ReportProgress(40 + ((i * mDriverUart.ModuleSettings.pCount + j) * 55 / numCodes),
								String.Format("{0}: Считывание данных калибровки: {1}% ({2})", mInstanceName, ((i * mDriverUart.ModuleSettings.pCount + j)*100/numCodes),
								Convert.ToString(ctRes ? "успешно" : "ошибка")));
						}
						while (!ctRes);
					}
					
				}
				d5.CalData = codes;
			}
			return d5;
		}

		/// <summary>
		/// Writes a Data502 in a fixed order. Device settings go first when UseDeviceSettings is
		/// set. Then come the module settings, the coefficients followed by WriteKQ, and the
		/// calibration codes followed by EvalTempCoeff. Every step uses the same Retry/Ignore/Abort
		/// loop. Returns false only on cancellation, and failures the user chose to ignore still
		/// yield true.
		/// </summary>
		public bool WriteData502(Data502 d5, BackgroundWorker b, DoWorkEventArgs d)
		{
			bool ok = true;
			ConnectionLostAction action = ConnectionLostAction.Retry;

			if (d5.UseDeviceSettings)
			{
				do
				{
					b.ReportProgress(20, String.Format("{0}: Запись информации о калибраторе: настройки", mInstanceName));
					ok = mDriverUart.WriteSett(d5.DeviceSettings);
					if (!ok)
					{
						action = CallConnectionLost(mDriverUart.LastError);
						switch (action)
						{
							case ConnectionLostAction.Abort:
								b.CancelAsync();
								break;
							case ConnectionLostAction.Ignore:
								ok = true;
								break;
							default:
								break;
						}
					}
					if (b.CancellationPending)
					{
						return false;
					}
				} while (!ok);
			}
			if (d5.ModuleSettingsValid)
			{
				if (d5.UseModuleSettings)
				{
					do
					{
						b.ReportProgress(30, String.Format("{0}: Запись информации о модуле: настройки", mInstanceName));
						ok = mDriverUart.WriteModSett(d5.ModuleInfo.MCode, d5.ModuleSettings);
						if (!ok)
						{
							action = CallConnectionLost(mDriverUart.LastError);
							switch (action)
							{
								case ConnectionLostAction.Abort:
									b.CancelAsync();
									break;
								case ConnectionLostAction.Ignore:
									ok = true;
									break;
								default:
									break;
							}
						}
						if (b.CancellationPending)
						{
							return false;
						}
					} while (!ok);
				}

				if (d5.UseCoeffts && d5.ModuleCoeffts != null)
				{
					for (int i = 0; i < d5.ModuleCoeffts.Length; i++)
					{
						do
						{
							ok = mDriverUart.WriteCalCoeff(d5.ModuleInfo.MCode, (byte)i, d5.ModuleCoeffts[i]);
							if (!ok)
							{
								action = CallConnectionLost(mDriverUart.LastError);
								switch (action)
								{
									case ConnectionLostAction.Abort:
										b.CancelAsync();
										break;
									case ConnectionLostAction.Ignore:
										ok = true;
										break;
									default:
										break;
								}
							}
							b.ReportProgress(30 + (i * 20 / d5.ModuleCoeffts.Length), String.Format("{0}: Запись коэффициентов модуля: {1}% ({2})",
								mInstanceName, (i * 100 / d5.ModuleCoeffts.Length), (ok ? "успешно" : "ошибка")));
							if (b.CancellationPending)
							{
								return false;
							}
						} while (!ok);
					}

					do
					{
						// Runs once after all coefficients are sent. It addresses the module code
						// the driver currently holds, not d5.ModuleInfo.MCode.
						ok = mDriverUart.WriteKQ(mDriverUart.ModuleInfo.MCode);
						if (!ok)
						{
							action = CallConnectionLost(mDriverUart.LastError);
							switch (action)
							{
								case ConnectionLostAction.Abort:
									b.CancelAsync();
									break;
								case ConnectionLostAction.Ignore:
									ok = true;
									break;
								default:
									break;
							}
						}
						b.ReportProgress(50, String.Format("{0}: Запись коэффициентов в память калибратора ({1})", mInstanceName, ok ? "успешно" : "ошибка"));
						if (b.CancellationPending)
						{
							return false;
						}
					} while (!ok);
				}

				if (d5.UseCalData && d5.CalData != null)
				{
					for (int i = 0; i < d5.ModuleSettings.tCount; i++)
					{
						for (int j = 0; j < d5.ModuleSettings.pCount; j++)
						{
							do
							{
								ok = mDriverUart.WriteCalValues(d5.ModuleInfo.MCode, (byte)j, (byte)i, d5.CalData[i * d5.ModuleSettings.pCount + j]);
								if (!ok)
								{
									action = CallConnectionLost(mDriverUart.LastError);
									switch (action)
									{
										case ConnectionLostAction.Abort:
											b.CancelAsync();
											break;
										case ConnectionLostAction.Ignore:
											ok = true;
											break;
										default:
											break;
									}
								}
								// Progress of the code writes. With pCount 8 and tCount 3, point
								// (1,2) is 10*100/24 = 41 percent, shown as 50+20 = 70.
								int percent = (i * d5.ModuleSettings.pCount + j) * 100 / (d5.ModuleSettings.pCount * d5.ModuleSettings.tCount);
								b.ReportProgress(50 + (percent / 2),
									String.Format("{0}: Запись данных калибровки {1}% {2}", mInstanceName, percent, ok ? "успешно" : "ошибка"));
								if (b.CancellationPending)
								{
									return false;
								}
							} while (!ok);
						}
					}
					
					// Runs after every code is written, so the device works from the full table.
					do
					{
						b.ReportProgress(98, String.Format("{0}: Расчёт коэффициентов для вычисления температуры... ", mInstanceName));
						ok = mDriverUart.EvalTempCoeff();
						if (!ok)
						{
							action = CallConnectionLost(mDriverUart.LastError);
							switch (action)
							{
								case ConnectionLostAction.Abort:
									b.CancelAsync();
									break;
								case ConnectionLostAction.Ignore:
									ok = true;
									break;
								default:
									break;
							}
						}
						if (b.CancellationPending)
						{
							return false;
						}
					} while (!ok);
				}
			}
			return true;
		}

		#endregion
		#region Process devices

		/// <summary>
		/// Reads the device's calibration memory and stores it. Module settings and information go
		/// to the given node, and the calibration rows go to the rowset block. Nothing is stored
		/// when the read returned null or its settings are not valid. Module number 15 is the same
		/// one Connect queries.
		/// </summary>
		private void DataFromDevice(XmlNode xmlNode, BackgroundWorker b, DoWorkEventArgs d)
		{
			Data502 d5 = ReadData502(15, b, d);

			b.ReportProgress(98, String.Format("{0}: Сохранение в базу", mInstanceName));

			if (d5 != null)
			{
				if (d5.ModuleSettingsValid)
				{
					SaveModuleSettings(xmlNode, d5.ModuleSettings, d5.ModuleCoeffts);
					SaveModuleInformation(xmlNode, d5.ModuleInfo);
					SaveModuleCalData(mDeviceRowsetBlock.XmlData, d5.PCalData, d5.TCalData, d5.PCalPoints);
				}
			}
			b.ReportProgress(100, String.Format("{0}: Операция завершена {1}", mInstanceName, (d5 != null && d5.ModuleSettingsValid ? "успешно" : "с ошибками")));
		}

		/// <summary>
		/// Builds a Data502 from the memory block XML and writes it with every module part enabled
		/// and device settings disabled. The number of rows read is pCount*tCount from the stored
		/// settings, and each row becomes one code entry.
		/// </summary>
		private void DataToDevice(XmlNode xmlNode, BackgroundWorker b, DoWorkEventArgs d)
		{
			XmlNode file = xmlNode;
			Data502 d5 = new Data502();
			DriverSelroren502.M502MODINFO minfo;
			DriverSelroren502.M502MODSETT msett;
			float[] p = null;
			float[] t = null;
			short[] cp = null;
			DriverSelroren502.M502CODES[] codes = null;
			float[] coeffts = null;

			if (file != null)
			{
				b.ReportProgress(0, String.Format("{0}: Считывание информации из базы: настройки модуля/коэффициенты", mInstanceName));

				LoadModuleSettings(file, out msett, out coeffts);

				d5.ModuleSettings = msett;
				d5.ModuleCoeffts = coeffts;

				b.ReportProgress(10, String.Format("{0}: Считывание информации из базы: информация о модуле", mInstanceName));
				LoadModuleInformation(file, out minfo);
				d5.ModuleInfo = minfo;

				b.ReportProgress(20, String.Format("{0}: Считывание информации из базы: калибровочные данные", mInstanceName));

				LoadModuleCalData(file, msett.pCount * msett.tCount, out p, out t, out cp);
				codes = new DriverSelroren502.M502CODES[p.Length];
				for (int i = 0; i < p.Length; i++)
				{
					codes[i].PCal = cp[i];
					codes[i].PCode = p[i];
					codes[i].TCode = t[i];
				}

				d5.CalData = codes;

				d5.UseCalData = true;
				d5.UseCoeffts = true;
				d5.UseModuleSettings = true;
				d5.UseDeviceSettings = false;
				bool ok = WriteData502(d5, b, d);
				b.ReportProgress(100, String.Format("{0}: Операция завершена {1}", mInstanceName, (ok ? "успешно" : "с ошибками")));
			}
		}

		/// <summary>
		/// Calculates calibration coefficients from the rowset rows and stores them in the memory
		/// block, together with new module settings and the calibration rows. Each row's values are
		/// taken from the first attribute of each pair that parses. The rows are sorted by
		/// temperature and then pressure before fitting. The user confirms twice, and Cancel at
		/// either prompt stops without changes. Errors are logged and reported in the status bar.
		/// </summary>
		private void DataCalc(XmlNode xmlNode)
		{
			try
			{
				decimal[] PmeasPcode, PositionPcode, PressureValueD;
				decimal[] newCoeffts = null;

				float[] coeffts;

				byte[] buf = new Byte[80];

                XmlNodeList rowsetNodes;
                if (mDeviceRowsetBlock.XmlData["rowset"] != null)
                {
                    rowsetNodes = mDeviceRowsetBlock.XmlData["rowset"].ChildNodes;
                }
                else
                {
                    MessageBox.Show(mHostWindow.Win, "Не найдены данные для расчёта коэффициентов. Считайте их с прибора или проведите полную калибровку", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
				int length = rowsetNodes.Count;
				
				PmeasPcode = new decimal[length];
				PressureValueD = new decimal[length];
				PositionPcode = new decimal[length];

				Statuses.Instance.SetMessage(String.Format("{0}: Расчёт коэффициентов...", mInstanceName));

				DialogResult useMunkDS = MessageBox.Show(mHostWindow.Win, "Произвести расчёт коэффициентов полинома по Методу Ивана Смирнова?\nЕсли нет, будет применён МНК.", String.Format("Подтверждение расчёта"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (useMunkDS == DialogResult.Cancel)
				{
					return;
				}
				
				DialogResult res = MessageBox.Show(mHostWindow.Win, "Убедитесь в том, что приведённые в окне программы данные для расчёта коэффициентов соответствуют следующим требованиям:\n" +
					"- не более 16 точек по давлению и 4 по температуре\n" +
					"- каждая точка (температура, давление) должна присутствовать в единственном экземпляре\n" +
					"- количество точек по давлению, снятое на каждой температуре должно быть одинаковым\n" +
					"Если это так, то нажмите `ОК', иначе - `Отмена' и отредактируйте исходные данные", "Внимание", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				if (res == DialogResult.Cancel)
				{
					return;
				}
				DataTable tbl = new DataTable("Points");
				var col = tbl.Columns.Add("id", typeof(int));
				col.AutoIncrement = true;
				var col2 = tbl.Columns.Add("Loaded", typeof(bool));
				col2.DefaultValue = true;
				tbl.Columns.Add("VPI", typeof(double));
				tbl.Columns.Add("SubVPI", typeof(double));
				tbl.Columns.Add("Temperature", typeof(double));
				tbl.Columns.Add("TemperatureCode", typeof(double));
				tbl.Columns.Add("Pmeas", typeof(double));
				tbl.Columns.Add("PmeasCode", typeof(double));
				tbl.Columns.Add("PmeasStandart", typeof(double));

				// Each column prefers one attribute and falls back to a second:
				// TambientPoint/TemperaturePoint, TauxCode/PmeasTcode,
				// PstandartPoint/PressurePoint, PmeasCode/PmeasPcode and
				// PstandartValue/PressureValue. A row with neither attribute leaves the column
				// DBNull, and Convert.ToDecimal then throws into the catch below.
				foreach (XmlNode rowNode in rowsetNodes)
				{
					DataRow dr = tbl.NewRow();
					dr["VPI"] = Pmeas.URV;
					dr["SubVPI"] = Pmeas.URV;

					double val;
					if (rowNode.Attributes["TambientPoint"] != null && double.TryParse(rowNode.Attributes["TambientPoint"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
					{
						dr["Temperature"] = val;
					}
					else if (rowNode.Attributes["TemperaturePoint"] != null && double.TryParse(rowNode.Attributes["TemperaturePoint"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
					{
						dr["Temperature"] = val;
					}

					if (rowNode.Attributes["TauxCode"] != null && double.TryParse(rowNode.Attributes["TauxCode"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
					{
						dr["TemperatureCode"] = val;
					}
					else if (rowNode.Attributes["PmeasTcode"] != null && double.TryParse(rowNode.Attributes["PmeasTcode"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
					{
						dr["TemperatureCode"] = val;
					}

					if (rowNode.Attributes["PstandartPoint"] != null && double.TryParse(rowNode.Attributes["PstandartPoint"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
					{
						dr["Pmeas"] = val;
					}
					else if (rowNode.Attributes["PressurePoint"] != null && double.TryParse(rowNode.Attributes["PressurePoint"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
					{
						dr["Pmeas"] = val;
					}

					if (rowNode.Attributes["PmeasCode"] != null && double.TryParse(rowNode.Attributes["PmeasCode"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
					{
						dr["PmeasCode"] = val;
					}
					else if (rowNode.Attributes["PmeasPcode"] != null && double.TryParse(rowNode.Attributes["PmeasPcode"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
					{
						dr["PmeasCode"] = val;
					}

					if (rowNode.Attributes["PstandartValue"] != null && double.TryParse(rowNode.Attributes["PstandartValue"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
					{
						dr["PmeasStandart"] = val;
					}
					else if (rowNode.Attributes["PressureValue"] != null && double.TryParse(rowNode.Attributes["PressureValue"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
					{
						dr["PmeasStandart"] = val;
					}

					tbl.Rows.Add(dr);
				}

				DataView dv = new DataView(tbl);
				// The sorted view fixes the point order the fit and the stored calibration rows
				// rely on: every pressure at the lowest temperature first, then the next
				// temperature.
				dv.Sort = "Temperature,Pmeas";

				for (int i = 0; i < tbl.Rows.Count; i++)
				{
					PressureValueD[i] = Convert.ToDecimal(dv[i]["PmeasStandart"]);
					PmeasPcode[i] = Convert.ToDecimal(dv[i]["PmeasCode"]);
					PositionPcode[i] = Convert.ToDecimal(dv[i]["TemperatureCode"]);
				}

				// LSM.GetCoeffts is called only for the No answer. On any other answer newCoeffts
				// stays null and the error message below is shown.
				if (useMunkDS == DialogResult.No)
				{
					newCoeffts = LSM.GetCoeffts(mPScale, mTScale, PmeasPcode, PositionPcode, PressureValueD);
				}

				// Each coefficient is stored as float. Its four bytes are packed into buf at
				// offset i*4, and the whole 80-byte buffer feeds the CRC.
				if (newCoeffts != null)
				{
					coeffts = new float[newCoeffts.Length];
					for (int i = 0; i < newCoeffts.Length; i++)
					{
						coeffts[i] = (float)newCoeffts[i];
						Array.Copy(BitConverter.GetBytes(coeffts[i]), 0, buf, i * 4, 4);
					}

					DriverSelroren502.M502MODSETT msett = mDriverUart.ModuleSettings;
					DriverSelroren502.M502MODINFO minfo = mDriverUart.ModuleInfo;
					byte endIndex, startIndex;

					// When the module range does not match a subrange, the full subrange list is
					// used, from index 0 to the last.
					if (!mDriverUart.SubrangeIndex(minfo.lrv, minfo.urv, out startIndex, out endIndex))
					{
						startIndex = 0;
						endIndex = (byte)(mDriverUart.Subranges.Count - 1);
					}
					msett.CalDate = DateTime.Now;
					
					msett.Gain = mGain;
					msett.LRV = endIndex;
					msett.OvrldCnt = 0;
					msett.OvrldMax = 0;
					msett.OvrldMaxD = default(DateTime);
					// The points are split into three temperatures. For example, 24 rows give
					// pCount 8 and tCount 3.
					msett.pCount = (byte)(length / 3);
					msett.pScale = mPScale;
					msett.tCount = 3;
					msett.TCState = new byte[] { 0x01, 0x01, 0x01, 0x00 };
					msett.tScale = mTScale;
					msett.UGain = 1;
					msett.URV = startIndex;
					msett.Zero = 0;
					msett.KQcrc = Crc16(buf, 80);

					
					SaveModuleSettings(mDeviceMemoryBlock.XmlData, msett, coeffts);
					SaveModuleInformation(mDeviceMemoryBlock.XmlData, mDriverUart.ModuleInfo);

					float[] Pdata = new float[length];
					float[] Tdata = new float[length];
					short[] Ppts = new short[length];

					for (int i = 0; i < length; i++)
					{
						Pdata[i] = (float)PmeasPcode[i];
						Tdata[i] = (float)PositionPcode[i];
						// Pressure points are rounded half away from zero to short. For example,
						// 12.5 becomes 13 and -12.5 becomes -13.
						Ppts[i] = (short)Math.Round(PressureValueD[i], MidpointRounding.AwayFromZero);
					}
					SaveModuleCalData(mDeviceMemoryBlock.XmlData, Pdata, Tdata, Ppts);
				}
				else
				{
					MessageBox.Show(mHostWindow.Win, "Ошибка расчёта коэффициентов с указанными параметрами. Попробуйте отредактировать исходные данные", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				Statuses.Instance.SetMessage(String.Format("{0}: Расчёт коэффициентов завершён", mInstanceName));
			}
			catch (Exception ex)
			{
				Statuses.Instance.SetMessage(String.Format("{0}: При расчёте коэффициентов произошла ошибка", mInstanceName));
				EventLogger.Instance.Log(ex);
			}
		}

		/// <summary>
		/// Builds the nonlinearity report into mDocNonlinearity. It groups rowset rows by
		/// temperature, sorts each group by pressure, and gives each point its percent deviation
		/// from the line through the first and last points. URV and LRV come from ModuleInformation
		/// in the memory block. Returns "OK", or an empty string when rows are missing or anything
		/// throws.
		/// </summary>
		private string NonlinearityCalc(XmlNode xmlNode)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data />");

				XmlNodeList rowset;
                if (mDeviceRowsetBlock.XmlData["rowset"] != null)
                {
                    rowset = mDeviceRowsetBlock.XmlData["rowset"].ChildNodes;
                }
                else
                {
                    return string.Empty;
                }
                XmlNode calInfo = mDeviceMemoryBlock.XmlData["ModuleInformation"];

				Statuses.Instance.SetMessage(String.Format("{0}: Расчёт нелинейности...", mInstanceName));

				double urv = Convert.ToDouble(calInfo.SelectSingleNode("URV").InnerText, CultureInfo.InvariantCulture);
				double lrv = Convert.ToDouble(calInfo.SelectSingleNode("LRV").InnerText, CultureInfo.InvariantCulture);

				XmlNode range = doc.DocumentElement.AppendChild(doc.CreateElement("range"));
				range.Attributes.Append(doc.CreateAttribute("urv")).Value = Convert.ToString(urv, CultureInfo.InvariantCulture);
				range.Attributes.Append(doc.CreateAttribute("lrv")).Value = Convert.ToString(lrv, CultureInfo.InvariantCulture);

				XmlNode subrange = range.AppendChild(doc.CreateElement("subRange"));
				subrange.Attributes.Append(doc.CreateAttribute("urv")).Value = Convert.ToString(urv, CultureInfo.InvariantCulture);
				subrange.Attributes.Append(doc.CreateAttribute("lrv")).Value = Convert.ToString(lrv, CultureInfo.InvariantCulture);

				List<double> pcodes = new List<double>();
				List<double> ppoints = new List<double>();
				List<double> temps = new List<double>();
				

				// Distinct temperatures are collected in order of first appearance. TambientPoint
				// wins over TemperaturePoint on the same row.
				foreach (XmlNode row in rowset)
				{
					if (row.Attributes["TambientPoint"] != null)
					{
						double val = Convert.ToDouble(row.Attributes["TambientPoint"].Value, CultureInfo.InvariantCulture);
						if (!temps.Contains(val))
						{
							temps.Add(val);
						}
						continue;
					}
					if (row.Attributes["TemperaturePoint"] != null)
					{
						double val = Convert.ToDouble(row.Attributes["TemperaturePoint"].Value, CultureInfo.InvariantCulture);
						if (!temps.Contains(val))
						{
							temps.Add(val);
						}
						continue;
					}
				}

				foreach (double temp in temps)
				{
					XmlNode tempNode = subrange.AppendChild(doc.CreateElement("temperature"));
					tempNode.Attributes.Append(doc.CreateAttribute("value")).Value = Convert.ToString(temp, CultureInfo.InvariantCulture);

					// Rows are picked only by TemperaturePoint, formatted in invariant culture so
					// that a value such as 20.5 keeps its decimal point.
					string selString = string.Format(CultureInfo.InvariantCulture,"row[@TemperaturePoint={0}]", temp);

					XmlNodeList rows = mDeviceRowsetBlock.XmlData["rowset"].SelectNodes(selString);

					pcodes.Clear();
					ppoints.Clear();

					foreach (XmlNode row in rows)
					{
						pcodes.Add(Convert.ToDouble(row.Attributes["PmeasPcode"].Value, CultureInfo.InvariantCulture));
						ppoints.Add(Convert.ToDouble(row.Attributes["PressureValue"].Value, CultureInfo.InvariantCulture));
					}
					double[] pcodesarr = pcodes.ToArray();
					double[] ppointsarr = ppoints.ToArray();

					// Sorting the pressures reorders their codes the same way, keeping each code
					// with its pressure.
					Array.Sort(ppointsarr, pcodesarr);

					double diffUnit = pcodesarr[pcodesarr.Length - 1] - pcodesarr[0];
					double diffPoint = ppointsarr[ppointsarr.Length - 1] - ppointsarr[0];


					for (int i = 0; i < pcodesarr.Length; i++)
					{
						// For pressures 0, 50, 100 with codes 1000, 1520, 2000: diffUnit 1000 and
						// diffPoint 100, so at 50 the line gives 1500, and the nonlinearity is
						// (1520-1500)/1000*100 = 2 percent.
						double linCode = (diffUnit / diffPoint) * (ppointsarr[i] - ppointsarr[0]) + pcodesarr[0];
						double nonlin = (pcodesarr[i] - linCode) / diffUnit * 100;

						XmlNode pointNodeFreq = tempNode.AppendChild(doc.CreateElement("item"));

						pointNodeFreq.Attributes.Append(doc.CreateAttribute("nonlin")).Value = Convert.ToString(nonlin, CultureInfo.InvariantCulture);
						pointNodeFreq.Attributes.Append(doc.CreateAttribute("codeP")).Value = Convert.ToString(pcodesarr[i], CultureInfo.InvariantCulture);
						pointNodeFreq.Attributes.Append(doc.CreateAttribute("pointP")).Value = Convert.ToString(ppointsarr[i], CultureInfo.InvariantCulture);
						pointNodeFreq.Attributes.Append(doc.CreateAttribute("linCodeP")).Value = Convert.ToString(linCode, CultureInfo.InvariantCulture);

					}



				}

				mDocNonlinearity = doc;

				

				Statuses.Instance.SetMessage(String.Format("{0}: Расчёт нелинейностей завершён", mInstanceName));

				return "OK";
			}
			catch (Exception ex)
			{
				Statuses.Instance.SetMessage(String.Format("{0}: При расчёте коэффициентов произошла ошибка", mInstanceName));
				EventLogger.Instance.Log(ex);
			}
			return String.Empty;
		}
		#endregion

		#region IDeviceVariabled Members

		public Guid[] SupportedSignals
		{
			get 
			{
				return new Guid[] { Variable.PressureId };
			}
		}

		/// <summary>
		/// Only the pressure id is known. Every other id returns null.
		/// </summary>
		public Variable GetVariable(Guid varId)
		{
			if (varId == Variable.PressureId)
			{
				return mPmeas;
			}
			return null;
		}

		public bool GetLastValue()
		{
			return GetValue(mLastMeasuredId);
		}
		/// <summary>
		/// Reads pressure once and remembers the id for GetLastValue. Other ids return false
		/// without any exchange.
		/// </summary>
		public bool GetValue(Guid varId)
		{
			bool ok = false;
			if (varId == Variable.PressureId)
			{
				mLastMeasuredId = varId;
				ok = ReadValue(mPmeas, 1);
			}
			return ok;
		}

		/// <summary>
		/// Zeroes pressure under a 50 s driver wait. Returns false for other ids or when the wait
		/// times out.
		/// </summary>
		public bool SetZero(Guid varId)
		{
			bool ok = false;
			if (varId == Variable.PressureId)
			{
				if (mDriverUart.Wait(50000, mInstanceName))
				{
					ok = mDriverUart.SetZero();

					mDriverUart.Release();
				}
			}
			return ok;
		}
		/// <summary>
		/// Sets the new pressure to the module's upper range value, under a 50 s driver wait.
		/// </summary>
		public bool SetURV()
		{
			bool ok = false;
			if (mDriverUart.Wait(50000, mInstanceName))
			{
				ok = mDriverUart.SetNewPressure(mDriverUart.ModuleInfo.urv);
				mDriverUart.Release();
			}
			return ok;
		}
		/// <summary>
		/// Converts the host unit to the driver unit (unlisted ones become kPa) and writes it,
		/// under a 50 s driver wait.
		/// </summary>
		public bool SetUnits(HartUnits units)
		{
			bool ok = false;
			if (mDriverUart.Wait(50000, mInstanceName))
			{
				ok = mDriverUart.WriteMeasUnits(LibM502.HartUnitsTo502(units));

				mDriverUart.Release();
			}
			return ok;
		}
		/// <summary>
		/// Converts both limits into the module's units and snaps each one to the nearest supported
		/// subrange bound. With uppers {25, 100, 250} an upper limit of 95 becomes 100, and ties
		/// keep the first bound found. When both snap to the same value, the largest upper bound is
		/// used. Needs a connected module.
		/// </summary>
		public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
		{
			bool ok = false;
			if (IsModuleConnected)
			{
				double URV = UnitsConvertor.Convert(urv, Units502ToHart(Driver.ModuleInfo.Units)).Value;
				double LRV = UnitsConvertor.Convert(lrv, Units502ToHart(Driver.ModuleInfo.Units)).Value;
				double accum = double.MaxValue;
				Int32 valU = 0;
				Int32 valL = 0;
				foreach(int i in Driver.USubranges)
				{
					if (Math.Abs(URV - i) < accum)
					{
						accum = Math.Abs(URV - i);
						valU = i;
					}
				}
				accum = double.MaxValue;
				foreach(int i in Driver.LSubranges)
				{
					if (Math.Abs(LRV - i) < accum)
					{
						accum = Math.Abs(LRV - i);
						valL = i;
					}
				}
				if (valU == valL)
				{
					valU = Driver.USubranges[Driver.USubranges.Count - 1];
				}

				if (mDriverUart.Wait(50000, mInstanceName))
				{
					ok = mDriverUart.SelectRange(valL, valU) == DriverSelroren502.M502Status.ESUCCESS;

					mDriverUart.Release();
				}
			}
			return ok;
		}

		/// <summary>
		/// The accuracy is fixed at 0.15. One line made of the plugin name, serial number and that
		/// class is appended.
		/// </summary>
		public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
		{
			accuracy = 0.15;
			descriptions.Add(String.Format("{0} № {1} КТ {2}", mPluginInfo.Name, mDeviceInfoBlock.SerialNumber, 0.15));
			return true;
		}

		/// <summary>
		/// Fills the format's {0} with the serial number and {1} with 0.15. A bad format throws,
		/// which the DescriptionFormat setter relies on.
		/// </summary>
		public string GetDescription()
		{
			return String.Format(mDescriptionFormat, mDeviceInfoBlock.SerialNumber, 0.15);
		}

		#endregion

		/// <summary>
		/// Reads one archive, identified by descriptor p, as a flat list of floats. It reads the
		/// first record and then the following ones until the driver stops or the job is cancelled.
		/// On a clean end of records, the list is cut to backCor values. The driver is released in
		/// every case.
		/// </summary>
		internal float[] ReadArchiveRec(byte p, System.ComponentModel.BackgroundWorker b, System.ComponentModel.DoWorkEventArgs e)
		{
			List<float> resultList = new List<float>();
			DriverSelroren502.ACAT cat;
			int i = 0;

			if (mDriverUart.Wait(50000, mInstanceName))
			{
				if (mDriverUart.ReadArchEntry(p, out cat))
				{
					if (!b.CancellationPending)
					{
						b.ReportProgress(0, String.Format("{0}: Чтение архива с дескриптором {1}", mInstanceName, p));

						// One more than the descriptor's length. For example, a length of 99 keeps
						// 100 values.
						int backCor = cat.Length + 1;
						float[] result;
						mDriverUart.ReadArchFirst(p, out result);
						if (mDriverUart.LastError == DriverSelroren502.M502Status.ESUCCESS || (mDriverUart.LastError == DriverSelroren502.M502Status.ENOMOREREC && !b.CancellationPending))
						{
							resultList.AddRange(result);
							while (mDriverUart.ReadArchNext(out result))
							{
								if (!b.CancellationPending)
								{
									b.ReportProgress((i * 1200) / cat.Length, String.Format("{0}: Чтение архива с дескриптором {1} : {2}%", mInstanceName, p, (i * 1200) / cat.Length));
									i++;
									resultList.AddRange(result);
								}
								else
								{
									break;
								}
							}
							if (mDriverUart.LastError == DriverSelroren502.M502Status.ENOMOREREC)
							{
								b.ReportProgress(100, String.Format("{0}: Чтение архива успешно завершено", mInstanceName, p));
								resultList.RemoveRange(backCor, resultList.Count - backCor);
							}
							else
							{
								b.ReportProgress(100, String.Format("{0}: Чтение архива завершено (возможно, считано неполностью)", mInstanceName, p));
							}
						}
					}
				}
				mDriverUart.Release();
			}
			return resultList.ToArray();
		}

		/// <summary>
		/// Lists the archive descriptors, each labelled with its module's range and units or, when
		/// the module cannot be read, with its module number. Cancellation is reported through
		/// progress, and the driver is released afterwards.
		/// </summary>
		internal DriverSelroren502.ACAT[] ReadArchiveCat(System.ComponentModel.BackgroundWorker b, System.ComponentModel.DoWorkEventArgs e)
		{
			List<DriverSelroren502.ACAT> resultList = new List<DriverSelroren502.ACAT>();
			DriverSelroren502.ACAT result;
			int i = 0;
			if (mDriverUart.Wait(50000, mInstanceName))
			{
				b.ReportProgress(0, String.Format("{0}: Чтение дескрипторов архивов...", mInstanceName));
				// Reads up to 32 descriptors and stops at the first invalid one. A failed read
				// reports connection lost and continues with the next index; cancellation ends
				// the loop.
				for (byte j = 0; j < 32; j++)
				{
					if (mDriverUart.ReadArchEntry(j, out result) && !b.CancellationPending)
					{
						b.ReportProgress((i * 100) / 32, String.Format("{0}: Чтение дескриптора {1} : {2}%", mInstanceName, j, (i * 100) / 32));
						DriverSelroren502.M502MODINFO minfo;

						if (mDriverUart.ReadModInfo(result.ModuleNumber, out minfo))
						{
							result.ModuleString = String.Format("{0}...{1} {2}", minfo.lrv, minfo.urv, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(Units502ToHart(minfo.Units)));
						}
						else
						{
							result.ModuleString = String.Format("№{0}", result.ModuleNumber);
						}

						i++;
						if (!result.IsValid)
						{
							break;
						}
						resultList.Add(result);
					}
					else
					{
						if (b.CancellationPending)
						{
							break;
						}
						CallConnectionLost(mInstanceName);
					}
				}
				if (b.CancellationPending)
				{
					b.ReportProgress(100, String.Format("{0}: Чтение архива отменено", mInstanceName));
				}
				else
				{
					b.ReportProgress(100, String.Format("{0}: Чтение дескрипторов архивов успешно завершено", mInstanceName));
				}
				mDriverUart.Release();
			}
			return resultList.ToArray();
		}

		/// <summary>
		/// Same loop shape as ReadArchiveCat, over the 16 min/max records. It stops at the first
		/// invalid record.
		/// </summary>
		internal DriverSelroren502.MMREC[] ReadArchiveMM(System.ComponentModel.BackgroundWorker b, System.ComponentModel.DoWorkEventArgs e)
		{
			List<DriverSelroren502.MMREC> resultList = new List<DriverSelroren502.MMREC>();
			DriverSelroren502.MMREC result;
			int i = 0;
			if (mDriverUart.Wait(50000, mInstanceName))
			{
				b.ReportProgress(0, String.Format("{0}: Чтение MIN/MAX архивов...", mInstanceName));
				for (byte j = 0; j < 16; j++)
				{
					if (mDriverUart.ReadMinMax(j, out result) && !b.CancellationPending)
					{
						b.ReportProgress((i * 100) / 32, String.Format("{0}: Чтение MIN/MAX архива {1} : {2}%", mInstanceName, j, (i * 100) / 32));
						i++;
						if (!result.IsValid)
						{
							break;
						}
						resultList.Add(result);
					}
					else
					{
						if (b.CancellationPending)
						{
							break;
						}
						CallConnectionLost(mInstanceName);
					}
				}
				if (b.CancellationPending)
				{
					b.ReportProgress(100, String.Format("{0}: Чтение MIN/MAX отменено", mInstanceName));
				}
				else
				{
					b.ReportProgress(100, String.Format("{0}: Чтение MIN/MAX архивов успешно завершено", mInstanceName));
				}
				mDriverUart.Release();
			}
			return resultList.ToArray();
			
		}

		/// <summary>
		/// Clears the device archives. The outcome is reported only through progress text, and the
		/// method returns true even when the driver fails or the wait times out.
		/// </summary>
		internal bool ClearArchive(System.ComponentModel.BackgroundWorker b, System.ComponentModel.DoWorkEventArgs e)
		{
			if (mDriverUart.Wait(50000, mInstanceName))
			{
				b.ReportProgress(50, String.Format("{0}: Очистка архивов...", mInstanceName));
				if (mDriverUart.ClearArchive())
				{
					b.ReportProgress(100, String.Format("{0}: Очистка успешно завершена", mInstanceName));
				}
				else
				{
					b.ReportProgress(100, String.Format("{0}: Ошибка {1} при очистке архива", mInstanceName, mDriverUart.LastError));
				}
				mDriverUart.Release();
			}
			return true;
		}
		
		/// <summary>
		/// Tries every stored key for this plugin without hyphens. Returns Success at the first key
		/// that unlocks, and AccessRestricted otherwise, including when no keys exist.
		/// </summary>
		private ExchangeResult CheckCodes(ISerialKeyProvider serials)
		{
			ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.AccessRestricted);
			String[] keys = serials.GetKeys(mPluginInfo.Guid);

			foreach (String key in keys)
			{
				if (mDriverUart.Unlock(key.Replace("-", "")))
				{
					result = ExchangeResult.With(ExchangeResult.Codes.Success);
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Tries one key. A refusal with ELOCKED marks the key invalid, and any other error marks a
		/// connection error. Connect uses invalidKey as its loop flag.
		/// </summary>
		private Boolean CheckCode(String serial, out Boolean connectionError, out Boolean invalidKey)
		{
			Boolean result = false;
			connectionError = false;
			invalidKey = false;

			if (mDriverUart.Unlock(serial.Replace("-", "")))
			{
				result = true;
			}
			else 
			{
				if (mDriverUart.LastError == DriverSelroren502.M502Status.ELOCKED)
				{
					invalidKey = true;
				}
				else
				{
					connectionError = true;
				}
			}

			return result;
		}

		internal String GetHash()
		{
			return mSerialKey;
		}

		#region IContactTester Members

		/// <summary>
		/// The public indexes are 1 and 2. Any other index reads as false.
		/// </summary>
		public bool GetState(int index)
		{
			return (index == 1 || index == 2) ? relayState[index - 1] : false;
		}

		/// <summary>
		/// Reads both relay states and switch pressures under a 1 s driver wait. Results are kept
		/// only when the device marks them valid. Returns false when disconnected, on timeout or on
		/// an invalid answer.
		/// </summary>
		public bool Read()
		{
			bool ok = false;
			if (IsConnected)
			{
				if (mDriverUart.Wait(1000, mInstanceName))
				{
					var res = mDriverUart.ReadContacts();
					if (res.IsValid)
					{
						relayState[0] = res.State1;
						relayState[1] = res.State2;
						relayPressure[0] = new LoadPoint(res.Pressure1, LibM502.Units502ToHart(mDriverUart.ModuleInfo.Units));
						relayPressure[1] = new LoadPoint(res.Pressure2, LibM502.Units502ToHart(mDriverUart.ModuleInfo.Units));
						ok = true;
					}
					mDriverUart.Release();
				}
			}
			return ok;
		}

		#endregion
	}
}
