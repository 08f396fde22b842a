using System;

namespace Zenmelor.Mathematics.FourierTransformation
{
    /// <summary>
    /// Both transforms use the kernel e^(-2πi·k·n/N) with no scaling, so for power-of-two lengths
    /// FFT and DFT give the same output.
    /// </summary>
    class Transformation
    {
        /// <summary>
        /// Diskrete Fouriertransformation (DFT)
        /// </summary>
        /// <param name="input">array of ComplexNumber</param>
        /// <returns>array of ComplexNumber</returns>
        public static ComplexNumber[] DFT(ComplexNumber[] input)
        {
            int N = input.Length;                       // number of points we have
            ComplexNumber[] output = new ComplexNumber[N];       // the output

            // For N = 4, alpha = -π/2, so the term i = 1, j = 3 is rotated by -3π/2, which
            // multiplies it by i.
            double alpha = (-1) * 2 * System.Math.PI / N;      // precompute

            for (int i = 0; i < N; i++)                 // the sum iteration on j
            {
                output[i] = new ComplexNumber();          // sum up with complex numbers

                for (int j = 0; j < N; j++)
                {
                    output[i] += input[j] * ComplexNumber.Convert_FromPolar(1, alpha * i * j);
                }
            }

            return output;
        }


        /// <summary>
        /// Fast Fourier Transformation (FFT)
        /// </summary>
        /// --> Cooley-Tukey radix 2 Decimation-in-time
        /// <param name="x">array of ComplexNumber</param>
        /// <returns>array of ComplexNumber</returns>
        public static ComplexNumber[] FFT(ComplexNumber[] x)
        {
            // x.Length must be a power of two; each level halves it down to the single-element
            // base case.
            int N = x.Length;
            ComplexNumber[] X = new ComplexNumber[N];  // Länge des Input - Arrays

            if (N == 1)
            {
                X[0] = x[0];
                return X;
            }
            else
            {
                ComplexNumber[] g1, u;
                ComplexNumber[] g0 = new ComplexNumber[N / 2];     // das gerade-Array    --> g
                u = new ComplexNumber[N / 2];     // das ungerade-Array  --> u
                int i = 0;
                for (; i < N / 2; i++)
                {
                    g0[i] = x[2 * i];
                    u[i] = x[2 * i + 1];
                }

                g1 = FFT(u);
                ComplexNumber[] g = FFT(g0);

                i = 0;
                for (; i < N / 2; i++)
                {
                    // es ist zwar ein algemeiner Vorfaktor -> lasse ich aber weg
                    // dieser wäre 1 / sqrt(2)
                    ComplexNumber w = ComplexNumber.Convert_FromPolar(1, (-2 * System.Math.PI * i) / N);
                    // w = e^(-2πi·i/N) scales the odd half in place, reusing the array returned by
                    // the recursive call.
                    g1[i] *= w;        // der ungerade teil --> u
                }

                i = 0;
                for (; i < N / 2; i++)
                {
                    // Butterfly: for N = 2 this gives X[0] = x0 + x1 and X[1] = x0 - x1.
                    X[i] = g[i] + g1[i];
                    X[i + N / 2] = g[i] - g1[i];
                }
                return X;
            }
        }
    }
}
