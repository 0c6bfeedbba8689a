/*
 * Checks PerfCheck timing and the text format of its memory figure.
 */
using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace TransitionCommon.Tests
{
    public class PerfCheckTests
    {
        [Fact]
        public void CheckPoint_MeasuresFromConstructionThenFromThePreviousCheckPoint()
        {
            PerfCheck perf = new PerfCheck("test");
            Thread.Sleep(120);
            double first = perf.CheckPoint();
            double second = perf.CheckPoint("named");

            // The first checkpoint counts from construction, so it includes the 120 ms sleep; the
            // second counts only from the first, so it stays under 100.
            Assert.True(first >= 100);
            Assert.True(second < 100);
        }

        [Fact]
        public void GetMemStr_GivesTwoDecimalsInTheLargestUnitBelowTheSize()
        {
            // GetMemStr gives "<number> <unit>", for example 5242880 bytes shown as "5.00 MB".
            string[] parts = PerfCheck.GetMemStr().Split(' ');
            double shown = double.Parse(parts[0], CultureInfo.CurrentCulture);
            double unit = parts[1] == "MB" ? 1024 * 1024 : parts[1] == "KB" ? 1024 : 1;

            // \D accepts either decimal separator, because the number is formatted in the current
            // culture.
            Assert.Matches(@"^\d+\D\d{2}$", parts[0]);
            // A value from 1 to 1023.99 means the largest unit that keeps the number at or above 1
            // was chosen.
            Assert.InRange(shown, 1, 1023.99);
            // The factor-of-4 band tolerates heap growth between the two GC.GetTotalMemory calls.
            Assert.InRange(shown * unit, GC.GetTotalMemory(false) / 4.0, GC.GetTotalMemory(false) * 4.0);
        }
    }
}
