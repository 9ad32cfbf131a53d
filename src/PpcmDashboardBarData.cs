/*
 * Keeps its own copy of paired x and y samples and returns the subset whose x lies in a requested
 * range; the factory attaches it to a dashboard bar as its data source.
 */
using System.Collections.Generic;

namespace LorleFen.Ppcm.WinControls
{
    internal class PpcmDashboardBarData : IPpcmDashboardBarData
    {
        private double[] yValues;
        private double[] xValues;

        public PpcmDashboardBarData(double[] yValues, double[] xValues)
        {
            // Cloning means later edits to the caller's arrays do not change the stored data; a
            // null array throws here.
            this.yValues = (double[])yValues.Clone();
            this.xValues = (double[])xValues.Clone();
        }

        #region IPpcmDashboardBarData Members

        public void GetData(out double[] yValues, out double[] xValues, double startXValue, double finishXValue)
        {
            List<double> newX = new List<double>(this.xValues.Length);
            List<double> newY = new List<double>(this.yValues.Length);

            // The loop runs over the y count and reads x at the same index, so x must be at least
            // as long as y. Both bounds are inclusive: x {1,5,9} with range 2..9 keeps 5 and 9
            // with their y values.
            for (int index = 0; index < this.yValues.Length; index++)
                if ((this.xValues[index] >= startXValue) && (this.xValues[index] <= finishXValue))
                {
                    newY.Add(this.yValues[index]);
                    newX.Add(this.xValues[index]);
                }

            yValues = newY.ToArray();
            xValues = newX.ToArray();
        }

        #endregion
    }
}
