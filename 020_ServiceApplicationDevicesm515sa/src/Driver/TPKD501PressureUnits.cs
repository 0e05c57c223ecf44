/*
 * Lists the pressure units with explicit uint values from 0 to 9, so each unit keeps its number
 * even if the members are reordered.
 */
namespace ServiceApplication.Devices.m515sa.Driver
{
    #region Enumerates
    public enum TPKD501PressureUnits: uint
    {
         kPa = 0,              
         MPa = 1,              
         Pa  = 2,              
         Bar = 3,              
         mBar = 4,             
         mmHg = 5,             
         kgf_m2 = 6,           
         kgf_cm2 = 7,          
         mmH2O = 8,            
         smHg = 9             
    }
    #endregion
}
