using System;
using ServiceApplication.Types;

namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// Пакет с информацией о фиксации точки поверки
    /// </summary>
    public class PointFixedEventArgs : EventArgs
    {
        private bool mCheckCompleted;
        private LoadPoint mPoint;

        public PointFixedEventArgs( bool checkCompleted, LoadPoint point )
            : base()
        {
            // The point is kept as passed, so a null point stays null.
            mPoint = point;
            mCheckCompleted = checkCompleted;
        }

        /// <summary>
        /// This overload builds the LoadPoint from a value and its units.
        /// </summary>
        public PointFixedEventArgs( bool checkCompleted, double value, HartUnits units )
        {
            mCheckCompleted = checkCompleted;
            mPoint = new LoadPoint( value, units );
        }

        /// <summary>
        /// Свойство показывающее завершено фиксация точки или будет идти еще одна фиксация 
        /// точки при текущей нагрузке
        /// </summary>
        public bool CheckCompleted
        {
            get { return mCheckCompleted; }
        }

        /// <summary>
        /// Точка поверки
        /// </summary>
        public LoadPoint Point
        {
            get { return mPoint; }
        }
    }
}
