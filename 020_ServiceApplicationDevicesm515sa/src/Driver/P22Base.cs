/*
 * Declares the driver status codes and the meter's signal choice as uint-backed enums, with every
 * value assigned explicitly.
 */
namespace ServiceApplication.Devices.m515sa.Driver
{
    #region Enumerates
    public enum PKDE :uint
    {
        /// <summary>
        /// Zero means success. Codes 1 to 5 cover handle, port, connection, serial number and
        /// argument faults, and codes 6 to 14 report module and AV states.
        /// </summary>
        Success = 0,               
        InvalidHandle = 1,         
        ComPortError = 2,          
        ConnectionError = 3,       
        IncorrectSerialNo = 4,     
        InvalidArgument = 5,       

        ModuleNotInitialized = 6, 
        ModuleNotConnected = 7,   
        ModuleInvalidSubrange = 8,
        ModuleInternalError = 9,  
        ModuleInvalid = 10,          
        AVNotInitialized = 11,    
        AVNotConnected = 12,      
        AVInternalError = 13,     
        AVInvalid = 14,            
    }

    public enum TPKD501AVMeterSignal : uint 
    {
        MeasureCurrent = 0,   // измеряет ток
        MeasureVoltage = 1,   // измеряет напряжение
    }
    #endregion
}
