namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Шаг обмена с прибором, показываемый в строке состояния (шаг из одного).
    /// </summary>
    public enum ExchangeStatuses
    {
        ExecutedSuccessfully = 0,
        Finished = 1
    }
}
