namespace ServiceApplication.PneumaticOutputCheck.Controls
{
    /// <summary>
    /// Returns whether the test passed. The messages must be assigned on every path because the
    /// parameter is out.
    /// </summary>
    public delegate bool TestAction(out string[] messages);
}
