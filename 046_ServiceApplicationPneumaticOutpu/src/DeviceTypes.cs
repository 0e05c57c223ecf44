/*
 * Supplies fixed identifiers for four device types as static properties. Each getter parses its
 * string into a new Guid on every call. Guid compares by value, so the results can be matched with
 * == or Equals.
 */
namespace ServiceApplication.PneumaticOutputCheck
{
    using System;

    public class DeviceTypes
    {
        public static Guid ManometerIndustrial
        {
            get
            {
                return new Guid("210b23cb-240b-41cf-a815-f22b8f7f5df2");
            }
        }

        public static Guid ManometerStandart
        {
            get
            {
                return new Guid("7f04fa56-3f9d-41d4-943f-4f9c20e2dc26");
            }
        }

        public static Guid Transducer
        {
            get
            {
                return new Guid("ad48ca37-563c-453d-987d-62ebbb4b5842");
            }
        }

        public static Guid PressureRelay
        {
            get
            {
                return new Guid("ebefdb9f-cdec-4fe0-9783-58e244436e85");
            }
        }

    }
}
