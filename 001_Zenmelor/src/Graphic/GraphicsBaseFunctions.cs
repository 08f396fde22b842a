using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Zenmelor.Graphic
{
    class GraphicsBaseFunctions
    {
        /// <summary>
        /// wandelt ein double[] Array in ein Point[] Array um
        /// </summary>
        /// <param name="x">x-Koordinate</param>
        /// <param name="y">y-Koordinate</param>
        /// <returns></returns>
        public static Point[] DoubleToPoint(double[] x, double[] y)
        {
            // y must be at least as long as x or it throws. Extra y values are ignored.
            // Convert.ToInt32 rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            Point[] pnt_New = new Point[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                pnt_New[i].X = Convert.ToInt32(x[i]);
                pnt_New[i].Y = Convert.ToInt32(y[i]);
            }
            
            return pnt_New;
        }

        /// <summary>
        /// wandelt ein Point[] Array in ein double[] Array um
        /// </summary>
        /// <param name="xyValue">Point-Array</param>
        /// <param name="xy">gibt an welcher Koordinatenanteil (x oder y) herausgelesen werden soll</param>
        /// <returns></returns>
        public static double[] PointToDouble(Point[] xyValue, string xy)
        {
            double[] d_New = new double[xyValue.Length];
            for (int i = 0; i < xyValue.Length; i++)
            {
                // Any xy other than "X", "x", "Y" or "y" leaves every value 0.
                switch (xy)
                {
                    case "X":
                        d_New[i] = xyValue[i].X;
                        break;
                    case "x":
                        d_New[i] = xyValue[i].X;
                        break;
                    case "Y":
                        d_New[i] = xyValue[i].Y;
                        break;
                    case "y":
                        d_New[i] = xyValue[i].Y;
                        break;
                }
            }
            return d_New;
        }

        // Bild aus einem übergebenen Text generieren
        /// <summary>
        /// Berechnet die Stringgröße
        /// </summary>
        /// <param name="text">String der vermessen werden soll</param>
        /// <param name="font">Schriftart</param>
        /// <param name="xDPI">x-Auflösung, Testwerte: 25 bis 25 96</param>
        /// <param name="yDPI">y-Auflösung, Testwerte: 25 bis 25 96</param>
        /// <returns>Größe des Strings (Breite, Höhe)</returns>
        public static SizeF MeasureStringSize(string text, Font font, float xDPI, float yDPI)
        {
            SizeF _size = new SizeF();
            // The 1x1 bitmap only carries the resolution the measurement is made at.
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                bmp.SetResolution(xDPI, yDPI);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    _size = g.MeasureString(text, font);
                }
            }

            return _size;
        }

        /// <summary>
        /// erstellt aus einem Text ein Bitmap
        /// </summary>
        /// <param name="Text">Text</param>
        /// <param name="Schrift">Schriftart</param>
        /// <param name="ForeColor">Schriftfarbe</param>
        /// <param name="BackColor">Hintergrundfarbe</param>
        /// <returns></returns>
        public static Bitmap Text2Bitmap(string Text, Font Schrift, Color ForeColor, Color BackColor, float xDPI, float yDPI)
        {
            SolidBrush sbForeColor = new SolidBrush(ForeColor);
            SolidBrush sbBackColor = new SolidBrush(BackColor);

            SizeF _sizeText = GraphicsBaseFunctions.MeasureStringSize(Text, Schrift, xDPI, yDPI);

            // ToSize truncates, so a measured width of 10.7 gives a bitmap 10 pixels wide.
            Size sizeText = _sizeText.ToSize();

            //BackColor = "Color.Transparent" bekommt der String eine weiße Hintergundfarbe
            Bitmap bProcAdvicesText = new Bitmap(System.Math.Max(sizeText.Width, 1), System.Math.Max(sizeText.Height, 1));
            bProcAdvicesText.SetResolution(xDPI, yDPI);

            Graphics graphTemp = Graphics.FromImage(bProcAdvicesText);
            graphTemp.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;
            graphTemp.PageUnit = GraphicsUnit.Pixel;

            graphTemp.FillRectangle(sbBackColor, 0, 0, sizeText.Width, sizeText.Height);
            graphTemp.DrawString(Text, Schrift, sbForeColor, new PointF(0, 0));
            graphTemp.Dispose(); sbForeColor.Dispose(); sbBackColor.Dispose();

            // --- hier gehts zur Neustzung des Bildes nur mit dem Vordergrundtext ---;
            // wenn die Vordergrund- und Hintergrundfarben identisch sind, dann muss keine 
            // weitere Verarbeitung erfolgen, da das Image bereits stimmt
            if (ForeColor.ToArgb() == BackColor.ToArgb())
            {
                return bProcAdvicesText;
            }

            // --- abfangen am Anfang des Strings ---
            int i_whiteSpaceLeft = 0;

            // es soll nur leere Lücken entfernt werden, wenn der String nicht mit einer
            // Leerstelle beginnt "Update Datum" liefert sonst den Anfang "Update D" 
            bool bStopLoop = true;
            if ((Text.Length > 0) && (Text[0] != ' '))
            {
                // This counts the columns from the left that hold only BackColor pixels. The scan
                // stops at the first column with any other pixel.
                for (int x = 0; x < bProcAdvicesText.Width; x++)
                {
                    for (int y = 0; y < bProcAdvicesText.Height; y++)
                    {
                        Color c1 = bProcAdvicesText.GetPixel(x, y);
                        if (c1.ToArgb() != BackColor.ToArgb())
                        {
                            bStopLoop = false;
                            break;
                        }
                    }
                    if (bStopLoop == false) break;
                    i_whiteSpaceLeft++;
                }
            }

            // --- abfangen am Ende des Strings ---
            int i_whiteSpaceRight = 0;

            // es soll nur leere Lücken entfernt werden, wenn der String nicht mit einer
            // Leerstelle endet
            bStopLoop = true;
            if ((Text.Length > 0) && (Text[Text.Length - 1] != ' '))
            {
                // This is the same scan from the right edge inward.
                for (int x = bProcAdvicesText.Width - 1; x >= 0; x--)
                {
                    for (int y = 0; y < bProcAdvicesText.Height; y++)
                    {
                        if (bProcAdvicesText.GetPixel(x, y).ToArgb() != BackColor.ToArgb())
                        {
                            bStopLoop = false;
                            break;
                        }
                    }
                    if (bStopLoop == false) break;
                    i_whiteSpaceRight++;
                }
            }

            // Rechteck (Image) anhand des vorhanden Strings bestimmen
            Rectangle rectCursorAdvicesText
                = new Rectangle(new Point(0, 0),
                                new Size(bProcAdvicesText.Width - i_whiteSpaceLeft - i_whiteSpaceRight,
                                         bProcAdvicesText.Height));

            // --- Bild neu aufsetzen ---
            Bitmap bmNew = new Bitmap(rectCursorAdvicesText.Width, rectCursorAdvicesText.Height);
            // The new width is the original width minus both trimmed margins.
            bmNew.SetResolution(xDPI, 
                                yDPI);
            using (Graphics graphNew = Graphics.FromImage(bmNew))
                    graphNew.DrawImage(bProcAdvicesText,
                               0 - i_whiteSpaceLeft,
                               0);
            // The working bitmap is disposed here. The caller owns and must dispose the returned
            // bitmap.
            bProcAdvicesText.Dispose();

            return bmNew;
        }

        public static void TextSize(string text, Font font, out int Width, out int Height)
        {
            // TextRenderer measures with GDI, which can give other sizes than the
            // Graphics.MeasureString used in MeasureStringSize.
            Size StringSize = TextRenderer.MeasureText(text, font);
            Width = StringSize.Width;
            Height = StringSize.Height;
        }

        /// <summary>
        /// Resizes an image preserving the aspect ratio of the original image.
        /// </summary>
        /// <param name="imgToResize">the Image that is to be manipulated</param>
        /// <param name="size">the desired Size of the generated Image object</param>
        /// <returns>the resized Image</returns>
        public Bitmap ResizeImage(System.Drawing.Image imgToResize, Size size)
        {
            //Get the image current width  
            int sourceWidth = imgToResize.Width;
            //Get the image current height  
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            //Calulate  width with new desired size  
            nPercentW = ((float)size.Width / (float)sourceWidth);
            //Calculate height with new desired size  
            nPercentH = ((float)size.Height / (float)sourceHeight);
            // The smaller factor is taken so the result fits inside size on both axes. For
            // example, 200x100 into 100x100 scales by 0.5 and gives 100x50.
            if (nPercentH < nPercentW)
                nPercent = nPercentH;
            else
                nPercent = nPercentW;

            //New Width  
            int destWidth = (int)(sourceWidth * nPercent);
            //New Height  
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap b = new Bitmap(destWidth, destHeight);
            Graphics g = Graphics.FromImage(b);
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;



            // Draw image with new width and height  
            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();

            return b;
        }

        /// <summary>
        /// dreht einen PNG bzw. Bitmap UM ein vorgegebenes Winkelmaß
        /// </summary>
        /// <param name="oldImage">originales Bild</param>
        /// <param name="angle">Winkelmaß</param>
        public System.Drawing.Image RotateImageByAngle(System.Drawing.Image oldImage, float angle)
        {
            Bitmap b = new Bitmap(oldImage.Width, oldImage.Height);
            Graphics g = Graphics.FromImage(b);
            // The image turns about its centre. The output keeps the original size, so corners
            // turned outside it are cut off.
            g.TranslateTransform(oldImage.Width / 2f, oldImage.Height / 2f);
            g.RotateTransform(angle);
            g.TranslateTransform(-(float)oldImage.Width / 2, -(float)oldImage.Height / 2);
            g.DrawImage(oldImage, new Point(0, 0));
            g.Dispose();
            
            return b;
        }




        public static Bitmap ResizeImage_HighQuality(Image image, double width, double height, float xDPI, float yDPI)
        {
            // Width and height are truncated to whole pixels. The aspect ratio is not kept, so the
            // image is stretched to fill.
            Rectangle destRect = new Rectangle(0, 0, (int)width, (int)height);
            Bitmap destImage = new Bitmap((int)width, (int)height);
            destImage.SetResolution(xDPI, yDPI);

            using (Graphics graphics = Graphics.FromImage(destImage))
            {
                // SourceCopy writes source pixels, alpha included, over the destination instead of
                // blending.
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    // TileFlipXY mirrors the image past its edges, so bicubic sampling at the
                    // border does not blend in a fringe from outside the image.
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    graphics.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destImage;
        }

    }
}
