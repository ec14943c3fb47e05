// Stand-in for Microsoft Enterprise Library's Validation Application Block, written from this
// library's calls: only the members those calls use.
namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>
    /// A validator that produced a result. The library only names this type in a result's
    /// constructor, where it always passes null.
    /// </summary>
    public abstract class Validator
    {
    }
}
