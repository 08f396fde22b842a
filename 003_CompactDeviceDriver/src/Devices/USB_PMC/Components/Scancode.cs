/*
 * Splits a two-byte key code into a modifier byte and a scancode; the constructor takes the first
 * byte unchanged as Modifier and casts the second to USB_Scancode.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime;


namespace Zenmelor.Devices.USB_PMC.Components
{
    // CONTAINS ALL INFORMATIONS ABOUT KEYBOARD SCANCODES:
    public class Scancode
    {
        /** DATA: ***********************/
        public byte Modifier
        {
            get;
            set;
        }
        public USB_Scancode USB_Scancode
        {
            get;
            set;
        }


        /** METHODS: ***********************/
        // CONSTRUCTOR:
        public Scancode(byte byte1, byte byte2)
        {
            this.Modifier = byte1;
            this.USB_Scancode = (USB_Scancode)byte2;
        }
    }
}
