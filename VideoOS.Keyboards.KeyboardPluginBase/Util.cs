using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Platform;
using VideoOS.Keyboards.KeyboardPluginBase.Actions;
using VideoOS.RemoteClient.Application.Actions;
using System.IO.Ports;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Security;
using System.Security.Cryptography;
using System.Configuration;

namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public class Util
    {
        /// <summary>
        /// Normalize value
        /// </summary>
        /// <param name="value">value to normalize</param>
        /// <param name="normalizedValueMin">normalized value low</param>
        /// <param name="normalizedValueMax">normalized value high</param>
        /// <param name="valueMin">real value minimum</param>
        /// <param name="valueMax">real value maximum</param>
        /// <returns></returns>
        public static double NormalizeValue(double value,
                                     double normalizedValueMin, double normalizedValueMax,
                                     double valueMin, double valueMax)
        {
            return
              normalizedValueMin +
                (((normalizedValueMax - normalizedValueMin) * (value - valueMin)) /
                    (valueMax - valueMin));
        }

        /// <summary>
        /// Convert input to uint.
        /// </summary>
        /// <param name="input">input text.</param>
        /// <returns></returns>
        public static uint ConvertToUint(byte input)
        {
            uint result = 0;
            try
            {
                result = Convert.ToUInt32(input);
            }
            catch { };
            return result;
        }

        /// <summary>
        /// Gets the negative of given byte.
        /// </summary>
        /// <param name="input">the given byte</param>
        /// <returns>the negative number.</returns>
        public static byte InvertByte(byte input)
        {
            return (byte)(input ^ 0xFF);
        }

        /// <summary>
        /// Determine whether the pattern match in the list start from specified index.
        /// </summary>
        /// <param name="lst">the given list.</param>
        /// <param name="pattern">the byte array to match.</param>
        /// <param name="startindex">the start index of the given list.</param>
        /// <returns></returns>
        public static bool MatchByteArrayInList(List<byte> lst, byte[] pattern, int startindex)
        {
            bool found = true;
            if (lst.Count - startindex < pattern.Length)
                return false;
            for (int i = 0; i < pattern.Length; i++)
            {
                if (pattern[i] != lst[startindex + i])
                {
                    found = false;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Determine whether the pattern exists in the given list.
        /// </summary>
        /// <param name="lst">the given list.</param>
        /// <param name="pattern">the byte array.</param>
        /// <param name="startindex">the start searching position.</param>
        /// <returns>the start index of the pattern. Return -1 if not found.</returns>
        public static int FindPatternInList(List<byte> lst, byte[] pattern, int startindex)
        {
            int found = -1;
            if (lst.Count - startindex < pattern.Length)
                return -1;
            for (int i = startindex; i <= lst.Count - pattern.Length; i++)
            {
                if (MatchByteArrayInList(lst, pattern, i))
                {
                    found = i;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Convert input to integer.
        /// </summary>
        /// <param name="input">input text.</param>
        /// <returns></returns>
        public static int ConvertStringToInt(string input)
        {
            return ConvertStringToInt(input, 0);
        }

        public static int ConvertStringToInt(string input, int defaultVal)
        {
            int result = defaultVal;
            if (!string.IsNullOrEmpty(input))
            {
                try
                {
                    result = Convert.ToInt32(input);
                }
                catch { };
            }
            return result;
        }

        /// <summary>
        /// Convert input to double.
        /// </summary>
        /// <param name="input">input text.</param>
        /// <returns></returns>
        public static double ConvertStringToDouble(string input)
        {
            double result = 0;
            if (!string.IsNullOrEmpty(input))
            {
                try
                {
                    result = Convert.ToDouble(input);
                }
                catch { };
            }
            return result;
        }

        /// <summary>
        /// Convert input to bool.
        /// </summary>
        /// <param name="input">input text.</param>
        /// <returns></returns>
        public static bool ConvertStringToBool(string input)
        {
            return ConvertStringToBool(input, false);
        }

        /// <summary>
        /// Convert input to bool.
        /// </summary>
        /// <param name="input">input text.</param>
        /// <returns></returns>
        public static bool ConvertStringToBool(string input, bool defaultVal)
        {
            bool result = defaultVal;
            if (!string.IsNullOrEmpty(input))
            {
                try
                {
                    result = Convert.ToBoolean(input);
                }
                catch { };
            }
            return result;
        }

        /// <summary>
        /// convert hex string to integer.
        /// </summary>
        /// <param name="hexString">hex string to convert, e.g. "0f2d".</param>
        /// <returns>integer value.</returns>
        public static int ConvertHexToInt(string hexString)
        {
            int result = 0;
            if (!string.IsNullOrEmpty(hexString))
            {
                try
                {
                    result = int.Parse(hexString, NumberStyles.HexNumber);
                }
                catch { };
            }
            return result;
        }

        /// <summary>
        /// Convert to parity.
        /// </summary>
        /// <param name="input">is parity name.</param>
        /// <returns></returns>
        public static Parity ConvertToParity(string input)
        {
            Parity result = Parity.None;
            if (!string.IsNullOrEmpty(input))
            {
                try
                {
                    result = (Parity)Enum.Parse(typeof(Parity), input);
                }
                catch { };
            }
            return result;
        }

        /// <summary>
        /// Convert to a StopBits enumeration.
        /// </summary>
        /// <param name="input">is DataBits.</param>
        /// <returns></returns>
        public static StopBits ConvertToStopBits(string input)
        {
            StopBits result = StopBits.None;
            if (!string.IsNullOrEmpty(input))
            {
                try
                {
                    result = (StopBits)Enum.Parse(typeof(StopBits), input);
                }
                catch { };
            }
            return result;
        }

        /// <summary>
        /// Convert to a Handshake enumeration.
        /// </summary>
        /// <param name="input">is Handshake.</param>
        /// <returns></returns>
        public static Handshake ConvertToHandshake(string input)
        {
            Handshake result = Handshake.None;
            if (!string.IsNullOrEmpty(input))
            {
                try
                {
                    result = (Handshake)Enum.Parse(typeof(Handshake), input);
                }
                catch { };
            }
            return result;
        }

        /// <summary>
        /// Get the available port names.
        /// </summary>
        /// <returns></returns>
        public static string[] GetPortNames()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// Get the available Parity names.
        /// </summary>
        /// <returns></returns>
        public static string[] GetParityNames()
        {
            return new List<string>() { Parity.Odd.ToString(), Parity.Even.ToString(), 
                    Parity.Mark.ToString(), Parity.None.ToString(), Parity.Space.ToString() }.ToArray();
        }

        /// <summary>
        /// Get the available Baudrate names.
        /// </summary>
        /// <returns></returns>
        public static string[] GetBauds()
        {
            return new List<string>() { 110.ToString(), 300.ToString(), 
                    2400.ToString(), 1200.ToString(), 2400.ToString(), 4800.ToString(), 9600.ToString(), 
                    19200.ToString(), 38400.ToString(), 57600.ToString(), 115200.ToString(), 230400.ToString(), 460800.ToString(), 921600.ToString() }.ToArray();
        }

        /// <summary>
        /// Get the available DataBits names.
        /// </summary>
        /// <returns></returns>
        public static string[] GetDataBits()
        {
            return new List<string>() { 8.ToString(), 7.ToString(), 6.ToString(), 5.ToString() }.ToArray();
        }

        /// <summary>
        /// Get the available Stopbits names.
        /// </summary>
        /// <returns></returns>
        public static string[] GetStopBits()
        {
            return new List<string>() { StopBits.None.ToString(), StopBits.One.ToString(), 
                    StopBits.OnePointFive.ToString(), StopBits.Two.ToString() }.ToArray();
        }

        /// <summary>
        /// Get the available Handshake names.
        /// </summary>
        /// <returns></returns>
        public static string[] GetHandshakes()
        {
            return new List<string>() { Handshake.RequestToSend.ToString(), Handshake.RequestToSendXOnXOff.ToString(), 
                    Handshake.XOnXOff.ToString(), Handshake.None.ToString() }.ToArray();
        }

        /// <summary>
        /// Get configuration value by key.
        /// </summary>
        /// <param name="configPath">configuration file.</param>
        /// <param name="key">key of configuration item.</param>
        /// <returns></returns>
        public static string GetConfigValueByKey(string configPath, string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                try
                {
                    System.Configuration.Configuration cf =
                        ConfigurationManager.OpenExeConfiguration(configPath);
                    return cf.AppSettings.Settings[key].Value;
                }
                catch { };
            }

            return string.Empty;
        }

        /// <summary>
        /// Get the IPv4 addresses of the local machine.
        /// </summary>
        /// <returns>A list of the local IPv4 addresses.</returns>
        public static IPAddress[] GetRealIpsForLocalHost()
        {
            List<IPAddress> list = new List<IPAddress>();
            IPHostEntry localMachine = Dns.GetHostEntry(System.Environment.MachineName);

            IPAddress[] localAdresses = localMachine.AddressList;
            foreach (IPAddress address in localAdresses)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    list.Add(address);
                }
            }

            return list.ToArray();
        }
    }
}
