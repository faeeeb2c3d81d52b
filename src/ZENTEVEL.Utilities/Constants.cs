namespace ZENTEVEL.Utilities
{
    /// <summary>
    /// This class holds constant texts of the application
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// First level of the quote look up URL, by language ID
        /// </summary>
        public static readonly string[] QuoteLookUpFirstLevelText = { string.Empty, "quote-lookup" };

        /// <summary>
        /// Actions recorded when a contact is added or updated from a request form
        /// </summary>
        public static readonly string[] CRMContactActionText = { "Contact added from request form", "Contact updated from request form" };

        /// <summary>
        /// Extensions (lower case) of the image files that may be uploaded to the website's image folders
        /// </summary>
        public static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".gif", ".png" };

        /// <summary>
        /// Extensions (lower case) of the files the web server runs or reads as settings, never stored from an upload
        /// </summary>
        public static readonly string[] ScriptExtensions = { ".asp", ".aspx", ".ascx", ".asax", ".ashx", ".asmx", ".axd", ".svc", ".cshtml", ".vbhtml", ".config" };
    }

    /// <summary>
    /// Status of a quote in the CRM
    /// </summary>
    public enum CRMStatus
    {
        /// <summary>
        /// Numbering starts at 1, so an unset CRMStatus (default 0) is not Saved; changing this
        /// number changes what a cast to int gives.
        /// </summary>
        Saved = 1
    }

    /// <summary>
    /// Where a CRM activity comes from
    /// </summary>
    public enum ActivityFrom
    {
        /// <summary>
        /// Also starts at 1, so default(ActivityFrom), which is 0, names no member.
        /// </summary>
        EmailBelvanor = 1
    }
}
