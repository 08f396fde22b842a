using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace Zenmelor.Data
{
    /// <summary>
    /// Converts between a <see cref="PointD"/> object and a string
    /// representation.
    /// </summary>
    internal class PointDConverter : TypeConverter
    {
        /// <summary>
        /// Determines whether this converter can convert an object in the
        /// specified type to the native type of the converter.
        /// </summary>
        /// <param name="context">
        /// A <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.
        /// </param>
        /// <param name="sourceType">
        /// A <see cref="Type"/> that represents the type you wish to convert
        /// from.
        /// </param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String conversion is supported
            return sourceType == typeof(string) ||
                // As well as any other types the base class supports
                base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Determines whether this converter can convert the object to the
        /// specified type.
        /// </summary>
        /// <param name="context">
        /// A <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.
        /// </param>
        /// <param name="destinationType">
        /// A <see cref="Type"/> that represents the type you wish to convert to.
        /// </param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Instance descriptor conversion support
            return destinationType == typeof(InstanceDescriptor) ||
                // As well as any other built in capabilities
                base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the
        /// specified context and culture information.
        /// </summary>
        /// <param name="context">
        /// A <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.
        /// </param>
        /// <param name="culture">
        /// The <see cref="CultureInfo"/> to use as the current culture.
        /// </param>
        /// <param name="value">
        /// The <see cref="Object"/> to convert.
        /// </param>
        /// <returns>
        /// An <see cref="Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Thrown when value is not a valid <see cref="PointD"/> string.
        /// </exception>
        public override object ConvertFrom(ITypeDescriptorContext context,
            CultureInfo culture, object value)
        {
            // Handle string conversions
            string stringValue = value as string;	// Safe typecast
            // Anything that is not a string goes to the base class, which throws
            // NotSupportedException for types it cannot convert.
            if (stringValue == null) // Unsuccesful cast
            {
                // Handled by base class
                return base.ConvertFrom(context, culture, value);
            }

            // Clean up the passed in string
            stringValue = stringValue.Trim();
            // A blank or whitespace-only string yields null, not a PointD, so callers must expect
            // a null result.
            if (stringValue.Length == 0) // Nothing to do
            {
                // Explicitly assign null to our returned reference
                return null;
            }

            // No culture? Use current
            if (culture == null)
            {
                culture = CultureInfo.CurrentCulture;
            }

            // Split our string into X and Y components
            char[] separators = new char[] { culture.TextInfo.ListSeparator[0] };	// Avoids CA1820
            // Only the first character of the culture's list separator is used, so the text must
            // come from the same culture ConvertTo wrote it with. For example, "1.5, 2" under
            // en-US, where the separator is a comma, splits into "1.5" and " 2".
            string[] pointStringArray = stringValue.Split(separators);

            // Convert the X and Y components into doubles
            double[] pointArray = new double[pointStringArray.Length];
            TypeConverter doubleConverter = TypeDescriptor.GetConverter(typeof(double));
            for (int i = 0; i < pointArray.Length; ++i)
            {
                // Every piece is parsed before the count is checked. A malformed number therefore
                // throws from the double converter even when the piece count is also wrong.
                pointArray[i] = (double)doubleConverter.ConvertFromString(context,
                    culture, pointStringArray[i]);
            }

            // Make sure we received only 2 values from our split string
            if (pointArray.Length != 2)
            {
                // Too short, or too many arguments
                throw new ArgumentException("Invalid format");
            }

            // Construct and return a PointD from the two double values
            return new PointD(pointArray[0], pointArray[1]);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the
        /// specified context and culture information.
        /// </summary>
        /// <param name="context">
        /// A <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.
        /// </param>
        /// <param name="culture">
        /// The <see cref="CultureInfo"/> to use as the current culture.
        /// </param>
        /// <param name="value">
        /// The <see cref="Object"/> to convert.
        /// </param>
        /// <param name="destinationType">
        /// The <see cref="Type"/> to convert the <see cref="value"/>
        /// parameter to.
        /// </param>
        /// <returns>
        /// An <see cref="Object"/> that represents the converted value.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <see cref="destinationType"/> parameter is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when the <see cref="value"/> is not null and is not a valid
        /// <see cref="PointD"/>, or if <see cref="destinationType"/> is
        /// unsupported.
        /// </exception>
        public override object ConvertTo(ITypeDescriptorContext context,
            CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                // Argument checking
                throw new ArgumentNullException("destinationType");
            }

            // Typecast value and check destination type
            if (value is PointD)
            {
                // Writes X and Y joined by the list separator and a space. For example, (1.5, 2)
                // under en-US gives "1.5, 2", which ConvertFrom reads back under the same culture.
                if (destinationType == typeof(string))
                {
                    // Convert to string
                    PointD pt = (PointD)value;
                    if (culture == null)
                    {
                        // Current culture
                        culture = CultureInfo.CurrentCulture;
                    }

                    // X and Y components separated by list separator
                    string separator = culture.TextInfo.ListSeparator + " ";
                    TypeConverter toStringConverter = TypeDescriptor.GetConverter(typeof(double));
                    string[] pointStringArray = new string[2];
                    int i = 0;
                    pointStringArray[i++] = toStringConverter.ConvertToString(context,
                        culture, pt.X);
                    pointStringArray[i++] = toStringConverter.ConvertToString(context,
                        culture, pt.Y);

                    // Join strings into single string
                    return String.Join(separator, pointStringArray);
                }
                // Lets designer serialization rebuild the value through the PointD(double, double)
                // constructor, with X and Y as its arguments.
                if (destinationType == typeof(InstanceDescriptor))
                {
                    PointD pt = (PointD)value;

                    // Find the constructor info
                    ConstructorInfo ctor = typeof(PointD).GetConstructor(
                        new Type[] { typeof(double), typeof(double) });
                    // Without such a constructor this falls through to the base class, which
                    // throws NotSupportedException for InstanceDescriptor.
                    if (ctor != null)
                    {
                        // Construct the instance descriptor with the constructor info,
                        // as well as the proper parameter values to pass in
                        return new InstanceDescriptor(ctor, new object[] { pt.X, pt.Y });
                    }
                }
            }

            // Handled by base class
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Creates an instance of <see cref="PointD"/> using the specified
        /// context and property values.
        /// </summary>
        /// <param name="context">
        /// A <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.
        /// </param>
        /// <param name="propertyValues">
        /// The <see cref="IDictionary"/> of new property values.
        /// </param>
        /// <returns>
        /// An <see cref="Object"/> representing the given
        /// <see cref="IDictionary"/>, or null if the object cannot be created.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the <see cref="propertyValues"/> parameter is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when the <see cref="propertyValues"/> parameter consists of
        /// invalid values.
        /// </exception>
        public override object CreateInstance(ITypeDescriptorContext context,
            IDictionary propertyValues)
        {
            if (propertyValues == null)
            {
                // Argument checking
                throw new ArgumentNullException("propertyValues");
            }

            // Get the property values
            object x = propertyValues["X"];
            // Both entries must be boxed doubles. A missing or null entry, or a number of another
            // type such as a boxed int, is rejected below.
            object y = propertyValues["Y"];

            // Type and null checking
            if (x == null || y == null ||
                !(x is double) || !(y is double))
            {
                throw new ArgumentException("Invalid property value entry");
            }

            // Create a new instance of PointD with the provided property values
            return new PointD((double)x, (double)y);
        }

        /// <summary>
        /// Determines whether changing a value on this object should require a
        /// call to <see cref="CreateInstance"/> to create a new value.
        /// </summary>
        /// <param name="context">
        /// A <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.
        /// </param>
        /// <returns>
        /// true if changing a property on this object requires a call to
        /// <see cref="CreateInstance"/> to create a new value; otherwise,
        /// false.
        /// </returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // true, as this class is immutable (because all PointD's are)
            return true;
        }

        /// <summary>
        /// Returns a collection of properties for the type of array specified
        /// by the value parameter, using the specified context and attributes.
        /// </summary>
        /// <param name="context">
        /// A <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.
        /// </param>
        /// <param name="value">
        /// The <see cref="PointD"/> value to get the properties for.
        /// </param>
        /// <param name="attributes">
        /// An array of type <see cref="Attribute"/> that is used as a filter.
        /// </param>
        /// <returns>
        /// A <see cref="PropertyDescriptorCollection"/> with the properties
        /// that are exposed for this data type, or null if there are no
        /// properties.
        /// </returns>
        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Sort by name to get a consistent order
            return TypeDescriptor.GetProperties(typeof(PointD), attributes)
                .Sort(new string[] { "X", "Y" });
        }

        /// <summary>
        /// Determines whether the <see cref="GetProperties"/> method is
        /// supported on this object.
        /// </summary>
        /// <param name="context">
        /// A <see cref="ITypeDescriptorContext"/> that provides
        /// a format context.
        /// </param>
        /// <returns>
        /// true if <see cref="GetProperties"/> should be called to find the
        /// properties of this object; otherwise, false.
        /// </returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // true, as this class is immutable (because all PointD's are)
            return true;
        }
    }

    /// <summary>
    /// Static lookup tables for unit handling. Torque converts through Nm and length through
    /// meters. The NUD increments equal 0.01 Nm and 0.1 mm in each unit.
    /// </summary>
    class Data
    {
        internal const int Angle_Round_Decimals = 2;

        /// <summary>
        /// Gets the decimals based on the measuring unit for torque
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <returns>decimals</returns>
        internal static int Get_Decimals_Torque(Measuring_Unit unit)
        {
            // Units not listed keep the Nm value of 2. Each result equals the number of fractional
            // digits in the matching Get_NUD_Increment_Torque value. For example, 0.007375621 for
            // lbfft has 9 and 1.4161193 for ozfin has 7, so changing one table means changing the
            // other.
            int result = 2;    // Nm

            switch (unit)
            {
                case Measuring_Unit.Nm:
                    result = 2;
                    break;
                case Measuring_Unit.lbfft:
                    result = 9;
                    break;
                case Measuring_Unit.lbfin:
                    result = 9;
                    break;
                case Measuring_Unit.ozfin:
                    result = 7;
                    break;
                case Measuring_Unit.kgfcm:
                    result = 9;
                    break;
                case Measuring_Unit.kgfm:
                    result = 9;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the decimals based on the measuring unit fir length
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <returns>decimals</returns>
        internal static int Get_Decimals_Length(Measuring_Unit_Length unit)
        {
            // Units not listed get 3 decimals. For meter, centimeter and millimeter the count
            // matches the digits of the Get_NUD_Increment_Length step (0.0001, 0.01, 0.1).
            int result = 3;

            switch (unit)
            {
                case Measuring_Unit_Length.meter:
                    result = 4;
                    break;
                case Measuring_Unit_Length.centimeter:
                    result = 2;
                    break;
                case Measuring_Unit_Length.millimeter:
                    result = 1;
                    break;
                case Measuring_Unit_Length.feet:
                    result = 5;
                    break;
                case Measuring_Unit_Length.inch:
                    result = 4;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the measuring unit.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>measuring unit</returns>
        internal static Measuring_Unit Get_Measuring_Unit(string data)
        {
            // Matching is case-sensitive and covers the listed spellings only. Any other text,
            // including null or a mixed-case form such as "Lbf.ft", falls back to Nm without an
            // error.
            Measuring_Unit result = Measuring_Unit.Nm;

            switch (data)
            {
                case "NM":
                case "Nm":
                    result = Measuring_Unit.Nm;
                    break;
                case "LBFFT":
                case "LBF.FT":
                case "lbfft":
                case "lbf.ft":
                    result = Measuring_Unit.lbfft;
                    break;
                case "LBFIN":
                case "LBF.IN":
                case "lbfin":
                case "lbf.in":
                    result = Measuring_Unit.lbfin;
                    break;
                case "OZFIN":
                case "OZF.IN":
                case "ozfin":
                case "ozf.in":
                    result = Measuring_Unit.ozfin;
                    break;
                case "KGFCM":
                case "KGF.CM":
                case "kgfcm":
                case "kgf.cm":
                    result = Measuring_Unit.kgfcm;
                    break;
                case "KGFM":
                case "KGF.M":
                case "kgfm":
                case "kgf.m":
                    result = Measuring_Unit.kgfm;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the measurement mode.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        internal static Measurement_Mode Get_Measurement_Mode(string data)
        {
            // Unknown tokens keep this TorqueAngle default.
            Measurement_Mode result = Measurement_Mode.TorqueAngle;

            // ToUpper makes the token case-insensitive, so "m1" maps to Torque. Null data throws
            // NullReferenceException here.
            switch (data.ToUpper())
            {
                case "M0":
                    result = Measurement_Mode.TorqueAngle;
                    break;
                case "M1":
                    result = Measurement_Mode.Torque;
                    break;
                case "M8":
                    result = Measurement_Mode.Angle;
                    break;
                case "S2":
                    result = Measurement_Mode.Simulation;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the NUD increment torque.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <returns>NUD increment</returns>
        internal static decimal Get_NUD_Increment_Torque(Measuring_Unit unit)
        {
            // Each step is 0.01 Nm expressed in the unit, i.e. 0.01 times the Nm-to-unit factor of
            // Get_Conversion_Factor_Torque_Unit. For example, 0.01 × 0.7375621 = 0.007375621
            // lbfft. Unlisted units keep 0.01.
            decimal result = 0.01m;	// Nm

            switch (unit)
            {
                case Measuring_Unit.Nm:
                    result = 0.01m;
                    break;
                case Measuring_Unit.lbfft:
                    result = 0.007375621m;
                    break;
                case Measuring_Unit.lbfin:
                    result = 0.088507458m;
                    break;
                case Measuring_Unit.ozfin:
                    result = 1.4161193m;
                    break;
                case Measuring_Unit.kgfcm:
                    result = 0.101971621m;
                    break;
                case Measuring_Unit.kgfm:
                    result = 0.001019716m;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the conversion factor torque unit.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <returns>conversion factor</returns>
        internal static Double Get_Conversion_Factor_Torque_Unit(Measuring_Unit source,
                                                                 Measuring_Unit target)
        {
            // The source switch gives the factor from source to Nm. The target switch then
            // multiplies by the factor from Nm to target, so the product converts a source value
            // into the target unit. Example: kgfm to lbfft is 9.806652048217348 × 0.7375621 ≈
            // 7.233. Unlisted units contribute a factor of 1.
            Double result = 1d;

            switch (source)
            {
                case Measuring_Unit.Nm:
                    result = 1;
                    break;
                case Measuring_Unit.lbfft:
                    result = 1.3558180389149606d;
                    break;
                case Measuring_Unit.lbfin:
                    result = 0.11298482891690324d;
                    break;
                case Measuring_Unit.ozfin:
                    result = 0.007061551946929895d;
                    break;
                case Measuring_Unit.kgfcm:
                    result = 0.09806650028638851d;
                    break;
                case Measuring_Unit.kgfm:
                    result = 9.806652048217348d;
                    break;
            }

            // The target constants carry fewer digits than the source ones. A unit converted to
            // itself therefore gives about 1 rather than exactly 1 (lbfft to lbfft ≈ 0.999999999);
            // only Nm to Nm is exact.
            switch (target)
            {
                case Measuring_Unit.Nm:
                    result *= 1;
                    break;
                case Measuring_Unit.lbfft:
                    result *= 0.7375621;
                    break;
                case Measuring_Unit.lbfin:
                    result *= 8.8507458;
                    break;
                case Measuring_Unit.ozfin:
                    result *= 141.61193;
                    break;
                case Measuring_Unit.kgfcm:
                    result *= 10.1971621;
                    break;
                case Measuring_Unit.kgfm:
                    result *= 0.1019716;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the NUD increment length.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <returns>NUD increment</returns>
        internal static decimal Get_NUD_Increment_Length(Measuring_Unit_Length unit)
        {
            // Every step is 0.1 mm in the given unit: 0.0001 m, 0.01 cm, 0.1 mm, 0.0001 × 3.28084
            // ft and 0.0001 × 39.37008 in. Unlisted units get 0.01.
            decimal result = 0.01m;

            switch (unit)
            {
                case Measuring_Unit_Length.meter:
                    result = 0.0001m;
                    break;
                case Measuring_Unit_Length.centimeter:
                    result = 0.01m;
                    break;
                case Measuring_Unit_Length.millimeter:
                    result = 0.1m;
                    break;
                case Measuring_Unit_Length.feet:
                    result = 0.000328083989501312m;
                    break;
                case Measuring_Unit_Length.inch:
                    result = 0.00393700787401575m;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the conversion factor length unit.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <returns>conversion factor</returns>
        internal static Double Get_Conversion_Factor_Length_Unit(Measuring_Unit_Length source,
                                                                 Measuring_Unit_Length target)
        {
            // Converts source to meters, then meters to target. Example: feet to inch is 0.3048 ×
            // 39.37007874015748 = 12, and inch to millimeter is 0.0254 × 1000 = 25.4. Unlisted
            // units contribute a factor of 1.
            Double result = 1d;

            switch (source)
            {
                case Measuring_Unit_Length.meter:
                    result = 1;
                    break;
                case Measuring_Unit_Length.centimeter:
                    result = 0.01;
                    break;
                case Measuring_Unit_Length.millimeter:
                    result = 0.001;
                    break;
                case Measuring_Unit_Length.feet:
                    result = 0.3048;
                    break;
                case Measuring_Unit_Length.inch:
                    result = 0.0254;
                    break;
            }

            switch (target)
            {
                case Measuring_Unit_Length.meter:
                    result *= 1;
                    break;
                case Measuring_Unit_Length.centimeter:
                    result *= 100;
                    break;
                case Measuring_Unit_Length.millimeter:
                    result *= 1000;
                    break;
                case Measuring_Unit_Length.feet:
                    result *= 3.280839895013123;
                    break;
                case Measuring_Unit_Length.inch:
                    result *= 39.37007874015748;
                    break;
            }

            return result;
        }
    }
}
