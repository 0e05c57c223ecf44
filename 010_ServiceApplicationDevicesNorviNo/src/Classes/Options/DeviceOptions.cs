/*
 * Holds device settings with defaults set in the constructor: a ten-second ready wait, automatic
 * gauge pressure, dynamic control, an empty description format, and 0.01 for the accuracy,
 * stability and hold limits.
 */
using ServiceApplication.Devices.NorviNo.Driver;

namespace ServiceApplication.Devices.NorviNo.Classes.Options {
	
	public class DeviceOptions {
		public DeviceOptions() {
			ReadyWaitSeconds = 10; 
			PressureType = Driver.PressureType.GageAuto;
			ControlType = Driver.ControlType.Dynamic;
			AccuracyPressure = 0.01;
			DescriptionFormat = string.Empty;
			StabilityLimit = 0.01; 
			HoldLimit = 0.01;
		}
		public int ReadyWaitSeconds {
			get; set;
		}
		public PressureType PressureType {
			get;
			set;
		}
		public ControlType ControlType {
			get;
			set;
		}
		public double AccuracyPressure {
			get; set;
		}
		public string DescriptionFormat { get; set; }
		public double StabilityLimit {
			get; set;
		}
		public double HoldLimit {
			get; set; 
		}
	}
}
