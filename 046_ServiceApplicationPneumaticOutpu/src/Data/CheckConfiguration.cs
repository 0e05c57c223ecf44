using System;
using System.Collections.Generic;
using ServiceApplication.Check.Common;
using ServiceApplication.Core;

namespace ServiceApplication.PneumaticOutputCheck.Data
{
    /// <summary>
    /// Настройки сеанса поверки, сохраняемые между запусками через SavedContainer.
    /// </summary>
    [Serializable]
    public class CheckConfiguration : BaseCheckData
    {
        public CheckConfiguration()
        {
            LoggedAccount = String.Empty;
            CheckerName = String.Empty;
            CheckerJob = String.Empty;
            DirectorName = String.Empty;
            DirectorJob = String.Empty;
            CheckSite = String.Empty;
            WorkingMedium = String.Empty;
            TemperatureNormal = 20;
            HermTestLimit = 0.15;
            HermTestInterval = "00:05:00";
            DigitsAfterPoint = 7;
            CheckDate = DateTime.Now;
            SlaveDeviceGuids = new List<Guid>();
        }

        /// <summary>
        /// Настройки текущего пользователя (те же, что SavedContainer&lt;CheckConfiguration&gt;.Instance).
        /// </summary>
        public static CheckConfiguration Instance
        {
            get { return SavedContainer<CheckConfiguration>.Instance; }
        }

        /// <summary>
        /// Сохранить настройки в файл.
        /// </summary>
        public static void Save()
        {
            SavedContainer<CheckConfiguration>.Save();
        }

        /// <summary>
        /// Учётная запись, под которой выполнен вход
        /// </summary>
        public string LoggedAccount { get; set; }

        public string CheckerName { get; set; }
        public Guid CheckerNameId { get; set; }
        public string CheckerJob { get; set; }
        public Guid CheckerJobId { get; set; }
        public string DirectorName { get; set; }
        public Guid DirectorNameId { get; set; }
        public string DirectorJob { get; set; }
        public Guid DirectorJobId { get; set; }

        /// <summary>
        /// Место поверки
        /// </summary>
        public string CheckSite { get; set; }

        /// <summary>
        /// Рабочая среда
        /// </summary>
        public string WorkingMedium { get; set; }
        public Guid WorkingMediumId { get; set; }

        /// <summary>
        /// Нормальная температура, С
        /// </summary>
        public double TemperatureNormal { get; set; }

        /// <summary>
        /// Допустимое падение давления при проверке герметичности, % от начального в минуту
        /// </summary>
        public double HermTestLimit { get; set; }

        /// <summary>
        /// Длительность проверки герметичности, "00:мм:сс"
        /// </summary>
        public string HermTestInterval { get; set; }

        /// <summary>
        /// Число знаков после запятой при выводе давления
        /// </summary>
        public int DigitsAfterPoint { get; set; }

        /// <summary>
        /// Задержка готовности перед фиксацией точки, с
        /// </summary>
        public int ReadyDelay { get; set; }

        public bool IsUseGammaK { get; set; }
        public bool IsAutoCheck { get; set; }
        public DateTime CheckDate { get; set; }

        public int InputSignalControllerSelectedIndex { get; set; }
        public int InputSignalMeasurerSelectedIndex { get; set; }
        public int OutputSignalMeasurerSelectedIndex { get; set; }
        public int ContactTesterSelectedIndex { get; set; }
        public int SwitcherSelectedIndex { get; set; }
        public int AmbientConditionsMeasurerSelectedIndex { get; set; }

        /// <summary>
        /// Плагины вторичных приборов, добавленных в прошлый раз
        /// </summary>
        public List<Guid> SlaveDeviceGuids { get; set; }
    }
}
