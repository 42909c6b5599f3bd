namespace VideoOS.Keyboards.KeyboardPluginBase
{
    /// <summary>
    /// Kinds of input a key command comes from.
    /// </summary>
    public class KeyCommandType
    {
        public enum CommandType
        {
            Button,
            Analog
        }
    }
}
