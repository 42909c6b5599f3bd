/*
 * Two auxiliary command kinds, AuxOn and AuxOff, numbered 0 and 1.
 */
namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public enum AuxTypes
    {
        AuxOn,
        AuxOff
    }
}
