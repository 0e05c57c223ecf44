using System;

namespace ServiceApplication.Types.Classes;

/// <summary>
/// Класс аргументов для события с параметром
/// </summary>
public class ParametrizedEventArgs<TParameter> : EventArgs
{
    /// <summary>
    /// Readonly, so the parameter cannot change after the event is raised.
    /// </summary>
    private readonly TParameter mParameter;

    public TParameter Parameter
    {
        get { return mParameter; }
    }

    public ParametrizedEventArgs(TParameter parameter)
    {
        mParameter = parameter;
    }

}
