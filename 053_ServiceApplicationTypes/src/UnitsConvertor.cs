/*
 * Converts values between units of the same quantity using UnitsClass groups built in the
 * constructor. It multiplies by the source unit's factor and divides by the target's. The static
 * methods share one instance, created on first use and kept after that.
 */
using System;
using System.Collections.Generic;

namespace ServiceApplication.Types
{
    public class UnitsConvertor
    {
        private List<UnitsClass> mData;
        private static UnitsConvertor sStaticConvertor;

        public UnitsConvertor()
        {
            // Factors give the base unit per unit. Pressure uses pascals at 1, and distance uses
            // meters at 1. Current and voltage hold one unit each, so they allow only identity
            // conversions.
            mData = new List<UnitsClass>();
            
            //PRESSURE            
            mData.Add(new UnitsClass(Variable.PressureId, HartUnits.millibars, 100,
                HartUnits.bars, 100000,
                HartUnits.atmospheres, 101325,
                HartUnits.pounds_per_square_inch, 6894.757,
                HartUnits.millimeters_of_water_per_68_degress_F, 9.80665,
                HartUnits.inches_of_water_per_68_degress_F, 249.089,
                HartUnits.feet_of_water_per_68_degress_F, 2989.07,
                HartUnits.kilograms_per_square_centimeter, 98066.5,
                HartUnits.millimeters_of_mercury_per_0_degress_C, 133.322,
                HartUnits.inches_of_mercury_per_0_degrees_C, 3386.39,
                HartUnits.pascals, 1,
                HartUnits.kilopascals, 1000,
                HartUnits.megapascals, 1000000,
                HartUnits.torr, 133.322
            ));

            //CURRENT
            mData.Add(new UnitsClass(Variable.CurrentId, HartUnits.milliamperes, 1));

            //VOLTAGE
            mData.Add(new UnitsClass(Variable.VoltageId, HartUnits.volts, 1));

            //DISTANCE
            mData.Add(new UnitsClass(Variable.DistanceId, HartUnits.meters, 1,
                HartUnits.millimeters, 0.001));
        }

        protected double ConvertInternal(double value, HartUnits fromUnits, HartUnits toUnits)
        {
            // NaN marks a factor not yet found.
            double oldCoefficient = double.NaN, newCoefficient = double.NaN;
            // The group holding fromUnits must also hold toUnits, or an exception names both. If
            // no group holds fromUnits, the NaN check below throws instead.
            foreach (UnitsClass units in mData)
                if (units.UnitsDictionary.ContainsKey(fromUnits))
                {
                    if (units.UnitsDictionary.ContainsKey(toUnits))
                    {
                        oldCoefficient = units.UnitsDictionary[fromUnits];
                        newCoefficient = units.UnitsDictionary[toUnits];
                    }
                    else
                        throw new ArgumentException(String.Format("Преобразование невозможно, т.к. указанные единицы измерения {0} относятся к другому типу, нежели исходные {1}",
                            GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(toUnits),
                            GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(fromUnits)));
                }
            if (double.IsNaN(oldCoefficient) ||
                double.IsNaN(newCoefficient))
                throw new ArgumentException(String.Format("Преобразование невозможно, т.к. указанные единицы измерения {0} или {1} не найдены в списках преобразования.",
                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(toUnits),
                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(fromUnits)));

            // Example: 2 bars to millibars gives 2 * 100000 / 100 = 2000.
            return (value * oldCoefficient) / newCoefficient;
        }

        public static LoadPoint Convert(LoadPoint source, HartUnits toUnits)
        {
            if (sStaticConvertor == null)
                sStaticConvertor = new UnitsConvertor();
            // Returns a new LoadPoint in the target units, taking the value and units from source.
            return new LoadPoint(sStaticConvertor.ConvertInternal(source.Value, source.Units, toUnits), toUnits);
        }

        public static double Convert(double value, HartUnits sourceUnits, HartUnits newUnits)
        {
            if (sStaticConvertor == null)
                sStaticConvertor = new UnitsConvertor();
            return sStaticConvertor.ConvertInternal(value, sourceUnits, newUnits);
        }

        /// <summary>
        /// Uses the first group with a matching Guid and throws for an unknown one. The keys are
        /// copied into a new array in dictionary order.
        /// </summary>
        protected HartUnits[] GetUnitsInternal(Guid typeId)
        {
            UnitsClass targetUnits = null;
            foreach (UnitsClass units in mData)
                if (units.TypeId == typeId)
                {
                    targetUnits = units;
                    break;
                }
            if (targetUnits == null)
                throw new ArgumentException("Указанный тип единиц измерения не определён");
            HartUnits[] newHartUnits = new HartUnits[targetUnits.UnitsDictionary.Keys.Count];
            targetUnits.UnitsDictionary.Keys.CopyTo(newHartUnits, 0);
            return newHartUnits;
        }

        public static HartUnits[] GetUnits(Guid typeId)
        {
            if (sStaticConvertor == null)
                sStaticConvertor = new UnitsConvertor();
            return sStaticConvertor.GetUnitsInternal(typeId);
        }
    }
}
