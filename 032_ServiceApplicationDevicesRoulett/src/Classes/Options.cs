using System;

namespace ServiceApplication.Devices.Roulette.Classes
{
    /// <summary>
    /// Настройки окна виртуальной рулетки
    /// </summary>
    public class Options : MarshalByRefObject
    {
        private bool mTopMost;
        private double mInstability;

        public Options()
        {
            mTopMost = false;
            mInstability = 0;
        }

        /// <summary>
        /// Окно поверх всех окон
        /// </summary>
        public bool TopMost
        {
            get { return mTopMost; }
            set { mTopMost = value; }
        }

        /// <summary>
        /// Нестабильность показаний, % от диапазона
        /// </summary>
        public double Instability
        {
            get { return mInstability; }
            set { mInstability = value; }
        }
    }
}
