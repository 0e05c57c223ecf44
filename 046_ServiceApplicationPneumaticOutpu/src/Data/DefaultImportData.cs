/*
 * Holds the device and check values used for an import, each preset by the constructor to a
 * neutral default: empty identifiers, a zero range, placeholder text and the current time. A
 * single shared Empty instance is built once in the static constructor. Every property has a
 * public setter, so a change made through Empty is seen by every holder of it.
 */
namespace ServiceApplication.PneumaticOutputCheck.Data
{
    using System;
    using ServiceApplication.Types;

    public class DefaultImportData : BaseCheckData
    {
        static DefaultImportData()
        {
            // Empty is built when the type is first used, so its CheckDate, NextDate and
            // ComissioningDate keep that moment's clock value, not the time a caller reads them.
            Empty = new DefaultImportData();
        }

        public static readonly DefaultImportData Empty;

        public DefaultImportData()
        {         
            TypeId          = Guid.Empty;
            ModelId         = Guid.Empty;
            InventoryNumber = "Инвентарный номер";
            SerialNumber    = "Серийный номер";
            ComissioningDate = DateTime.Now;
            CheckIntervalYears = 1.0;
            WorkSiteId = Guid.Empty;
            // Urv and Lrv both start at 0, so the default range has zero width until both are set.
            Urv = 0;
            Lrv = 0;
            Units = HartUnits.None;
            ErrorLimit     = 0.001;
            VariationLimit = 0.001;
            CheckDate       = DateTime.Now;
            NextDate        = DateTime.Now;

            RevisionId      = Guid.Empty;
            ZeroId          = Guid.Empty;
            HermeticalId    = Guid.Empty;
            OperabilityId   = Guid.Empty;

            IsCheckSuccess = true;

            MediumId    = Guid.Empty;
            AlphaP      = 0.2;    
        }

        public Guid TypeId { get; set; }

        public Guid ModelId { get; set; }

        public string SerialNumber { get; set; }

        public string InventoryNumber { get; set; }

        public DateTime ComissioningDate { get; set; }

        public double CheckIntervalYears { get; set; }

        public double VariationLimit { get; set; }

        public Guid WorkSiteId { get; set; }

        public double Urv { get; set; }

        public double Lrv { get; set; }

        public HartUnits Units { get; set; }

        public double ErrorLimit { get; set; }

        public DateTime CheckDate { get; set; }

        public DateTime NextDate { get; set; }

        public Guid RevisionId { get; set; }

        public Guid ZeroId { get; set; }

        public Guid HermeticalId { get; set; }

        public Guid OperabilityId { get; set; }

        public bool IsCheckSuccess { get; set; }

        public Guid MediumId { get; set; }

        public double AlphaP { get; set; }
    }
}
