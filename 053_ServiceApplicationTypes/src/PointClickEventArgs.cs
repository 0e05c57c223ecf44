using System;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Определяет аргументы для передачи в обработчик события щелчка по точке
    /// </summary>
    public class PointClickEventArgs : EventArgs
    {
        /// <summary>
        /// Indexes of the clicked points; the array is stored as given, not copied.
        /// </summary>
        private Int32[] mIndexes;

        public PointClickEventArgs(Int32[] indexes)
        {
            this.mIndexes = indexes;
        }

        public Int32[] Indexes
        {
            get { return this.mIndexes; }
        }
    }
}
