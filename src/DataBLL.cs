/*
 * Turns a chromameter log into per-reading strings and parses one such string into a TestResults,
 * with one set of methods for each of two record layouts. Both layouts are read as one
 * comma-separated token stream: a CLM_200E record takes 16 tokens (ten values, then six date-time
 * parts) and a CLM_200H record takes 17 (eleven values, then six parts). The split step joins each
 * record's values with commas and its six date-time parts into one string, and the DataToArray
 * methods read that string back by position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CHROMAMETER
{
    public class DataBLL
    {
        #region CLM_200H
        /// <summary>
        /// Any read failure comes back as a plain Exception that keeps only the original message.
        /// </summary>
        public string ReadFileCLM_200H(string filename)
        {
            try
            {
                return File.ReadAllText(filename);//返回原始数据
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public string[] DataSplitCLM_200H(string text)
        {
            try
            {
                // Only commas separate tokens, and RemoveEmptyEntries drops the gap from doubled
                // commas, so records are found purely by counting tokens.
                string[] temp = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);  //首先拆分大列表
                List<string> list = new List<string>();
                list.AddRange(temp);
                List<string> retVal = new List<string>();
                // Each pass consumes 17 tokens from the front. Example: 40 tokens yield two
                // records from 34 tokens, and the last six are dropped.
                while (list.Count >= 17)
                {
                    StringBuilder stringBuilder = new StringBuilder();   //存储日期+时间
                    for (int i = 0; i < 11; i++)
                    {
                        stringBuilder.Append(list[i]);//添加所有的数据，不同数据用,隔开
                        stringBuilder.Append(",");
                    }
                    // The six date-time parts are joined with no comma, so they stay one field
                    // when the entry is split again.
                    stringBuilder.Append(string.Format("{0}/{1}/{2} {3}:{4}:{5}", list[11], list[12], list[13], list[14], list[15], list[16])); //添加日期和时间，不同准备用/ :空格隔开
                    retVal.Add(stringBuilder.ToString());
                    list.RemoveRange(0, 17);  //移除测试结果部分
                }

                return retVal.ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Expects an entry from DataSplitCLM_200H: twelve fields with Φ at 10 and date-time at 11;
        /// fewer fields throw IndexOutOfRangeException.
        /// </summary>
        public TestResults DataToArrayCLM_200H(string data)
        {
            string[] temp = data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            TestResults TestResults = new TestResults();
            TestResults.Xvalue = temp[0];
            TestResults.Yvalue = temp[1];
            TestResults.Zvalue = temp[2];
            TestResults.xvalue = temp[3];
            TestResults.yvalue = temp[4];
            TestResults.uvalue = temp[5];
            TestResults.vvalue = temp[6];
            TestResults.Tvalue = temp[7];
            TestResults.Pevalue = temp[8];
            TestResults.Lambdavalue = temp[9];
            TestResults.PHIvalue = temp[10];
            TestResults.Testdatetime = temp[11];
            return TestResults;
        }
        #endregion
        #region CLM_200E
        /// <summary>
        /// Same read and rethrow as the CLM_200H version.
        /// </summary>
        public string ReadFileCLM_200E(string filename)
        {
            try
            {
                return File.ReadAllText(filename);//返回原始数据
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public string[] DataSplitCLM_200E(string text)
        {
            try
            {
                string[] temp = text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);  //首先拆分大列表
                List<string> list = new List<string>();
                list.AddRange(temp);
                List<string> retVal = new List<string>();
                // Sixteen tokens per record here. Example: 33 tokens give two records and one
                // leftover token is ignored.
                while (list.Count >= 16)
                {
                    StringBuilder stringBuilder = new StringBuilder();   //存储日期+时间
                    for (int i = 0; i < 10; i++)
                    {
                        stringBuilder.Append(list[i]);//添加所有的数据，不同数据用,隔开
                        stringBuilder.Append(",");
                    }
                    // Tokens 10 to 15 form the date-time, joined without commas.
                    stringBuilder.Append(string.Format("{0}/{1}/{2} {3}:{4}:{5}", list[10], list[11], list[12], list[13], list[14], list[15])); //添加日期和时间，不同准备用/ :空格隔开
                    retVal.Add(stringBuilder.ToString());
                    list.RemoveRange(0, 16);  //移除测试结果部分
                }

                return retVal.ToArray();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Reads the eleven fields of a DataSplitCLM_200E entry; the date-time sits at 10 because
        /// this layout has no Φ.
        /// </summary>
        public TestResults DataToArrayCLM_200E(string data)
        {
            string[] temp = data.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            TestResults TestResults = new TestResults();
            TestResults.Xvalue = temp[0];
            TestResults.Yvalue = temp[1];
            TestResults.Zvalue = temp[2];
            TestResults.xvalue = temp[3];
            TestResults.yvalue = temp[4];
            TestResults.uvalue = temp[5];
            TestResults.vvalue = temp[6];
            TestResults.Tvalue = temp[7];
            TestResults.Pevalue = temp[8];
            TestResults.Lambdavalue = temp[9];
            // Empty because this layout carries no Φ; the CLM_200E export writes "0" instead of
            // this value.
            TestResults.PHIvalue = "";
            TestResults.Testdatetime = temp[10];
            return TestResults;
        }
        #endregion

    }
}
