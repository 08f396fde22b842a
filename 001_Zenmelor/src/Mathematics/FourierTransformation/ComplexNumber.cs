/*
 * Wraps System.Numerics.Complex in a small value type with multiplication, addition, subtraction
 * and a polar constructor for the Fourier code. Each operator unwraps the values, combines them
 * and wraps the result.
 */
using System.Numerics;

namespace Zenmelor.Mathematics.FourierTransformation
{
    /// <summary>
    /// Complex number of the Fourier transformation.
    /// </summary>
    struct ComplexNumber
    {
        public Complex Value;

        public ComplexNumber(Complex value)
        {
            Value = value;
        }

        /// <summary>
        /// Complex.FromPolarCoordinates takes the magnitude r and the angle phi in radians.
        /// </summary>
        public static ComplexNumber Convert_FromPolar(double r, double phi)
        {
            return new ComplexNumber(Complex.FromPolarCoordinates(r, phi));
        }

        public static ComplexNumber operator *(ComplexNumber a, ComplexNumber b) { return new ComplexNumber(a.Value * b.Value); }
        public static ComplexNumber operator +(ComplexNumber a, ComplexNumber b) { return new ComplexNumber(a.Value + b.Value); }
        public static ComplexNumber operator -(ComplexNumber a, ComplexNumber b) { return new ComplexNumber(a.Value - b.Value); }
    }
}
