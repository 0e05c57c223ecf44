/*
 * Holds a HART device's last measurement: process value, units, loop current and range percent.
 */
using ServiceApplication.Types;

namespace ServiceApplication.Hart
{
    /// <summary>Класс, содержащий результат измерений устройства Hart</summary>
    public class MeasureResult
    {
        public float Value { get; private set; }
        public HartUnits Units { get; private set; }
        public float Current { get; private set; }
        public float Percents { get; private set; }

        /// <summary>
        /// Reads before any measurement see zeros and HartUnits.None.
        /// </summary>
        public MeasureResult() {
            Value = 0;
            Units = HartUnits.None;
            Current = 0;
            Percents = 0;
        }

        /// <summary>
        /// Replaces all four values together; HartExchanger.GetMeasures passes 0 current and
        /// percent when its current/percent request fails.
        /// </summary>
        public void SetMeasures(float Value, HartUnits Units, float Current, float Percents)
        {
            this.Value = Value;
            this.Units = Units;
            this.Current = Current;
            this.Percents = Percents;
        }
    }
}
