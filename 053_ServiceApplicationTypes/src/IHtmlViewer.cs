namespace ServiceApplication.Types
{
    /// <summary>
    /// Рисует HTML с использованием XML и XSL.
    /// </summary>
    public interface IHtmlViewer
    {
        /// <summary>
        /// Displays xml transformed by xsl in a window titled title, with both passed as strings
        /// and not as file paths.
        /// </summary>
        void ShowXmlXsl(string title, string xml, string xsl);
    }
}
