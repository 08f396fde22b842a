
/*
 * Translates one programmable key between the byte lists a device packet holds for key down, key
 * pressed and key up, and an editable Text string. In that string, plain characters stand for
 * themselves and braced tokens stand for modifiers, key codes, escaped characters, hex unicode
 * runs, and multimedia or system control codes. The constructor decodes the lists, using
 * Get_ScanCode_Type to choose the kind and Convert_Scancode_ToString for ordinary text. The three
 * Get_*_Bytes methods encode Text back, which is how Clone rebuilds a key. Static tables map
 * between characters, Windows Forms keys and USB scancodes, and Convert_Keys_ToChar asks ToUnicode
 * what a key types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Windows = System.Windows;
using Forms = System.Windows.Forms;
using ComponentModel = System.ComponentModel.DataAnnotations;
using System.Runtime.InteropServices;
using Zenmelor.Utils;

namespace Zenmelor.Devices.USB_PMC.Components
{
    /// <summary>
    /// Everything a Key holds is fixed by its constructor. Other code reads Type and Text and asks
    /// the Get_*_Bytes methods for packet bytes. Any change to the Text token syntax must therefore
    /// be made in both the decoding path and the encoding path.
    /// </summary>
    public class Key
    {
        /// <summary>
        /// Kind of key as decided by the constructor. Empty, Modifier and Utility come from the
        /// key-down list when nothing is pressed. Text, TextSequence, MultimediaSequence and
        /// SystemCtrlSequence come from Get_ScanCode_Type reading the pressed list. Each member
        /// carries a Display attribute whose Name matches the member; its Description is a short
        /// tag for some members and empty for the rest.
        /// </summary>
        public enum Key_Type
        {
            [ComponentModel.Display( Name = "Empty", Description = "" )]
            Empty,
            [ComponentModel.Display( Name = "Text", Description = "TXT" )]
            Text,
            [ComponentModel.Display( Name = "Utility", Description = "" )]
            Utility,
            [ComponentModel.Display( Name = "TextSequence", Description = "" )]
            TextSequence,
            [ComponentModel.Display( Name = "MultimediaSequence", Description = "" )]
            MultimediaSequence,
            [ComponentModel.Display( Name = "SystemCtrlSequence", Description = "" )]
            SystemCtrlSequence,
            [ComponentModel.Display( Name = "Modifier", Description = "MOD" )]
            Modifier
        }

        /// <summary>
        /// This class was just plain adopted from http://msdn.microsoft.com/en-us/library/ms646299.aspx
        /// </summary>
        [DllImport("user32.dll")]
        static public extern int ToUnicode(
            uint virtualKeyCode,
            uint scanCode,
            byte[] keyboardState,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder receivingBuffer,
            int bufferSize,
            uint flags
        );

        /// <summary>
        /// True only when the constructor reached its end without an exception; a list of odd
        /// length still yields a valid Empty key. All three Get_*_Bytes methods return an empty
        /// list while this is false.
        /// </summary>
        public bool Valid { get; internal set; }
        /// <summary>
        /// Readable form of the key: plain characters plus brace-delimited tokens such as
        /// {KEYCODE_F5}, {KEYCHAR_0x007b}, {UNICODE_...}, {KEYMODSEQ_ON} or an enum member name.
        /// Get_KeyPressed_Bytes parses this string, so anything stored here must follow that token
        /// syntax.
        /// </summary>
        public String Text { get; internal set; }
        public Key_Type Type { get; internal set; }
        /// <summary>
        /// Passed through unchanged by the constructor and by Clone; nothing else in this class
        /// reads it.
        /// </summary>
        public bool Typematic { get; internal set; }

        /// <summary>
        /// Each list is read as consecutive byte pairs, so all three must have even length;
        /// otherwise the key becomes a valid Empty key. Modifier and utility keys are recognised
        /// from keyDown only when keyPressed is empty, and keyUp is checked only for its length.
        /// Any exception, such as one from a null list, is swallowed and leaves Valid false.
        /// </summary>
        public Key( List<Byte> keyDown, List<Byte> keyPressed, List<Byte> keyUp, bool typematic )
        {
            try
            {
                // Defaults are assigned before any parsing, so an exception part way through still
                // leaves Type Empty and Text empty instead of a half-built value.
                Valid = false;
                Type = Key_Type.Empty;
                Typematic = typematic;
                Text = "";

                // Check if all the packets have a valide number of bytes
                if (keyDown.Count % 2 == 0 &&
                    keyPressed.Count % 2 == 0 &&
                    keyUp.Count % 2 == 0)
                {
                    // Modifiers only
                    if (keyPressed.Count == 0)
                    {
                        // Only the first pair of keyDown is inspected. Its first byte selects a
                        // standard modifier or a utility code, and its second byte is the code
                        // itself, which must be defined in the matching enum. A shorter list,
                        // another buffer type or an undefined code leaves the key Empty, yet still
                        // Valid.
                        if (keyDown.Count >= 2)
                        {
                            // Standard modifers will always be 0x00#
                            if (keyDown[0] == (byte)PMC_Buffer_Type.Standard)
                            {
                                // Check if modifier value is defined in enum
                                if (Enum.IsDefined( typeof( PMC_Modifier_Code ), (int)keyDown[1] ))
                                {
                                    Type = Key_Type.Modifier;
                                    // The modifier's enum name is wrapped in braces.
                                    // Get_KeyDown_Bytes and Get_KeyUp_Bytes match this shape with
                                    // their regex to turn the key back into the same two bytes.
                                    Text = string.Format( "{{{0}}}", (PMC_Modifier_Code)keyDown[1] );
                                }
                            }
                            // Check if utility was defined in the enum
                            else if (keyDown[0] == (byte)PMC_Buffer_Type.Utility &&
                                     Enum.IsDefined( typeof( PMC_Utility_Code ), (int)keyDown[1] ))
                            {
                                // Utility keys are stored the same way, as the braced
                                // PMC_Utility_Code name. Get_KeyDown_Bytes re-encodes them, and
                                // Get_KeyUp_Bytes does so for high codes.
                                Type = Key_Type.Utility;
                                Text = string.Format( "{{{0}}}", (PMC_Utility_Code)keyDown[1] );
                            }
                        }
                    }
                    else if (keyPressed.Count > 0)
                    {
                        // Take the input and place it into a list of scancodes
                        Scancode[] scancodes = new Scancode[keyPressed.Count / 2];
                        // Pairs are handed to Scancode in the order Get_KeyPressed_Bytes writes
                        // Modifier then USB_Scancode. So [0x02, 0x04, 0x00, 0x05] yields two
                        // scancodes, built from (0x02, 0x04) and (0x00, 0x05). The even-length
                        // check above guarantees that i + 1 is in range.
                        for (Int32 i = 0; i < keyPressed.Count; i += 2)
                            scancodes[i / 2] = new Scancode( keyPressed[i], keyPressed[i + 1] );

                        // Get the scancode type
                        Type = Get_ScanCode_Type( scancodes.ToList() );
                        // Convert the scancode to a proper string
                        switch (Type)
                        {
                            // Non text based scancodes require special consideration
                            case Key_Type.MultimediaSequence:
                            // Both sequence kinds are decoded pair by pair, dropping the pairs
                            // whose code byte equals the start or end marker of that kind. A pair
                            // whose code is not a defined enum value adds nothing to Text.
                            case Key_Type.SystemCtrlSequence:
                                for (Int32 i = 0; i < scancodes.Length; i++)
                                {
                                    if (Type == Key_Type.SystemCtrlSequence)
                                    {
                                        // Skip the sequence markers
                                        if ((byte)scancodes[i].USB_Scancode != (byte)PMC_Buffer_Type.Start_SequenceCtrl &&
                                            (byte)scancodes[i].USB_Scancode != (byte)PMC_Buffer_Type.End_SequenceCtrl)
                                        {
                                            try
                                            {
                                                if (Enum.IsDefined( typeof( PMC_SystemCtrl_Code ), (int)scancodes[i].USB_Scancode ))
                                                {
                                                    // System control pairs use only their code byte. The
                                                    // modifier byte, which Get_KeyPressed_Bytes writes
                                                    // as the standard buffer type, is ignored here.
                                                    Byte temp = (byte)scancodes[i].USB_Scancode;
                                                    this.Text += string.Format( "{{{0}}}", (PMC_SystemCtrl_Code)temp );
                                                }
                                            }
                                            catch (Exception)
                                            { }
                                        }
                                    }
                                    else if (Type == Key_Type.MultimediaSequence)
                                    {
                                        // Skip the sequence markers
                                        if ((byte)scancodes[i].USB_Scancode != (byte)PMC_Buffer_Type.Start_SequenceMult &&
                                            (byte)scancodes[i].USB_Scancode != (byte)PMC_Buffer_Type.End_SequenceMult)
                                        {
                                            // A multimedia code is 16 bits split across the pair:
                                            // code byte high, modifier byte low. This is the
                                            // reverse of the low-then-high order
                                            // Get_KeyPressed_Bytes writes, so the pair (0x34,
                                            // 0x12) rebuilds 0x1234.
                                            UInt16 scancode = (UInt16)(((UInt32)(byte)scancodes[i].USB_Scancode << 8) + scancodes[i].Modifier);
                                            try
                                            {
                                                if (Enum.IsDefined( typeof( PMC_Multimedia_Code ), (Int32)scancode ))
                                                {
                                                    this.Text += string.Format( "{{{0}}}", (PMC_Multimedia_Code)(Int32)scancode );
                                                }
                                            }
                                            catch (Exception)
                                            { }
                                        }
                                    }
                                }
                                break;
                            default:
                                // Text and TextSequence keys go through the general decoder, which
                                // handles modifier sequences, unicode runs and plain keys.
                                this.Text = Convert_Scancode_ToString( scancodes );
                                break;
                        }
                    }
                }
                else
                    // Set this as an empty key
                    Type = Key_Type.Empty;

                // Set this key as valid
                Valid = true;
            }
            catch (Exception)
            { }
        }


        ///////////////////////////////////////////////////////////
        /// Data conversion 
        ///////////////////////////////////////////////////////////
        /// <summary>
        /// Converts the key text into a byte list that can be added to the USB interface packet.
        /// This is used for determining the 'Key Pressed' variable
        /// </summary>
        public List<Byte> Get_KeyPressed_Bytes()
        {
            // Only the four text-like kinds produce bytes here. Empty, Modifier and Utility keys,
            // and any key with Valid false, return an empty list because their bytes belong to key
            // down and key up.
            List<Byte> list = new List<Byte>();
            if (Valid)
            {
                switch (Type)
                {
                    case Key_Type.Text:
                    case Key_Type.TextSequence:
                    case Key_Type.MultimediaSequence:
                    case Key_Type.SystemCtrlSequence:
                        // Step into the text to determine how to process it
                        bool found_special = false;
                        bool multi_sequence = false;

                        String temp = "";
                        List<Enum> modifiers = new List<Enum>();
                        foreach (var c in this.Text)
                        {
                            if (!found_special)
                            {
                                if (c == '{')
                                    found_special = true;
                                else
                                {
                                    Scancode scan;
                                    // A plain character becomes one pair from the character table,
                                    // carrying only the modifier that table gives it; characters
                                    // with no entry are dropped. Inside a modifier sequence, each
                                    // character is preceded by a (Start_SequenceMult, mask) pair
                                    // announcing the modifiers currently toggled on.
                                    if (Convert_To_USB_Scancode( c, out scan ))
                                    {
                                        if (multi_sequence)
                                        {
                                            // Indicate the start of a PMC multimedia code
                                            list.Add( (byte)PMC_Buffer_Type.Start_SequenceMult );
                                            list.Add( Get_Modifier_Byte( modifiers ) );
                                        }
                                        list.Add( scan.Modifier );
                                        list.Add( (byte)scan.USB_Scancode );
                                    }
                                }
                                continue;
                            }
                            else
                            {
                                if (c == '}')
                                {
                                    // A closing brace ends the token, and an empty {} token is
                                    // ignored. temp is cleared afterwards whether or not the token
                                    // was recognised, so unknown tokens emit nothing.
                                    found_special = false;

                                    if (temp != "")
                                    {
                                        // Modifier names are matched case-insensitively and
                                        // toggle: the first occurrence adds the modifier and the
                                        // next removes it. So
                                        // {USB_KEYCODE_LEFTCTRL}{KEYCODE_F5}{USB_KEYCODE_LEFTCTRL}
                                        // holds left control only for F5. Enum.TryParse also
                                        // accepts a decimal number, so a token made only of digits
                                        // is taken as a modifier here.
                                        PMC_Modifier_Code modifier;
                                        // Must look for modifiers first since they will get caught by the standard
                                        // scancode conversion because they are the same value as a modifier
                                        if (Enum.TryParse( temp, true, out modifier ))
                                        {
                                            if (modifiers.Contains( modifier ))
                                                modifiers.Remove( modifier );
                                            else
                                                modifiers.Add( modifier );
                                        }
                                        // Multimedia multi-sequence
                                        else if (temp == "KEYMODSEQ_ON")
                                        {
                                            // Indicate the multimodal sequence code will be sent
                                            multi_sequence = true;
                                        }
                                        else if (temp == "KEYMODSEQ_OFF")
                                        {
                                            // Flag the end of the multi-sequence
                                            multi_sequence = false;
                                            // Indicate the end of the multimedia code
                                            list.Add( (byte)PMC_Buffer_Type.End_SequenceMult );
                                            // KEYMODSEQ_OFF closes the sequence with an
                                            // (End_SequenceMult, 0) pair. The modifier list itself
                                            // is not cleared, so toggles still on carry over to
                                            // later tokens.
                                            list.Add( (byte)0 );
                                        }
                                        // Check for PMC multimedia code
                                        else if (Regex.Match( temp, @"^USB_KEYCODE_([\w\W]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled ).Success)
                                        {
                                            // Tokens starting with USB_KEYCODE_ (checked
                                            // case-insensitively) are tried as a multimedia code,
                                            // then a system control code, then a special code. The
                                            // first enum that knows the exact, case-sensitive name
                                            // wins, and a name none of them knows emits nothing.
                                            PMC_Multimedia_Code code;
                                            if (Enum.TryParse( temp, out code ))
                                            {
                                                // Indicate the start of a PMC multimedia code
                                                list.Add( (byte)0xFF );
                                                list.Add( (byte)PMC_Buffer_Type.Start_SequenceMult );
                                                // In the reverse, the multimedia code value is backwards
                                                UInt16 value = (UInt16)code;
                                                // The 16-bit code goes out low byte first, inside
                                                // (0xFF, Start_SequenceMult) and (0xFF,
                                                // End_SequenceMult) marker pairs. 0x1234 becomes
                                                // 0x34, 0x12, which the constructor reads back as
                                                // modifier 0x34 and code 0x12 and recombines.
                                                list.Add( (byte)((value & 0x00FF)) );
                                                list.Add( (byte)((value & 0xFF00) >> 8) );
                                                // Indicate the end of the multimedia code
                                                list.Add( (byte)0xFF );
                                                list.Add( (byte)PMC_Buffer_Type.End_SequenceMult );
                                            }
                                            else if (Enum.TryParse( temp, out PMC_SystemCtrl_Code systemCode ))
                                            {
                                                // Indicate the start of a PMC systemctrl code
                                                list.Add( (byte)0xFF );
                                                // A system control code is framed by (0xFF,
                                                // Start_SequenceCtrl) and (0xFF, End_SequenceCtrl)
                                                // pairs. The code itself is sent as the second byte
                                                // of a pair whose first byte is the standard buffer
                                                // type.
                                                list.Add( (byte)PMC_Buffer_Type.Start_SequenceCtrl );

                                                list.Add( (byte)PMC_Buffer_Type.Standard );
                                                list.Add( (byte)systemCode );

                                                // Indicate the end of the systemctrl code
                                                list.Add( (byte)0xFF );
                                                list.Add( (byte)PMC_Buffer_Type.End_SequenceCtrl );
                                            }
                                            else if (Enum.TryParse( temp, out PMC_Special_Code special ))
                                            {
                                                // A special code becomes a (Standard, code) pair.
                                                // Inside a modifier sequence it is preceded by the
                                                // current modifier mask, like any other key.
                                                if (multi_sequence)
                                                {
                                                    // Indicate the start of a PMC multimedia code
                                                    list.Add( (byte)PMC_Buffer_Type.Start_SequenceMult );
                                                    list.Add( Get_Modifier_Byte( modifiers ) );
                                                }
                                                list.Add( (byte)PMC_Buffer_Type.Standard );
                                                list.Add( (byte)special );
                                            }
                                        }
                                        // Regular key press
                                        else
                                        {
                                            Match match;
                                            // KEYCODE_ tokens name a Windows Forms key, matched
                                            // case-sensitively after the prefix.
                                            // Convert_Keys_ToChar produces them when a key types
                                            // no usable character.
                                            if ((match = Regex.Match( temp, @"^KEYCODE_([\w\W]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled )).Success)
                                            {
                                                // Keys.A to Keys.Z have the same values as the
                                                // upper-case letters but are not in the key table,
                                                // so they fall back to the character table through
                                                // the lower-case letter. Keys.A becomes 'a' and the
                                                // pair (0, USB_KEYCODE_A). Any other key that
                                                // neither table knows emits nothing.
                                                if (Enum.TryParse( match.Groups[1].Value, out Forms.Keys key ))
                                                    if (Convert_To_USB_Scancode( key, out Scancode scan ) ||
                                                        (key >= Forms.Keys.A && key <= Forms.Keys.Z && Convert_To_USB_Scancode( char.ToLower( (char)key ), out scan )))
                                                {
                                                    // For
                                                    // {USB_KEYCODE_LEFTCTRL}{KEYCODE_F5}{USB_KEYCODE_LEFTCTRL}
                                                    // outside a sequence, F5 maps to (0, F1 + 4) and its
                                                    // modifier byte becomes 0 | 0x01, so left control is
                                                    // sent with F5. Inside a sequence, the mask travels
                                                    // in the preceding Start_SequenceMult pair instead.
                                                    if (multi_sequence)
                                                    {
                                                        // Indicate the start of a PMC multimedia code
                                                        list.Add( (byte)PMC_Buffer_Type.Start_SequenceMult );
                                                        list.Add( Get_Modifier_Byte( modifiers ) );
                                                    }
                                                    // Outside a sequence the key carries the modifiers around it
                                                    list.Add( multi_sequence ? scan.Modifier : (byte)(scan.Modifier | Get_Modifier_Byte( modifiers )) );
                                                    list.Add( (byte)scan.USB_Scancode );
                                                }
                                            }
                                            else if ((match = Regex.Match( temp, @"KEYCHAR_0x(\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled )).Success)
                                            {
                                                try
                                                {
                                                    // The hex digits after 0x are parsed as one byte, so
                                                    // {KEYCHAR_0x007b} gives 0x7b, the '{' character,
                                                    // which the character table sends as right Alt plus
                                                    // 7. A value above 0xFF throws and is dropped by the
                                                    // catch.
                                                    Byte value = byte.Parse( match.Groups[1].Value, NumberStyles.HexNumber );
                                                    if (Convert_To_USB_Scancode( (char)value, out Scancode scan ))
                                                    {
                                                        if (multi_sequence)
                                                        {
                                                            // Indicate the start of a PMC multimedia code
                                                            list.Add( (byte)PMC_Buffer_Type.Start_SequenceMult );
                                                            list.Add( Get_Modifier_Byte( modifiers ) );
                                                        }
                                                        list.Add( scan.Modifier );
                                                        list.Add( (byte)scan.USB_Scancode );
                                                    }
                                                }
                                                catch { }
                                            }
                                            else if ((match = Regex.Match( temp, @"UNICODE_(\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled )).Success)
                                            {
                                                try
                                                {
                                                    // The hex text must have even length because each
                                                    // digit becomes one byte and the pressed list is
                                                    // read in pairs, two digits per pair. The run is
                                                    // framed by a (Start_SequenceCtrl, 0x04) pair and an
                                                    // (End_SequenceCtrl, 0) pair, which
                                                    // Convert_Scancode_ToString turns back into a
                                                    // {UNICODE_...} token.
                                                    if (match.Groups[1].Value.Length % 2 == 0)
                                                    {
                                                        // Enter the unicode sequence
                                                        list.Add( (byte)PMC_Buffer_Type.Start_SequenceCtrl );
                                                        // Unicode system control code
                                                        list.Add( (byte)0x04 );

                                                        // Write the unicode string in binary
                                                        String unicode = match.Groups[1].Value;
                                                        for (Int32 j = 0; j < unicode.Length; j++)
                                                        {
                                                            // Each hex digit maps to one fixed byte that
                                                            // Convert_Scancode_ToString later reads as a key
                                                            // code and turns back into a character. Only 0 to 9
                                                            // and lower-case a to f are mapped; any other
                                                            // character adds no byte.
                                                            switch (unicode[j])
                                                            {
                                                                case '0':
                                                                    list.Add( (byte)98 );
                                                                    break;
                                                                case '1':
                                                                    list.Add( (byte)89 );
                                                                    break;
                                                                case '2':
                                                                    list.Add( (byte)90 );
                                                                    break;
                                                                case '3':
                                                                    list.Add( (byte)91 );
                                                                    break;
                                                                case '4':
                                                                    list.Add( (byte)92 );
                                                                    break;
                                                                case '5':
                                                                    list.Add( (byte)93 );
                                                                    break;
                                                                case '6':
                                                                    list.Add( (byte)94 );
                                                                    break;
                                                                case '7':
                                                                    list.Add( (byte)95 );
                                                                    break;
                                                                case '8':
                                                                    list.Add( (byte)96 );
                                                                    break;
                                                                case '9':
                                                                    list.Add( (byte)97 );
                                                                    break;
                                                                case 'a':
                                                                    list.Add( (byte)04 );
                                                                    break;
                                                                case 'b':
                                                                    list.Add( (byte)05 );
                                                                    break;
                                                                case 'c':
                                                                    list.Add( (byte)06 );
                                                                    break;
                                                                case 'd':
                                                                    list.Add( (byte)07 );
                                                                    break;
                                                                case 'e':
                                                                    list.Add( (byte)08 );
                                                                    break;
                                                                case 'f':
                                                                    list.Add( (byte)09 );
                                                                    break;
                                                            }
                                                        }
                                                        list.Add( (byte)PMC_Buffer_Type.End_SequenceCtrl );
                                                        list.Add( (byte)0 );

                                                        // After the unicode frame, the open modifier
                                                        // sequence is announced again with the current mask,
                                                        // so characters after the run stay inside it.
                                                        if (multi_sequence)
                                                        {
                                                            // Resend the multimodal control
                                                            list.Add( (byte)PMC_Buffer_Type.Start_SequenceMult );
                                                            list.Add( Get_Modifier_Byte( modifiers ) );
                                                        }
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                    temp = "";
                                }
                                else
                                    temp += c.ToString();
                            }
                        }
                        break;
                }
            }
            return list;
        }

        /// <summary>
        /// Converts the key text into a byte list that can be added to the USB interface packet.
        /// This is used for determining the 'Key Down' variable
        /// </summary>
        public List<Byte> Get_KeyDown_Bytes()
        {
            // Only keys whose Text starts with a braced name produce key-down bytes, and only
            // Modifier and Utility keys use them. The name is parsed back with Enum.Parse, which
            // throws for a name the enum lacks; the constructor only writes defined names.
            List<Byte> list = new List<Byte>();
            if (Valid)
            {
                Match match;
                if ((match = Regex.Match( Text, @"^{([\w_]+)}[\w\W]*", RegexOptions.IgnoreCase | RegexOptions.Compiled )).Success)
                {
                    // Add the starting key as the special ctrl sequence
                    switch (Type)
                    {
                        // Standard differenced scancodes
                        default:
                        // Text, and every kind without its own case, returns an empty list even
                        // when the text starts with a token.
                        case Key_Type.Text:
                            break;
                        // Modifiers are known during the onpress packet
                        case Key_Type.Modifier:
                            // For the Text {USB_KEYCODE_LEFTSHIFT}, this returns the standard
                            // buffer type byte and the modifier's value: the same first pair the
                            // constructor accepted from keyDown.
                            PMC_Modifier_Code modifier = (PMC_Modifier_Code)Enum.Parse( typeof( PMC_Modifier_Code ), match.Groups[1].Value );
                            list.Add( (byte)PMC_Buffer_Type.Standard );
                            list.Add( (byte)modifier );
                            break;
                        // Common utility keys
                        case Key_Type.Utility:
                            // Utility keys return (Utility, code), mirroring what the constructor
                            // read from keyDown.
                            PMC_Utility_Code utility = (PMC_Utility_Code)Enum.Parse( typeof( PMC_Utility_Code ), match.Groups[1].Value );
                            list.Add( (byte)PMC_Buffer_Type.Utility );
                            list.Add( (byte)utility );
                            break;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Converts the key text into a byte list that can be added to the USB interface packet.
        /// This is used for determining the 'Key Up' variable
        /// </summary>
        public List<Byte> Get_KeyUp_Bytes()
        {
            List<Byte> list = new List<Byte>();
            if (Valid)
            {
                Match match;
                if ((match = Regex.Match( Text, @"^{([\w_]+)}[\w\W]*", RegexOptions.IgnoreCase | RegexOptions.Compiled )).Success)
                {
                    // Add the starting key as the special ctrl sequence
                    switch (Type)
                    {
                        // Standard differenced scancodes
                        default:
                        case Key_Type.Text:
                            break;
                        // Modifiers are known during the onpress packet
                        case Key_Type.Modifier:
                            PMC_Modifier_Code modifier = (PMC_Modifier_Code)Enum.Parse( typeof( PMC_Modifier_Code ), match.Groups[1].Value );
                            list.Add( (byte)PMC_Buffer_Type.Standard );
                            list.Add( (byte)modifier );
                            break;
                        // Common utility keys
                        case Key_Type.Utility:
                            PMC_Utility_Code utility = (PMC_Utility_Code)Enum.Parse( typeof( PMC_Utility_Code ), match.Groups[1].Value );
                            // Key-up bytes repeat the key-down pair only for utility codes of 244
                            // and above; lower utility codes send nothing on release. Modifier
                            // keys repeat their pair.
                            if ((int)utility >= 244)
                            {
                                list.Add( (byte)PMC_Buffer_Type.Utility );
                                list.Add( (byte)utility );
                            }
                            break;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Creates a clone of the current key type
        /// </summary>
        public Key Clone()
        {
            // Clone encodes this key's Text into the three lists and decodes them into a new Key,
            // so the copy holds only what survives that round trip. Modifier and Utility keys
            // return no pressed bytes, which sends the new key down the key-down path of the
            // constructor.
            return new Key( this.Get_KeyDown_Bytes(), this.Get_KeyPressed_Bytes(), this.Get_KeyUp_Bytes(), this.Typematic );
        }


        ///////////////////////////////////////////////////////////
        /// Data conversion 
        ///////////////////////////////////////////////////////////
        public static bool Convert_To_USB_Scancode( char c, out Scancode sc )
        {
            // Maps a character to the key and modifier that type it on the layout this table
            // describes. A character with no entry returns false and (0, 0), while the null
            // character returns true with (0, 0). Several characters share a key; codes 94 and 96
            // both give the unshifted grave accent key, so the table cannot be inverted one to
            // one.
            bool found = true;

            switch ((UInt32)c)
            {
                case 0:
                    sc = new Scancode( 0, 0 );
                    break;
                case 8:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_BACKSPACE );
                    break;
                case 9:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_TAB );
                    break;
                case 32:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_SPACE );
                    break;
                case 33:    // shift + 1
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_1 );
                    break;
                case 34:    // shift + 2
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_2 );
                    break;
                case 35:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_NONUS_HASH );
                    break;
                case 36:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_4 );
                    break;
                case 37:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_5 );
                    break;
                case 38:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_6 );
                    break;
                case 39:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_NONUS_HASH );
                    break;
                case 40:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_8 );
                    break;
                case 41:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_9 );
                    break;
                case 42:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_SQBRCKTR );
                    break;
                case 43:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_SQBRCKTR );
                    break;
                case 44:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_COMMA );
                    break;
                case 45:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_SLASHR );
                    break;
                case 46:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_PERIOD );
                    break;
                case 47:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_7 );
                    break;
                case 48:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_0 );
                    break;
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:
                case 55:
                case 56:
                case 57:    // '1' => '9'
                    // Digits '1' to '9' follow the USB digit codes in order: '5' (53) gives
                    // USB_KEYCODE_1 + 4 with no modifier. '0' has its own case because its code
                    // comes after 9 in the scancode order.
                    sc = new Scancode( 0, (byte)((byte)USB_Scancode.USB_KEYCODE_1 + (byte)((UInt32)c - 49)) );
                    break;
                case 58:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_PERIOD );
                    break;
                case 59:    // shift + ,
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_COMMA );
                    break;
                case 60:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_NONUS_SLASHL );
                    break;
                case 61:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_0 );
                    break;
                case 62:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_NONUS_SLASHL );
                    break;
                case 63:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_MINUS );
                    break;
                case 64:
                    // Characters typed with right Alt carry that modifier in the pair; code 64 is
                    // sent as right Alt with Q.
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_RIGHTALT, (byte)USB_Scancode.USB_KEYCODE_Q );
                    break;
                case 65:
                case 66:
                case 67:
                case 68:
                case 69:
                case 70:
                case 71:
                case 72:
                case 73:
                case 74:
                case 75:
                case 76:
                case 77:
                case 78:
                case 79:
                case 80:
                case 81:
                case 82:
                case 83:
                case 84:
                case 85:
                case 86:
                case 87:
                case 88:    // 'A' => 'X';
                    // Upper-case 'A' to 'X' reuse the letter codes with left shift: 'C' (67) gives
                    // USB_KEYCODE_A + 2. 'Y' and 'Z' are handled apart because this table swaps
                    // them.
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)(((byte)USB_Scancode.USB_KEYCODE_A) + (byte)((UInt32)c - 65)) );
                    break;
                case 89:
                    // 'Y' sends the Z key and 'Z' the Y key, the same swap that Convert_To_Keys
                    // undoes in the other direction.
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_Z );
                    break;
                case 90:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_Y );
                    break;
                case 91:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_RIGHTALT, (byte)USB_Scancode.USB_KEYCODE_8 );
                    break;
                case 92:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_RIGHTALT, (byte)USB_Scancode.USB_KEYCODE_MINUS );
                    break;
                case 93:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_RIGHTALT, (byte)USB_Scancode.USB_KEYCODE_9 );
                    break;
                case 94:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_GRAVEACCENT );
                    break;
                case 95:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_SLASHR );
                    break;
                case 96:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_GRAVEACCENT );
                    break;
                case 97:
                case 98:
                case 99:
                case 100:
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 107:
                case 108:
                case 109:
                case 110:
                case 111:
                case 112:
                case 113:
                case 114:
                case 115:
                case 116:
                case 117:
                case 118:
                case 119:
                case 120:   // 'a' => 'x';
                    // Lower-case letters use the same offsets without a modifier: 'c' (99) gives
                    // USB_KEYCODE_A + 2.
                    sc = new Scancode( 0, (byte)((byte)USB_Scancode.USB_KEYCODE_A + (byte)((UInt32)c - 97)) );
                    break;
                case 121:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_Z );
                    break;
                case 122:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_Y );
                    break;
                case 123:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_RIGHTALT, (byte)USB_Scancode.USB_KEYCODE_7 );
                    break;
                case 124:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_RIGHTALT, (byte)USB_Scancode.USB_KEYCODE_NONUS_SLASHL );
                    break;
                case 125:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_RIGHTALT, (byte)USB_Scancode.USB_KEYCODE_0 );
                    break;
                case 126:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_RIGHTALT, (byte)USB_Scancode.USB_KEYCODE_SQBRCKTR );
                    break;
                // Code points above 127 are covered only for the listed values; anything else
                // falls to the default and returns false.
                case 167:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_3 );
                    break;
                // Degree sign
                case 176:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_GRAVEACCENT );
                    break;
                // Superscript two
                case 178:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_RIGHTALT, (byte)USB_Scancode.USB_KEYCODE_2 );
                    break;
                // Superscript three
                case 179:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_RIGHTALT, (byte)USB_Scancode.USB_KEYCODE_3 );
                    break;
                // Acute accent
                case 180:
                    sc = new Scancode( (byte)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT, (byte)USB_Scancode.USB_KEYCODE_KEYPAD_MEMDIVIDE );
                    break;
                // small ligature es-set
                case 223:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_MINUS );
                    break;
                case 228:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_APOSTROPHE );
                    break;
                case 252:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_SQBRCKTL );
                    break;
                case 246:
                    sc = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_SEMICOLON );
                    break;
                default:
                    sc = new Scancode( 0, 0 );
                    found = false;
                    break;
            }

            return found;
        }

        /// <summary>
        /// Only KeyCode decides the result, except for the Menu key, where the full KeyData picks
        /// the side. Keys that are not modifiers return false with None. A Menu key whose KeyData
        /// matches neither pattern returns true with None.
        /// </summary>
        public static bool Convert_ModifierKey_To_PMC_ModifierCode( Forms.KeyEventArgs key, out PMC_Modifier_Code code )
        {
            bool valid = true;
            code = PMC_Modifier_Code.None;
            switch (key.KeyCode)
            {
                case Forms.Keys.LWin:
                    code = PMC_Modifier_Code.USB_KEYCODE_LEFTGUI;
                    break;
                case Forms.Keys.RWin:
                    code = PMC_Modifier_Code.USB_KEYCODE_RIGHTGUI;
                    break;

                case Forms.Keys.RShiftKey:
                    code = PMC_Modifier_Code.USB_KEYCODE_RIGHTSHIFT;
                    break;
                case Forms.Keys.LShiftKey:
                    code = PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT;
                    break;
                case Forms.Keys.ShiftKey:
                case Forms.Keys.Shift:
                    code = PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT;
                    break;

                case Forms.Keys.RControlKey:
                    code = PMC_Modifier_Code.USB_KEYCODE_RIGHTCTRL;
                    break;
                case Forms.Keys.LControlKey:
                    code = PMC_Modifier_Code.USB_KEYCODE_LEFTCTRL;
                    break;
                case Forms.Keys.ControlKey:
                case Forms.Keys.Control:
                    code = PMC_Modifier_Code.USB_KEYCODE_LEFTCTRL;
                    break;

                case Forms.Keys.Alt:
                    code = PMC_Modifier_Code.USB_KEYCODE_LEFTALT;
                    break;
                case Forms.Keys.Menu:
                    // RButton (0x02) combined with ShiftKey (0x10) equals Menu (0x12). So the
                    // first test is Menu with the Control and Alt flags, reported as right Alt,
                    // and the second is Menu with only the Alt flag, reported as left Alt.
                    if (key.KeyData == ( Forms.Keys.RButton | Forms.Keys.ShiftKey | Forms.Keys.Control | Forms.Keys.Alt ))
                        code = PMC_Modifier_Code.USB_KEYCODE_RIGHTALT;
                    if (key.KeyData == ( Forms.Keys.RButton | Forms.Keys.ShiftKey | Forms.Keys.Alt ))
                        code = PMC_Modifier_Code.USB_KEYCODE_LEFTALT;
                    break;
                default:
                    valid = false;
                    code = PMC_Modifier_Code.None;
                    break;
            }
            return valid;
        }


        /// <summary>
        /// Covers navigation, editing, lock, function and two OEM keys. Letters, digits and most
        /// other keys return false with (0, 0), which is why Get_KeyPressed_Bytes falls back to the
        /// character table for A to Z.
        /// </summary>
        public static bool Convert_To_USB_Scancode( Forms.Keys key, out Scancode scancode )
        {
            bool found = true;

            switch (key)
            {
                // Arrows
                case Forms.Keys.Up:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_UPARROW );
                    break;
                case Forms.Keys.Down:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_DOWNARROW );
                    break;
                case Forms.Keys.Left:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_LEFTARROW );
                    break;
                case Forms.Keys.Right:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_RIGHTARROW );
                    break;

                // Editing control
                case Forms.Keys.Delete:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_DEL );
                    break;
                case Forms.Keys.Home:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_HOME );
                    break;
                case Forms.Keys.End:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_END );
                    break;
                case Forms.Keys.Prior:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_PAGEUP );
                    break;
                case Forms.Keys.Next:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_PAGEDOWN );
                    break;
                case Forms.Keys.Insert:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_INSERT );
                    break;
                case Forms.Keys.Snapshot:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_PRINTSCREEN );
                    break;
                case Forms.Keys.Scroll:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_SCROLLLOCK );
                    break;
                case Forms.Keys.Pause:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_PAUSE );
                    break;

                // Special keys
                case Forms.Keys.NumLock:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_NUMLOCK );
                    break;
                case Forms.Keys.Capital:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_CAPSLOCK );
                    break;
                case Forms.Keys.Escape:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_ESCAPE );
                    break;
                case Forms.Keys.Tab:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_TAB );
                    break;
                case Forms.Keys.Return:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_RETURN );
                    break;

                case Forms.Keys.F1:
                case Forms.Keys.F2:
                case Forms.Keys.F3:
                case Forms.Keys.F4:
                case Forms.Keys.F5:
                case Forms.Keys.F6:
                case Forms.Keys.F7:
                case Forms.Keys.F8:
                case Forms.Keys.F9:
                case Forms.Keys.F10:
                case Forms.Keys.F11:
                case Forms.Keys.F12:
                case Forms.Keys.F13:
                case Forms.Keys.F14:
                case Forms.Keys.F15:
                case Forms.Keys.F16:
                case Forms.Keys.F17:
                case Forms.Keys.F18:
                case Forms.Keys.F19:
                case Forms.Keys.F20:
                case Forms.Keys.F21:
                case Forms.Keys.F22:
                case Forms.Keys.F23:
                case Forms.Keys.F24:    // F(1-24) keys
                    // Function keys are consecutive in both enums: F5 (116) gives USB_KEYCODE_F1 +
                    // (116 - 112), that is F1 + 4.
                    scancode = new Scancode( 0, (byte)((byte)USB_Scancode.USB_KEYCODE_F1 + ((byte)key - (byte)Forms.Keys.F1)) );
                    break;

                // These two OEM keys map to USB codes that Convert_To_Keys turns back into the
                // same keys, so they survive a round trip.
                case Forms.Keys.OemPipe:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_KEYPAD_MEMMULTIPLY );
                    break;
                case Forms.Keys.OemCloseBrackets:
                    scancode = new Scancode( 0, (byte)USB_Scancode.USB_KEYCODE_EQUALS );
                    break;

                default:
                    scancode = new Scancode( 0, 0 );
                    found = false;
                    break;
            }

            return found;
        }

        /// <summary>
        /// Reverse of the scancode tables, used when decoding packets into text. It is not one to
        /// one: RETURN and RETURNENTER both give Return, and GRAVEACCENT and KEYPAD_MEMMULTIPLY
        /// both give OemPipe. Unknown codes return false with Keys.None.
        /// </summary>
        public static bool Convert_To_Keys( USB_Scancode scancode, out Forms.Keys keys )
        {
            bool found = true;

            switch (scancode)
            {
                case USB_Scancode.USB_KEYCODE_1:
                    keys = Forms.Keys.D1;
                    break;
                case USB_Scancode.USB_KEYCODE_2:
                    keys = Forms.Keys.D2;
                    break;
                case USB_Scancode.USB_KEYCODE_3:
                    keys = Forms.Keys.D3;
                    break;
                case USB_Scancode.USB_KEYCODE_4:
                    keys = Forms.Keys.D4;
                    break;
                case USB_Scancode.USB_KEYCODE_5:
                    keys = Forms.Keys.D5;
                    break;
                case USB_Scancode.USB_KEYCODE_6:
                    keys = Forms.Keys.D6;
                    break;
                case USB_Scancode.USB_KEYCODE_7:
                    keys = Forms.Keys.D7;
                    break;
                case USB_Scancode.USB_KEYCODE_8:
                    keys = Forms.Keys.D8;
                    break;
                case USB_Scancode.USB_KEYCODE_9:
                    keys = Forms.Keys.D9;
                    break;
                case USB_Scancode.USB_KEYCODE_0:
                    keys = Forms.Keys.D0;
                    break;
                case USB_Scancode.USB_KEYCODE_BACKSPACE:
                    keys = Forms.Keys.Back;
                    break;

                case USB_Scancode.USB_KEYCODE_INSERT:
                    keys = Forms.Keys.Insert;
                    break;
                case USB_Scancode.USB_KEYCODE_HOME:
                    keys = Forms.Keys.Home;
                    break;
                case USB_Scancode.USB_KEYCODE_PAGEUP:
                    keys = Forms.Keys.Prior;
                    break;
                case USB_Scancode.USB_KEYCODE_DEL:
                    keys = Forms.Keys.Delete;
                    break;
                case USB_Scancode.USB_KEYCODE_END:
                    keys = Forms.Keys.End;
                    break;
                case USB_Scancode.USB_KEYCODE_PAGEDOWN:
                    keys = Forms.Keys.Next;
                    break;
                case USB_Scancode.USB_KEYCODE_NUMLOCK:
                    keys = Forms.Keys.NumLock;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_SLASHR:
                    keys = Forms.Keys.Divide;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_ASTERISK:
                    keys = Forms.Keys.Multiply;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_MINUS:
                    keys = Forms.Keys.Subtract;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_PLUS:
                    keys = Forms.Keys.Add;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_1:
                    keys = Forms.Keys.NumPad1;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_2:
                    keys = Forms.Keys.NumPad2;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_3:
                    keys = Forms.Keys.NumPad3;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_4:
                    keys = Forms.Keys.NumPad4;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_5:
                    keys = Forms.Keys.NumPad5;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_6:
                    keys = Forms.Keys.NumPad6;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_7:
                    keys = Forms.Keys.NumPad7;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_8:
                    keys = Forms.Keys.NumPad8;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_9:
                    keys = Forms.Keys.NumPad9;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_0:
                    keys = Forms.Keys.NumPad0;
                    break;

                case USB_Scancode.USB_KEYCODE_A:
                case USB_Scancode.USB_KEYCODE_B:
                case USB_Scancode.USB_KEYCODE_C:
                case USB_Scancode.USB_KEYCODE_D:
                case USB_Scancode.USB_KEYCODE_E:
                case USB_Scancode.USB_KEYCODE_F:
                case USB_Scancode.USB_KEYCODE_G:
                case USB_Scancode.USB_KEYCODE_H:
                case USB_Scancode.USB_KEYCODE_I:
                case USB_Scancode.USB_KEYCODE_J:
                case USB_Scancode.USB_KEYCODE_K:
                case USB_Scancode.USB_KEYCODE_L:
                case USB_Scancode.USB_KEYCODE_M:
                case USB_Scancode.USB_KEYCODE_N:
                case USB_Scancode.USB_KEYCODE_O:
                case USB_Scancode.USB_KEYCODE_P:
                case USB_Scancode.USB_KEYCODE_Q:
                case USB_Scancode.USB_KEYCODE_R:
                case USB_Scancode.USB_KEYCODE_S:
                case USB_Scancode.USB_KEYCODE_T:
                case USB_Scancode.USB_KEYCODE_U:
                case USB_Scancode.USB_KEYCODE_V:
                case USB_Scancode.USB_KEYCODE_W:
                case USB_Scancode.USB_KEYCODE_X:
                    // Letter codes A to X map by offset, so USB_KEYCODE_C gives Keys.A + 2, that
                    // is Keys.C. Y and Z are swapped below to match the character table.
                    keys = Forms.Keys.A + ((int)scancode - (int)USB_Scancode.USB_KEYCODE_A);
                    break;
                case USB_Scancode.USB_KEYCODE_Y:
                    keys = Forms.Keys.Z;
                    break;
                case USB_Scancode.USB_KEYCODE_Z:
                    keys = Forms.Keys.Y;
                    break;

                case USB_Scancode.USB_KEYCODE_KEYPAD_TAB:
                    keys = Forms.Keys.Tab;
                    break;
                case USB_Scancode.USB_KEYCODE_CAPSLOCK:
                    keys = Forms.Keys.Capital;
                    break;
                case USB_Scancode.USB_KEYCODE_SPACE:
                    keys = Forms.Keys.Space;
                    break;
                case USB_Scancode.USB_KEYCODE_RETURN:
                    keys = Forms.Keys.Return;
                    break;
                case USB_Scancode.USB_KEYCODE_RETURNENTER:
                    keys = Forms.Keys.Return;
                    break;

                case USB_Scancode.USB_KEYCODE_LEFTARROW:
                    keys = Forms.Keys.Left;
                    break;
                case USB_Scancode.USB_KEYCODE_RIGHTARROW:
                    keys = Forms.Keys.Right;
                    break;
                case USB_Scancode.USB_KEYCODE_UPARROW:
                    keys = Forms.Keys.Up;
                    break;
                case USB_Scancode.USB_KEYCODE_DOWNARROW:
                    keys = Forms.Keys.Down;
                    break;

                case USB_Scancode.USB_KEYCODE_ESCAPE:
                    keys = Forms.Keys.Escape;
                    break;

                case USB_Scancode.USB_KEYCODE_F1:
                case USB_Scancode.USB_KEYCODE_F2:
                case USB_Scancode.USB_KEYCODE_F3:
                case USB_Scancode.USB_KEYCODE_F4:
                case USB_Scancode.USB_KEYCODE_F5:
                case USB_Scancode.USB_KEYCODE_F6:
                case USB_Scancode.USB_KEYCODE_F7:
                case USB_Scancode.USB_KEYCODE_F8:
                case USB_Scancode.USB_KEYCODE_F9:
                case USB_Scancode.USB_KEYCODE_F10:
                case USB_Scancode.USB_KEYCODE_F11:
                case USB_Scancode.USB_KEYCODE_F12:
                case USB_Scancode.USB_KEYCODE_F13:
                case USB_Scancode.USB_KEYCODE_F14:
                case USB_Scancode.USB_KEYCODE_F15:
                case USB_Scancode.USB_KEYCODE_F16:
                case USB_Scancode.USB_KEYCODE_F17:
                case USB_Scancode.USB_KEYCODE_F18:
                case USB_Scancode.USB_KEYCODE_F19:
                case USB_Scancode.USB_KEYCODE_F20:
                case USB_Scancode.USB_KEYCODE_F21:
                case USB_Scancode.USB_KEYCODE_F22:
                case USB_Scancode.USB_KEYCODE_F23:
                case USB_Scancode.USB_KEYCODE_F24:
                    // The offset undoes the forward mapping: USB_KEYCODE_F1 + 4 gives Keys.F1 + 4,
                    // that is Keys.F5.
                    keys = Forms.Keys.F1 + ((int)scancode - (int)USB_Scancode.USB_KEYCODE_F1);
                    break;

                case USB_Scancode.USB_KEYCODE_PRINTSCREEN:
                    keys = Forms.Keys.Snapshot;
                    break;
                case USB_Scancode.USB_KEYCODE_SCROLLLOCK:
                    keys = Forms.Keys.Scroll;
                    break;
                case USB_Scancode.USB_KEYCODE_PAUSE:
                    keys = Forms.Keys.Pause;
                    break;
                case USB_Scancode.USB_KEYCODE_SQBRCKTR:
                    // The OEM entries mirror the forward tables; for example EQUALS comes back as
                    // OemCloseBrackets, the key that Convert_To_USB_Scancode sends as EQUALS.
                    keys = Forms.Keys.Oemplus;
                    break;
                case USB_Scancode.USB_KEYCODE_EQUALS:
                    keys = Forms.Keys.OemCloseBrackets;
                    break;
                case USB_Scancode.USB_KEYCODE_GRAVEACCENT:
                    keys = Forms.Keys.OemPipe;
                    break;
                case USB_Scancode.USB_KEYCODE_MINUS:
                    keys = Forms.Keys.OemOpenBrackets;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_MEMMULTIPLY:
                    keys = Forms.Keys.OemPipe;
                    break;
                case USB_Scancode.USB_KEYCODE_KEYPAD_MEMDIVIDE:
                    keys = Forms.Keys.OemCloseBrackets;
                    break;
                case USB_Scancode.USB_KEYCODE_APOSTROPHE:
                    keys = Forms.Keys.OemQuotes;
                    break;
                case USB_Scancode.USB_KEYCODE_SEMICOLON:
                    keys = Forms.Keys.Oemtilde;
                    break;
                case USB_Scancode.USB_KEYCODE_COMMA:
                    keys = Forms.Keys.Oemcomma;
                    break;
                case USB_Scancode.USB_KEYCODE_PERIOD:
                    keys = Forms.Keys.OemPeriod;
                    break;
                case USB_Scancode.USB_KEYCODE_THOUSEP:
                    keys = Forms.Keys.OemPeriod;
                    break;
                case USB_Scancode.USB_KEYCODE_SLASHR:
                    keys = Forms.Keys.OemMinus;
                    break;
                case USB_Scancode.USB_KEYCODE_NONUS_HASH:
                    keys = Forms.Keys.OemQuestion;
                    break;
                case USB_Scancode.USB_KEYCODE_NONUS_SLASHL:
                    keys = Forms.Keys.OemBackslash;
                    break;
                case USB_Scancode.USB_KEYCODE_TAB:
                    keys = Forms.Keys.Tab;
                    break;

                default:
                    found = false;
                    keys = Forms.Keys.None;
                    break;
            }

            return found;
        }

        /// <summary>
        /// Returns the Text fragment for one key under the given modifier flags. That is the
        /// characters ToUnicode reports when the character table can send them back; otherwise it
        /// is a braced KEYCODE_ token wrapped in modifier toggles. The result depends on the
        /// keyboard layout active on the calling thread when ToUnicode runs.
        /// </summary>
        public static String Convert_Keys_ToChar( Forms.Keys keys, bool rctrl, bool lctrl, bool rshift, bool lshift, bool altGr, bool alt, bool rGUI, bool lGUI )
        {
            // Convert the key value to a unicode character
            StringBuilder writeTo = new StringBuilder(256);
            // The keyboard state has one entry per virtual key, and 0xFF marks a key as down. Left
            // and right flags collapse onto the generic ControlKey and ShiftKey entries, and altGr
            // sets Control and Menu together, which is how Windows represents AltGr.
            byte[] keyboardState = new byte[256];

            if (lctrl) keyboardState[(int)Forms.Keys.ControlKey] = 0xFF;
            if (rctrl) keyboardState[(int)Forms.Keys.ControlKey] = 0xFF;
            if (rshift | lshift) keyboardState[(int)Forms.Keys.ShiftKey] = 0xFF;
            if (altGr)
            {
                keyboardState[(int)Forms.Keys.ControlKey] = 0xFF;
                keyboardState[(int)Forms.Keys.Menu] = 0xFF;
            }
            if (alt) keyboardState[(int)Forms.Keys.Menu] = 0xFF;
            if (rGUI) keyboardState[(int)Forms.Keys.Menu] = 0xFF;
            if (lGUI) keyboardState[(int)Forms.Keys.Menu] = 0xFF;

            // Scan code 0 and flags 0 are passed. The return value is the number of characters
            // written to the buffer, or 0 when the key types nothing.
            Int32 retval = ToUnicode( (uint)keys, 0, keyboardState, writeTo, 256, 0 );

            String value = writeTo.ToString();
            // Falls back to a token when ToUnicode produced nothing, or when its first character
            // is a control character the character table cannot send.
            if (retval == 0 || value == "" || (Char.IsControl( value[0] ) && !Convert_To_USB_Scancode( value[0], out Scancode none )))
            {
                try
                {
                    // Add modifiers, if necessary;
                    if (lctrl) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_LEFTCTRL );
                    if (lshift) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT );
                    if (alt) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_LEFTALT );
                    if (lGUI) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_LEFTGUI );
                    if (rctrl) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_RIGHTCTRL );
                    if (rshift) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_RIGHTSHIFT );
                    if (altGr) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_RIGHTALT);
                    if (rGUI) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_RIGHTGUI );

                    // With lctrl set and Keys.F5, the result is
                    // {USB_KEYCODE_LEFTCTRL}{KEYCODE_F5}{USB_KEYCODE_LEFTCTRL}. The modifier names
                    // are written once before and once after, in the same order, because
                    // Get_KeyPressed_Bytes toggles a modifier on at its first mention and off at
                    // its second.
                    value += string.Format( "{{KEYCODE_{0}}}", keys );

                    // Terminate the modifiers
                    if (lctrl) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_LEFTCTRL );
                    if (lshift) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT );
                    if (alt) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_LEFTALT );
                    if (lGUI) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_LEFTGUI );
                    if (rctrl) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_RIGHTCTRL );
                    if (rshift) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_RIGHTSHIFT );
                    if (altGr) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_RIGHTALT );
                    if (rGUI) value += string.Format( "{{{0}}}", PMC_Modifier_Code.USB_KEYCODE_RIGHTGUI );

                    return value;
                }
                catch
                {
                    // An exception while building the token yields an empty string, which adds
                    // nothing to the caller's text.
                    return "";
                }
            }
            else
            {
                // Every character ToUnicode returned is processed in turn; a character with no
                // table entry becomes a KEYCODE_ token for the whole key instead.
                value = "";
                foreach (var c in writeTo.ToString())
                {
                    // Printable characters are kept literally. Control characters and the braces
                    // that delimit tokens are escaped as {KEYCHAR_0x....}, four hex digits of the
                    // character's low byte, so '{' becomes {KEYCHAR_0x007b} and a tab becomes
                    // {KEYCHAR_0x0009}. Get_KeyPressed_Bytes parses these back into a byte.
                    if (Convert_To_USB_Scancode( c, out Scancode code ))
                    {
                        // Can't isControl for tabs and new lines
                        if (!Char.IsControl( c ) && !Char.IsHighSurrogate( c ) && c != '{' && c != '}')
                            value += c.ToString();
                        else
                            value += "{KEYCHAR_0x" + string.Format( "{0:x4}", (byte)c ) + "}";
                    }
                    else
                        value += string.Format( "{{KEYCODE_{0}}}", keys );
                }
                return value;
            }
        }

        /// <summary>
        /// Renders a list of pressed pairs as Text, walking them with flags for the open frames.
        /// (0xFF, marker) pairs open and close multimedia or system control frames, and a start or
        /// end marker in the Modifier byte opens or closes a unicode run or a modifier sequence.
        /// Any other pair is a key, turned into characters through Convert_To_Keys and
        /// Convert_Keys_ToChar. A pair that throws is skipped by its own catch, so one bad pair
        /// does not lose the rest.
        /// </summary>
        public static String Convert_Scancode_ToString( Scancode[] scancodes )
        {
            String temp = "";
            // multi_sysctrl and multi_sequenced are set by (0xFF, marker) frames. logging_unicode
            // follows Start_SequenceCtrl and End_SequenceCtrl in the Modifier byte, and
            // logging_keymodseq follows Start_SequenceMult and End_SequenceMult there. The
            // modifier sequence gathers its characters in keymodseq_temp and keeps the last mask
            // in last_keymodifier, so that only changes are written.
            bool multi_sysctrl = false;
            bool multi_sequenced = false;
            bool logging_unicode = false;
            String unicode_text = "";

            bool logging_keymodseq = false;
            String keymodseq_temp = "";
            Byte last_keymodifier = 0;

            for (int i = 0; i < scancodes.Length; i++)
            {
                try
                {
                    // Packet lock
                    if (scancodes[i].Modifier == 0xFF)
                    {
                        // Frame markers only switch the mode and produce no text; a 0xFF pair with
                        // any other code is dropped.
                        if ((byte)scancodes[i].USB_Scancode == (byte)PMC_Buffer_Type.Start_SequenceMult)
                            multi_sequenced = true;
                        else if ((byte)scancodes[i].USB_Scancode == (byte)PMC_Buffer_Type.End_SequenceMult)
                            multi_sequenced = false;
                        else if ((byte)scancodes[i].USB_Scancode == (byte)PMC_Buffer_Type.Start_SequenceCtrl)
                            multi_sysctrl = true;
                        else if ((byte)scancodes[i].USB_Scancode == (byte)PMC_Buffer_Type.End_SequenceCtrl)
                            multi_sysctrl = false;
                        continue;
                    }
                    else if (scancodes[i].Modifier == (byte)PMC_Buffer_Type.Start_SequenceCtrl)
                    {
                        // Start of a unicode run; the hex text is rebuilt from the following pairs
                        // into unicode_text.
                        logging_unicode = true;
                        unicode_text = "";
                    }
                    else if (scancodes[i].Modifier == (byte)PMC_Buffer_Type.End_SequenceCtrl)
                    {
                        logging_unicode = false;
                        // The run is closed as one token, so pairs whose keys type 1, 2, a and f
                        // yield {UNICODE_12af}, the form Get_KeyPressed_Bytes encodes.
                        temp += string.Format( "{{UNICODE_{0}}}", unicode_text );
                    }
                    else if (scancodes[i].Modifier == (byte)PMC_Buffer_Type.Start_SequenceMult)
                    {
                        if (!logging_keymodseq)
                        {
                            // The first Start_SequenceMult opens the sequence: {KEYMODSEQ_ON} is
                            // written, followed by one toggle per modifier in the mask. A mask of
                            // 0x02 gives {KEYMODSEQ_ON}{USB_KEYCODE_LEFTSHIFT}.
                            logging_keymodseq = true;
                            keymodseq_temp = "";
                            last_keymodifier = (byte)scancodes[i].USB_Scancode;

                            temp += "{KEYMODSEQ_ON}";
                            foreach (PMC_Modifier_Code code in Get_Modifier_List( last_keymodifier ))
                                temp += string.Format( "{{{0}}}", code );
                        }
                        else
                        {
                            // Modifiers released and pressed since the last character, in their place among the characters
                            List<PMC_Modifier_Code> modifiers = Get_Modifier_List( (byte)scancodes[i].USB_Scancode );
                            // A later Start_SequenceMult writes only the difference. Going from
                            // 0x02 to 0x06 emits {USB_KEYCODE_LEFTALT}, because left shift is in
                            // both masks and left Alt only in the new one; a repeated mask emits
                            // nothing. Released modifiers are written before newly pressed ones.
                            List<PMC_Modifier_Code> last_modifiers = Get_Modifier_List( last_keymodifier );
                            foreach (var code in last_modifiers)
                                if (!modifiers.Contains( code ))
                                    keymodseq_temp += string.Format( "{{{0}}}", code );
                            foreach (var code in modifiers)
                                if (!last_modifiers.Contains( code ))
                                    keymodseq_temp += string.Format( "{{{0}}}", code );
                            last_keymodifier = (byte)scancodes[i].USB_Scancode;
                        }
                        continue;
                    }
                    else if (scancodes[i].Modifier == (byte)PMC_Buffer_Type.End_SequenceMult)
                    {
                        // Closing writes the gathered characters and toggles, then toggles off
                        // every modifier still in the last mask before {KEYMODSEQ_OFF}, so the
                        // braced toggles in Text balance out.
                        logging_keymodseq = false;
                        temp += keymodseq_temp;
                        foreach (PMC_Modifier_Code code in Get_Modifier_List( last_keymodifier ))
                            temp += string.Format( "{{{0}}}", code );
                        temp += "{KEYMODSEQ_OFF}";
                        continue;
                    }
                    // System control sequence
                    else if (multi_sysctrl)
                    {
                        // A cast to an enum never fails, so a code with no named member is
                        // formatted as its number inside the braces.
                        if ((byte)scancodes[i].USB_Scancode != (byte)PMC_Buffer_Type.Start_SequenceCtrl)
                        {
                            try
                            {
                                temp += string.Format( "{{{0}}}", (PMC_SystemCtrl_Code)((byte)scancodes[i].USB_Scancode) );
                            }
                            catch
                            { }
                        }
                    }
                    // Multimedia sequences
                    else if (multi_sequenced)
                    {
                        if ((byte)scancodes[i].USB_Scancode != (byte)PMC_Buffer_Type.Start_SequenceMult)
                        {
                            // Same 16-bit layout as the constructor uses: code byte high, modifier
                            // byte low.
                            UInt16 scancode = (UInt16)(((UInt16)((byte)scancodes[i].USB_Scancode << 8)) + scancodes[i].Modifier);
                            try
                            {
                                temp += string.Format( "{{{0}}}", (PMC_Multimedia_Code)scancode );
                            }
                            catch
                            { }
                        }
                    }
                    // Unicode sequence
                    else if (logging_unicode)
                    {
                        // Both bytes of a unicode pair are hex-digit keys. Each is turned into its
                        // character with no modifiers and appended to the run.
                        Forms.Keys key = Forms.Keys.None;
                        if (Convert_To_Keys( (USB_Scancode)scancodes[i].Modifier, out key ))
                            unicode_text += Convert_Keys_ToChar( key, false, false, false, false, false, false, false, false );
                        if (Convert_To_Keys( scancodes[i].USB_Scancode, out key ))
                            unicode_text += Convert_Keys_ToChar( key, false, false, false, false, false, false, false, false );
                    }
                    // Modifier key sequence
                    else if (logging_keymodseq)
                    {
                        // Characters inside a modifier sequence are typed with no modifiers, since
                        // the held modifiers are already written as toggles. They wait in
                        // keymodseq_temp until the sequence closes.
                        if (scancodes[i].Modifier != (byte)PMC_Buffer_Type.Start_SequenceMult)
                        {
                            Forms.Keys key = Forms.Keys.None;
                            if (Convert_To_Keys( scancodes[i].USB_Scancode, out key ))
                                keymodseq_temp += Convert_Keys_ToChar( key, false, false, false, false, false, false, false, false );
                        }
                    }
                    else
                    {
                        // An ordinary pair becomes the characters its key types, with the
                        // modifiers from its modifier byte. A modifier-only pair becomes braced
                        // modifier names. Any other code is written as the text
                        // Utils.Utils.GetDescription returns for it.
                        Forms.Keys key = Forms.Keys.None;
                        if (Convert_To_Keys( scancodes[i].USB_Scancode, out key ))
                        {
                            // Modifiers exist in the next set of four bits in the scancode packet
                            if ((scancodes[i].Modifier & 0xF0) == 0xE0)
                            {
                                // A modifier byte whose high nibble is E holds a single modifier
                                // key code, so exactly one flag is set by equality; 0xE1, for
                                // example, gives left shift.
                                temp += Convert_Keys_ToChar( key,
                                    rctrl: scancodes[i].Modifier == 0xE4,
                                    lctrl: scancodes[i].Modifier == 0xE0,
                                    rshift: scancodes[i].Modifier == 0xE5,
                                    lshift: scancodes[i].Modifier == 0xE1,
                                    altGr: scancodes[i].Modifier == 0xE6,
                                    alt: scancodes[i].Modifier == 0xE2,
                                    rGUI: scancodes[i].Modifier == 0xE7,
                                    lGUI: scancodes[i].Modifier == 0xE3 );
                            }
                            // Modifiers exist in the first four bits in the scancode packet
                            else
                            {
                                // Otherwise the byte is the modifier bit mask that
                                // Get_Modifier_Byte builds: 0x42 sets lshift (0x02) and altGr
                                // (0x40).
                                temp += Convert_Keys_ToChar( key,
                                    rctrl: ( scancodes[i].Modifier & 0x10 ) == 0x10,
                                    lctrl: ( scancodes[i].Modifier & 0x01 ) == 0x01,
                                    rshift: ( scancodes[i].Modifier & 0x20 ) == 0x20,
                                    lshift: ( scancodes[i].Modifier & 0x02 ) == 0x02,
                                    altGr: ( scancodes[i].Modifier & 0x40 ) == 0x40,
                                    alt: ( scancodes[i].Modifier & 0x04 ) == 0x04,
                                    rGUI: ( scancodes[i].Modifier & 0x80 ) == 0x80,
                                    lGUI: ( scancodes[i].Modifier & 0x08 ) == 0x08 );
                            }
                        }
                        else if ((byte)scancodes[i].USB_Scancode == (byte)PMC_Buffer_Type.Standard && scancodes[i].Modifier != (byte)PMC_Buffer_Type.Standard)
                        {
                            // A pair whose code is the standard buffer type carries only
                            // modifiers. Each nonzero PMC_Modifier_Code that shares a bit with the
                            // modifier byte is written as a braced name.
                            foreach (PMC_Modifier_Code code in Enum.GetValues( typeof( PMC_Modifier_Code ) ))
                                if (code != PMC_Modifier_Code.None && (scancodes[i].Modifier & (byte)code) > 0)
                                    temp += string.Format( "{{{0}}}", code );
                        }
                        else
                            temp += Utils.Utils.GetDescription( scancodes[i].USB_Scancode );
                    }
                }
                catch (Exception)
                { }
            }
            return temp;
        }

        /// <summary>
        /// Returns the kind of the first marker found. A (0xFF, Start_SequenceMult) pair gives
        /// MultimediaSequence, a (0xFF, Start_SequenceCtrl) pair gives SystemCtrlSequence, and a
        /// Start_SequenceMult modifier byte gives TextSequence. With no marker, including an empty
        /// list, the result is Text.
        /// </summary>
        public static Key_Type Get_ScanCode_Type( List<Scancode> scancodes )
        {
            Key_Type type = Key_Type.Text;
            for (int i = 0; i < scancodes.Count; i++)
            {
                try
                {
                    // Packet lock
                    if (scancodes[i].Modifier == 0xFF)
                    {
                        if ((byte)scancodes[i].USB_Scancode == (byte)PMC_Buffer_Type.Start_SequenceMult)
                        {
                            type = Key_Type.MultimediaSequence;
                            break;
                        }
                        else if ((byte)scancodes[i].USB_Scancode == (byte)PMC_Buffer_Type.Start_SequenceCtrl)
                        {
                            type = Key_Type.SystemCtrlSequence;
                            break;
                        }
                    }
                    else if (scancodes[i].Modifier == (byte)PMC_Buffer_Type.Start_SequenceMult)
                    {
                        type = Key_Type.TextSequence;
                        break;
                    }
                }
                catch (Exception)
                { }
            }
            return type;
        }

        /// <summary>
        /// Builds the modifier bit mask used in packets, one bit per modifier from left control
        /// 0x01 to right GUI 0x80. Entries that are not one of the eight modifiers add nothing, and
        /// duplicates set the same bit once. For left shift and right Alt the result is 0x02 | 0x40
        /// = 0x42.
        /// </summary>
        public static Byte Get_Modifier_Byte( List<Enum> enums )
        {
            Byte result = 0;
            foreach (var value in enums)
            {
                switch ((PMC_Modifier_Code)value)
                {
                    case PMC_Modifier_Code.USB_KEYCODE_LEFTCTRL:
                        result |= 0x01;
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT:
                        result |= 0x02;
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_LEFTALT:
                        result |= 0x04;
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_LEFTGUI:
                        result |= 0x08;
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_RIGHTCTRL:
                        result |= 0x10;
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_RIGHTSHIFT:
                        result |= 0x20;
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_RIGHTALT:
                        result |= 0x40;
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_RIGHTGUI:
                        result |= 0x80;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Inverse of Get_Modifier_Byte: returns each modifier whose bit is set, in the order
        /// Enum.GetValues lists the members. 0x42 gives left shift and right Alt, and an empty mask
        /// gives an empty list.
        /// </summary>
        public static List<PMC_Modifier_Code> Get_Modifier_List( byte modifier )
        {
            List<PMC_Modifier_Code> modifiers = new List<PMC_Modifier_Code>();
            foreach (PMC_Modifier_Code code in Enum.GetValues( typeof( PMC_Modifier_Code ) ))
            {
                switch (code)
                {
                    case PMC_Modifier_Code.USB_KEYCODE_LEFTCTRL:
                        if ((modifier & 0x01) == 0x01)
                            modifiers.Add( code );
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT:
                        if ((modifier & 0x02) == 0x02)
                            modifiers.Add( code );
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_LEFTALT:
                        if ((modifier & 0x04) == 0x04)
                            modifiers.Add( code );
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_LEFTGUI:
                        if ((modifier & 0x08) == 0x08)
                            modifiers.Add( code );
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_RIGHTCTRL:
                        if ((modifier & 0x10) == 0x10)
                            modifiers.Add( code );
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_RIGHTSHIFT:
                        if ((modifier & 0x20) == 0x20)
                            modifiers.Add( code );
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_RIGHTALT:
                        if ((modifier & 0x40) == 0x40)
                            modifiers.Add( code );
                        break;
                    case PMC_Modifier_Code.USB_KEYCODE_RIGHTGUI:
                        if ((modifier & 0x80) == 0x80)
                            modifiers.Add( code );
                        break;
                }
            }
            return modifiers;
        }
    }
}
