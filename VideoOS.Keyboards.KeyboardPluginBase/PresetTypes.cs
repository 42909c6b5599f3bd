/*
 * Two preset operations; SetPreset is 0 and the default value.
 */
namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public enum PresetTypes
    {
        SetPreset,
        GotoPreset
    }
}
