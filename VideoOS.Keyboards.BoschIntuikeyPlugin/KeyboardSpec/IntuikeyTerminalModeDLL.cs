using System.Runtime.InteropServices;

namespace VideoOS.Keyboards.BoschIntuikeyPlugin.KeyboardSpec
{
    /// <summary>
    /// Calls into the keyboard maker's terminal-mode library, which builds the frames sent to the
    /// Intuikey and parses the packets received from it. Each call returns false when it fails.
    /// </summary>
    internal static class IntuikeyTerminalModeDLL
    {
        private const string LibraryName = "IntuikeyTerminalMode";

        [DllImport(LibraryName)]
        internal static extern bool ExitTerminalMode(ref MessageInfo msgInfo);

        [DllImport(LibraryName)]
        internal static extern bool ClearSoftkeyDisplay(ref MessageInfo msgInfo);

        [DllImport(LibraryName)]
        internal static extern bool ClearStatusDisplay(ref MessageInfo msgInfo);

        [DllImport(LibraryName)]
        internal static extern bool SendAcknowledge(ref MessageInfo msgInfo);

        [DllImport(LibraryName)]
        internal static extern bool DrawBoxOnSoftkey(byte x1, byte y1, byte x2, byte y2, ref MessageInfo msgInfo);

        [DllImport(LibraryName)]
        internal static extern bool PrintSoftKey(IntuikeyCharSet charSet, byte x, byte y, string text, ref MessageInfo msgInfo);

        [DllImport(LibraryName)]
        internal static extern bool PrintStatus(IntuikeyCharSet charSet, byte x, byte y, string text, ref MessageInfo msgInfo);

        internal static bool ParseMessageInfoPacket(MessageInfo msgInfo, ref ResponseInfo responseInfo)
        {
            return ParseMessageInfoPacket(ref msgInfo, ref responseInfo);
        }

        /// <summary>
        /// The packet goes by reference: Mono's marshalling of MessageInfo by value breaks the
        /// runtime's thread state.
        /// </summary>
        [DllImport(LibraryName)]
        private static extern bool ParseMessageInfoPacket(ref MessageInfo msgInfo, ref ResponseInfo responseInfo);
    }
}
