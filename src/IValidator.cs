using Microsoft.Practices.EnterpriseLibrary.Validation;

namespace Zentevik.Obtedex.TherapyParsing.Validation
{
    /// <summary>
    /// Your basic Validator
    /// </summary>
    public abstract class IValidator<T>
    {

        // Abstract
        public abstract ValidationResults Validate(T obj);

        // Implementation
        public bool IsValid(T obj) { return this.Validate(obj).IsValid; }
    }
}
