using System;

namespace ServiceApplication.Devices.PressureSensor
{
    /// <summary>
    /// Класс точки нелинейной калибровки возвращаемой датчиком давления
    /// </summary>
    public class NonLinItem: IComparable
    {
        /// <summary>
        /// Задаваемое давление
        /// </summary>
        private double pval;
        /// <summary>
        /// Контрольная точка давления
        /// </summary>
        private double ppt;
        /// <summary>
        /// Измеренное давление
        /// </summary>
        private double vval;

        /// <summary>
        /// Конструктор
        /// </summary>
        public NonLinItem()
        {
            pval=0;
            ppt = 0;
            vval = 0;
        }

        /// <summary>
        /// Копирующий конструктор
        /// </summary>
        /// <param name="nl">Копируемая нелинейность</param>
        public NonLinItem(NonLinItem nl)
        {
            // Copies all three values, so later changes to either item do not affect the other.
            pval = nl.pval;
            ppt = nl.ppt;
            vval = nl.vval;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="pv">Задаваемое давление</param>
        /// <param name="pp">Контрольная точка</param>
        /// <param name="vv">Измеренное давление</param>
        public NonLinItem(double pv,double pp,double vv)
        {
            // Arguments come in the order set, control, measured.
            pval = pv;
            ppt = pp;
            vval = vv;
        }

        /// <summary>
        /// Контрольная точка давления
        /// </summary>
        public double PressurePoint 
        {
            get { return ppt; }
            set { ppt = value; }
        }

        /// <summary>
        /// Задаваемое давление
        /// </summary>
        public double PressureValue 
        {
            get { return pval; }
            set { pval = value; }
        }

        /// <summary>
        /// Измеренное прибором давление
        /// </summary>
        public double MeasuredValue 
        {
            get { return vval; }
            set { vval = value; }
        }

        /// <summary>
        /// Преобразование к строке
        /// </summary>
        public override string ToString()
        {
            // Prints control pressure first, then measured and set pressure, which differs from
            // the constructor argument order.
            return String.Format("P={0} V={1} Pval={2}",ppt,vval,pval);
        }

        #region IComparable Members

        /// <summary>
        /// Orders points by control pressure only, so points with equal control pressure compare as
        /// equal whatever their set or measured values.
        /// </summary>
        public int CompareTo(object obj)
        {
            // Any object that is not a NonLinItem, null included, compares as equal (0) instead of
            // throwing.
            if (obj is NonLinItem)
            {
                NonLinItem nl=obj as NonLinItem;
                // With NaN every comparison below is false, so such a point compares as equal to
                // all others.
                if (this.ppt < nl.ppt)
                    return -1;
                if (this.ppt == nl.ppt)
                    return 0;
                if (this.ppt > nl.ppt)
                    return 1;
            }
            return 0;
        }

        #endregion
    }

}
