namespace CHROMAMETER
{
    /// <summary>
    /// All values stay as the raw text from the log; the callers parse them only to format Y and to
    /// place the chart dot.
    /// </summary>
    public class TestResults
    {
        public string Xvalue { get; set; } //X值
        public string Yvalue { get; set; }       //Y值
        public string Zvalue { get; set; }       //Z值
        public string xvalue { get; set; }
        public string yvalue { get; set; }
        public string uvalue { get; set; }
        public string vvalue { get; set; }
        public string Tvalue { get; set; }       //T值
        public string PHIvalue { get; set; }     //角度值
        public string Pevalue { get; set; }      //纯度
        public string Lambdavalue { get; set; }  //波长
        public string Testdatetime { get; set; } //测试日期和时间
    }

}
