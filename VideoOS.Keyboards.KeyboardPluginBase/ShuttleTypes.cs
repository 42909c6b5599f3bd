/*
 * Two shuttle directions; ShuttleUp is 0 and the default value.
 */
namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public enum ShuttleTypes
    {
        ShuttleUp,
        ShuttleDown
    }
}
