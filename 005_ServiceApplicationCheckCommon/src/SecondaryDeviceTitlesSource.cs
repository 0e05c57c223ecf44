/*
 * Describes, for each kind of checked device, the captions for the secondary equipment slots, the
 * accuracy units, and which optional equipment and steps apply. A static constructor builds five
 * fixed presets exposed as static properties. The constructor and every setter are private, so
 * these presets are the only instances and cannot change after creation; ICheckingDevice exposes
 * one of them through SecondaryDevicesTitles.
 */
namespace ServiceApplication.Check.Common
{
	public class SecondaryDeviceTitlesSource
	{
		public string DeviceControllerTitle { get; private set; }
		public string InputSignalMeasurerTitle { get; private set; }
		public string OutputSignalMeasurerTitle { get; private set; }
		public string AccuracyUnitsTitle { get; private set; }
		public bool IsOutputSignalMeasurerExist { get; private set; }
		public bool IsSwitcherExist { get; private set; }
		public bool IsContactTesterExist { get; private set; }
		public bool IsAlwaysReadyToCheck { get; private set; }
		public bool IsHermeticTestAwailable { get; private set; }

		public const string TITLE_PRESSURE_CONTROLLER        = "Устройство создания давления:";
		public const string TITLE_OUTPUT_ELECTRIC_STANDART   = "Эталон на выходе (электрический сигнал):";
		public const string TITLE_INPUT_DISTANCE_STANDART    = "Эталон на входе (дистанция):";
		public const string TITLE_DISTANCE_CONTROLLER        = "Средство задания дистанции:";
		public const string TITLE_INPUT_PRESSSURE_STANDART   = "Эталон на входе (давление):";
		public const string TITLE_OUTPUT_PRESSURE_STANDART   = "Эталон на выходе (давление):";

		public const string TITLE_DEFAULT_ACCURACY_UNITS     = "%";

		public static SecondaryDeviceTitlesSource Transducer { get; private set; }
		public static SecondaryDeviceTitlesSource Manometer { get; private set; }
		public static SecondaryDeviceTitlesSource Distance { get; private set; }
		public static SecondaryDeviceTitlesSource PressureOutputTransducer { get; private set; }
		public static SecondaryDeviceTitlesSource PressureRelay { get; private set; }

		/// <summary>
		/// Flags are passed by position in the constructor's order: output measurer, switcher,
		/// contact tester, always ready, hermetic test. For example, Transducer's true, true,
		/// false, false, true means an output measurer and a switcher, no contact tester, not
		/// always ready, and a hermetic test available.
		/// </summary>
		static SecondaryDeviceTitlesSource()
		{
			Transducer = new SecondaryDeviceTitlesSource(
								TITLE_PRESSURE_CONTROLLER, 
									TITLE_INPUT_PRESSSURE_STANDART, 
										TITLE_OUTPUT_ELECTRIC_STANDART,
											TITLE_DEFAULT_ACCURACY_UNITS, true, true,
												false, false, true);

			// Manometer and PressureRelay leave the output caption empty, set
			// IsOutputSignalMeasurerExist to false, and enable the contact tester.
			Manometer = new SecondaryDeviceTitlesSource(
								TITLE_PRESSURE_CONTROLLER, 
									TITLE_INPUT_PRESSSURE_STANDART, 
										string.Empty,
											TITLE_DEFAULT_ACCURACY_UNITS, false, false, true, false, true);

			// Distance is the only preset with units other than %, the only one marked always
			// ready, and the only one without a hermetic test.
			Distance = new SecondaryDeviceTitlesSource(
								TITLE_DISTANCE_CONTROLLER,
									TITLE_INPUT_DISTANCE_STANDART, 
										TITLE_OUTPUT_ELECTRIC_STANDART, 
											"м", true, false, false, true, false);

			// Same flags as Transducer; only the output caption differs.
			PressureOutputTransducer = new SecondaryDeviceTitlesSource(
								TITLE_PRESSURE_CONTROLLER,
									TITLE_INPUT_PRESSSURE_STANDART,
										TITLE_OUTPUT_PRESSURE_STANDART,
											TITLE_DEFAULT_ACCURACY_UNITS, true, true, false, false, true);

			PressureRelay = new SecondaryDeviceTitlesSource(
								TITLE_PRESSURE_CONTROLLER,
									TITLE_INPUT_PRESSSURE_STANDART,
										string.Empty,
											TITLE_DEFAULT_ACCURACY_UNITS, false, true, true, false, true);
		}

		/// <summary>
		/// The defaults apply only to omitted trailing arguments. Every preset above passes all
		/// nine arguments, so changing a default alters no preset.
		/// </summary>
		private SecondaryDeviceTitlesSource(string deviceControllerTitle, 
											string inputSugnalMeasurerTitle, 
												string outputSignalMeasurerTitle, 
													string accuracyUnitsTitle,
														bool isOutputSignalMeasurerExist = false, 
															bool isSwitcherExist = false, 
																bool isContactTesterExist = false, 
																	bool isAlwaysReadyToCheck = false,
																		bool isHermeticTestAwailable = true)
		{
			DeviceControllerTitle = deviceControllerTitle;
			InputSignalMeasurerTitle = inputSugnalMeasurerTitle;
			OutputSignalMeasurerTitle = outputSignalMeasurerTitle;
			AccuracyUnitsTitle = accuracyUnitsTitle;
			IsOutputSignalMeasurerExist = isOutputSignalMeasurerExist;
			IsSwitcherExist = isSwitcherExist;
			IsContactTesterExist = isContactTesterExist;
			IsAlwaysReadyToCheck = isAlwaysReadyToCheck;
			IsHermeticTestAwailable = isHermeticTestAwailable;
		}
	}
}
