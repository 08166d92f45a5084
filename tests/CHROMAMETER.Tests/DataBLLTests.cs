/*
 * Checks that DataBLL turns a comma-separated log into fixed-width records for two meter layouts.
 * Each test writes a temporary log, reads it, splits it into records and maps one record onto
 * TestResults. A final test checks that reading a missing path fails.
 */
using System;
using System.IO;
using Xunit;

namespace CHROMAMETER.Tests
{
    /// <summary>
    /// Reads a log the way the measurement windows do: Read, then DataSplit, then DataToArray.
    /// </summary>
    public class DataBLLTests
    {
        private string WriteLog(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void CLM_200H_log_gives_one_record_per_17_fields()
        {
            // Seventeen fields per record gives 34, plus three leftover fields; expecting two
            // records means the incomplete tail is dropped.
            string path = this.WriteLog(
                "10.5,11.2,9.8,0.3127,0.3290,0.1978,0.4683,6504,2.5,575,1.2,2026,12,18,10,30,5," +
                "20.1,21.3,19.6,0.4500,0.4100,0.2600,0.5300,3000,8.1,580,2.4,2026,12,18,10,31,7," +
                "1.0,2.0,3.0");
            DataBLL dbll = new DataBLL();

            string[] data = dbll.DataSplitCLM_200H(dbll.ReadFileCLM_200H(path));
            // The second record shows the field positions: X first, y fifth, lambda tenth, and the
            // date built from the last six fields with unpadded seconds ("7").
            TestResults tr = dbll.DataToArrayCLM_200H(data[1]);

            Assert.Equal(2, data.Length);
            Assert.Equal("20.1", tr.Xvalue);
            Assert.Equal("0.4100", tr.yvalue);
            Assert.Equal("580", tr.Lambdavalue);
            Assert.Equal("2.4", tr.PHIvalue);
            Assert.Equal("2026/12/18 10:31:7", tr.Testdatetime);
        }

        [Fact]
        public void CLM_200E_log_gives_one_record_per_16_fields()
        {
            // Sixteen fields per record, because this layout has no fifth-from-end value, plus
            // three leftover fields.
            string path = this.WriteLog(
                "10.5,11.2,9.8,0.3127,0.3290,0.1978,0.4683,6504,2.5,575,2026,12,18,10,30,5," +
                "20.1,21.3,19.6,0.4500,0.4100,0.2600,0.5300,3000,8.1,580,2026,12,18,10,31,7," +
                "1.0,2.0,3.0");
            DataBLL dbll = new DataBLL();

            string[] data = dbll.DataSplitCLM_200E(dbll.ReadFileCLM_200E(path));
            TestResults tr = dbll.DataToArrayCLM_200E(data[1]);

            Assert.Equal(2, data.Length);
            Assert.Equal("20.1", tr.Xvalue);
            Assert.Equal("0.4100", tr.yvalue);
            Assert.Equal("580", tr.Lambdavalue);
            // The 200E layout has no PHI field, so an empty string is expected.
            Assert.Equal("", tr.PHIvalue);
            Assert.Equal("2026/12/18 10:31:7", tr.Testdatetime);
        }

        [Fact]
        public void Reading_a_missing_log_throws()
        {
            DataBLL dbll = new DataBLL();

            // Assert.Throws matches the exact type, so a derived exception such as
            // FileNotFoundException would fail this test.
            Assert.Throws<Exception>(() => dbll.ReadFileCLM_200H(Path.Combine(Path.GetTempPath(), "no such log.txt")));
        }
    }
}
