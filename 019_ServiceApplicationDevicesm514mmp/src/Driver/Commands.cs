using ServiceApplication.Core;
using ServiceApplication.Devices.m514mmp.Properties;
using ServiceApplication.Types;
using System;
using System.ComponentModel;

namespace ServiceApplication.Devices.m514mmp.Driver
{
    /// <summary>
    /// Couple type
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum CoupleType
    {
        /// <summary>
        /// R
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeR")]R,
        /// <summary>
        /// S
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeS")]S,
        /// <summary>
        /// B
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeB")]B,
        /// <summary>
        /// J
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeJ")]J,
        /// <summary>
        /// T
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeT")]T,
        /// <summary>
        /// E
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeE")]E,
        /// <summary>
        /// K
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeK")]K,
        /// <summary>
        /// N
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeN")]N,
        /// <summary>
        /// A1
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeA1")]A1,
        /// <summary>
        /// A2
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeA2")]A2,
        /// <summary>
        /// A3
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeA3")]A3,
        /// <summary>
        /// L
        /// </summary>
        [LocalDescription(typeof(Resources),"CoupleTypeL")]L
    }

    /// <summary>
    /// Signal type
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum SignalType
    {
        /// <summary>
        /// None
        /// </summary>
        [LocalDescription(typeof(Resources),"SignalTypeNone")]None,
        /// <summary>
        /// Volt
        /// </summary>
        [LocalDescription(typeof(Resources),"SignalTypeVolt")]Volt,
        /// <summary>
        /// Resistance
        /// </summary>
        [LocalDescription(typeof(Resources),"SignalTypeRes")]Res,
        /// <summary>
        /// Current
        /// </summary>
        [LocalDescription(typeof(Resources),"SignalTypeCurr")]Curr,
        /// <summary>
        /// Термопара
        /// </summary>
        [LocalDescription(typeof(Resources),"SignalTypeTCouple")]TCouple,
        /// <summary>
        /// Термометр сопротивления
        /// </summary>
        [LocalDescription(typeof(Resources),"SignalTypeTRes")]TRes,
        /// <summary>
        /// Термокомпенсация
        /// </summary>
        [LocalDescription(typeof(Resources),"SignalTypeTCJ")]TCJ
    }

    /// <summary>
    /// Command status
    /// </summary>
    public enum CommandStatus
    {
        /// <summary>
        /// Common error
        /// </summary>
        CommonError,
        /// <summary>
        /// Ok
        /// </summary>
        Ok,
        /// <summary>
        /// String too long
        /// </summary>
        StringTooLong,
        /// <summary>
        /// Not connected
        /// </summary>
        NotConnected,
        /// <summary>
        /// Response received
        /// </summary>
        ResponseReceived,
        /// <summary>
        /// Time out
        /// </summary>
        TimeOut,
        /// <summary>
        /// Response parsing error
        /// </summary>
        ResponseParsingError,
        /// <summary>
        /// Command failed
        /// </summary>
        CommandFailed,
        /// <summary>
        /// Invalid argument
        /// </summary>
        InvalidArgument
    }

    /// <summary>
    /// Range
    /// </summary>
    public enum Range
    {
        /// <summary>
        /// Min
        /// </summary>
        MIN,
        /// <summary>
        /// Max
        /// </summary>
        MAX,
        /// <summary>
        /// Def
        /// </summary>
        DEF
    }
    /// <summary>
    /// Resolution
    /// </summary>
    public enum Resolution
    {
        /// <summary>
        /// Min
        /// </summary>
        MIN,
        /// <summary>
        /// Max
        /// </summary>
        MAX,
        /// <summary>
        /// Def
        /// </summary>
        DEF
    }
    /// <summary>
    /// Pair type
    /// </summary>
    public enum PairType
    {
        /// <summary>
        /// Pt1 3910
        /// </summary>
        Pt1_3910,
        /// <summary>
        /// Pt1 385
        /// </summary>
        Pt1_3850,  
        /// <summary>
        /// Cu1 428 0
        /// </summary>
        Cu1_4280,
        /// <summary>
        /// Cu1 426
        /// </summary>
        Cu1_4260,
        /// <summary>
        /// Ni1 617
        /// </summary>
        Ni1_6170,
    } 
}
