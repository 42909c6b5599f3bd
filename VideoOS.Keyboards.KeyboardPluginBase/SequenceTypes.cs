/*
 * Six sequence commands; Begin is 0 and the default value.
 */
namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public enum SequenceTypes
    {
        Begin,
        End,
        Next,
        Previous,
        PreviousSequence,
        NextSequence
    }
}
