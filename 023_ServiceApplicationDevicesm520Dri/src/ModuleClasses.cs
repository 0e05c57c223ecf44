// The module's memory classes are those of the 518 module (021), under the names this driver uses;
// the byte-array conversions are the signal board's (033).
global using DataBytes = ServiceApplication.Devices.m518module.Classes.DataBytes;
global using ModuleInfo = ServiceApplication.Devices.m518module.Classes.ModuleInfo;
global using ModuleCustomInfo = ServiceApplication.Devices.m518module.Classes.CustomModuleInfo;
global using ModuleRangesList = ServiceApplication.Devices.m518module.Classes.RangesList;
global using XmlDataHelper = ServiceApplication.Devices.m518module.Classes.XmlDataHelper;
global using BitConverterArrays = ServiceApplication.Devices.SignalsBoard.BitConverterArrays;
