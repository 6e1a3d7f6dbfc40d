/*
 * Two update flags; ufUnknow is zero, the enum's default value.
 */
namespace UpdateChecker
{
    public enum UpdateFlags
    {
        ufUnknow,
        ufUpdate
    }
}
