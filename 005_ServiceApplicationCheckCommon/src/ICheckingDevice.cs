using System;
using System.Xml;
using System.Windows.Forms;
using System.Data;

using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Check.Common
{
	/// <summary>
	/// Plug-in contract for a checked device. The host finds the implementations as plugins marked
	/// "checking device".
	/// </summary>
	public interface ICheckingDevice : IDisposable
	{
		SecondaryDeviceTitlesSource SecondaryDevicesTitles { get; }

		void LoadFromXml(string xml);
		string SaveToXml();

        //обрабатывает данные, введенные пользователеми и
        //если выполяются все условия, то активизирует
        //кнопку продолжения диалога выбора вариантов загрузки.
		bool IsDataValid { get; }
        /// <summary>
        /// Raised when user data changes, so the host can read IsDataValid again.
        /// </summary>
        event EventHandler ValueChanged;

        //получает список элементов управления для первого этапа(подготовки) поверки.
		Control GetCustomDataControl();
        /// <summary>
        /// Сообщает элементу управления который был получен в GetCustomDataControl(), 
        /// что его больше не используют и он может освобождаться
        /// (иначе не успевает обробатываться Events из Validated)
        /// </summary>
        void ReturnCustomDataControl();

        //Таблица с некоторыми данными о загружаемом приборе
        DataSet LoadsDataSet { get; set; }

        //получает список точек прибора
		System.Windows.Forms.Control GetCheckControl();
        //сообщает элементу управления что его больше не используют
		void ReturnCheckControl();

        //заполняет список контрольных точек как корневой узел
        void GetPoints(XmlNode node);

        /// <summary>
        /// Called before the final part of the check.
        /// </summary>
        void InitFinalCheck();

		/// <summary>
		/// The minimum and maximum points give the electric signal range. Returning false means the
		/// device has no electric output.
		/// </summary>
		bool GetElectricParameters( out Guid electricSignalId, out LoadPoint minimumSignal, out LoadPoint maximumSignal );

		XmlReportDocument GetReportData(ReportType type);
		void SaveCheck();
    
		event EventHandler<PointFixedEventArgs> PointFixed;

		/// <summary>
		/// reverse selects the return pass through the points.
		/// </summary>
		void GotoCheckPoint(LoadPoint point, bool reverse);

        // данные которые получились.
		XmlCheckData CheckData { get; set; }

        // состояние проверки. io, порты, ресурсы.
		CheckStateData CheckStateData { get; set; }

		CurrentCheckState State { get; set; }

		/// <summary>
		/// Per device, only the getter is exposed.
		/// </summary>
		DataValidator Validator { get; }
        /// <summary>
        /// канал измерителя электрического сигнала, на который подаётся выходной сигнал преобразователя для измерения.
        /// -1 = Все каналы
        /// </summary>
		int ElectricChannel { get; }

		/// <summary>
		/// Measured input value and output signal are stored separately.
		/// </summary>
		void StoreMeasuredValue(Variable var);
		void StoreMeasuredSignal(Variable var);

		int DefaultPointsCount { get; }
	}
}
