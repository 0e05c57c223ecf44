/*
 * Holds a module's identification, calibration, gain, range and overload data as a flat property
 * set built for display. Every property carries ReadOnly(true) and a display name keyed into the
 * module's Resources, so a property grid shows the values under localized captions and does not
 * let the user edit them. The setters stay public, because the ReadOnly attribute only restricts
 * designers such as PropertyGrid and code can still fill the block. The object starts out with
 * neutral values and is meant to be filled after construction.
 */
using System;
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Devices.m518module.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.Classes {
    public class DeviceInfoBlock : DeviceInfoContainer {
        #region Constructors

        /// <summary>
        /// Gives every property a non-null starting value so a grid can show a fresh block: empty
        /// strings, zeros, DateTime.MinValue for both dates, and the zero-valued members Gage and
        /// None for the two enums.
        /// </summary>
        public DeviceInfoBlock() {
            SerialNumber = string.Empty;
            ModuleName = string.Empty;
            ModuleType = ModuleType.Gage;
            DeviceType = DeviceType.None;
            CalibrationDate = DateTime.MinValue;
            GainT = 0;
            // Five zeroed slots; code that indexes GainsP relies on this length unless it replaces
            // the whole array.
            GainsP = new [] {0, 0, 0, 0, 0};
            ModuleURV = 0;
            ModuleLRV = 0;
            ModuleMaxPressure = 0;
            OverloadsCount = 0;
            OverloadDate = DateTime.MinValue;
            Error = 0;
            RangesCount = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// ReadOnly(true) is repeated on each property because the grid checks the attribute per
        /// property, and a property without it would become editable.
        /// </summary>
        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "SerialNumber")]
        public string SerialNumber { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "ModuleName")]
        public string ModuleName { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "ModuleType")]
        public ModuleType ModuleType { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "DeviceType")]
        public DeviceType DeviceType { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "CalibrationDate")]
        public DateTime CalibrationDate { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "GainT")]
        public int GainT { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "GainsP")]
        public int[] GainsP { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "ModuleURV")]
        public double ModuleURV { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "ModuleLRV")]
        public double ModuleLRV { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "ModuleMaxPressure")]
        public double ModuleMaxPressure { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "OverloadsCount")]
        public int OverloadsCount { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "OverloadDate")]
        public DateTime OverloadDate { get; set; }

        /// <summary>
        /// Error is a double, so the integer 0 assigned in the constructor is widened to 0.0.
        /// </summary>
        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "Error")]
        public double Error { get; set; }

        [ReadOnly(true)]
        [LocalDisplayName(typeof (Resources), "RangesCount")]
        public int RangesCount { get; set; }

        #endregion
    }
}
