/*
 * Four operation kinds; ofAddOrReplace, being zero, is the default.
 */
namespace UpdateChecker
{
    public enum OperateFlags
    {
        ofAddOrReplace,
        ofUpdate,
        ofDelete,
        ofDatabaseExec
    }
}
