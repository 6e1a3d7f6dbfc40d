/*
 * File kinds numbered from zero; ftUnknow is the default value.
 */
namespace UpdateChecker
{
    public enum FileTypes
    {
        ftUnknow,
        ftExe,
        ftDll,
        ftTxt,
        ftDatabase,
        ftIni,
        ftRegistry,
        ftZip
    }
}
