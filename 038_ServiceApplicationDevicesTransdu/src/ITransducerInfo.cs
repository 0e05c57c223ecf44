using ServiceApplication.Hart;

namespace ServiceApplication.Devices.Transducer
{
    /// <summary>
    /// Параметры электрического выхода, которые редактирует ControlTransducerInfo:
    /// их имеют датчик давления и уровнемер (031), поэтому панель у них одна.
    /// </summary>
    public interface ITransducerInfo
    {
        TransducerSignalType SignalType { get; set; }
        double FirstSignalValue { get; set; }
        double LastSignalValue { get; set; }
        double Resistance { get; set; }
        double PowerSupplyVoltage { get; set; }
    }
}
