namespace BatchProcess.Core.Reports
{
    /// <summary>
    /// Defines the list of different HTML Headers
    /// </summary>
    public enum HtmlHeaderType
    {
        /// <summary>
        /// Defines an Html Strict document type
        /// </summary>
        HtmlStrict,

        /// <summary>
        /// Defines an Html Transitional document type
        /// </summary>
        HtmlTransitional,

        /// <summary>
        /// Defines an Html Transitional document type
        /// </summary>
        HtmlTransitionalLoose,

        /// <summary>
        /// Defines an Html FrameSet document type
        /// </summary>
        HtmlFrameSet,

        /// <summary>
        /// Defines an XHTML Strict document type
        /// </summary>
        XHtmlStrict,

        /// <summary>
        /// Defines an XHTML Transitional document type
        /// </summary>
        XHtmlTransitional,

        /// <summary>
        /// Defines an XHTML FrameSet document type
        /// </summary>
        XHtmlFrameSet,

        /// <summary>
        /// Defines an HTML 3.2 Final document type
        /// </summary>
        Html32Final,

        /// <summary>
        /// Defines an HTML IETF document type
        /// </summary>
        IETFHtml
    }
}
