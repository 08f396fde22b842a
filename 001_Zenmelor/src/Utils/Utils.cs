using System;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text;
using Zenmelor.Communication;

namespace Zenmelor.Utils
{
    /// <summary>
    /// General helper functions.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Gets the description of the Display attribute of an enum value, else its name.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                DisplayAttribute display = field.GetCustomAttribute<DisplayAttribute>();
                if (display != null && display.Description != null && field.GetValue(null).Equals(value))
                    return display.Description;
            }
            return value.ToString();
        }

        /// <summary>
        /// Replaces every control character by the given text.
        /// </summary>
        public static string Replace_Control_Chars(string text, string replacement)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text ?? "")
                sb.Append(char.IsControl(c) ? replacement : c.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Replaces every control character by its hex value, e.g. "&lt;0D&gt;".
        /// </summary>
        public static string Replace_Control_Chars_ByHexValue(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text ?? "")
                sb.Append(char.IsControl(c) ? string.Format("<{0:X2}>", (int)c) : c.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Converts a hex value to a bit array of the given length, bit i = (value >> i) &amp; 1.
        /// </summary>
        public static BitArray HexToBitArray(string hex, int length)
        {
            long value = Convert.ToInt64(hex, 16);
            BitArray bits = new BitArray(length);
            for (int i = 0; i < length; i++)
                bits[i] = ((value >> i) & 1) == 1;
            return bits;
        }

        /// <summary>
        /// Converts a bit array to its hex value, bit i = (value >> i) &amp; 1.
        /// </summary>
        public static string BitArrayToHex(BitArray bits)
        {
            long value = 0;
            for (int i = 0; i < bits.Length; i++)
                if (bits[i])
                    value |= 1L << i;
            return value.ToString("X");
        }

        /// <summary>
        /// Checksum of a telegram: the sum of its bytes as four decimal digits.
        /// </summary>
        public static string ComputeCheckSum(byte[] data)
        {
            return (ComputeCheckSum(data, 0) % 10000).ToString("D4");
        }

        /// <summary>
        /// 16 bit sum of the bytes, added to the start value.
        /// </summary>
        public static int ComputeCheckSum(byte[] data, int start)
        {
            int sum = start;
            foreach (byte b in data)
                sum = (sum + b) & 0xFFFF;
            return sum;
        }

        /// <summary>
        /// 16 bit sum of the bytes of the text as four hex digits.
        /// </summary>
        public static string ComputeCheckSum(string text)
        {
            return ComputeCheckSum(EncodingUtils.GetEncoding().GetBytes(text), 0).ToString("X4");
        }

        /// <summary>
        /// Removes the given bytes from the end of the data, where they stand there.
        /// </summary>
        public static byte[] SkipBytesFromEnd(byte[] data, byte[] end)
        {
            int n = data.Length - end.Length;
            if (n < 0)
                return data;
            for (int i = 0; i < end.Length; i++)
                if (data[n + i] != end[i])
                    return data;
            byte[] result = new byte[n];
            Array.Copy(data, result, n);
            return result;
        }

        /// <summary>
        /// Bytes of the receive EOT of the connection settings.
        /// </summary>
        public static byte[] GetEotBytes(Connection_Settings settings)
        {
            string[] eot = { "", "\r", "\n", "\r\n", "\0", "\u0004" };
            return EncodingUtils.GetEncoding().GetBytes(eot[(int)settings.Receive_EOT]);
        }
    }

    /// <summary>
    /// Character sets.
    /// </summary>
    public static class Strings
    {
        public static readonly char[] WHITESPACE = { ' ', '\t', '\r', '\n' };
    }
}
