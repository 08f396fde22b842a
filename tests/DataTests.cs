/*
 * Covers the data layer. It parses result lines into Datasets, looks up units and converts torque,
 * and runs the PointD converter. It also tests Curve axis selection, fitting and text round trips,
 * FFT against DFT, and two water vapour formulas. Further tests read and write a heating system as
 * XML under a German culture, and check the bitmap helpers and image resources. Each test builds
 * its own objects. The heating test changes the thread culture and restores it in a finally block.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using Zenmelor.Data;
using Zenmelor.Devices;
using Zenmelor.Graphic;
using Zenmelor.Mathematics.FourierTransformation;
using Zenmelor.Physics;
using Zenmelor.SeeQ;
using Zenmelor.Utils;

namespace Tests
{
    public class DataTests
    {
        [Fact]
        public void Dataset_parses_result_lines_of_two_device_types_and_refuses_a_malformed_line()
        {
            Dataset fsh4 = new Dataset();
            // Fields are separated by single spaces and read by position in the FSH4 layout. The
            // asserts below pick wrench type, peak torque and angle, status flags, battery state,
            // names and job id from this line.
            Assert.True(fsh4.Parse("SNB SN X 5 12 4E 01.02.2020 10:11:12 42 M0 IO 0003 8071 ID1 ID2 ID3 1234567890 1 2 3 4 5 Nm 1.0 50.5 49.0 45 55 30 29 20 40 0.8 2.0 0 Station1 GroupA Bolt7 12345", DeviceType.FSH4));
            Assert.Equal(WrenchType.DCM_TA_5A, fsh4.Wrench_Type);
            Assert.Equal(50.5m, fsh4.Torque_Max);
            Assert.Equal(30m, fsh4.Angle_Max);
            Assert.True(fsh4.Status[0] && fsh4.Status[1] && !fsh4.Status[2]);
            Assert.Equal(100, fsh4.Status_Wrench.Battery_State);
            Assert.Equal(new[] { "Station1", "GroupA", "Bolt7" }, new[] { fsh4.Station_Name, fsh4.Group_Name, fsh4.Bolt_Name });
            Assert.Equal(123, fsh4.Job_ID);

            Dataset tester = new Dataset();
            Assert.True(tester.Parse("MD 7 12.5 0 11.0 13.2 235 9", DeviceType.TorqueTester));
            Assert.Equal(12.5m, tester.Torque_Click);
            Assert.Equal(13.2m, tester.Torque_Max);
            // The field 235 comes out as 23.5, a tenth of the integer.
            Assert.Equal(23.5m, tester.Temperature);
            // SSC yields the set flags, compared here by their enum names.
            Assert.Equal(new[] { "Tool_Error", "Torque_Above_Limit" }, tester.SSC.Select(m => m.ToString()));

            // A word where a number belongs makes Parse return false.
            Assert.False(new Dataset().Parse("SNB SN X five", DeviceType.FSH4));
        }

        [Fact]
        public void Unit_helpers_convert_and_parse_units()
        {
            Assert.Equal(Measuring_Unit.lbfft, Data.Get_Measuring_Unit("lbf.ft"));
            Assert.Equal(Measuring_Unit.Nm, Data.Get_Measuring_Unit("unknown"));
            Assert.Equal(Measurement_Mode.Angle, Data.Get_Measurement_Mode("m8"));
            // The factor from Nm to lbf.ft is 1 / 1.3558, checked to three decimals.
            Assert.Equal(1.0 / 1.3558, Data.Get_Conversion_Factor_Torque_Unit(Measuring_Unit.Nm, Measuring_Unit.lbfft), 3);
        }

        [Fact]
        public void PointD_converts_to_text_and_back()
        {
            PointDConverter converter = new PointDConverter();
            // With the invariant culture the two values are joined by a comma and a space. Parsing
            // needs exactly two parts.
            string text = converter.ConvertToString(null, CultureInfo.InvariantCulture, new PointD(1.5, -2));
            Assert.Equal("1.5, -2", text);
            PointD point = (PointD)converter.ConvertFromString(null, CultureInfo.InvariantCulture, text);
            Assert.Equal(1.5, point.X);
            Assert.Equal(-2, point.Y);
            Assert.Throws<ArgumentException>(() => converter.ConvertFromString(null, CultureInfo.InvariantCulture, "1, 2, 3"));
        }

        [Fact]
        public void Curve_selects_axes_fits_and_goes_through_a_text_file()
        {
            Curve curve = new Curve("c1");
            for (int i = 0; i < 5; i++)
                curve.Append_DataPoint(new Curve.WrenchCurveDataPoint(i, 2 * i + 1, 10 * i, 0, 0, 0, 0, 1));
            curve.Select_Data_X_Axis(CurveDataType.Time);
            curve.Select_Data_Y_Axis(CurveDataType.Torque);
            // Set_Min_Max works on the axes selected just before: time 0 to 4 and torque 1 to 9.
            curve.Set_Min_Max();
            Assert.Equal(new[] { 0.0, 4, 1, 9 }, new[] { curve.MinX, curve.MaxX, curve.MinY, curve.MaxY });
            // With false the fit has both slope and intercept. The points lie exactly on y = 2x +
            // 1.
            double[] line = Curve.FitLinearFunction(curve, false);
            Assert.Equal(2, line[0], 6);   // slope
            Assert.Equal(1, line[1], 6);   // intercept
            // Here sum(xy) = 0 + 3 + 10 + 21 + 36 = 70 and sum(x²) = 0 + 1 + 4 + 9 + 16 = 30.
            Assert.Equal(70.0 / 30, Curve.FitLinearFunction(curve, true)[0], 6);   // least squares through zero: sum(xy) / sum(x²)

            Curve.WrenchCurveDataPoint point = new Curve.WrenchCurveDataPoint();
            point.Set_Data(CurveDataType.Click, 1);
            Assert.Equal(1, point.Get_Data(CurveDataType.Click));

            // To_Text_File writes a header row and tab-separated values. From_TXT_File reads them
            // back by column name, so Torque and Angle of the fifth point come back.
            Curve read = Curve.From_TXT_File("c1", curve.To_Text_File());
            Assert.True(read.Complete);
            Assert.Equal(5, read.DataPoints.Count);
            Assert.Equal(9, read.DataPoints[4].Get_Data("Torque"));
            Assert.Equal(40, read.DataPoints[4].Get_Data("Angle"));

            // a first row without numbers, and a column that only a later point has
            Curve gaps = Curve.From_TXT_File("g", "Torque\tAngle\r\nx\ty\r\n1\t2");
            Assert.Equal(2, gaps.DataPoints.Count);
            gaps.Append_DataPoint(new Curve.CurveDataPoint("Torque", 3, "Click", 1));
            // The header grows by the Click column of the later point. A value a point lacks
            // becomes an empty cell between tabs, and rows are joined by CR LF with none at the
            // end.
            Assert.Equal("Torque\tAngle\tClick\r\n1\t2\r\n3\t\t1", gaps.To_Text_File());

            Curve sorted = new Curve("s");
            foreach (double torque in new[] { 1.0, 10, 5, 7 })
                sorted.Append_DataPoint(new Curve.CurveDataPoint("Angle", 0, "Torque", torque));
            sorted.Sort_Descending("Torque");
            Assert.Equal(new[] { 10.0, 7, 5, 1 }, sorted.DataPoints.Select(p => p.Get_Data("Torque")));

            Curve peak = new Curve("p");
            foreach (double x in new[] { -1.0, 0, 1, 2, 3 })
                peak.Append_DataPoint(new Curve.CurveDataPoint("Angle", x, "Torque", 10 - (x - 1) * (x - 1)));
            peak.Select_Data_X_Axis(CurveDataType.Angle);
            peak.Select_Data_Y_Axis(CurveDataType.Torque);
            Assert.Equal(1, Curve.FitParabola(peak), 6);   // the angle of the peak

            CurveInfo info = new CurveInfo();
            // CurveInfo fields are read by position, and the dotted date is read day first.
            Assert.True(info.Parse("12 01.02.2020 10:11:12 IO M1 300", DeviceType.FSH4));
            Assert.Equal(new object[] { 12, "IO", Measurement_Mode.Torque, 300, new DateTime(2020, 2, 1, 10, 11, 12) },
                         new object[] { info.ID, info.Status, info.Mode, info.Datapoints, info.Created });
        }

        [Fact]
        public void FFT_and_DFT_agree_on_the_spectrum_of_a_known_signal()
        {
            // The real signal 1 + cos(2πn/8) over eight samples sums to 8 in bin 0. Its cosine
            // puts 8 / 2 = 4 into bins 1 and 7, and every other bin is 0.
            ComplexNumber[] signal = Enumerable.Range(0, 8).Select(n => ComplexNumber.Convert_FromPolar(1 + Math.Cos(2 * Math.PI * n / 8), 0)).ToArray();
            ComplexNumber[] fft = Transformation.FFT(signal), dft = Transformation.DFT(signal);
            double[] expected = { 8, 4, 0, 0, 0, 0, 0, 4 };
            for (int k = 0; k < 8; k++)
            {
                Assert.Equal(expected[k], fft[k].Value.Magnitude, 9);
                Assert.Equal(expected[k], dft[k].Value.Magnitude, 9);
            }
        }

        [Fact]
        public void Saturation_pressure_at_20_degrees_by_both_formulas()
        {
            // Goff-Gratch takes kelvin (293.15 K is 20 °C), while Magnus takes degrees Celsius.
            // Both give about 23.37 here.
            Assert.Equal(23.37, Formulars.Calculate_Goff_Gratch_Saturation_Water_Vapor_Pressure_over_water(293.15), 1);
            Assert.InRange(Formulars.Calculate_Magnus_Saturation_Water_Vapor_Pressure_over_water(20), 23.3, 23.4);
        }

        /// <summary>
        /// A reference sensor, one radiator sink and one solar panel source, each with parameters
        /// and sensors. Decimals are written with a point.
        /// </summary>
        const string heatingSystem = @"<System>
 <Tref><Sensor><Name>DS18B20</Name><Title>Tref</Title><An/><Data><T>20.5</T></Data></Sensor></Tref>
 <Component><Name>Radiator</Name><Function>Sink</Function><ID>1</ID><Title>Living</Title>
  <Params><Price>12.5</Price><PNr>1</PNr><PPos>0</PPos><VNr>2</VNr><VPos>0</VPos><ZExt>0</ZExt><ZInt>0</ZInt><SetTemp>21</SetTemp><OptSensID>0</OptSensID><Hyst>1.5</Hyst></Params>
  <Sensor><Name>DS18B20</Name><Title>RL</Title><IsOpt>true</IsOpt><An/><Data><T>19.0</T></Data></Sensor>
 </Component>
 <Component><Name>SolarPanelSOLAR600</Name><Function>Source</Function><ID>2</ID><Title>Roof</Title>
  <Params><Price>7.5</Price><PNr>3</PNr><PPos>0</PPos><VNr>4</VNr><VPos>0</VPos><ZExt>0</ZExt><ZInt>0</ZInt><SetTemp>60</SetTemp><OptSensID>0</OptSensID><Hyst>2</Hyst></Params>
  <Sensor><Name>DS18B20</Name><Title>Panel</Title><IsOpt>true</IsOpt><An/><Data><T>96.0</T></Data></Sensor>
  <Sensor><Name>SwitchAsSensor</Name><Title>Pump</Title><IsOpt>false</IsOpt><An/><Data><T>1</T></Data></Sensor>
 </Component>
</System>";

        [Fact]
        public void Heating_system_reads_prices_and_writes_back_to_the_same_system()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma. Reading 20.5 and writing 12.5 with
            // points shows that the heating code does not follow the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string file = Path.GetTempFileName(), written = Path.GetTempFileName();
                File.WriteAllText(file, heatingSystem);
                CHeatingSystem system = new CHeatingSystem(new Log());
                // ReadHeatingSystem returns false for this complete file, and true further down
                // when a parameter is missing.
                Assert.False(system.ReadHeatingSystem(file));
                Assert.Equal(1, system.SinkCount);
                Assert.Equal(1, system.SourceCount);
                Assert.Equal(20.5, system.Tref.Measurement["T"]);

                ((CHeatingComponent)system.Sinks[0]).calcNewPrice(system.Tref.Measurement["T"]);
                Assert.Equal("12.5", system.Sinks[0].ComponentParameter["Price"]);
                ((CHeatingComponent)system.Sources[0]).calcNewPrice(system.Tref.Measurement["T"]);
                Assert.Equal("0", system.Sources[0].ComponentParameter["Price"]);   // above 95 °C the panel gives nothing

                // Components and sensors are created from their class names, then the new sink is
                // added next to the one read from file.
                IComponent added = system.CreateComponentByClassName("Radiator", EComponentFunction.SINK);
                added.AddSensor(system.CreateSensorByClassName("RTD"));
                system.AddComponent(added);
                system.WriteHeatingSystem(system, written);
                CHeatingSystem read = new CHeatingSystem(new Log());
                Assert.False(read.ReadHeatingSystem(written));
                Assert.Equal(2, read.SinkCount);
                Assert.Equal("Pump", read.Sources[0].UsedSensors[1].Title);
                // After writing and reading again, the system keeps two sinks, the sensor order of
                // the source and equal parameter dictionaries.
                Assert.Equal(system.Sinks[0].ComponentParameter, read.Sinks[0].ComponentParameter);

                // Without Hyst in the source's parameters, the read reports an error.
                File.WriteAllText(file, heatingSystem.Replace("<Hyst>2</Hyst>", ""));
                Assert.True(new CHeatingSystem(new Log()).ReadHeatingSystem(file));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Graphics_helpers_give_bitmaps_of_the_expected_size()
        {
            using (Font font = new Font(FontFamily.GenericSansSerif, 12))
            using (Bitmap text = GraphicsBaseFunctions.Text2Bitmap("PMC", font, Color.Black, Color.White, 96, 96))
            {
                Assert.True(text.Width > 10 && text.Height > 10);
                using (Bitmap empty = GraphicsBaseFunctions.Text2Bitmap("", font, Color.Black, Color.White, 96, 96))
                    Assert.True(empty.Width >= 1);
                using (Bitmap small = GraphicsBaseFunctions.ResizeImage_HighQuality(text, 20, 10, 96, 96))
                    Assert.Equal(new Size(20, 10), small.Size);
                // Turning the 30 by 10 bitmap by 90 degrees gives a width of at least its former
                // height of 10.
                using (Image turned = new GraphicsBaseFunctions().RotateImageByAngle(new Bitmap(30, 10), 90))
                    Assert.True(turned.Width >= 10);
            }
        }

        [Fact]
        public void Images_load_from_the_resources()
        {
            // Reads every static Bitmap property of the image resource class, public or not, by
            // reflection, so each image must load.
            foreach (System.Reflection.PropertyInfo property in typeof(Zenmelor.Resources.Images.Images).GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
                if (property.PropertyType == typeof(Bitmap))
                    Assert.NotNull(property.GetValue(null));
        }
    }
}
