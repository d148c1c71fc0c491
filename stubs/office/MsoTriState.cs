// Stand-in for Office's shared types (office.dll): the tri-state that Office's object model reports, with Office's own numbers.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0
    }
}
