/*
 * Defines the byte values used to build and read key code data, each as an enum. One enum names
 * the kind of a two-byte packet by its first byte; the others name control, modifier, multimedia,
 * sequence, special, system and utility codes. Most members carry Display attributes giving a name
 * and description text. Several enums reuse the bytes 0xfa to 0xfd under different names, so a
 * byte's meaning depends on which enum it is read as.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime;


namespace Zenmelor.Devices.USB_PMC.Components
{
    // TYPES OF 'CONTROL'-CODES (COMPONENTS):
    public enum PMC_Control_Code
    {
        /// <summary>
        /// Modifier_Control, 0xff, has no match in PMC_Buffer_Type, while the four markers below
        /// share their bytes with it; Display names here are just the hex text, and the
        /// descriptions are empty except MOD.
        /// </summary>
        [Display(Name = "Modifier", Description = "MOD")]
        Modifier_Control                = 0xff,
        [Display(Name = "0xfd", Description = "")]
        MultimediaCtrlSequence_Begin    = 0xfd,	
        [Display(Name = "0xfc", Description = "")]
        MultimediaCtrlSequence_End      = 0xfc,
        [Display(Name = "0xfb", Description = "")]
        SystemCtrlSequence_Begin        = 0xfb,	
        [Display(Name = "0xfa", Description = "")]
        SystemCtrlSequence_End          = 0xfa
    }


    // TYPES OF BUFFER PACKETS (FIRST BYTE OF A KEY CODE PAIR):
    public enum PMC_Buffer_Type
    {
        /// <summary>
        /// Zero marks a plain packet; 0xfe and the four markers 0xfa to 0xfd match first-byte
        /// values used elsewhere in this file, e.g. Start_SequenceMult equals
        /// MultimediaCtrlSequence_Begin.
        /// </summary>
        Standard            = 0x00,
        Utility             = 0xfe,
        Start_SequenceMult  = 0xfd,
        End_SequenceMult    = 0xfc,
        Start_SequenceCtrl  = 0xfb,
        End_SequenceCtrl    = 0xfa
    }


    // TYPES OF 'MODIFIER'-CODES (COMPONENTS):
    public enum PMC_Modifier_Code
    {
        [Display(Name = "None", Description = "NONE")]
        None                    = 0x00,
        /// <summary>
        /// The eight codes run 0xe0 to 0xe7: left ctrl, shift, alt, GUI, then the right keys in the
        /// same order, so each right key is its left key plus 4, e.g. left shift 0xe1 becomes right
        /// shift 0xe5.
        /// </summary>
        [Display(Name = "0xe0", Description = "Left ctrl key")]
        USB_KEYCODE_LEFTCTRL    = 0xe0,
        [Display(Name = "0xe1", Description = "Left shift key")]
        USB_KEYCODE_LEFTSHIFT   = 0xe1,
        [Display(Name = "0xe2", Description = "Left alt key")]
        USB_KEYCODE_LEFTALT     = 0xe2,
        [Display(Name = "0xe3", Description = "Left GUI key")]
        USB_KEYCODE_LEFTGUI     = 0xe3,
        [Display(Name = "0xe4", Description = "Right ctrl key")]
        USB_KEYCODE_RIGHTCTRL   = 0xe4,
        [Display(Name = "0xe5", Description = "Right shift key")]
        USB_KEYCODE_RIGHTSHIFT  = 0xe5,
        [Display(Name = "0xe6", Description = "Right alt key")]
        USB_KEYCODE_RIGHTALT    = 0xe6,
        [Display(Name = "0xe7", Description = "Right GUI key")]
        USB_KEYCODE_RIGHTGUI    = 0xe7     
    }
    
    
    // TYPES OF 'MULTIMEDIA'-CODES (COMPONENTS):
    public enum PMC_Multimedia_Code
    {
        [Display(Name = "None", Description = "")]
        None                        = 0x00,
        /// <summary>
        /// None and USB_KEYCODE_VOLUME_MUTE share the value 0x00, so a byte 0 cast to this enum
        /// cannot tell them apart.
        /// </summary>
        [Display(Name = "USB_KEYCODE_VOLUME_MUTE", Description = "Mute volume!")]
        USB_KEYCODE_VOLUME_MUTE     = 0x00,
        [Display(Name = "USB_KEYCODE_VOLUME_INC", Description = "Increase audio volume!")]
        USB_KEYCODE_VOLUME_INC      = 0x01,
        [Display(Name = "USB_KEYCODE_VOLUME_DEC", Description = "Decrease audio volume!")]
        USB_KEYCODE_VOLUME_DEC      = 0x02,
        /// <summary>
        /// Values are sparse, jumping from 0x02 to 0x07 and from 0x0a to 0x10, so a byte cast here
        /// may hold a number with no named member.
        /// </summary>
        [Display(Name = "USB_KEYCODE_MAIL", Description = "Start application: mail!")]
        USB_KEYCODE_MAIL            = 0x07,
        [Display(Name = "USB_KEYCODE_CALC", Description = "Start application: calculator!")]
        USB_KEYCODE_CALC            = 0x08,
        [Display(Name = "USB_KEYCODE_HOME", Description = "Start application: WWW Home!")]
        USB_KEYCODE_HOME            = 0x0a,
        [Display(Name = "USB_KEYCODE_BRIGHTNESSINC", Description = "Increase brightness!")]
        USB_KEYCODE_BRIGHTNESSINC   = 0x10,
        [Display(Name = "USB_KEYCODE_BRIGHTNESSDEC", Description = "Decrease brightness!")]
        USB_KEYCODE_BRIGHTNESSDEC   = 0x11
    }
    
    
    // TYPES OF 'SPECIAL SEQUENCE'-CODES (COMPONENTS):
    public enum PMC_SpecialSequence_Code
    {
        [Display(Name = "None", Description = "")]
        None                            = 0x00,
        /// <summary>
        /// These markers reuse 0xfa to 0xfd from PMC_Control_Code under other names: begin and end
        /// of a scancode sequence, then of a unicode sequence.
        /// </summary>
        [Display(Name = "0xfd", Description = "")]
        ScancodeSequence_Begin          = 0xfd,
        [Display(Name = "0xfc", Description = "")]
        ScancodeSequence_End            = 0xfc,
        [Display(Name = "0xfb", Description = "")]
        UnicodeSequence_Begin           = 0xfb,
        [Display(Name = "0xfa", Description = "")]
        UnicodeSequence_End             = 0xfa,
        /// <summary>
        /// Besides None, this is the only member here outside 0xfa to 0xfd.
        /// </summary>
        [Display(Name = "0x04", Description = "")]
        UnicodeSequence_ALT_Pressed     = 0x04
    }


    // TYPES OF 'SPECIAL'-CODES (COMPONENTS):
    public enum PMC_Special_Code
    {
        [Display(Name = "None", Description = "")]
        None                    = 0x00,
        [Display(Name = "USB_KEYCODE_TAB", Description = "Tabulator key")]
        USB_KEYCODE_TAB         = 0x2B,
        [Display(Name = "USB_KEYCODE_PRINT", Description = "Print key")]
        USB_KEYCODE_PRINT       = 0x46,
        [Display(Name = "USB_KEYCODE_BREAK", Description = "Break key")]
        USB_KEYCODE_BREAK       = 0x48
    }
    
    
    // TYPES OF 'SYSTEM CONTROL'-CODES (COMPONENTS):
    public enum PMC_SystemCtrl_Code
    {
        [Display(Name = "None", Description = "")]
        None                    = 0x00,
        /// <summary>
        /// Each value is a distinct single bit: 0x01, 0x02, 0x04.
        /// </summary>
        [Display(Name = "Power off", Description = "Transmits a power off command to the OS!")]
        USB_KEYCODE_POWEROFF    = 0x01,
        [Display(Name = "Standby", Description = "Transmits a standyby command to the OS!")]
        USB_KEYCODE_STANDBY     = 0x02,
        [Display(Name = "Wake host", Description = "Transmits a wake up command to the OS!")]
        USB_KEYCODE_WAKEHOST    = 0x04
    }
    
    
    // TYPES OF 'UTILITY'-CODES (COMPONENTS):
    public enum PMC_Utility_Code
    {
        [Display(Name = "None", Description = "")]
        None                    = 0x00,
        /// <summary>
        /// Layer toggles are 0xf0 plus the layer number, and the hold-to-toggle variants are 0xf4
        /// plus the layer number, e.g. layer 2 gives 0xf2 and 0xf6; 0xf3 has no member.
        /// </summary>
        [Display(Name = "USB_KEYCODE_UT0", Description = "Toggle to layer 0!")]
        USB_KEYCODE_UT0         = 0xf0,
        [Display(Name = "USB_KEYCODE_UT1", Description = "Toggle to layer 1!")]
        USB_KEYCODE_UT1         = 0xf1,
        [Display(Name = "USB_KEYCODE_UT2", Description = "Toggle to layer 2!")]
        USB_KEYCODE_UT2         = 0xf2,
        [Display(Name = "USB_KEYCODE_UT4", Description = "Toggle to layer 0 and back after releasing key! (Works in analogy to the shift key!)")]
        USB_KEYCODE_UT4         = 0xf4,
        [Display(Name = "USB_KEYCODE_UT5", Description = "Toggle to layer 1 and back after releasing key! (Works in analogy to the shift key!)")]
        USB_KEYCODE_UT5         = 0xf5,
        [Display(Name = "USB_KEYCODE_UT6", Description = "Toggle to layer 2 and back after releasing key! (Works in analogy to the shift key!)")]
        USB_KEYCODE_UT6         = 0xf6
    }
}
