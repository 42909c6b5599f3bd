/*
 * Three playback modes: PlayStop, Forward and Reverse, numbered 0 to 2.
 */
namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public enum PlayTypes
    {
        PlayStop,
        Forward,
        Reverse
    }
}
