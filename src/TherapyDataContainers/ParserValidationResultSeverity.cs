namespace Zentevik.Obtedex.TherapyDataContainers
{
    /// <summary>
    /// The severity written as a validation result's tag. The smart card validator writes the
    /// upper-case members and the other validators the mixed-case ones, so each tag reads as its
    /// caller wrote it.
    /// </summary>
    public enum ParserValidationResultSeverity
    {
        Info,
        Warning,
        Error,
        WARNING,
        ERROR
    }
}
