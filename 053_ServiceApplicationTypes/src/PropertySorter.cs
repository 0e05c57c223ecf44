/*
 * Orders the properties shown for an expandable object by PropertyOrderAttribute. GetProperties
 * pairs each property name with its attribute's Order, sorts the pairs, and hands the sorted names
 * to PropertyDescriptorCollection.Sort, which returns the descriptors in that order.
 */
using System;
using System.ComponentModel;

namespace ServiceApplication.Types
{
    public class PropertySorter: ExpandableObjectConverter
    {
        /// <summary>
        /// Returning true tells the property grid to call GetProperties below for the nested
        /// object.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
                                                                   Object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection collection = TypeDescriptor.GetProperties(value, attributes);
            System.Collections.ArrayList orderedNames = new System.Collections.ArrayList();
            foreach(PropertyDescriptor pd in collection)
            {
                Attribute attr = pd.Attributes[typeof(PropertyOrderAttribute)];
                if(attr != null)
                {
                    PropertyOrderAttribute poa = (PropertyOrderAttribute)attr;
                    orderedNames.Add(new PropertyOrderPair(pd.Name, poa.Order));
                }
                else
                {
                    //default order is 0
                    orderedNames.Add(new PropertyOrderPair(pd.Name, 0));
                }
            }

            // The order comes from PropertyOrderPair's own comparison; properties that share an
            // Order, such as all unmarked ones at 0, are placed as that comparison decides.
            orderedNames.Sort();

            //Build a string list of the ordered names.
            System.Collections.ArrayList propertyNames = new System.Collections.ArrayList();
            foreach(PropertyOrderPair pop in orderedNames)
                propertyNames.Add(pop.Name);

            //Pass in the ordered list for the PropertyDescriptorCollection to sort by.
            return collection.Sort((string[])propertyNames.ToArray(typeof(string)));
        }
    }

    //This attribute can be defined on properties.
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        /// <summary>
        /// The value PropertySorter pairs with the property name; properties without this attribute
        /// are given 0.
        /// </summary>
        private int _order;

        //Sets the order
        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }

        public int Order
        {
            get { return _order; }
        }
    }
}
