// Stand-in for the hardware: a simulated USB PMC keypad. It answers the feature-report commands of the keypad
// from its own memory; the reply to a write is returned by the next read. The text of the plug file may name a
// key held down (its number) and the program switch (the word PGM).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace HidLibrary
{
    internal class Keypad
    {
        internal const short REPORT_LENGTH = 8;
        const int LAYERS = 3, KEYS = 192, LEDS = 12;

        internal static readonly Keypad Instance = new Keypad();

        internal static string PlugFile { get { return Environment.GetEnvironmentVariable("USB_PMC_SIMULATOR") ?? ""; } }
        internal static bool Plugged { get { return PlugFile != "" && File.Exists(PlugFile); } }

        class KeyConfig
        {
            public bool Typematic;
            public List<byte>[] Lists = { new List<byte>(), new List<byte>(), new List<byte>() };
        }

        readonly KeyConfig[,] keys = new KeyConfig[LAYERS, KEYS];
        readonly byte[,] leds = new byte[LEDS, 2];
        readonly Dictionary<byte, byte> config = new Dictionary<byte, byte>
        {
            { 0x01, 0 }, { 0x02, 0 }, { 0x10, 0xCC }, { 0x11, 0 }, { 0x13, 1 }, { 0x14, 11 },
            { 0x15, LAYERS }, { 0x16, KEYS }, { 0x21, 0 }, { 0x60, 0 }
        };
        readonly byte[] version = { 1, 0, 2, 3 };
        readonly byte[] serialNumber = new byte[3];
        readonly string hardwareSN = "PMC-SIM-0123456789ABCDEF";
        KeyConfig writeKey;
        readonly int[] readIndex = new int[3];
        internal byte ActiveLayer;

        Keypad()
        {
            for (int layer = 0; layer < LAYERS; layer++)
                for (int key = 0; key < KEYS; key++)
                    keys[layer, key] = new KeyConfig();
        }

        /// <summary>
        /// Carries out a command and gives the reply: [0] report id, [1] the command, [2..4] the answer.
        /// </summary>
        internal byte[] Command(byte[] cmd)
        {
            lock (this)
            {
                byte[] ret = new byte[REPORT_LENGTH];
                ret[1] = cmd[1];
                switch (cmd[1])
                {
                    case 0x01: case 0x02: case 0x60: case 0x64:  // keep alive, start update manager, save, restart
                        break;
                    case 0x24:
                        writeKey = keys[cmd[2] % LAYERS, cmd[3] % KEYS];
                        writeKey.Typematic = cmd[4] != 0;
                        foreach (List<byte> list in writeKey.Lists)
                            list.Clear();
                        break;
                    case 0x21: case 0x22: case 0x23:
                        if (writeKey != null && (cmd[3] != 0 || cmd[4] != 0))
                            writeKey.Lists[cmd[1] - 0x21].AddRange(new[] { cmd[3], cmd[4] });
                        break;
                    case 0x25:
                        leds[cmd[2] % LEDS, 0] = cmd[3];
                        leds[cmd[2] % LEDS, 1] = cmd[4];
                        break;
                    case 0x30:
                        ActiveLayer = cmd[2];
                        break;
                    case 0x40:
                        config[cmd[2]] = cmd[3];
                        break;
                    case 0xA1:
                        string text = Plugged ? File.ReadAllText(PlugFile) : "";
                        Match key = Regex.Match(text, @"\d+");
                        ret[2] = key.Success ? (byte)int.Parse(key.Value) : (byte)0;
                        ret[3] = key.Success ? (byte)0 : (byte)1;
                        ret[4] = text.ToUpper().Contains("PGM") ? (byte)1 : (byte)0;
                        break;
                    case 0xA5:
                        ret[4] = keys[cmd[2] % LAYERS, cmd[3] % KEYS].Typematic ? (byte)1 : (byte)0;
                        Array.Clear(readIndex, 0, readIndex.Length);
                        break;
                    case 0xA2: case 0xA3: case 0xA4:
                        List<byte> pairs = keys[cmd[2] % LAYERS, cmd[3] % KEYS].Lists[cmd[1] - 0xA2];
                        int index = readIndex[cmd[1] - 0xA2];
                        if (index + 1 < pairs.Count)
                        {
                            ret[3] = pairs[index];
                            ret[4] = pairs[index + 1];
                            readIndex[cmd[1] - 0xA2] += 2;
                        }
                        break;
                    case 0xA6:
                        ret[2] = leds[cmd[2] % LEDS, 0];
                        ret[3] = leds[cmd[2] % LEDS, 1];
                        break;
                    case 0xC0:
                        byte value;
                        ret[2] = cmd[2];
                        ret[3] = config.TryGetValue(cmd[2], out value) ? value : (byte)0;
                        break;
                    case 0xD0:
                        Array.Copy(version, 0, ret, 2, 3);
                        break;
                    case 0xD1:
                        ret[2] = version[3];
                        break;
                    case 0xD2: case 0xD3: case 0xD4: case 0xD5: case 0xD6: case 0xD7: case 0xD8: case 0xD9:
                        Array.Copy(Encoding.ASCII.GetBytes(hardwareSN), (cmd[1] - 0xD2) * 3, ret, 2, 3);
                        break;
                    case 0xDA:
                        Array.Copy(serialNumber, 0, ret, 2, 3);
                        break;
                    case 0xDB:
                        Array.Copy(cmd, 2, serialNumber, 0, 3);
                        break;
                    default:
                        ret[1] = 0xFF;
                        break;
                }
                return ret;
            }
        }
    }
}
