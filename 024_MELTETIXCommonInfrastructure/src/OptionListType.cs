/*
 * List kinds. CheckList is 0 and therefore the default value, not None (2) or Default (3).
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum OptionListType
    {
        CheckList,
        OptionList,
        None,
        Default
    }
}
