/*
 * Select a monitor directly, or step to the previous or next one.
 */
namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public enum SelectMonTypes
    {
        SelectMon,
        PreviousMon,
        NextMon
    }
}
