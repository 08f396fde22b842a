using Zenmelor.Devices.USB_PMC.Components;
using Zenmelor.USB_PMC_Control.Resources.Images;
using System.Drawing;

namespace Zenmelor.USB_PMC_Control
{
    internal class Key_Layout
    {
        public static Image Get_Button_Image_Modifier(int id)
        {
            Bitmap b;

            switch (id)
            {
                case 0xE1:
                case 0xE5:
                {
                    b = Button_Images.shift_Key_24x;
                    break;
                }
                case 0xE3:
                case 0xE7:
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

        public static Image Get_Button_Image_Special(int id)
        {
            Bitmap b;

            switch (id)
            {
                case 0x2B:
                {
                    b = Button_Images.Tab_Key_24x;
                    break;
                }
                case 0x46:
                {
                    b = Button_Images.Print_24x;
                    break;
                }
                case 0x48:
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

        public static Image Get_Button_Image_System(int id)
        {
            Bitmap b;

            switch (id)
            {
                case 1:
                {
                    b = Button_Images.Shutdown_24x;
                    break;
                }
                case 2:
                {
                    b = Button_Images.Standby_24x;
                    break;
                }
                case 4:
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

        public static Image Get_Button_Image_Multimedia(int id)
        {
            Bitmap b;

            switch (id)
            {
                case 16:
                {
                    b = Button_Images.Brightness_Increase_24x;
                    break;
                }
                case 17:
                {
                    b = Button_Images.Brightness_Decrease_24x;
                    break;
                }
                case 1:
                {
                    b = Button_Images.Volume_Increase_24x;
                    break;
                }
                case 2:
                {
                    b = Button_Images.Volume_Decrease_24x;
                    break;
                }
                case 0:
                {
                    b = Button_Images.AudioMute_24x;
                    break;
                }
                case 7:
                {
                    b = Button_Images.Mail_24x;
                    break;
                }
                case 8:
                {
                    b = Button_Images.Calculator_24x;
                    break;
                }
                case 10:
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

        public static Image Get_Button_Image_Utility(int id)
        {
            Bitmap b;

            switch (id)
            {
                case 240:
                case 241:
                case 242:
                case 244:
                case 245:
                case 246:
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

        public static Image Get_LEDButton_Image(KeyLED.KeyLED_Type _type)
        {
            Bitmap b;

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
