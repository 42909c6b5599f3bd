/*
 * Builds a pair of joined pseudo-terminals with socat for serial tests. The plug-in opens PortName
 * as its port, while a background thread reads the other end into a shared byte list. Receives
 * polls a locked snapshot of that list for a byte sequence for up to five seconds. Dispose kills
 * socat before closing the keyboard end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace KeyboardPlugins.Tests
{
    /// <summary>
    /// A serial line made of two pseudo-terminals joined by socat: the plug-in opens PortName as
    /// its serial port, and the test reads what reaches the keyboard's end.
    /// </summary>
    public sealed class SerialLine : IDisposable
    {
        private readonly Process _socat;
        private readonly FileStream _keyboardEnd;
        private readonly List<byte> _received = new List<byte>();

        public SerialLine()
        {
            // A new folder for each instance keeps the link names of different lines apart.
            string folder = Path.Combine(Path.GetTempPath(), "serial-line-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            PortName = Path.Combine(folder, "port");
            string keyboard = Path.Combine(folder, "keyboard");
            _socat = Process.Start(new ProcessStartInfo("socat",
                string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", PortName, keyboard)) { UseShellExecute = false });
            // The wait's result is not checked; if the links are still missing, opening the
            // keyboard end below throws.
            SpinWait.SpinUntil(() => File.Exists(PortName) && File.Exists(keyboard), 5000);
            // A buffer size of 1 makes the FileStream pass reads and writes straight through
            // without its own buffering.
            _keyboardEnd = new FileStream(keyboard, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            // A background thread does not keep the test process alive.
            new Thread(Read) { IsBackground = true }.Start();
        }

        public string PortName { get; private set; }

        public byte[] Received
        {
            // ToArray gives a copy taken under the lock, so callers can search it while the reader
            // keeps appending.
            get { lock (_received) return _received.ToArray(); }
        }

        /// <summary>Whether the keyboard's end receives these bytes in a row within a few seconds.</summary>
        public bool Receives(params byte[] bytes)
        {
            return SpinWait.SpinUntil(() => IndexOf(Received, bytes) >= 0, 5000);
        }

        public bool Receives(string text)
        {
            return Receives(System.Text.Encoding.ASCII.GetBytes(text));
        }

        private static int IndexOf(byte[] data, byte[] bytes)
        {
            // An empty sequence matches at index 0, so Receives with no bytes succeeds at once.
            for (int i = 0; i + bytes.Length <= data.Length; i++)
            {
                if (data.Skip(i).Take(bytes.Length).SequenceEqual(bytes))
                {
                    return i;
                }
            }
            return -1;
        }

        private void Read()
        {
            byte[] buffer = new byte[256];
            try
            {
                int count;
                while ((count = _keyboardEnd.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Only the count bytes actually read are added, because the rest of the buffer
                    // holds data from earlier reads.
                    lock (_received) _received.AddRange(buffer.Take(count));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            // socat is stopped first, and the keyboard end is closed only after socat has exited.
            _socat.Kill();
            _socat.WaitForExit();
            _keyboardEnd.Dispose();
        }
    }
}
