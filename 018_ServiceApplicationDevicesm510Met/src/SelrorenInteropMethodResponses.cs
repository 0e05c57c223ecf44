/*
 * Wraps a native FunctionResultTypes code in read-only objects. MethodResponse derives success,
 * connection validity and a text description. MethodResponseArgs adds a value returned by the same
 * call, and MeasureResponse also records the subrange of a reading.
 */
using System;

namespace ServiceApplication.Devices.m510.MetrologyPart
{
    public class MethodResponse
    {
        private readonly bool mIsSuccess;
        private readonly String mDescription;
        private readonly bool mIsConnectionValid;

        public bool IsSuccess
        {
            get
            {
                return mIsSuccess;
            }
        }

        public String Description
        {
            get
            {
                return mDescription;
            }
        }

        public bool IsConnectionValid
        {
            get
            {
                return mIsConnectionValid;
            }
        }

        internal MethodResponse(FunctionResultTypes functionResultType)
        {
            // Only ConnectionError and ComPortError mark the connection invalid. InvalidArgument
            // or IncorrectSerialKey, for example, fail the call while IsConnectionValid stays
            // true.
            mIsConnectionValid = functionResultType != FunctionResultTypes.ConnectionError &&
                                 functionResultType != FunctionResultTypes.ComPortError;

            mIsSuccess = functionResultType == FunctionResultTypes.Success;
            // ConvertToString throws NotImplementedException for a code without a Description,
            // which would abort construction.
            mDescription = MetrologyPartEnumConverter.ConvertToString(functionResultType);            
        }
    }

    public class MethodResponseArgs<TArgument> : MethodResponse
    {
        private readonly TArgument mArgument;

        public TArgument Argument
        {
            get
            {
                return mArgument;
            }
        }

        internal MethodResponseArgs(TArgument argument, FunctionResultTypes functionResultType)
            : base(functionResultType)
        {
            mArgument = argument;
        }
    }

    public class MeasureResponse<TArgument> : MethodResponseArgs<TArgument>
    {
        /// <summary>
        /// Held as Object so one class serves all three subrange enums; a caller casts it back, for
        /// example to VoltageSubrangeTypes for a Voltage reading.
        /// </summary>
        private readonly Object mSubrange;

        public Object Subrange
        {
            get
            {
                return mSubrange;
            }
        }

        internal MeasureResponse(TArgument argument, FunctionResultTypes functionResultType, Object subrange)
            : base(argument, functionResultType)
        {
            mSubrange = subrange;
        }
    }
}
