/*
 * Loads example files through MainForm.LoadData from an examples folder beside the test assembly
 * and runs Calc on each, so those files must be copied to the output.
 */
using System;
using System.IO;
using Dorlevel.Applications.FutonKago.Calc;
using Dorlevel.Applications.FutonKago.Data;
using Dorlevel.Applications.FutonKago.Forms;
using Xunit;

namespace FutonKago.Tests
{
    public class MainFormTests
    {
        [Theory]
        [InlineData("futon_gravity.xml", 3)]
        [InlineData("quadrangle_leaning.xml", 1)]
        public void LoadData_Example_LoadsAndCalculates(string file, int rows)
        {
            FutonKagoApplicationData data = MainForm.LoadData(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "examples", file));

            FutonKagoApplicationResultData result = new FutonKagoCalculator().Calc(data);

            // Both examples must give a positive bottom-row vertical force and wedge thrust.
            Assert.Equal(rows, result.EachRow.Count);
            Assert.True(result.EachRow[0].Total.TotalVerticalForce > 0);
            Assert.True(result.EachRow[0].Doatsu.MaxDoatsu().P > 0);
        }
    }
}
