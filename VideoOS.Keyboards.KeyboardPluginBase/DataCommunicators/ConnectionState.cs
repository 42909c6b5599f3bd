namespace VideoOS.Keyboards.KeyboardPluginBase.DataCommunicators
{
    /// <summary>
    /// Codes passed to OnConnectionStateChanged when a communicator's connection opens or closes.
    /// </summary>
    public static class ConnectionState
    {
        public const int Disconnected = 0;
        public const int Connected = 1;
    }
}
