/*
 * Select a camera directly, or step to the previous or next one.
 */
namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public enum SelectCamTypes
    {
        SelectCam,
        PreviousCam,
        NextCam
    }
}
