/*
 * Enumerates engineering units by explicit integer code, each member tagged with a resource key
 * for its display text. Property grids and other TypeDescriptor users reach it through
 * EnumTypeConverter; unlike BooleanType, no custom editor is attached. Codes run from 1 to 253
 * with gaps at 156–159, 170–234 and 242–249, and every resource key is "hunit" plus the code
 * padded to three digits. Zero has no member, so a field left at its default of 0 is not any named
 * unit.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using ServiceApplication.Core;
using ServiceApplication.Types.Properties;

namespace ServiceApplication.Types
{
    /// <summary>
    /// TypeDescriptor.GetConverter returns this converter for HartUnits, so conversion between a
    /// value and its text in a property grid goes through it instead of the default EnumConverter.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum HartUnits
    {
        /// <summary>
        /// Codes 1 to 14 are pressure units. To add a member, pick an unused code and add a
        /// Resources entry named hunit plus that code in three digits, since the attribute names
        /// the key only as a string and a missing entry is not caught at compile time.
        /// </summary>
        [LocalDescription(typeof(Resources), "hunit001")]
        inches_of_water_per_68_degress_F = 1,
        [LocalDescription(typeof(Resources), "hunit002")]
        inches_of_mercury_per_0_degrees_C = 2,
        [LocalDescription(typeof(Resources), "hunit003")]
        feet_of_water_per_68_degress_F = 3,
        /// <summary>
        /// Code 4 is the millimeter water column at 68 °F, while code 239 is the same at 4 °C;
        /// matching by name prefix alone would find both.
        /// </summary>
        [LocalDescription(typeof(Resources), "hunit004")]
        millimeters_of_water_per_68_degress_F = 4,
	    [LocalDescription(typeof(Resources), "hunit005")]
        millimeters_of_mercury_per_0_degress_C = 5,
	    [LocalDescription(typeof(Resources), "hunit006")]
        pounds_per_square_inch = 6,
	    [LocalDescription(typeof(Resources), "hunit007")]
        bars = 7,
	    /// <summary>
	    /// Bars is 7 and millibars 8; the enum carries only the codes, with no conversion factor
	    /// between them.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit008")]
        millibars = 8,
	    [LocalDescription(typeof(Resources), "hunit009")]
        grams_per_square_centimeter = 9,
	    [LocalDescription(typeof(Resources), "hunit010")]
        kilograms_per_square_centimeter = 10,
	    /// <summary>
	    /// Pascals is 11, kilopascals 12 and megapascals 237, so within a quantity the codes are
	    /// not ordered by magnitude and comparing them says nothing about unit size.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit011")]
        pascals = 11,
	    [LocalDescription(typeof(Resources), "hunit012")]
        kilopascals = 12,
	    [LocalDescription(typeof(Resources), "hunit013")]
        torr = 13,
	    [LocalDescription(typeof(Resources), "hunit014")]
        atmospheres = 14,
	    /// <summary>
	    /// Codes 15 to 31 are volume-flow units, but more flow units sit at 121–123, 130–138 and
	    /// 235, so a numeric range test cannot find all of them.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit015")]
        cubic_feet_per_minute = 15,
	    [LocalDescription(typeof(Resources), "hunit016")]
        gallons_per_minute = 16,
	    [LocalDescription(typeof(Resources), "hunit017")]
        liters_per_minute = 17,
	    [LocalDescription(typeof(Resources), "hunit018")]
        imperial_gallons_per_minute = 18,
	    [LocalDescription(typeof(Resources), "hunit019")]
        cubic_meter_per_hour = 19,
	    [LocalDescription(typeof(Resources), "hunit020")]
        feet_per_second = 20,
	    [LocalDescription(typeof(Resources), "hunit021")]
        meters_per_second = 21,
	    [LocalDescription(typeof(Resources), "hunit022")]
        gallons_per_second = 22,
	    [LocalDescription(typeof(Resources), "hunit023")]
        million_gallons_per_day = 23,
	    [LocalDescription(typeof(Resources), "hunit024")]
        liters_per_second = 24,
	    [LocalDescription(typeof(Resources), "hunit025")]
        million_liters_per_day = 25,
	    [LocalDescription(typeof(Resources), "hunit026")]
        cubic_feet_per_second = 26,
	    [LocalDescription(typeof(Resources), "hunit027")]
        cubic_feet_per_day = 27,
	    [LocalDescription(typeof(Resources), "hunit028")]
        cubic_meters_per_second = 28,
	    [LocalDescription(typeof(Resources), "hunit029")]
        cubic_meters_per_day = 29,
	    [LocalDescription(typeof(Resources), "hunit030")]
        imperial_gallons_per_hour = 30,
	    [LocalDescription(typeof(Resources), "hunit031")]
        imperial_gallons_per_day = 31,
	    /// <summary>
	    /// Codes 32 to 35 are the temperature scales; HartUnits.Celsius.ToString() yields
	    /// "Celsius", while the displayed text comes from resource key hunit032 through the
	    /// attribute.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit032")]
        Celsius = 32,
	    [LocalDescription(typeof(Resources), "hunit033")]
        Fahrenheit = 33,
	    [LocalDescription(typeof(Resources), "hunit034")]
        Rankine = 34,
	    [LocalDescription(typeof(Resources), "hunit035")]
        Kelvin = 35,
	    /// <summary>
	    /// Codes 36 to 39 are electrical units; volts sits apart at 58, picofarads at 153 and kohms
	    /// at 163.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit036")]
        millivoltes = 36,
	    [LocalDescription(typeof(Resources), "hunit037")]
        ohms = 37,
	    [LocalDescription(typeof(Resources), "hunit038")]
        hertz = 38,
	    [LocalDescription(typeof(Resources), "hunit039")]
        milliamperes = 39,
	    /// <summary>
	    /// Codes 40 to 43 are volume units and 44 to 49 length units; more volumes follow at 110 to
	    /// 113, 124 and 236.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit040")]
        gallons = 40,
	    [LocalDescription(typeof(Resources), "hunit041")]
        liters = 41,
	    [LocalDescription(typeof(Resources), "hunit042")]
        imperial_gallons = 42,
	    [LocalDescription(typeof(Resources), "hunit043")]
        cubic_meters = 43,
	    [LocalDescription(typeof(Resources), "hunit044")]
        feet = 44,
	    [LocalDescription(typeof(Resources), "hunit045")]
        meters = 45,
	    [LocalDescription(typeof(Resources), "hunit046")]
        barrels = 46,
	    [LocalDescription(typeof(Resources), "hunit047")]
        inches = 47,
	    [LocalDescription(typeof(Resources), "hunit048")]
        centimeters = 48,
	    [LocalDescription(typeof(Resources), "hunit049")]
        millimeters = 49,
	    /// <summary>
	    /// Codes 50 to 53 are time units; minutes at 50 precedes seconds at 51, so here too the
	    /// codes do not follow unit size.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit050")]
        minutes = 50,
	    [LocalDescription(typeof(Resources), "hunit051")]
        seconds = 51,
	    [LocalDescription(typeof(Resources), "hunit052")]
        hours = 52,
	    [LocalDescription(typeof(Resources), "hunit053")]
        days = 53,
	    /// <summary>
	    /// Codes 54 and 55 are viscosity units, 56 conductance, 57 percent, 58 volts and 59 pH.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit054")]
        centistokes = 54,
	    [LocalDescription(typeof(Resources), "hunit055")]
        centipoise = 55,
	    [LocalDescription(typeof(Resources), "hunit056")]
        microsiemens = 56,
	    [LocalDescription(typeof(Resources), "hunit057")]
        percent = 57,
	    [LocalDescription(typeof(Resources), "hunit058")]
        volts = 58,
	    [LocalDescription(typeof(Resources), "hunit059")]
        pН = 59,
	    /// <summary>
	    /// Codes 60 to 65 are mass units, with ounce added later at 125.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit060")]
        grams = 60,
	    [LocalDescription(typeof(Resources), "hunit061")]
        kilograms = 61,
	    [LocalDescription(typeof(Resources), "hunit062")]
        metric_tons = 62,
	    [LocalDescription(typeof(Resources), "hunit063")]
        pounds = 63,
	    [LocalDescription(typeof(Resources), "hunit064")]
        short_tons = 64,
	    [LocalDescription(typeof(Resources), "hunit065")]
        long_tons = 65,
	    /// <summary>
	    /// Codes 66 and 67 are conductivity units, and 68 and 69 are force and torque.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit066")]
        milli_siemens_per_centimeter = 66,
	    [LocalDescription(typeof(Resources), "hunit067")]
        micro_siemens_per_centimeter = 67,
	    [LocalDescription(typeof(Resources), "hunit068")]
        newton = 68,
	    [LocalDescription(typeof(Resources), "hunit069")]
        newton_meter = 69,
	    /// <summary>
	    /// Codes 70 to 88 are mass-flow units, grouped by mass unit and within each group by time
	    /// base, from per second up to per day.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit070")]
        grams_per_second = 70,
	    [LocalDescription(typeof(Resources), "hunit071")]
        grams_per_minute = 71,
	    [LocalDescription(typeof(Resources), "hunit072")]
        grams_per_hour = 72,
	    [LocalDescription(typeof(Resources), "hunit073")]
        kilograms_per_second = 73,
	    [LocalDescription(typeof(Resources), "hunit074")]
        kilograms_per_minute = 74,
	    [LocalDescription(typeof(Resources), "hunit075")]
        kilograms_per_hour = 75,
	    [LocalDescription(typeof(Resources), "hunit076")]
        kilograms_per_day = 76,
	    [LocalDescription(typeof(Resources), "hunit077")]
        metric_tons_per_minute = 77,
	    [LocalDescription(typeof(Resources), "hunit078")]
        metric_tons_per_hour = 78,
	    [LocalDescription(typeof(Resources), "hunit079")]
        metric_tons_per_day = 79,
	    [LocalDescription(typeof(Resources), "hunit080")]
        pounds_per_second = 80,
	    [LocalDescription(typeof(Resources), "hunit081")]
        pounds_per_minute = 81,
	    [LocalDescription(typeof(Resources), "hunit082")]
        pounds_per_hour = 82,
	    [LocalDescription(typeof(Resources), "hunit083")]
        pounds_per_day = 83,
	    [LocalDescription(typeof(Resources), "hunit084")]
        short_tons_per_minute = 84,
	    [LocalDescription(typeof(Resources), "hunit085")]
        short_tons_per_hour = 85,
	    [LocalDescription(typeof(Resources), "hunit086")]
        short_tons_per_day = 86,
	    [LocalDescription(typeof(Resources), "hunit087")]
        long_tons_per_hour = 87,
	    [LocalDescription(typeof(Resources), "hunit088")]
        long_tons_per_day = 88,
	    [LocalDescription(typeof(Resources), "hunit089")]
        deka_therm = 89,
	    /// <summary>
	    /// Codes 90 to 99 are density units, and 100 to 109 are named concentration scales such as
	    /// degrees Brix and proof.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit090")]
        specific_gravity_units = 90,
	    [LocalDescription(typeof(Resources), "hunit091")]
        grams_per_cubic_centimeter = 91,
	    [LocalDescription(typeof(Resources), "hunit092")]
        kilograms_per_cubic_meter = 92,
	    [LocalDescription(typeof(Resources), "hunit093")]
        pounds_per_gallon = 93,
	    [LocalDescription(typeof(Resources), "hunit094")]
        pounds_per_cubic_foot = 94,
	    [LocalDescription(typeof(Resources), "hunit095")]
        grams_per_millimeter = 95,
	    [LocalDescription(typeof(Resources), "hunit096")]
        kilograms_per_liter = 96,
	    [LocalDescription(typeof(Resources), "hunit097")]
        grams_per_liter = 97,
	    [LocalDescription(typeof(Resources), "hunit098")]
        pounds_per_cubic_inch = 98,
	    [LocalDescription(typeof(Resources), "hunit099")]
        short_tons_per_cubic_yard = 99,
	    [LocalDescription(typeof(Resources), "hunit100")]
        degrees_twaddell = 100,
	    [LocalDescription(typeof(Resources), "hunit101")]
        degrees_brix = 101,
	    [LocalDescription(typeof(Resources), "hunit102")]
        degrees_baume_heavy = 102,
	    [LocalDescription(typeof(Resources), "hunit103")]
        degrees_baume_light = 103,
	    [LocalDescription(typeof(Resources), "hunit104")]
        degrees_API = 104,
	    [LocalDescription(typeof(Resources), "hunit105")]
        percent_solids_per_weight = 105,
	    [LocalDescription(typeof(Resources), "hunit106")]
        percent_solids_per_volume = 106,
	    [LocalDescription(typeof(Resources), "hunit107")]
        degrees_balling = 107,
	    [LocalDescription(typeof(Resources), "hunit108")]
        proof_per_volume = 108,
	    [LocalDescription(typeof(Resources), "hunit109")]
        proof_per_mass = 109,
	    /// <summary>
	    /// Codes 110 to 113 add volumes, 114 to 116 linear speeds and 117 to 119 rotational speeds.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit110")]
        bushels = 110,
	    [LocalDescription(typeof(Resources), "hunit111")]
        cubic_yards = 111,
	    [LocalDescription(typeof(Resources), "hunit112")]
        cubic_feet = 112,
	    [LocalDescription(typeof(Resources), "hunit113")]
        cubic_inches = 113,
	    [LocalDescription(typeof(Resources), "hunit114")]
        inches_per_second = 114,
	    [LocalDescription(typeof(Resources), "hunit115")]
        inches_per_minute = 115,
	    [LocalDescription(typeof(Resources), "hunit116")]
        feet_per_minute = 116,
	    [LocalDescription(typeof(Resources), "hunit117")]
        degrees_per_second = 117,
	    [LocalDescription(typeof(Resources), "hunit118")]
        revolutions_per_second = 118,
	    [LocalDescription(typeof(Resources), "hunit119")]
        revolutions_per_minute = 119,
	    [LocalDescription(typeof(Resources), "hunit120")]
        meters_per_hour = 120,
	    /// <summary>
	    /// Codes 121 to 123 are flows at normal or standard conditions; the matching totals without
	    /// a time base are 166 to 168.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit121")]
        normal_cubic_meter_per_hour = 121,
	    [LocalDescription(typeof(Resources), "hunit122")]
        normal_liter_per_hour = 122,
	    [LocalDescription(typeof(Resources), "hunit123")]
        standard_cubic_feet_per_minute = 123,
	    [LocalDescription(typeof(Resources), "hunit124")]
        liquid_barrel = 124,
	    [LocalDescription(typeof(Resources), "hunit125")]
        ounce = 125,
	    [LocalDescription(typeof(Resources), "hunit126")]
        foot_pound_horse = 126,
	    /// <summary>
	    /// Power units are spread over 127, 129 and 140 to 142, and energy units over 89, 128, 162,
	    /// 164 and 165.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit127")]
        kilo_watt = 127,
	    [LocalDescription(typeof(Resources), "hunit128")]
        kilo_watt_hour = 128,
	    [LocalDescription(typeof(Resources), "hunit129")]
        horsepower = 129,
	    [LocalDescription(typeof(Resources), "hunit130")]
        cubic_feet_per_hour = 130,
	    [LocalDescription(typeof(Resources), "hunit131")]
        cubic_meters_per_minute = 131,
	    [LocalDescription(typeof(Resources), "hunit132")]
        barrels_per_second = 132,
	    [LocalDescription(typeof(Resources), "hunit133")]
        barrels_per_minute = 133,
	    [LocalDescription(typeof(Resources), "hunit134")]
        barrels_per_hour = 134,
	    [LocalDescription(typeof(Resources), "hunit135")]
        barrels_per_day = 135,
	    [LocalDescription(typeof(Resources), "hunit136")]
        gallons_per_hour = 136,
	    [LocalDescription(typeof(Resources), "hunit137")]
        imperial_gallons_per_second = 137,
	    [LocalDescription(typeof(Resources), "hunit138")]
        liters_per_hour = 138,
	    [LocalDescription(typeof(Resources), "hunit139")]
        parts_per_million = 139,
	    [LocalDescription(typeof(Resources), "hunit140")]
        mega_calorie_per_hour = 140,
	    [LocalDescription(typeof(Resources), "hunit141")]
        mega_joule_per_hour = 141,
	    [LocalDescription(typeof(Resources), "hunit142")]
        british_thermal_unit_per_hour = 142,
	    [LocalDescription(typeof(Resources), "hunit143")]
        degrees = 143,
	    [LocalDescription(typeof(Resources), "hunit144")]
        radian = 144,
	    /// <summary>
	    /// Code 145 adds a water-column pressure referenced to 60 °F; it sits between angle and
	    /// concentration units because members are declared in ascending code order throughout, the
	    /// same order Enum.GetValues returns.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit145")]
        inches_of_water_per_60_degress_F = 145,
	    [LocalDescription(typeof(Resources), "hunit146")]
        micrograms_per_liter = 146,
	    [LocalDescription(typeof(Resources), "hunit147")]
        micrograms_per_cubic_meter = 147,
	    [LocalDescription(typeof(Resources), "hunit148")]
        percent_consistency = 148,
	    [LocalDescription(typeof(Resources), "hunit149")]
        volume_percent = 149,
	    [LocalDescription(typeof(Resources), "hunit150")]
        percent_steam_quality = 150,
	    [LocalDescription(typeof(Resources), "hunit151")]
        feet_in_sixteeenths = 151,
	    [LocalDescription(typeof(Resources), "hunit152")]
        cubic_feet_per_pound = 152,
	    [LocalDescription(typeof(Resources), "hunit153")]
        picofarads = 153,
	    [LocalDescription(typeof(Resources), "hunit154")]
        mililiters_per_liter = 154,
	    /// <summary>
	    /// Code 155 is followed directly by 160, so values 156 to 159 have no member:
	    /// (HartUnits)157 is a legal cast whose ToString() is "157" and for which Enum.IsDefined
	    /// returns false.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit155")]
        microliters_per_liter = 155,

	    /// <summary>
	    /// Resource keys stay aligned with the code in this block too; for example percent_plato at
	    /// 160 uses hunit160.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit160")]
	    percent_plato = 160,
	    [LocalDescription(typeof(Resources), "hunit161")]
	    percent_lower_explosion_level = 161,
	    [LocalDescription(typeof(Resources), "hunit162")]
	    mega_calorie = 162,
	    [LocalDescription(typeof(Resources), "hunit163")]
	    kohms = 163,
	    [LocalDescription(typeof(Resources), "hunit164")]
	    mega_joule = 164,
	    [LocalDescription(typeof(Resources), "hunit165")]
	    british_thermal_unit = 165,
	    [LocalDescription(typeof(Resources), "hunit166")]
	    normal_cubic_meter = 166,
	    [LocalDescription(typeof(Resources), "hunit167")]
	    normal_liter = 167,
	    [LocalDescription(typeof(Resources), "hunit168")]
	    standard_cubic_feet = 168,
	    /// <summary>
	    /// After 169 the next member is 235, leaving 170 to 234 undefined.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit169")]
        parts_per_billion = 169,

	    /// <summary>
	    /// Codes 235 to 239 add a daily flow, a volume, a pressure and two water-column pressures
	    /// referenced to 4 °C.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit235")]
        gallons_per_day = 235,
	    [LocalDescription(typeof(Resources), "hunit236")]
        hectoliters = 236,
	    [LocalDescription(typeof(Resources), "hunit237")]
        megapascals = 237,
	    [LocalDescription(typeof(Resources), "hunit238")]
        inches_of_water_per_4_degress_C = 238,
	    [LocalDescription(typeof(Resources), "hunit239")]
        millimeters_of_water_per_4_degress_C = 239,
	    /// <summary>
	    /// Codes 240 and 241 are two separate special-unit slots; 242 to 249 are undefined before
	    /// the reserved markers.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit240")]
        Customer_Special_Units_1 = 240,
	    [LocalDescription(typeof(Resources), "hunit241")]
        Customer_Special_Units_2 = 241,
	    /// <summary>
	    /// Codes 250 to 253 are markers rather than units; None is 251, not 0, so a
	    /// default-initialised HartUnits field holding 0 is neither None nor Unknown.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit250")]
        Not_Used = 250,
	    [LocalDescription(typeof(Resources), "hunit251")]
        None = 251,
	    [LocalDescription(typeof(Resources), "hunit252")]
        Unknown = 252,
	    /// <summary>
	    /// Special is the highest code at 253, so every member fits in a byte; casting a byte above
	    /// 253, or one in a gap, still compiles and gives an undefined value.
	    /// </summary>
	    [LocalDescription(typeof(Resources), "hunit253")]
        Special = 253
    }
}
