using ServiceApplication.Types;

namespace ServiceApplication.Devices.m515sa.Classes
{
    /// <summary>
    /// Переменные калибратора: измеряемое давление (кПа, в единицах модуля).
    /// </summary>
    public class Variables
    {
        public Variables()
        {
            Pmeas = new Variable(Variable.PressureId, "Pmeas", "Давление", new HartUnits[] { HartUnits.kilopascals });
        }

        public Variable Pmeas { get; set; }
    }
}
