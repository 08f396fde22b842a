/*
 * Maps integer key codes from several device code groups (modifier, special, system control,
 * multimedia, utility) to 24-pixel button images, and also picks an image for an LED setting. Each
 * lookup takes a raw int that the caller must already know belongs to that method's group, because
 * the method compares it only against its own group's enum values cast to int. Any value that does
 * not match returns the shared None image, not null or an exception. The class holds no state, so
 * its methods can be called in any order.
 */
using Zenmelor.Devices.USB_PMC.Components;
using Zenmelor.USB_PMC_Control.Resources.Images;
using System.Drawing;

namespace Zenmelor.USB_PMC_Control
{
    /// <summary>
    /// A stateless set of static lookups, and each method returns an image from the Button_Images
    /// resources on every path.
    /// </summary>
    internal class Key_Layout
    {
        /// <summary>
        /// Left and right variants of a modifier share one image, so the picture cannot tell which
        /// side is meant. Only shift and GUI have their own images here.
        /// </summary>
        public static Image Get_Button_Image_Modifier(int id)
        {
            Bitmap b;

            // The switch compares plain ints, so each enum member is cast to int. An id for any
            // other modifier, or a number from a different code group, falls to the default case.
            switch (id)
            {
                case (int)PMC_Modifier_Code.USB_KEYCODE_LEFTSHIFT:
                case (int)PMC_Modifier_Code.USB_KEYCODE_RIGHTSHIFT:
                {
                    b = Button_Images.shift_Key_24x;
                    break;
                }
                case (int)PMC_Modifier_Code.USB_KEYCODE_LEFTGUI:
                case (int)PMC_Modifier_Code.USB_KEYCODE_RIGHTGUI:
                {
                    b = Button_Images.WindowsLogo_black_24xLG;
                    break;
                }
                default:
                {
                    b = Button_Images.None_24x;
                    break;
                }
            }

            return b;
        }

        /// <summary>
        /// Only tab, print and break have their own images. Every other special code gets the None
        /// image.
        /// </summary>
        public static Image Get_Button_Image_Special(int id)
        {
            Bitmap b;

            switch (id)
            {
                case (int)PMC_Special_Code.USB_KEYCODE_TAB:
                {
                    b = Button_Images.Tab_Key_24x;
                    break;
                }
                case (int)PMC_Special_Code.USB_KEYCODE_PRINT:
                {
                    b = Button_Images.Print_24x;
                    break;
                }
                case (int)PMC_Special_Code.USB_KEYCODE_BREAK:
                {
                    b = Button_Images.Break_24x;
                    break;
                }
                default:
                {
                    b = Button_Images.None_24x;
                    break;
                }
            }

            return b;
        }

        /// <summary>
        /// Power off, standby and wake host each map to a separate image. Any other system control
        /// code shows the None image.
        /// </summary>
        public static Image Get_Button_Image_System(int id)
        {
            Bitmap b;

            switch (id)
            {
                case (int)PMC_SystemCtrl_Code.USB_KEYCODE_POWEROFF:
                {
                    b = Button_Images.Shutdown_24x;
                    break;
                }
                case (int)PMC_SystemCtrl_Code.USB_KEYCODE_STANDBY:
                {
                    b = Button_Images.Standby_24x;
                    break;
                }
                case (int)PMC_SystemCtrl_Code.USB_KEYCODE_WAKEHOST:
                {
                    b = Button_Images.Wake_Up_24x;
                    break;
                }
                default:
                {
                    b = Button_Images.None_24x;
                    break;
                }
            }

            return b;
        }

        /// <summary>
        /// Has images for brightness up and down, volume up, down and mute, mail, calculator and
        /// home. Anything else shows the None image.
        /// </summary>
        public static Image Get_Button_Image_Multimedia(int id)
        {
            Bitmap b;

            switch (id)
            {
                case (int)PMC_Multimedia_Code.USB_KEYCODE_BRIGHTNESSINC:
                {
                    b = Button_Images.Brightness_Increase_24x;
                    break;
                }
                case (int)PMC_Multimedia_Code.USB_KEYCODE_BRIGHTNESSDEC:
                {
                    b = Button_Images.Brightness_Decrease_24x;
                    break;
                }
                case (int)PMC_Multimedia_Code.USB_KEYCODE_VOLUME_INC:
                {
                    b = Button_Images.Volume_Increase_24x;
                    break;
                }
                case (int)PMC_Multimedia_Code.USB_KEYCODE_VOLUME_DEC:
                {
                    b = Button_Images.Volume_Decrease_24x;
                    break;
                }
                case (int)PMC_Multimedia_Code.USB_KEYCODE_VOLUME_MUTE:
                {
                    b = Button_Images.AudioMute_24x;
                    break;
                }
                case (int)PMC_Multimedia_Code.USB_KEYCODE_MAIL:
                {
                    b = Button_Images.Mail_24x;
                    break;
                }
                case (int)PMC_Multimedia_Code.USB_KEYCODE_CALC:
                {
                    b = Button_Images.Calculator_24x;
                    break;
                }
                case (int)PMC_Multimedia_Code.USB_KEYCODE_HOME:
                {
                    b = Button_Images.Home_24x;
                    break;
                }
                default:
                {
                    b = Button_Images.None_24x;
                    break;
                }
            }

            return b;
        }

        /// <summary>
        /// The utility codes listed below all share the shift-layer image, so they look the same on
        /// their buttons. Utility codes not in the list get the None image.
        /// </summary>
        public static Image Get_Button_Image_Utility(int id)
        {
            Bitmap b;

            switch (id)
            {
                case (int)PMC_Utility_Code.USB_KEYCODE_UT0:
                case (int)PMC_Utility_Code.USB_KEYCODE_UT1:
                case (int)PMC_Utility_Code.USB_KEYCODE_UT2:
                case (int)PMC_Utility_Code.USB_KEYCODE_UT4:
                case (int)PMC_Utility_Code.USB_KEYCODE_UT5:
                case (int)PMC_Utility_Code.USB_KEYCODE_UT6:
                {
                    b = Button_Images.Shift_Layer_24x;
                    break;
                }
                default:
                {
                    b = Button_Images.None_24x;
                    break;
                }
            }

            return b;
        }

        /// <summary>
        /// Only the NONE type counts as off. Every other LED type, whatever its kind, shows the
        /// same lit bulb.
        /// </summary>
        public static Image Get_LEDButton_Image(KeyLED.KeyLED_Type _type)
        {
            Bitmap b;

            // For example, KEYBOARD_LED_TYPE_NONE takes this branch and returns the off bulb,
            // while any other value takes the else branch and returns the lit one.
            if (_type == KeyLED.KeyLED_Type.KEYBOARD_LED_TYPE_NONE)
            {
                b = Button_Images.Lightbulb_Off_24x;
            }
            else
            {
                b = Button_Images.Lightbulb_On_24x;
            }

            return b;
        }
    }
}
