/*
 * Lets derived data classes keep their values outside themselves. A subclass raises GetValue or
 * SetValue with a value name, and whichever handler is subscribed supplies or stores the data,
 * while ValueChanged announces edits. The typed CallGetValue overloads share one pattern: build
 * GetValueEventArgs for the name, raise the event, and convert args.Data only if a handler set
 * Exists; otherwise they return false with a fallback value. GetName derives that name from an
 * accessor's MethodBase. Deriving from MarshalByRefObject lets instances be used by reference
 * across application-domain boundaries.
 */
using System;

namespace ServiceApplication.Check.Common
{
    public class InfoBase : MarshalByRefObject
    {
        public event EventHandler ValueChanged;
        public event EventHandler<GetValueEventArgs> GetValue;
        public event EventHandler<SetValueEventArgs> SetValue;

        protected void CallValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns Data as is. With no subscriber, or when no handler sets Exists, the result is
        /// false and data is null.
        /// </summary>
        protected bool CallGetValue(string name, out object data)
        {
            bool result = false;
            data = null;
            if (GetValue != null)
            {
                GetValueEventArgs args = new GetValueEventArgs(name);
                GetValue(this, args);
                if (args.Exists)
                {
                    data = args.Data;
                    result = true;
                }
            }
            return result;
        }

        protected bool CallGetValue(string name, out string data)
        {
            bool result = false;
            // Convert.ToString turns a found null into an empty string, so a found null and a
            // missing value give the same text and differ only in the return value.
            data = String.Empty;
            if (GetValue != null)
            {
                GetValueEventArgs args = new GetValueEventArgs(name);
                GetValue(this, args);
                if (args.Exists)
                {
                    data = Convert.ToString(args.Data);
                    result = true;
                }
            }
            return result;
        }

        protected bool CallGetValue(string name, out Guid data)
        {
            bool result = false;
            data = Guid.Empty;
            if (GetValue != null)
            {
                GetValueEventArgs args = new GetValueEventArgs(name);
                GetValue(this, args);
                if (args.Exists)
                {
                    // Data is read as text and parsed, so it must be a Guid or a string in a Guid
                    // format, or the Guid constructor throws.
                    data = new Guid(Convert.ToString(args.Data));
                    result = true;
                }
            }
            return result;
        }

        protected bool CallGetValue(string name, out DateTime data)
        {
            bool result = false;
            // Unlike the other overloads, the fallback here is the current time rather than a
            // fixed value.
            data = DateTime.Now;
            if (GetValue != null)
            {
                GetValueEventArgs args = new GetValueEventArgs(name);
                GetValue(this, args);
                if (args.Exists)
                {
                    data = Convert.ToDateTime(args.Data);
                    result = true;
                }
            }
            return result;
        }

        protected bool CallGetValue(string name, out double data)
        {
            bool result = false;
            data = Double.NaN;
            if (GetValue != null)
            {
                GetValueEventArgs args = new GetValueEventArgs(name);
                GetValue(this, args);
                if (args.Exists)
                {
                    data = Convert.ToDouble(args.Data);
                    result = true;
                }
            }
            return result;
        }

        protected bool CallGetValue(string name, out int data)
        {
            bool result = false;
            data = 0;
            if (GetValue != null)
            {
                GetValueEventArgs args = new GetValueEventArgs(name);
                GetValue(this, args);
                if (args.Exists)
                {
                    // Convert.ToInt32 rounds fractional numbers to even: 2.5 becomes 2 and 3.5
                    // becomes 4.
                    data = Convert.ToInt32(args.Data);
                    result = true;
                }
            }
            return result;
        }

        protected bool CallGetValue(string name, out bool data)
        {
            bool result = false;
            data = false;
            if (GetValue != null)
            {
                GetValueEventArgs args = new GetValueEventArgs(name);
                GetValue(this, args);
                if (args.Exists)
                {
                    data = Convert.ToBoolean(args.Data);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true as soon as any handler is attached; it does not report whether a handler
        /// stored the value.
        /// </summary>
        protected bool CallSetValue(string name, object data)
        {
            bool result = false;
            if (SetValue != null)
            {
                SetValue(this, new SetValueEventArgs(name, data));
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Maps an accessor's MethodBase to its property name, so get_Caption or set_Caption
        /// becomes Caption; other method names pass through unchanged.
        /// </summary>
        protected string GetName(System.Reflection.MethodBase method)
        {
            string name = method.Name;
            if (name.StartsWith("get_"))
                name = name.Replace("get_", "");
            if (name.StartsWith("set_"))
                name = name.Replace("set_", "");
            return name;
        }

        /// <summary>
        /// Does nothing in this class. It is virtual so that a subclass can fill its empty values
        /// from defaultData.
        /// </summary>
        public virtual void FillEmptyFromDefault(InfoBase defaultData)
        {
        }
    }
}
