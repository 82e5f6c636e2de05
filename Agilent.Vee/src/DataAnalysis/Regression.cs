/*
 * Provides a static polynomial regression entry point in this namespace that passes the data, the
 * order and every out parameter straight through to the framework's
 * Regression.PolynomialRegression.
 */
using Agilent.TMFramework.DataAnalysis;

namespace Agilent.Vee.DataAnalysis
{
    public sealed class Regression
    {
        static public void PolynomialRegression(double[] xyData, int order, out double[] coeffValue, out double goodness, out double[] xyFittedData)
        {
            Agilent.TMFramework.DataAnalysis.Regression.PolynomialRegression(xyData, order, out coeffValue, out goodness, out xyFittedData);
        }
    }
}
