/*
 * Holds one LED's settings: its number, the signal it shows and a key number, plus a validity
 * flag. The constructor fills all three before marking the object valid, and Clone reuses the
 * constructor to copy type, key and flag under a new number.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime;


namespace Zenmelor.Devices.USB_PMC.Components
{
    // CONTAINS ALL INFORMATIONS ABOUT KEYBOARD KEYS:
    public class KeyLED
    {
        /** DATA: ***********************/
        // Valid status of key:
        public bool Valid { get; internal set; }
        // Corresponding key:
        public byte KeyID { get; internal set; }
        // Type:
        public enum KeyLED_Type
        {
            /// <summary>
            /// Values run 0 to 9 without gaps; each Display attribute gives that choice's name and
            /// description text.
            /// </summary>
            [Display(Name = "Empty", Description = "No function asigned to row LED signal!")]
            KEYBOARD_LED_TYPE_NONE          = 0,
            [Display(Name = "Status", Description = "LED on, when \"device status\" is ok!")]
            KEYBOARD_LED_TYPE_STATUS        = 1,
            [Display(Name = "Info", Description = "LED on, when device status needs to be checked!")]
            KEYBOARD_LED_TYPE_ERROR         = 2,
            [Display(Name = "Layer 0", Description = "LED on, when layer 0 is active!")]
            KEYBOARD_LED_TYPE_TABLE0        = 3,
            [Display(Name = "Layer 1", Description = "LED on, when layer 1 is active!")]
            KEYBOARD_LED_TYPE_TABLE1        = 4,
            [Display(Name = "Layer 2", Description = "LED on, when layer 2 is active!")]
            KEYBOARD_LED_TYPE_TABLE2        = 5,
            [Display(Name = "NUM LOCK", Description = "LED on, NUM LOCK is active!")]
            KEYBOARD_LED_TYPE_NUMLOCK       = 6,
            [Display(Name = "CAPS LOCK", Description = "LED on, when CAPS LOCK is active!")]
            KEYBOARD_LED_TYPE_CAPSLOCK      = 7,
            [Display(Name = "SCROLL LOCK", Description = "LED on, when SCROLL LOCK is active!")]
            KEYBOARD_LED_TYPE_SCROLLLOCK    = 8,
            [Display(Name = "User defined key pressed", Description = "LED on, when user selected key is pressed: ")]
            KEYBOARD_LED_TYPE_USERKEY       = 9
        }
        public KeyLED_Type Type { get; internal set; }
        /// <summary>
        /// ID can be set only inside this class, so it is fixed after construction; the other
        /// properties can also be set elsewhere in the assembly.
        /// </summary>
        public byte ID { get; private set; }


        /** METHODS: ***********************/
        // CONSTRUCTOR:
        public KeyLED(byte _id, KeyLED_Type _type, byte _keyID)
        {
            try
            {
                // Valid is cleared first and set again only after all three assignments, so any
                // step leaving the block early leaves the object marked invalid.
                Valid = false;

                // Set ID:
                this.ID = _id;

                // Set type:
                this.Type = _type;

                // Set key ID:
                this.KeyID = _keyID;

                Valid = true;
            }
            catch (Exception)
            {}
        }
        public KeyLED Clone(byte _id)
        {
            // The constructor sets Valid to true, and the initializer then overwrites it with this
            // object's flag, so an invalid source gives an invalid copy.
            return new KeyLED(_id, this.Type, this.KeyID) { Valid = Valid };
        }
    }
}
