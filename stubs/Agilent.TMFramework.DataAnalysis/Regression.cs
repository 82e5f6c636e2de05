// Stand-in for the data analysis library's Regression: least-squares polynomial fit by MathNet.Numerics.
using MathNet.Numerics;

namespace Agilent.TMFramework.DataAnalysis
{
    /// <summary>
    /// Regression over XY data given as pairs: x0, y0, x1, y1, ...
    /// </summary>
    public static class Regression
    {
        /// <summary>
        /// Fits a polynomial of the given order by least squares. coeffValue holds its order + 1
        /// coefficients from the constant term up; goodness is the coefficient of determination
        /// (R squared); xyFittedData holds the pairs x, fitted y for the given x values.
        /// </summary>
        public static void PolynomialRegression(double[] xyData, int order, out double[] coeffValue, out double goodness, out double[] xyFittedData)
        {
            int count = xyData.Length / 2;
            double[] x = new double[count];
            double[] y = new double[count];
            for (int i = 0; i < count; i++)
            {
                x[i] = xyData[2 * i];
                y[i] = xyData[2 * i + 1];
            }

            coeffValue = Fit.Polynomial(x, y, order);

            double[] fitted = new double[count];
            xyFittedData = new double[2 * count];
            for (int i = 0; i < count; i++)
            {
                fitted[i] = Polynomial.Evaluate(x[i], coeffValue);
                xyFittedData[2 * i] = x[i];
                xyFittedData[2 * i + 1] = fitted[i];
            }
            goodness = GoodnessOfFit.RSquared(fitted, y);
        }
    }
}
