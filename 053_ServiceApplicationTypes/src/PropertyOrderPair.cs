using System;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Имя свойства и его порядок для PropertySorter: сортируется по порядку, затем по имени.
    /// </summary>
    public class PropertyOrderPair : IComparable
    {
        private int _order;
        private string _name;

        public PropertyOrderPair(string name, int order)
        {
            _order = order;
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        public int CompareTo(object obj)
        {
            PropertyOrderPair other = (PropertyOrderPair)obj;
            if (other._order == _order)
            {
                return string.Compare(_name, other._name);
            }
            return _order.CompareTo(other._order);
        }
    }
}
