/*
 * Groups the units of one measured quantity under a type Guid, mapping each unit to its factor
 * relative to a common base unit for UnitsConvertor. Units can be given as two matching arrays or
 * as an alternating list of units and numbers.
 */
using System;
using System.Collections.Generic;

namespace ServiceApplication.Types
{
    public class UnitsClass
    {
        Dictionary<HartUnits, double> mUnitsDictionary;
        private Guid mTypeId;

        public UnitsClass()
        {
            mUnitsDictionary = new Dictionary<HartUnits, double>();
            mTypeId = Guid.Empty;
        }

        public UnitsClass(Guid typeId)
            : this()
        {
            this.mTypeId = typeId;
        }
        
        public UnitsClass(Guid typeId, HartUnits[] units, Double[] coeffs)
            : this(typeId)
        {
            // Mismatched lengths throw. A unit given twice also throws, from Dictionary.Add.
            if (units.Length != coeffs.Length)
                throw new ArgumentException("Размеры массивов единиз измерения и коэффициентов не соответствуют друг другу");
            for (int i = 0; i < units.Length; i++)
                this.mUnitsDictionary.Add(units[i], coeffs[i]);
        }

        public UnitsClass(Guid typeId, params Object[] data)
            : this(typeId)
        {
            // The even-count check runs before items are sorted by kind, so an unusable item is
            // caught only by the count comparison below.
            if (data.Length % 2 != 0)
                throw new ArgumentException("Нечётное количество данных. Количество единиц измерения и коэффициентов должно совпадать");
            List<HartUnits> units = new List<HartUnits>();
            List<Double> coeffs = new List<double>();

            double value;
            // Items are sorted by kind rather than position. HartUnits values go to units,
            // anything parsing as a double goes to coeffs, and other items are dropped. For
            // (millibars, 100, bars, 100000), this pairs millibars with 100 and bars with 100000.
            foreach (Object obj in data)
                if (obj is HartUnits)
                    units.Add((HartUnits)obj);
                else if (Double.TryParse(Convert.ToString(obj), out value))
                    coeffs.Add(value);

            if (units.Count != coeffs.Count)
                throw new ArgumentException("Размеры массивов единиз измерения и коэффициентов не соответствуют друг другу");
            for (int i = 0; i < units.Count; i++)
                this.mUnitsDictionary.Add(units[i], coeffs[i]);
        }

        /// <summary>
        /// Returns the live dictionary, so callers' changes alter later conversions.
        /// </summary>
        public Dictionary<HartUnits, double> UnitsDictionary
        {
            get { return mUnitsDictionary; }
        }

        public Guid TypeId
        {
            get { return mTypeId; }
        }
    }
}
