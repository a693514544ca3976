namespace Shuttle.Auditing.Localisation
{
    /// <summary>
    /// Message texts of the auditing parts; the numbered ones are format strings.
    /// </summary>
    public static class AuditingResources
    {
        public const string MessageTypeRequired = "A message audit requires a message type.";
        public const string MessageAuditItemNameRequired = "Every message audit item requires a name.";

        /// <summary>
        /// {0} item name, {1} value, {2} type code.
        /// </summary>
        public const string CannotGetNumericValue = "Cannot get a numeric value from item '{0}' with value '{1}' of type '{2}'.";
        public const string CannotGetDateTimeValue = "Cannot get a date/time value from item '{0}' with value '{1}' of type '{2}'.";

        /// <summary>
        /// {0} criterion name, {1} search field, {2} operator, {3} the operators allowed.
        /// </summary>
        public const string InvalidOperatorException = "Criterion '{0}' on field '{1}' may not use operator '{2}'; allowed: {3}.";
    }
}
