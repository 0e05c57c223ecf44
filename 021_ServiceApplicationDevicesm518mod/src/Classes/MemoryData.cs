/*
 * Groups the module's memory image into one module info block, a range list, five Range slots
 * numbered 0 to 4, and custom module info. The constructor creates all eight parts up front, so
 * none of these properties is null unless a caller replaces one.
 */
namespace ServiceApplication.Devices.m518module.Classes {
    public class MemoryData {
        public MemoryData() {
            ModuleInfo = new ModuleInfo();
            RangesList = new RangesList();
            Range0 = new Range();
            Range1 = new Range();
            Range2 = new Range();
            Range3 = new Range();
            Range4 = new Range();
            CustomInfo = new CustomModuleInfo();
        }

        public ModuleInfo ModuleInfo { get; set; }

        public RangesList RangesList { get; set; }

        public Range Range0 { get; set; }

        public Range Range1 { get; set; }

        public Range Range2 { get; set; }

        public Range Range3 { get; set; }

        public Range Range4 { get; set; }

        public CustomModuleInfo CustomInfo { get; set; }
    }
}
