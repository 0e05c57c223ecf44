using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Check.Common;
using ServiceApplication.Types;
using ServiceApplication.Types.Classes;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Процедура поверки
    /// </summary>
	[ToolboxItem(false)]
	public partial class FinalCheck : UserControl, ILibraryInterfacePart
	{
		#region private fields
		/// <summary>
		/// Панель приборов задействованных в поверке
		/// </summary>
		CheckDeviceSelector mDeviceSelector;
		/// <summary>
		/// Компонент смены контролов
		/// </summary>
		ControlViewer mControlViewer;
		/// <summary>
		/// Отображение контролла входного сигнала
		/// </summary>
		Control mInputSignalControllerDisplay;
		/// <summary>
		/// Отображение контролла выходного сигнала для проверяемого устройства
		/// </summary>
		Control mCurrentCheckingDeviceControl;
		/// <summary>
		/// Объект библиотеки
		/// </summary>
		LibCheck mLibObject;
		/// <summary>
		/// Управление процедурой поверки
		/// </summary>
		Checker mChecker;
		/// <summary>
		/// Подсистема, выполняющая измерения для контролла
		/// </summary>
		CheckMeasurer mCheckMeasurer;

		#endregion

		#region private methods
		/// <summary>
		/// Инициализация компонентов
		/// </summary>
		void InitView()
		{
			gbController.Text = mLibObject.CheckSchema.SecondaryDeviceTitles.DeviceControllerTitle;
			if (mLibObject.CheckSchema.SecondaryDeviceTitles.IsAlwaysReadyToCheck)
			{
				// When the schema marks the controller as always ready, the check starts at once
				// via the Start handler, so the operator never presses the button; InitChecker and
				// InitDeviceSelector must already have run because mChecker_Start uses the
				// selector.
				bStartPressurePoint.PerformClick();
				bStartPressurePoint.Hide();
			}
		}

		/// <summary>
		/// Инициализация компонента выбора приборов
		/// </summary>
		private void InitDeviceSelector()
		{
			mDeviceSelector = new CheckDeviceSelector(mLibObject);
			mDeviceSelector.SelectedDeviceChanged += new EventHandler(mDeviceSelector_SelectedDeviceChanged);
			mDeviceSelector.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			mDeviceSelector.AutoSize = true;
			mDeviceSelector.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tlpCheckingDevices.Controls.Add(mDeviceSelector, 0, 0);
			// Selecting the current device raises SelectedDeviceChanged, which puts that device's
			// control into the table on first display.
			mDeviceSelector.SelectDevice(mDeviceSelector.SelectedCheckingDevice);
		}

		/// <summary>
		/// Инициализация компонента отображения контролла входного сигнала
		/// </summary>
		private void InitInputSignalControllerDisplay()
		{
			mInputSignalControllerDisplay = mLibObject.CheckSchema.InputSignalController.Device.GetDataOperationControl();
			mInputSignalControllerDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			mInputSignalControllerDisplay.Dock = DockStyle.Fill;
			mInputSignalControllerDisplay.Parent = pController;
		}

		/// <summary>
		/// Действия при закрытии формы
		/// </summary>
		private void BeforeDisposing()
		{
			//Остановка процедуры поверки
			mChecker.StopAsync();
			// The checker is stopped before its components are disposed so that no checker events
			// reach controls being torn down.
			mChecker.Dispose();
			//контроль измерений
			mCheckMeasurer.Dispose();
			//компонент смены экранных представлений устройств
			mControlViewer.Dispose();
			//контролл устройств контроля, возвращаемый в стек устройств
			pController.Controls.Clear();
			//контроллы проверяемых устройств
			foreach (ICheckingDevice deviceItem in mLibObject.CheckSchema.CheckingDeviceList)
			{
				deviceItem.ReturnCheckControl();
			}
		}
		/// <summary>
		/// Инициализация проверяемых устройств
		/// </summary>
		void InitCheckingDevices()
		{
			foreach (ICheckingDevice deviceItem in mLibObject.CheckSchema.CheckingDeviceList)
			{
				deviceItem.State = CurrentCheckState.ReadData;
				deviceItem.InitFinalCheck();
				if (deviceItem.CheckData.ExaminationInfo.Valid)
				{
					// A check control is taken only for valid devices; BeforeDisposing returns the
					// control for every device in the list.
					deviceItem.GetCheckControl();
				}
			}
		}

		/// <summary>
		/// Инициализация компонента управления процедурой поверки
		/// </summary>
		private void InitChecker()
		{
			mChecker = new Checker(mLibObject);
			mChecker.Start += new EventHandler(mChecker_Start);
			mChecker.Stop += new EventHandler(mChecker_Stop);
			mChecker.DevicesForCheckSelect += new EventHandler<ParametrizedEventArgs<ICheckingDevice[]>>(mChecker_DevicesForCheckSelect);
		}

		/// <summary>
		/// Инициализация компонента контроля заданных измерений
		/// </summary>
		private void InitCheckMeasurer()
		{
			mCheckMeasurer = new CheckMeasurer(mLibObject);
			mCheckMeasurer.StartAsync();
		}

		#endregion
		#region event handlers
		/// <summary>
		/// Обработка события "Изменился выбраный для контроля прибор"
		/// </summary>
		void mDeviceSelector_SelectedDeviceChanged(object sender, EventArgs e)
		{
			// The previous device control is removed first so that row 1 of the table holds only
			// one device control at a time.
			if (mCurrentCheckingDeviceControl != null)
			{
				tlpCheckingDevices.Controls.Remove(mCurrentCheckingDeviceControl);
			}
			// The control is placed in row 1, under the selector that occupies row 0.
			mCurrentCheckingDeviceControl = mDeviceSelector.SelectedCheckingDevice.GetCheckControl();
			tlpCheckingDevices.Controls.Add(mCurrentCheckingDeviceControl, 0, 1);
			mCurrentCheckingDeviceControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		}

		/// <summary>
		/// Обработка нажатия на кнопку "Далее"
		/// </summary>
		void bNext_Click(object sender, EventArgs e)
		{
			// Measurements stop before switching to results; PrepareControlBackFromStack restarts
			// them when the view returns.
			mCheckMeasurer.StopAsync();
			mControlViewer.Control = new ViewResults(mLibObject);
		}

		/// <summary>
		/// Обработка нажатия на кнопку "Начать"
		/// </summary>
		void bStartPressurePoint_Click(object sender, EventArgs e)
		{
			mChecker.StartAsync();
		}

		/// <summary>
		/// Обработка события "Начало проверки давления"
		/// </summary>
		void mChecker_Start(object sender, EventArgs e)
		{
			// The controller panel is enabled only while the pressure check runs; it starts
			// disabled in the designer and is disabled again on Stop.
			pController.Enabled = true;
			mDeviceSelector.SelectAllDevices();
		}

		/// <summary>
		/// Обработка события "Окончание проверки давления"
		/// </summary>
		void mChecker_Stop(object sender, EventArgs e)
		{
			mDeviceSelector.EnableAll();
			pController.Enabled = false;
			//Определяем, все ли приборы проверены
			bNext.Enabled = mLibObject.CheckSchema.CheckingDeviceList.TrueForAll(chechingDevice => !chechingDevice.CheckData.ExaminationInfo.Valid || chechingDevice.State == CurrentCheckState.Completed);
			if (bNext.Enabled)
			{
				//Сохраняем проверки остальных приборов
				foreach (ICheckingDevice deviceItem in mLibObject.CheckSchema.CheckingDeviceList)
				{
					// Only invalid devices are saved here, since valid ones are expected to reach
					// the Checked state through the checker.
					if (!deviceItem.CheckData.ExaminationInfo.Valid)
					{
						deviceItem.SaveCheck();
					}
				}
			}
		}

		/// <summary>
		/// Обработка события "Выбор прибора для контроля"
		/// </summary>
		void mChecker_DevicesForCheckSelect(object sender, ParametrizedEventArgs<ICheckingDevice[]> e)
		{
			// Only the devices passed by the checker stay selectable while it works on them.
			mDeviceSelector.EnableAllDisableOther(e.Parameter);
		}
		#endregion
		#region Properties
		/// <summary>
		/// Получает список каналов прибора Рэлектра
		/// </summary>
		int[] ElectricChannels
		{
			get
			{
				// Each channel appears once, in the order of first occurrence; for devices on
				// channels 2, 1, 2 the result is {2, 1}.
				List<int> channels = new List<int>();
				foreach (ICheckingDevice device in mLibObject.CheckSchema.CheckingDeviceList)
				{
					if (!channels.Contains(device.ElectricChannel))
						channels.Add(device.ElectricChannel);
				}
				return channels.ToArray();
			}

		}
		#endregion
		#region constructor
/// <summary>
/// Создает новый компонент <see cref="FinalCheck"/>
/// </summary>
/// <param name="libObject"><see cref="LibCheck"/> Библиотека поверки</param>
		public FinalCheck( LibCheck libObject )
		{
			// The order of these calls matters: the checker must exist before InitView can trigger
			// its start, and checking devices must be initialised before the selector reads
			// SelectedCheckingDevice.
			InitializeComponent();
			mLibObject = libObject;
			Text = "Процедура поверки";
			InitCheckMeasurer();
			InitChecker();
			mControlViewer = new ControlViewer( libObject );
			InitInputSignalControllerDisplay(); 			
			// The controller is switched to operator mode after its display control is taken and
			// before the check can start.
			mLibObject.CheckSchema.InputSignalController.Device.ControllerOptions = SignalControllerOptions.None;
			InitCheckingDevices();				
			InitDeviceSelector();
			InitView();
		}
		#endregion
		#region ILibraryInterfacePart Members

		/// <summary>
		/// Убирает из графического интерфейса данные программы
		/// </summary>
		[Obsolete("Не реализован")]
		public void RevokeControlFromInterface()
		{
		}

		/// <summary>
		/// Возвращает в графический интерфейс данные программы
		/// </summary>
		public void PrepareControlBackFromStack()
		{
			mCheckMeasurer.StartAsync();
			mControlViewer.Dispose();
		}

		/// <summary>
		/// Инициализация
		/// </summary>
		[Obsolete("Не реализован")]
		public void InitializeData()
		{
		}
		#endregion

		/// <summary>
		/// Освобождает все занятые ресурсы.
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> если управляемые ресурсы должны быть удалены; иначе, <c>false</c>.
		/// </param>
		protected override void Dispose( bool disposing )
		{
			// Cleanup runs on every Dispose call, whatever the value of disposing.
			BeforeDisposing();
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	}

}
