/*
 * Holds two integer code bounds, 500000 and 16267216, as private constants.
 */
namespace ServiceApplication.Devices.m518module.Classes {
    public static class Calculator {
        private const int MinimumCode = 500000;
        private const int MaximumCode = 16267216;
    }
}
