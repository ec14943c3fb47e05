// Stand-in for Microsoft Enterprise Library's Validation Application Block, written from this
// library's calls: only the members those calls use.
namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>
    /// One finding of a validation: what is wrong, the value it concerns, and the key and tag
    /// that sort it.
    /// </summary>
    public class ValidationResult
    {
        #region Constructor(s)

        /// <summary>
        /// Creates a result. The validator is not kept.
        /// </summary>
        public ValidationResult(string message, object target, string key, string tag, Validator validator)
        {
            Message = message;
            Target = target;
            Key = key;
            Tag = tag;
        }

        #endregion

        #region Properties

        public string Message { get; }

        public object Target { get; }

        public string Key { get; }

        public string Tag { get; }

        #endregion
    }
}
