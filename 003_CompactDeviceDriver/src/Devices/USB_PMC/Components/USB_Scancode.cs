using System.Runtime.InteropServices;
using System.ComponentModel.DataAnnotations;

using System.Net.Sockets;

using Zenmelor;
using HidLibrary;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zenmelor.Devices.USB_PMC.Components
{
    public enum USB_Scancode
    {
        #region Display strings: HEXnumber, Scancodestring, PCEN-Scancode, GER-Scancode, US-Scancode
        /// <summary>
        /// "0x00", "", "0x00", "", ""
        /// </summary>
        [Display(Name = "0x00", Description = "")]
        USB_KEYCODE_RES0 = 0x00,

        /// <summary>
        /// "0x01", "", "0x01 pcen", "", ""
        /// </summary>
        [Display(Name = "0x01", Description = "")]
        USB_KEYCODE_ERRORROLLOVER = 0x01,
        
        /// <summary>
        /// "0x02", "", "0x02 pcen", "", ""
        /// </summary>
        [Display(Name = "0x02", Description = "")]
        USB_KEYCODE_POSTFAIL = 0x02,

        /// <summary>
        /// "0x03", "", "0x03 pcen", "", ""
        /// </summary>
        [Display(Name = "0x03", Description = "")]
        USB_KEYCODE_ERRORUNDEF = 0x03,
            
        /// <summary>
        /// "0x04", "a", "0x04 pcen", "0x1e ger", "0x1e us("a" / "A")" Keyboard a and A
        /// </summary>
        [Display(Name = "0x04", Description = "a")]
        USB_KEYCODE_A = 0x04, 
        
        /// <summary>
        /// "0x05", "b", "0x05 pcen", "0x30 ger", "0x30 us("b" / "B")" Keyboard b and B
        /// </summary>
        [Display(Name = "0x05", Description = "b")]
        USB_KEYCODE_B = 0x05,
        
        /// <summary>
        /// "0x06", "c", "0x06 pcen", "0x2e ger", "0x2e us("c" / "C")" Keyboard c and C
        /// </summary>
        [Display(Name = "0x06", Description = "c")]
        USB_KEYCODE_C = 0x06,
        
        /// <summary>
        /// "0x07", "d", "0x07 pcen", "0x20 ger", "0x20 us("d" / "D")" Keyboard d and D
        /// </summary>
        [Display(Name = "0x07", Description = "d")]
        USB_KEYCODE_D = 0x07,
        
        /// <summary>
        /// "0x08", "e", "0x08 pcen", "0x12 ger", "0x12 us("e" / "E")" Keyboard e and E
        /// </summary>
        [Display(Name = "0x08", Description = "e")]
        USB_KEYCODE_E = 0x08,

        /// <summary>
        /// "0x09", "f", "0x09 pcen", "0x21 ger", "0x21 us("f" / "F")" Keyboard f and F
        /// </summary>
        [Display(Name = "0x09", Description = "f")]
        USB_KEYCODE_F = 0x09,
        
        /// <summary>
        /// "0x0a", "g", "0x0a pcen", "0x22 ger", "0x22 us("g" / "G")" Keyboard g and G
        /// </summary>
        [Display(Name = "0x0a", Description = "g")]
        USB_KEYCODE_G = 0x0a,

        /// <summary>
        /// "0x0b", "h", "0x0b pcen", "0x23 ger", "0x23 us("h" / "H")" Keyboard h and H
        /// </summary>
        [Display(Name = "0x0b", Description = "h")]
        USB_KEYCODE_H = 0x0b,

        /// <summary>
        /// "0x0c", "i", "0x0c pcen", "0x17 ger", "0x17 us("i" / "I")" Keyboard i and I
        /// </summary>
        [Display(Name = "0x0c", Description = "i")]
        USB_KEYCODE_I = 0x0c,

        /// <summary>
        /// "0x0d", "j", "0x0d pcen", "0x24 ger", "0x24 us("j" / "J")" Keyboard j and J
        /// </summary>
        [Display(Name = "0x0d", Description = "j")]
        USB_KEYCODE_J = 0x0d,

        /// <summary>
        /// "0x0e", "k", "0x0e pcen", "0x25 ger", "0x25 us("k" / "K")" Keyboard k and K
        /// </summary>
        [Display(Name = "0x0e", Description = "k")]
        USB_KEYCODE_K = 0x0e,
            
        /// <summary>
        /// "0x0f", "l", "0x0f pcen", "0x26 ger", "0x26 us("l" / "L")" Keyboard l and L
        /// </summary>
        [Display(Name = "0x0f", Description = "l")]
        USB_KEYCODE_L = 0x0f,
           
        /// <summary>
        /// "0x10", "m", "0x10 pcen", "0x32 ger", "0x32 us("m" / "M")" Keyboard m and M
        /// </summary>
        [Display(Name = "0x10", Description = "m")]
        USB_KEYCODE_M = 0x10,
        
        /// <summary>
        /// "0x11", "n", "0x11 pcen", "0x31 ger", "0x31 us("n" / "N")" Keyboard n and N
        /// </summary>
        [Display(Name = "0x11", Description = "n")]
        USB_KEYCODE_N = 0x11,

        /// <summary>
        /// "0x12", "o", "0x12 pcen", "0x18 ger", "0x18 us("o" / "O")" Keyboard o and O
        /// </summary>
        [Display(Name = "0x12", Description = "o")]
        USB_KEYCODE_O = 0x12,

        /// <summary>
        /// "0x13", "p", "0x13 pcen", "0x19 ger", "0x19 us("p" / "P")" Keyboard p and P
        /// </summary>
        [Display(Name = "0x13", Description = "p")]
        USB_KEYCODE_P = 0x13,

        /// <summary>
        /// "0x14", "q", "0x14 pcen", "0x10 ger", "0x10 us("q" / "Q")" Keyboard q and Q
        /// </summary>
        [Display(Name = "0x14", Description = "q")]
        USB_KEYCODE_Q = 0x14,
   
        /// <summary>
        /// "0x15", "r", "0x15 pcen", "0x13 ger", "0x13 us("r" / "R")" Keyboard r and R
        /// </summary>
        [Display(Name = "0x15", Description = "r")]
        USB_KEYCODE_R = 0x15,
            
        /// <summary>
        /// "0x16", "s", "0x16 pcen", "0x1f ger", "0x1f us("s" / "S")" Keyboard s and S
        /// </summary>
        [Display(Name = "0x16", Description = "s")]
        USB_KEYCODE_S = 0x16,
           
        /// <summary>
        /// "0x17", "t", "0x17 pcen", "0x14 ger", "0x14 us("t" / "T")" Keyboard t and T
        /// </summary>
        [Display(Name = "0x17", Description = "t")]
        USB_KEYCODE_T = 0x17, 
          
        /// <summary>
        /// "0x18", "u", "0x18 pcen", "0x16 ger", "0x16 us("u" / "U")" Keyboard u and U
        /// </summary>
        [Display(Name = "0x18", Description = "u")]
        USB_KEYCODE_U = 0x18,

        /// <summary>
        /// "0x19", "v", "0x19 pcen", "0x2f ger", "0x2f us("v" / "V")" Keyboard v and V
        /// </summary>
        [Display(Name = "0x19", Description = "v")]
        USB_KEYCODE_V = 0x19,

        /// <summary>
        /// "0x1a", "w", "0x1a pcen", "0x11 ger", "0x11 us("w" / "W")" Keyboard w and W
        /// </summary>
        [Display(Name = "0x1a", Description = "w")]
        USB_KEYCODE_W = 0x1a,
            
        /// <summary>
        /// "0x1b", "x", "0x1b pcen", "0x2d ger", "0x2d us("x" / "X")" Keyboard x and X
        /// </summary>
        [Display(Name = "0x1b", Description = "x")]
        USB_KEYCODE_X = 0x1b,

        /// <summary>
        /// "0x1c", "y", "0x1c pcen", "0x2c ger", "0x2c us("y" / "Y")" Keyboard y and Y
        /// </summary>
        [Display(Name = "0x1c", Description = "y")]
        USB_KEYCODE_Y = 0x1c,

        /// <summary>
        /// "0x1d", "z", "0x1d pcen", "0x15 ger", "0x15 us("z" / "Z")" Keyboard z and Z
        /// </summary>
        [Display(Name = "0x1d", Description = "z")]
        USB_KEYCODE_Z = 0x1d,
        #endregion
          
        #region Numbers 1-0
           
        /// <summary>
        /// "0x1e", "1", "0x1e pcen", "0x02 ger", "0x02 us("1" / "!")" Keyboard 1 and !
        /// </summary>
        [Display(Name = "0x1e", Description = "1")]
        USB_KEYCODE_1 = 0x1e,
        
        /// <summary>
        /// "0x1f", "2", "0x1f pcen", "0x03 ger", "0x03 us("2" / "@")" Keyboard 2 and @
        /// </summary>
        [Display(Name = "0x1f", Description = "2")]
        USB_KEYCODE_2 = 0x1f,

        /// <summary>
        /// "0x20", "3", "0x20 pcen", "0x04 ger", "0x04 us("3" / "#")" Keyboard 3 and #
        /// </summary>
        [Display(Name = "0x20", Description = "3")]
        USB_KEYCODE_3 = 0x20,

        /// <summary>
        /// "0x21", "4", "0x21 pcen", "0x05 ger", "0x05 us("4" / "$")" Keyboard 4 and $
        /// </summary>
        [Display(Name = "0x21", Description = "4")]
        USB_KEYCODE_4 = 0x21,

        /// <summary>
        /// "0x22", "5", "0x22 pcen", "0x06 ger", "0x06 us("5" / "%")" Keyboard 5 and %
        /// </summary>
        [Display(Name = "0x22", Description = "5")]
        USB_KEYCODE_5 = 0x22,

        /// <summary>
        /// "0x23", "6", "0x23 pcen", "0x07 ger", "0x07 us("6" / "^")" Keyboard 6 and ^
        /// </summary>
        [Display(Name = "0x23", Description = "6")]
        USB_KEYCODE_6 = 0x23,

        /// <summary>
        /// "0x24", "7", "0x24 pcen", "0x08 ger", "0x08 us("7" / "&")" Keyboard 7 and &
        /// </summary>
        [Display(Name = "0x24", Description = "7")]
        USB_KEYCODE_7 = 0x24,
            
        /// <summary>
        /// "0x25", "8", "0x25 pcen", "0x09 ger", "0x09 us("8" / "*")" Keyboard 8 and *
        /// </summary>
        [Display(Name = "0x25", Description = "8")]
        USB_KEYCODE_8 = 0x25,

        /// <summary>
        /// "0x26", "9", "0x26 pcen", "0x0a ger", "0x0a us("9" / "(")" Keyboard 9 and (
        /// </summary>
        [Display(Name = "0x26", Description = "9")]
        USB_KEYCODE_9 = 0x26,

        /// <summary>
        /// "0x27", "0", "0x27 pcen", "0x0b ger", "0x0b us("0" / ")")" Keyboard 0 and )
        /// </summary>
        [Display(Name = "0x27", Description = "0")]
        USB_KEYCODE_0 = 0x27,
        #endregion 

        #region Tabular keys ector Enter Esc etc.

        /// <summary>
        /// "0x28", "{ENTER}", "0x28 pcen", "0x1c ger", "0x1c us" Keyboard Return (ENTER)
        /// </summary>
        [Display(Name = "0x28", Description = "{ENTER}")]
        USB_KEYCODE_RETURNENTER = 0x28,
        
        /// <summary>
        /// "0x29", "{ESC}", "0x29 pcen", "0x01 ger", "0x01 us" Keyboard ESCAPE
        /// </summary>
        [Display(Name = "0x29", Description = "{ESC}")]
        USB_KEYCODE_ESCAPE = 0x29,

        /// <summary>
        /// "0x2a", "{BACKSPACE}", "0x2a pcen", "0x0e ger", "0x0e us" Keyboard DELETE (Backspace)
        /// </summary>
        [Display(Name = "0x2a", Description = "{BACKSPACE}")]
        USB_KEYCODE_BACKSPACE = 0x2a,

        /// <summary>
        /// "0x2b", "{TAB}", "0x2b pcen", "0x0f ger", "0x0f us" Keyboard TAB
        /// </summary>
        [Display(Name = "0x2b", Description = "{TAB}")]
        USB_KEYCODE_TAB = 0x2b,

        /// <summary>
        /// "0x2c", "{ }", "0x2c pcen", "0x39 ger", "0x39 us" Keyboard Spacebar
        /// </summary>
        [Display(Name = "0x2c", Description = "{ }")]
        USB_KEYCODE_SPACE = 0x2c,

        /// <summary>
        /// "0x2d", "{-}", "0x2d pcen", "0x0c ger", "0x0c us("-" / "_")" Keyboard - and _
        /// </summary>
        [Display(Name = "0x2d", Description = "{-}")]
        USB_KEYCODE_MINUS = 0x2d,
       
        /// <summary>
        /// "0x2e", "{=}", "0x2e pcen", "0x0d ger", "0x0d us("=" / "+")" Keyboard = and +
        /// </summary>
        [Display(Name = "0x2e", Description = "{=}")]
        USB_KEYCODE_EQUALS = 0x2e,
        
        /// <summary>
        /// "0x2f", "{[}", "0x2f pcen", "0x1a ger", "0x1a us("[" / "{")" Keyboard [ and {
        /// </summary>
        [Display(Name = "0x2f", Description = "{[}")]
        USB_KEYCODE_SQBRCKTL = 0x2f,

        /// <summary>
        /// "0x30", "{]}", "0x30 pcen", "0x1b ger", "0x1b us("]" / "}")" Keyboard ] and }
        /// </summary>
        [Display(Name = "0x30", Description = "{]}")]
        USB_KEYCODE_SQBRCKTR = 0x30,
        
        /// <summary>
        /// "0x31", "{/}", "0x31 pcen", "0x2b ger", "0x0e us("\" / "|")" Keyboard \ and |
        /// </summary>
        [Display(Name = "0x31", Description = "{/}")]
        USB_KEYCODE_SLASHL = 0x31,

        /// <summary>
        /// "0x32", "{#}", "0x32 pcen", "0x2b ger", "0x2b us" Keyboard # and ~
        /// </summary>
        [Display(Name = "0x32", Description = "{#}")]
        USB_KEYCODE_NONUS_HASH = 0x32,

        /// <summary>
        /// "0x33", "{;}", "0x33 pcen", "0x27 ger", "0x27 us(":" / ";")" Keyboard ; and :
        /// </summary>
        [Display(Name = "0x33", Description = "{;}")]
        USB_KEYCODE_SEMICOLON = 0x33,

        /// <summary>
        /// "0x34", "{'}", "0x34 pcen", "0x28 ger", "0x28 us" Keyboard ' and "
        /// </summary>
        [Display(Name = "0x34", Description = "{'}")]
        USB_KEYCODE_APOSTROPHE = 0x34,

        /// <summary>
        /// "0x35", "{`}", "0x35 pcen", "0x29 ger", "0x29 us("`" / "~")" Keyboard ` and ~
        /// </summary>
        [Display(Name = "0x35", Description = "{`}")]
        USB_KEYCODE_GRAVEACCENT = 0x35,

        /// <summary>
        /// "0x36", "{,}", "0x36 pcen", "0x33 ger", "0x33 us("," / "<")" Keyboard , and <
        /// </summary>
        [Display(Name = "0x36", Description = "{,}")]
        USB_KEYCODE_COMMA = 0x36,

        /// <summary>
        /// "0x37", "{.}", "0x37 pcen", "0x34 ger", "0x34 us("." / ">")" Keyboard . and >
        /// </summary>
        [Display(Name = "0x37", Description = "{.}")]
        USB_KEYCODE_PERIOD = 0x37,

        /// <summary>
        /// "0x38", "{\}", "0x38 pcen", "0x35 ger", "0x35 us("/" / "?")" Keyboard / and ?
        /// </summary>
        [Display(Name = "0x38", Description = "{\\}")]
        USB_KEYCODE_SLASHR = 0x38,
        
        /// <summary>
        /// "0x39", "{CAPSLOCK}", "0x39 pcen", "0x3a ger", "0x3a us" Keyboard CapsLock
        /// </summary>
        [Display(Name = "0x39", Description = "{CAPSLOCK}")]
        USB_KEYCODE_CAPSLOCK = 0x39,

        #endregion

        #region F-Keys usw.
        
        /// <summary>
        /// "0x3a", "{F1}", "0x3a pcen", "0x3b ger", "0x3b us" Keyboard F1
        /// </summary>
        [Display(Name = "0x3a", Description = "{F1}")]
        USB_KEYCODE_F1 = 0x3a,

        /// <summary>
        /// "0x3b", "{F2}", "0x3b pcen", "0x3c ger", "0x3c us" Keyboard F2
        /// </summary>
        [Display(Name = "0x3b", Description = "{F2}")]
        USB_KEYCODE_F2 = 0x3b,

        /// <summary>
        /// "0x3c", "{F3}", "0x3c pcen", "0x3d ger", "0x3d us" Keyboard F3
        /// </summary>
        [Display(Name = "0x3c", Description = "{F3}")]
        USB_KEYCODE_F3 = 0x3c,

        /// <summary>
        /// "0x3d", "{F4}", "0x3d pcen", "0x3e ger", "0x3e us" Keyboard F4
        /// </summary>
        [Display(Name = "0x3d", Description = "{F4}")]
        USB_KEYCODE_F4 = 0x3d,

        /// <summary>
        /// "0x3e", "{F5}", "0x3e pcen", "0x3f ger", "0x3f us" Keyboard F5
        /// </summary>
        [Display(Name = "0x3e", Description = "{F5}")]
        USB_KEYCODE_F5 = 0x3e,

        /// <summary>
        /// "0x3f", "{F6}", "0x3f pcen", "0x40 ger", "0x40 us" Keyboard F6
        /// </summary>
        [Display(Name = "0x3f", Description = "{F6}")]
        USB_KEYCODE_F6 = 0x3f,
            
        /// <summary>
        /// "0x40", "{F7}", "0x40 pcen", "0x41 ger", "0x41 us" Keyboard F7
        /// </summary>
        [Display(Name = "0x40", Description = "{F7}")]
        USB_KEYCODE_F7 = 0x40,
            
        /// <summary>
        /// "0x41", "{F8}", "0x41 pcen", "0x42 ger", "0x42 us" Keyboard F8
        /// </summary>
        [Display(Name = "0x41", Description = "{F8}")]
        USB_KEYCODE_F8 = 0x41,

        /// <summary>
        /// "0x42", "{F9}", "0x42 pcen", "0x43 ger", "0x43 us" Keyboard F9
        /// </summary>
        [Display(Name = "0x42", Description = "{F9}")]
        USB_KEYCODE_F9 = 0x42,

        /// <summary>
        /// "0x43", "{F10}", "0x43 pcen", "0x44 ger", "0x44 us" Keyboard F10
        /// </summary>
        [Display(Name = "0x43", Description = "{F10}")]
        USB_KEYCODE_F10 = 0x43,

        /// <summary>
        /// "0x44", "{F11}", "0x44 pcen", "0x57 ger", "0x57 us" Keyboard F11
        /// </summary>
        [Display(Name = "0x44", Description = "{F11}")]
        USB_KEYCODE_F11 = 0x44,

        /// <summary>
        /// "0x45", "{F12}", "0x45 pcen", "0x58 ger", "0x58 us" Keyboard F12
        /// </summary>
        [Display(Name = "0x45", Description = "{F12}")]
        USB_KEYCODE_F12 = 0x45,

        /// <summary>
        /// "0x46", "{PRTSC}", "0x46 pcen", "0x7c ger", "0x7c us" Keyboard PrintScreen
        /// </summary>
        [Display(Name = "0x46", Description = "{PRTSC}")]
        USB_KEYCODE_PRINTSCREEN = 0x46,

        /// <summary>
        /// "0x47", "{SCROLLLOCK}", "0x47 pcen", "0x46 ger", "0x46 us" Keyboard ScrollLock
        /// </summary>
        [Display(Name = "0x47", Description = "{SCROLLLOCK}")]
        USB_KEYCODE_SCROLLLOCK = 0x47,

        /// <summary>
        /// "0x48", "{BREAK}", "0x48 pcen", "0x45 ger", "0x45 us" Keyboard Pause
        /// </summary>
        [Display(Name = "0x48", Description = "{BREAK}")]
        USB_KEYCODE_PAUSE = 0x48,

        /// <summary>
        /// "0x49", "{INSERT}", "0x49 pcen", "0x70 ger", "0x70 us" Keyboard Insert
        /// </summary>
        [Display(Name = "0x49", Description = "{INSERT}")]
        USB_KEYCODE_INSERT = 0x49,

        /// <summary>
        /// "0x4a", "{HOME}", "0x4a pcen", "0x77 ger", "0x77 us" Keyboard Home
        /// </summary>
        [Display(Name = "0x4a", Description = "{HOME}")]
        USB_KEYCODE_HOME = 0x4a,

        /// <summary>
        /// "0x4b", "{PGUP}", "0x4b pcen", "0x6c ger", "0x6c us" Keyboard PageUp
        /// </summary>
        [Display(Name = "0x4b", Description = "{PGUP}")]
        USB_KEYCODE_PAGEUP = 0x4b,

        /// <summary>
        /// "0x4c", "{DELETE}", "0x4c pcen", "0x7d ger", "0x7d ger" Keyboard DeleteForward
        /// </summary>
        [Display(Name = "0x4c", Description = "{DELETE}")]
        USB_KEYCODE_DEL = 0x4c,

        /// <summary>
        /// "0x4d", "{END}", "0x4d pcen", "0x79 ger", "0x79 ger" Keyboard End
        /// </summary>
        [Display(Name = "0x4d", Description = "{END}")]
        USB_KEYCODE_END = 0x4d,

        /// <summary>
        /// "0x4e", "{PGDN}", "0x4e pcen", "0x7a ger", "0x7a ger" Keyboard PageDown
        /// </summary>
        [Display(Name = "0x4e", Description = "{PGDN}")]
        USB_KEYCODE_PAGEDOWN = 0x4e,

        /// <summary>
        /// "0x4f", "{RIGHT}", "0x4f pcen", "0x6a ger", "0x6a ger" Keyboard RightArrow
        /// </summary>
        [Display(Name = "0x4f", Description = "{RIGHT}")]
        USB_KEYCODE_RIGHTARROW = 0x4f,

        /// <summary>
        /// "0x50", "{LEFT}", "0x50 pcen", "0x69 ger", "0x69 ger" Keyboard LeftArrow
        /// </summary>
        [Display(Name = "0x50", Description = "{LEFT}")]
        USB_KEYCODE_LEFTARROW = 0x50,
            
        /// <summary>
        /// "0x51", "{DOWN}", "0x51 pcen", "0x6c ger", "0x6c ger" Keyboard DownArrow
        /// </summary>
        [Display(Name = "0x51", Description = "{DOWN}")]
        USB_KEYCODE_DOWNARROW = 0x51,

        /// <summary>
        /// "0x52", "{UP}", "0x52 pcen", "0x67 ger", "0x67 ger" Keyboard UpArrow
        /// </summary>
        [Display(Name = "0x52", Description = "{UP}")]
        USB_KEYCODE_UPARROW = 0x52,

        /// <summary>
        /// "0x53", "{NUMLOCK}", "0x53 pcen", "0x45 ger", "0x45 ger" Keypad Num Lock and Clear
        /// </summary>
        [Display(Name = "0x53", Description = "{NUMLOCK}")]
        USB_KEYCODE_NUMLOCK = 0x53,

        /// <summary>
        /// "0x54", "{\}", "0x54 pcen", "0x35 ger", "0x35 ger" Keypad /
        /// </summary>
        [Display(Name = "0x54", Description = "{\\}")]
        USB_KEYCODE_KEYPAD_SLASHR = 0x54,

        /// <summary>
        /// "0x55", "{*}", "0x55 pcen 0x37", 0x37 ger", 0x37 ger" Keypad *
        /// </summary>
        [Display(Name = "0x55", Description = "{*}")]
        USB_KEYCODE_KEYPAD_ASTERISK = 0x55,

        /// <summary>
        /// "0x56", "{SUBTRACT}", "0x56 pcen 0x2b", 0x4a ger", 0x4a ger" Keypad SUBTRACT
        /// </summary>
        [Display(Name = "0x56", Description = "{SUBTRACT}")]
        USB_KEYCODE_KEYPAD_MINUS = 0x56,

        /// <summary>
        /// "0x57", "{ADD}", "0x57 pcen 0x2d", 0x4a ger", 0x4e ger" Keypad +
        /// </summary>
        [Display(Name = "0x57", Description = "{ADD}")]
        USB_KEYCODE_KEYPAD_PLUS = 0x57,

        /// <summary>
        /// "0x58", "{ENTER}", "0x58 pcen 0x9c", 0x1c ger", 0x1c ger" Keypad ENTER
        /// </summary>
        [Display(Name = "0x58", Description = "{ENTER}")]
        USB_KEYCODE_KEYPAD_ENTER = 0x58,

        /// <summary>
        /// "0x59", "1", "0x59 pcen 0x9d", 0x4f ger", 0x4f ger" Keypad 1 and End
        /// </summary>
        [Display(Name = "0x59", Description = "1")]
        USB_KEYCODE_KEYPAD_1 = 0x59,

        /// <summary>
        /// "0x5a", "2", "0x5a pcen 0x9e", 0x50 ger", 0x50 ger" Keypad 2 and Down Arrow
        /// </summary>
        [Display(Name = "0x5a", Description = "2")]
        USB_KEYCODE_KEYPAD_2 = 0x5a,

        /// <summary>
        /// "0x5b", "3", "0x5b pcen 0x9f", 0x51 ger", 0x51 ger" Keypad 3 and PageDn
        /// </summary>
        [Display(Name = "0x5b", Description = "3")]
        USB_KEYCODE_KEYPAD_3 = 0x5b,

        /// <summary>
        /// "0x5c", "4", "0x5c pcen 0x6a", 0x4b ger", 0x4b ger" Keypad 4 and Left Arrow
        /// </summary>
        [Display(Name = "0x5c", Description = "4")]
        USB_KEYCODE_KEYPAD_4 = 0x5c,

        /// <summary>
        /// "0x5d", "5", "0x5d pcen 0x6b", 0x4c ger", 0x4c ger" Keypad 5
        /// </summary>
        [Display(Name = "0x5d", Description = "5")]
        USB_KEYCODE_KEYPAD_5 = 0x5d,

        /// <summary>
        /// "0x5e", "6", "0x5e pcen 0x6c", 0x4d ger", 0x4d ger" Keypad 6 and RIGHT Arrow
        /// </summary>
        [Display(Name = "0x5e", Description = "6")]
        USB_KEYCODE_KEYPAD_6 = 0x5e,

        /// <summary>
        /// "0x5f", "7", "0x5f pcen 0x6d", 0x47 ger", 0x47 ger" Keypad 7 and HOME
        /// </summary>
        [Display(Name = "0x5f", Description = "7")]
        USB_KEYCODE_KEYPAD_7 = 0x5f,

        /// <summary>
        /// "0x60", "8", "0x60 pcen 0x6e", 0x48 ger", 0x48 ger" Keypad 8 and UP ARROW
        /// </summary>
        [Display(Name = "0x60", Description = "8")]
        USB_KEYCODE_KEYPAD_8 = 0x60,

        /// <summary>
        /// "0x61", "9", "0x61 pcen 0x6f", 0x49 ger", 0x49 ger" Keypad 9 and PageUp
        /// </summary>
        [Display(Name = "0x61", Description = "9")]
        USB_KEYCODE_KEYPAD_9 = 0x61,

        /// <summary>
        /// "0x62", "0", "0x62 pcen 0x99", 0x52 ger", 0x52 ger" Keypad 0 and Insert
        /// </summary>
        [Display(Name = "0x62", Description = "0")]
        USB_KEYCODE_KEYPAD_0 = 0x62,

        /// <summary>
        /// "0x63", "{.}", "0x63 pcen 0x9a", 0x53 ger", 0x53 ger" Keypad . and DELETE
        /// </summary>
        [Display(Name = "0x63", Description = "{.}")]
        USB_KEYCODE_KEYPAD_PERIOD = 0x63,

        /// <summary>
        /// "0x64", "{/}", "0x64 pcen 0x67", 0x29 ger", 0x60 ger" Keyboard Non-US \ and |
        /// </summary>
        [Display(Name = "0x64", Description = "{/}")]
        USB_KEYCODE_NONUS_SLASHL = 0x64,
            
        /// <summary>
        /// "0x65", "", "0x65", "", "0x65" Keyboard Application
        /// </summary>
        [Display(Name = "0x65", Description = "")]
        USB_KEYCODE_APPLICATION = 0x65,

        /// <summary>
        /// "0x66", "", "0x66", "", "0x66" Keyboard Power
        /// </summary>
        [Display(Name = "0x66", Description = "")]
        USB_KEYCODE_POWER = 0x66,

        /// <summary>
        /// "0x67", "{=}", "0x67", "", "0x83" Keypad =
        /// </summary>
        [Display(Name = "0x67", Description = "{=}")]
        USB_KEYCODE_KEYPAD_EQUALS = 0x67,

        /// <summary>
        /// "0x68", "{F13}", "0x68", "", "0x64" Keyboard F13
        /// </summary>
        [Display(Name = "0x68", Description = "{F13}")]
        USB_KEYCODE_F13 = 0x68,

        /// <summary>
        /// "0x69", "{F14}", "0x69", "", "0x65" Keyboard F14
        /// </summary>
        [Display(Name = "0x69", Description = "{F14}")]
        USB_KEYCODE_F14 = 0x69,

        /// <summary>
        /// "0x6a", "{F15}", "0x6a", "", "0x66" Keyboard F15
        /// </summary>
        [Display(Name = "0x6a", Description = "{F15}")]
        USB_KEYCODE_F15 = 0x6a,

        /// <summary>
        /// "0x6b", "{F16}", "0x6b", "", "0x67" Keyboard F16
        /// </summary>
        [Display(Name = "0x6b", Description = "{F16}")]
        USB_KEYCODE_F16 = 0x6b,
            
        /// <summary>
        /// "0x6c", "{F17}", "0x6c", "", "0x68" Keyboard F17
        /// </summary>
        [Display(Name = "0x6c", Description = "{F17}")]
        USB_KEYCODE_F17 = 0x6c,
            
        /// <summary>
        /// "0x6d", "{F18}", "0x6d", "", "0x69" Keyboard F18
        /// </summary>
        [Display(Name = "0x6d", Description = "{F18}")]
        USB_KEYCODE_F18 = 0x6d,

        /// <summary>
        /// "0x6e", "{F19}", "0x6e", "", "0x6a" Keyboard F19
        /// </summary>
        [Display(Name = "0x6e", Description = "{F19}")]
        USB_KEYCODE_F19 = 0x6e,

        /// <summary>
        /// "0x6f", "{F20}", "0x6f", "", "0x71" Keyboard F20
        /// </summary>
        [Display(Name = "0x6f", Description = "{F20}")]
        USB_KEYCODE_F20 = 0x6f,

        /// <summary>
        /// "0x70", "{F21}", "0x70", "", "0x85" Keyboard F21
        /// </summary>
        [Display(Name = "0x70", Description = "{F21}")]
        USB_KEYCODE_F21 = 0x70,

        /// <summary>
        /// "0x71", "{F22}", "0x71", "", "0x6d" Keyboard F22
        /// </summary>
        [Display(Name = "0x71", Description = "{F22}")]
        USB_KEYCODE_F22 = 0x71,
            
        /// <summary>
        /// "0x72", "{F23}", "0x72", "", "0x6e" Keyboard F23
        /// </summary>
        [Display(Name = "0x72", Description = "{F23}")]
        USB_KEYCODE_F23 = 0x72,

        /// <summary>
        /// "0x73", "{F24}", "0x73", "", "0x72" Keyboard F24
        /// </summary>
        [Display(Name = "0x73", Description = "{F24}")]
        USB_KEYCODE_F24 = 0x73,

        /// <summary>
        /// "0x74", "", "0x74", "", "0x76" Keyboard Execute
        /// </summary>
        [Display(Name = "0x74", Description = "")]
        USB_KEYCODE_EXECUTE = 0x74,

        /// <summary>
        /// "0x75", "{HELP}", "0x75", "", "0x5d" Keyboard Help
        /// </summary>
        [Display(Name = "0x75", Description = "{HELP}")]
        USB_KEYCODE_HELP = 0x75,

        /// <summary>
        /// "0x76", "", "0x76", "", "0x65" Keyboard Menu
        /// </summary>
        [Display(Name = "0x76", Description = "")]
        USB_KEYCODE_MENU = 0x76,

        /// <summary>
        /// "0x77", "", "0x77", "", "0x77" Keyboard Select
        /// </summary>
        [Display(Name = "0x77", Description = "")]
        USB_KEYCODE_SELECT = 0x77,

        /// <summary>
        /// "0x78", "", "0x78", "", "0x78" Keyboard Stop
        /// </summary>
        [Display(Name = "0x78", Description = "")]
        USB_KEYCODE_STOP = 0x78,

        /// <summary>
        /// "0x79", "", "0x79", "", "0x79" Keyboard Again
        /// </summary>
        [Display(Name = "0x79", Description = "")]
        USB_KEYCODE_AGAIN = 0x79,

        /// <summary>
        /// "0x7a", "", "0x7a", "", "0x7a" Keyboard Undo
        /// </summary>
        [Display(Name = "0x7a", Description = "")]
        USB_KEYCODE_UNDO = 0x7a,

        /// <summary>
        /// "0x7b", "", "0x7b", "", "0x7b" Keyboard Cut
        /// </summary>
        [Display(Name = "0x7b", Description = "")]
        USB_KEYCODE_CUT = 0x7b,

        /// <summary>
        /// "0x7c", "", "0x7c", "", "0x7c" Keyboard Copy
        /// </summary>
        [Display(Name = "0x7c", Description = "")]
        USB_KEYCODE_COPY = 0x7c,

        /// <summary>
        /// "0x7d", "", "0x7d", "", "0x7d" Keyboard Paste
        /// </summary>
        [Display(Name = "0x7d", Description = "")]
        USB_KEYCODE_PASTE = 0x7d,

        /// <summary>
        /// "0x7e", "", "0x7e", "", "0x7e" Keyboard Find
        /// </summary>
        [Display(Name = "0x7e", Description = "")]
        USB_KEYCODE_FIND = 0x7e,

        /// <summary>
        /// "0x7f", "", "0x7f", "", "0x7f" Keyboard Mute
        /// </summary>
        [Display(Name = "0x7f", Description = "")]
        USB_KEYCODE_MUTE = 0x7f,

        /// <summary>
        /// "0x80", "", "0x80", "", "0x80" Keyboard Volume Up
        /// </summary>
        [Display(Name = "0x80", Description = "")]
        USB_KEYCODE_VOLUMEUP = 0x80,

        /// <summary>
        /// "0x81", "", "0x81", "", "0x81" Keyboard VOLUMEDOWN
        /// </summary>
        [Display(Name = "0x81", Description = "")]
        USB_KEYCODE_VOLUMEDOWN = 0x81,

        /// <summary>
        /// "0x82", "", "0x82", "", "0x82" Keyboard LockingCapsLock
        /// </summary>
        [Display(Name = "0x82", Description = "")]
        USB_KEYCODE_LOCKINGCAPSLOCK = 0x82,
        #endregion

        /// <summary>
        /// The locking Num Lock and Scroll Lock usages sit outside the regions and have no summary
        /// line. Like 0x82, they carry only the hex Name and an empty Description.
        /// </summary>
        [Display(Name = "0x83", Description = "")]
        USB_KEYCODE_LOCKINGNUMLOCK = 0x83,
        
        [Display(Name = "0x84", Description = "")]
        USB_KEYCODE_LOCKINGSCROLLLOCK = 0x84,


        /// <summary>
        /// "0x85", "{,}", "0x85 pcen", 0xad ger", "0x85 us" Keypad Comma
        /// </summary>
        [Display(Name = "0x85", Description = "{,}")]
        USB_KEYCODE_KEYPAD_COMMA = 0x85,

        /// <summary>
        /// "0x86", "{=}", "0x86 pcen", 0x0d ger", "0x86 us" Keypad Equal Sign
        /// </summary>
        [Display(Name = "0x86", Description = "{=}")]
        USB_KEYCODE_KEYPAD_EQUALSIGN = 0x86,

        /// <summary>
        /// "0x87", "A", "0x87 pcen 0x73", "0x29 ger", "0x73 us" Keyboard International1
        /// </summary>
        [Display(Name = "0x87", Description = "A")]
        USB_KEYCODE_INTNL1 = 0x87,

        /// <summary>
        /// "0x88", "", "0x88 pcen 0x70", "0x29 ger", "0x88 us" Keyboard International2
        /// </summary>
        [Display(Name = "0x88", Description = "")]
        USB_KEYCODE_INTNL2 = 0x88,

        /// <summary>
        /// "0x89", "", "0x89 pcen 0x7d", "0x89 ger", 0x89 us" Keyboard International3
        /// </summary>
        [Display(Name = "0x89", Description = "")]
        USB_KEYCODE_INTNL3 = 0x89,

        /// <summary>
        /// "0x8a", "", "0x8a pcen 0x79", "0x8a ger", "0x8a us" Keyboard International4
        /// </summary>
        [Display(Name = "0x8a", Description = "")]
        USB_KEYCODE_INTNL4 = 0x8a,

        /// <summary>
        /// "0x8b", "", "0x8b pcen 0x7b", "0x8b ger", "0x8b us" Keyboard International5
        /// </summary>
        [Display(Name = "0x8b", Description = "")]
        USB_KEYCODE_INTNL5 = 0x8b,

        /// <summary>
        /// "0x8c", "", "0x8c pcen", "0x8c ger", "0x8c us" Keyboard International6
        /// </summary>
        [Display(Name = "0x8c", Description = "")]
        USB_KEYCODE_INTNL6 = 0x8c,

        /// <summary>
        /// "0x8d", "", "0x8d pcen", "0x8d ger", "0x8d us" Keyboard International7
        /// </summary>
        [Display(Name = "0x8d", Description = "")]
        USB_KEYCODE_INTNL7 = 0x8d,

        /// <summary>
        /// "0x8e", "", "0x8e pcen", "0x8e ger", "0x8e us" Keyboard International8
        /// </summary>
        [Display(Name = "0x8e", Description = "")]
        USB_KEYCODE_INTNL8 = 0x8e,

        /// <summary>
        /// "0x8f", "", "0x8f pcen", "0x8f ger", "0x8f us" Keyboard International9
        /// </summary>
        [Display(Name = "0x8f", Description = "")]
        USB_KEYCODE_INTNL9 = 0x8f,

        /// <summary>
        /// "0x90", "", "0x90 pcen 0x72", "0x38 ger", "0x90 us" Keyboard LANG1
        /// </summary>
        [Display(Name = "0x90", Description = "")]
        USB_KEYCODE_LANG1 = 0x90,

        /// <summary>
        /// "0x91", "", "0x91 pcen 0x71", "0x91 ger", "0x91 us" Keyboard LANG2
        /// </summary>
        [Display(Name = "0x91", Description = "")]
        USB_KEYCODE_LANG2 = 0x91,

        /// <summary>
        /// "0x92", "", "0x92", "", "0x92" Keyboard LANG3
        /// </summary>
        [Display(Name = "0x92", Description = "")]
        USB_KEYCODE_LANG3 = 0x92,

        /// <summary>
        /// "0x93", "", "0x93", "", "0x93" Keyboard LANG4
        /// </summary>
        [Display(Name = "0x93", Description = "")]
        USB_KEYCODE_LANG4 = 0x93,

        /// <summary>
        /// "0x94", "", "0x94", "", "0x94" Keyboard LANG5
        /// </summary>
        [Display(Name = "0x94", Description = "")]
        USB_KEYCODE_LANG5 = 0x94,

        /// <summary>
        /// "0x95", "", "0x95", "", "0x95" Keyboard LANG6
        /// </summary>
        [Display(Name = "0x95", Description = "")]
        USB_KEYCODE_LANG6 = 0x95,

        /// <summary>
        /// "0x96", "", "0x96", "", "0x96" Keyboard LANG7
        /// </summary>
        [Display(Name = "0x96", Description = "")]
        USB_KEYCODE_LANG7 = 0x96,

        /// <summary>
        /// "0x97", "", "0x97", "", "0x97" Keyboard LANG8
        /// </summary>
        [Display(Name = "0x97", Description = "")]
        USB_KEYCODE_LANG8 = 0x97,

        /// <summary>
        /// "0x98", "", "0x98", "", "0x98" Keyboard LANG9
        /// </summary>
        [Display(Name = "0x98", Description = "")]
        USB_KEYCODE_LANG9 = 0x98,

        /// <summary>
        /// "0x99". "", "0x99 pcen 0x78", "0x99 ger", "0x99 us" Keyboard AlternateErase
        /// </summary>
        [Display(Name = "0x99", Description = "")]
        USB_KEYCODE_ALTERASE = 0x99,

        /// <summary>
        /// "0x9a". "", "0x9a pcen 0x54", "0x9a ger", "0x9a us" Keyboard SystemRequest/Attention
        /// </summary>
        [Display(Name = "0x9a", Description = "")]
        USB_KEYCODE_SYSREQ = 0x9a,

        /// <summary>
        /// "0x9b", "", "0x9b pcen 0x5f", "0x9b ger", "0x9b us" Keyboard Cancel
        /// </summary>
        [Display(Name = "0x9b", Description = "")]
        USB_KEYCODE_CANCEL = 0x9b,

        /// <summary>
        /// "0x9c", "", "0x9c pcen 0x5c", "0x9c ger", "0x9c us" Keyboard Clear
        /// </summary>
        [Display(Name = "0x9c", Description = "")]
        USB_KEYCODE_CLEAR = 0x9c,

        /// <summary>
        /// "0x9d", "", "0x9d pcen 0x5a", "0x9d ger", "0x9d us" Keyboard Prior
        /// </summary>
        [Display(Name = "0x9d", Description = "")]
        USB_KEYCODE_PRIOR = 0x9d,

        /// <summary>
        /// "0x9e", "", "0x9e pcen 0x61", "0x9e ger", "0x9e us" Keyboard Return (RETREN)
        /// </summary>
        [Display(Name = "0x9e", Description = "")]
        USB_KEYCODE_RETURN = 0x9e,

        /// <summary>
        /// "0x9f", "", "0x9f", "", "0x9f" Keyboard Separator
        /// </summary>
        [Display(Name = "0x9f", Description = "")]
        USB_KEYCODE_SEPARATOR = 0x9f,

        /// <summary>
        /// "0xa0", "", "0xa0", "", "0xa0" Keyboard Out
        /// </summary>
        [Display(Name = "0xa0", Description = "")]
        USB_KEYCODE_OUT = 0xa0,

        /// <summary>
        /// "0xa1", "", "0xa1", "", "0xa1" Keyboard Oper
        /// </summary>
        [Display(Name = "0xa1", Description = "")]
        USB_KEYCODE_OPER = 0xa1,

        /// <summary>
        /// "0xa2", "", "0xa2 pcen 0x5d", "0xa2 ger", "0xa2 us" Keyboard ClearAgain
        /// </summary>
        [Display(Name = "0xa2", Description = "")]
        USB_KEYCODE_CLEARAGAIN = 0xa2,

        /// <summary>
        /// "0xa3", "", "0xa3 pcen 0x64", "0xa3 ger", "0xa3 us" Keyboard CrSel/Props
        /// </summary>
        [Display(Name = "0xa3", Description = "")]
        USB_KEYCODE_CRSEL = 0xa3,

        /// <summary>
        /// "0xa4", "", "0xa4 pcen 0xa5", "0xa4 ger", "0xa4 us" Keyboard Terminologie Alternat
        /// </summary>
        [Display(Name = "0xa4", Description = "")]
        USB_KEYCODE_EXSEL = 0xa4,


        /// <summary>
        /// "0xb0", "", "0xb0", "", "0xb0" Keypad 00
        /// </summary>
        [Display(Name = "0xb0", Description = "")]
        USB_KEYCODE_KEYPAD_00 = 0xb0,

        /// <summary>
        /// "0xb1", "", "0xb1", "", "0xb1" Keypad 000
        /// </summary>
        [Display(Name = "0xb1", Description = "")]
        USB_KEYCODE_KEYPAD_000 = 0xb1,

        /// <summary>
        /// "0xb2", "", "0xb2", "", "0xb2" Keypad thousend separator
        /// </summary>
        [Display(Name = "0xb2", Description = "")]
        USB_KEYCODE_THOUSEP = 0xb2,

        /// <summary>
        /// "0xb3", "", "0xb3", "", "0xb3" Keypad decimal
        /// </summary>
        [Display(Name = "0xb3", Description = "")]
        USB_KEYCODE_DECSEP = 0xb3,

        /// <summary>
        /// "0xb4", "", "0xb4", "", "0xb4" Keypad currency unit
        /// </summary>
        [Display(Name = "0xb4", Description = "")]
        USB_KEYCODE_CURRENCYUNIT = 0xb4,

        /// <summary>
        /// "0xb5", "", "0xb5", "", "0xb5" Keypad currency subunit
        /// </summary>
        [Display(Name = "0xb5", Description = "")]
        USB_KEYCODE_CURRENCYSUBUNIT = 0xb5,

        /// <summary>
        /// "0xb6", "{[}", "0xb6", "", "0xb6" Keypad (
        /// </summary>
        [Display(Name = "0xb6", Description = "{[}")]
        USB_KEYCODE_KEYPAD_BRACKETL = 0xb6,

        /// <summary>
        /// "0xb7", "{]}", "0xb7", "", "0xb7" Keypad )
        /// </summary>
        [Display(Name = "0xb7", Description = "{]}")]
        USB_KEYCODE_KEYPAD_BRACKETR = 0xb7,

        /// <summary>
        /// "0xb8", "{{}", "0xb8", "", "0xb8" Keypad {
        /// </summary>
        [Display(Name = "0xb8", Description = "{{}")]
        USB_KEYCODE_KEYPAD_BRACEL = 0xb8,

        /// <summary>
        /// "0xb9", "{}}", "0xb9", "", "0xb9" Keypad }
        /// </summary>
        [Display(Name = "0xb9", Description = "{}}")]
        USB_KEYCODE_KEYPAD_BRACER = 0xb9,

        /// <summary>
        /// "0xba", "{TAB}", "0xba", "", "0xba" Keypad tabular
        /// </summary>
        [Display(Name = "0xba", Description = "{TAB}")]
        USB_KEYCODE_KEYPAD_TAB = 0xba,

        /// <summary>
        /// "0xbb", "{BACKSPACE}", "0xbb pcen 0x6b", 0xbb ger", "0xbb us" Keypad BACKSPACE
        /// </summary>
        [Display(Name = "0xbb", Description = "{BACKSPACE}")]
        USB_KEYCODE_KEYPAD_BACKSPACE = 0xbb,

        /// <summary>
        /// "0xbc", "a", "0xbc pcen", "0xbc ger", "0xbc us" Keypad A
        /// </summary>
        [Display(Name = "0xbc", Description = "a")]
        USB_KEYCODE_KEYPAD_A = 0xbc,

        /// <summary>
        /// "0xbd", "b", "0xbd pcen", "0xbd ger", "0xbd us" Keypad B
        /// </summary>
        [Display(Name = "0xbd", Description = "b")]
        USB_KEYCODE_KEYPAD_B = 0xbd,

        /// <summary>
        /// "0xbe", "c", "0xbe pcen", "0xbe ger", "0xbe us" Keypad C
        /// </summary>
        [Display(Name = "0xbe", Description = "c")]
        USB_KEYCODE_KEYPAD_C = 0xbe,

        /// <summary>
        /// "0xbf", "d", "0xbf pcen", "0xbf ger", "0xbf us" Keypad D
        /// </summary>
        [Display(Name = "0xbf", Description = "d")]
        USB_KEYCODE_KEYPAD_D = 0xbf,

        /// <summary>
        /// "0xc0", "e", "0xc0 pcen", "0xc0 ger", "0xc0 us" Keypad E
        /// </summary>
        [Display(Name = "0xc0", Description = "e")]
        USB_KEYCODE_KEYPAD_E = 0xc0,

        /// <summary>
        /// "0xc1", "f", "0xc1 pcen", "0xc1 ger", "0xc1 us" Keypad F
        /// </summary>
        [Display(Name = "0xc1", Description = "f")]
        USB_KEYCODE_KEYPAD_F = 0xc1,

        /// <summary>
        /// "0xc2", "", "0xc2", "", "0xc2" Keypad XOR
        /// </summary>
        [Display(Name = "0xc2", Description = "")]
        USB_KEYCODE_KEYPAD_XOR = 0xc2,

        /// <summary>
        /// "0xc3", "{^}", "0xc3", "", "0xc3" Keypad ^
        /// </summary>
        [Display(Name = "0xc3", Description = "{^}")]
        USB_KEYCODE_KEYPAD_CARET = 0xc3,

        /// <summary>
        /// "0xc4", "{%}", "0xc4", "", "0xc4" Keypad %
        /// </summary>
        [Display(Name = "0xc4", Description = "{%}")]
        USB_KEYCODE_KEYPAD_PERCENT = 0xc4,

        /// <summary>
        /// "0xc5", "{<}", "0xc5", "", "0xc5" Keypad LT
        /// </summary>
        [Display(Name = "0xc5", Description = "{<}")]
        USB_KEYCODE_KEYPAD_LT = 0xc5,

        /// <summary>
        /// "0xc6", "{>}", "0xc6", "", "0xc6" Keypad GT
        /// </summary>
        [Display(Name = "0xc6", Description = "{>}")]
        USB_KEYCODE_KEYPAD_GT = 0xc6,

        /// <summary>
        /// "0xc7", "", "0xc7", "", "0xc7" Keypad &amp;
        /// </summary>
        [Display(Name = "0xc7", Description = "")]
        USB_KEYCODE_KEYPAD_AND = 0xc7,

        /// <summary>
        /// "0xc8", "", "0xc8", "", "0xc8" Keypad &amp;&amp;
        /// </summary>
        [Display(Name = "0xc8", Description = "")]
        USB_KEYCODE_KEYPAD_ANDAND = 0xc8,

        /// <summary>
        /// "0xc9", "", "0xc9", "", "0xc9" Keypad |
        /// </summary>
        [Display(Name = "0xc9", Description = "")]
        USB_KEYCODE_KEYPAD_BAR = 0xc9,

        /// <summary>
        /// "0xca", "", "0xca", "", "0xca" Keypad BARBAR
        /// </summary>
        [Display(Name = "0xca", Description = "")]
        USB_KEYCODE_KEYPAD_BARBAR = 0xca,

        /// <summary>
        /// "0xcb", "{:}", "0xcb", "", "0xcb" Keypad :
        /// </summary>
        [Display(Name = "0xcb", Description = "{:}")]
        USB_KEYCODE_KEYPAD_COLON = 0xcb,

        /// <summary>
        /// "0xcc", "{#}", "0xcc", "", "0xcc" Keypad #
        /// </summary>
        [Display(Name = "0xcc", Description = "{#}")]
        USB_KEYCODE_KEYPAD_HASH = 0xcc,

        /// <summary>
        /// "0xcd", "{ }", "0xcd", "", "0xcd" Keypad
        /// </summary>
        [Display(Name = "0xcd", Description = "{ }")]
        USB_KEYCODE_KEYPAD_SPACE = 0xcd,

        /// <summary>
        /// "0xce", "{@}", "0xce", "", "0xce" Keypad @
        /// </summary>
        [Display(Name = "0xce", Description = "{@}")]
        USB_KEYCODE_KEYPAD_AT = 0xce,

        /// <summary>
        /// "0xcf", "{!}", "0xcf", "", "0xcf" Keypad !
        /// </summary>
        [Display(Name = "0xcf", Description = "{!}")]
        USB_KEYCODE_KEYPAD_EXCLAMATION = 0xcf,

        /// <summary>
        /// "0xd0", "", "0xd0", "", "0xd0" Keypad memory store
        /// </summary>
        [Display(Name = "0xd0", Description = "")]
        USB_KEYCODE_KEYPAD_MEMSTORE = 0xd0,

        /// <summary>
        /// "0xd1", "", "0xd1", "", "0xd1" Keypad  memory recall
        /// </summary>
        [Display(Name = "0xd1", Description = "")]
        USB_KEYCODE_KEYPAD_MEMRECALL = 0xd1,

        /// <summary>
        /// "0xd2", "", "0xd2", "", "0xd2" Keypad  memory clear
        /// </summary>
        [Display(Name = "0xd2", Description = "")]
        USB_KEYCODE_KEYPAD_MEMCLEAR = 0xd2,

        /// <summary>
        /// "0xd3", "", "0xd3", "", "0xd3" Keypad  memory addidtion
        /// </summary>
        [Display(Name = "0xd3", Description = "")]
        USB_KEYCODE_KEYPAD_MEMADD = 0xd3,

        /// <summary>
        /// "0xd4", "", "0xd4", "", "0xd4" Keypad  memory subtraction
        /// </summary>
        [Display(Name = "0xd4", Description = "")]
        USB_KEYCODE_KEYPAD_MEMSUBTRACT = 0xd4,

        /// <summary>
        /// "0xd5", "{^}", "0xd5", "", "0xd5" Keypad  memory multiply
        /// </summary>
        [Display(Name = "0xd5", Description = "{^}")]
        USB_KEYCODE_KEYPAD_MEMMULTIPLY = 0xd5,

        /// <summary>
        /// "0xd6", "{´}", "0xd6", "", "0xd6" Keypad  memory divide
        /// </summary>
        [Display(Name = "0xd6", Description = "{´}")]
        USB_KEYCODE_KEYPAD_MEMDIVIDE = 0xd6,

        /// <summary>
        /// "0xd7", "", "0xd7", "", "0xd7" Keypad +/-
        /// </summary>
        [Display(Name = "0xd7", Description = "")]
        USB_KEYCODE_KEYPAD_PLUSMINUS = 0xd7,

        /// <summary>
        /// "0xd8", "", "0xd8", "", "0xd8" Keypad CLEAR
        /// </summary>
        [Display(Name = "0xd8", Description = "")]
        USB_KEYCODE_KEYPAD_CLEAR = 0xd8,

        /// <summary>
        /// "0xd9", "", "0xd9", "", "0xd9" Keypad CLEAR ENTRY
        /// </summary>
        [Display(Name = "0xd9", Description = "")]
        USB_KEYCODE_KEYPAD_CLEARENTRY = 0xd9,

        /// <summary>
        /// "0xda", "", "0xda", "", "0xda" Keypad binary
        /// </summary>
        [Display(Name = "0xda", Description = "")]
        USB_KEYCODE_KEYPAD_BINARY = 0xda,

        /// <summary>
        /// "0xdb", "", "0xdb", "", "0xdb" Keypad octal
        /// </summary>
        [Display(Name = "0xdb", Description = "")]
        USB_KEYCODE_KEYPAD_OCTAL = 0xdb,

        /// <summary>
        /// "0xdc", "", "0xdc", "", "0xdc" Keypad decimal
        /// </summary>
        [Display(Name = "0xdc", Description = "")]
        USB_KEYCODE_KEYPAD_DECIMAL = 0xdc,

        /// <summary>
        /// "0xdd", "", "0xdd", "", "0xdd" Keypad HEX
        /// </summary>
        [Display(Name = "0xdd", Description = "")]
        USB_KEYCODE_KEYPAD_HEX = 0xdd
    }
}
