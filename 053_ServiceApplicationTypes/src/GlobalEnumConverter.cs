using System;
using System.Collections.Generic;
using System.Security.Policy;
using System.ComponentModel;

namespace ServiceApplication.Types;
public static class GlobalEnumConverter
{
    /// <summary>
    /// A lazily created cache of TypeDescriptor converters. It has no locking, so it is meant for
    /// use from a single thread.
    /// </summary>
    private static Dictionary<Type, TypeConverter> mConverters;

    /// <summary>
    /// Returns converter of specified Enum type
    /// </summary>
    /// <param name="type">Type of an enum, which convertor should be returned</param>
    /// <returns></returns>
    public static TypeConverter Conv(Type type)
    {
        TypeConverter conv = null;

        if (mConverters == null)
        {
            mConverters = new Dictionary<Type, TypeConverter>();
        }

        // Each type is looked up once; later calls return the cached converter instance.
        if (!mConverters.ContainsKey(type))
        {
            conv = TypeDescriptor.GetConverter(type);
            mConverters.Add(type, conv);
        }
        else
        {
            conv = mConverters[type];
        }

        return conv;
    }
}
