/*
 * Holds a shared, writable default module number that starts at one.
 */
namespace ServiceApplication.Devices.PACE5000.Driver {
    static class Defaults {
        public static int ModuleNumber = 1;
    }
}
