/*
 * Loads a text log of MITEZA-CRM 40 readings, which carry a Φ value besides the colour values,
 * lists them by date-time, and shows and charts the chosen one. A file open stores the per-reading
 * entries from DataBLL in TestData, in the same order as the lbDate items. A selection parses its
 * entry into TestResults, fills the text boxes including tbPHI, and saves a marked chart whose
 * path goes to imageName. Export combines that entry, the appSettings values and imageName into
 * one Excel report. The parameter dialog can replace this window with the CLM_200E window.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Configuration;

namespace CHROMAMETER
{
    /// <summary>
    /// CLM_200H.xaml 的交互逻辑
    /// This window handles the model with a Φ value, using the MITEZA-CRM 40 template and
    /// image folder.
    /// </summary>
    public partial class CLM_200H : Window
    {
        /// <summary>
        /// Reads the log, splits it into 17-token readings and parses one joined entry into
        /// TestResults.
        /// </summary>
        DataBLL dbll = new DataBLL();
        /// <summary>
        /// Written only by the GetProductModelCLM_200H callback and compared after the parameter
        /// dialog closes.
        /// </summary>
        string model;
        /// <summary>
        /// Entries from the last opened file, each with eleven values and then the joined
        /// date-time; replaced on every open.
        /// </summary>
        string[] TestData;
        /// <summary>
        /// Path of the PNG saved for the latest selection, later passed to the export.
        /// </summary>
        string imageName;
        string initialPath = System.AppDomain.CurrentDomain.BaseDirectory;  //保存当前目录
        /// <summary>
        /// Template that the MITEZA-CRM 40 export writes into.
        /// </summary>
        string filepath = System.AppDomain.CurrentDomain.BaseDirectory + "Excel Template\\MITEZA-CRM 40.xls";

        public CLM_200H()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
        private void parameter_Click(object sender, RoutedEventArgs e)
        {
            // Whatever model string the dialog passes to the callback ends up in model before this
            // check runs.
            ParameterSettings SET = new ParameterSettings(GetProductModelCLM_200H);
            if (SET.ShowDialog() == true)
            {
                // Only "CLM-200E" opens the other window and closes this one; any other value
                // keeps this window open with its data.
                if (model == "CLM-200E")
                {
                    CLM_200E CLM = new CLM_200E();
                    CLM.Show();
                    this.Close();
                }
            }
        }
        private void GetProductModelCLM_200H(string str)
        {
            model = str;
        }
        private void fileOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = initialPath; //设置打开时的路径，即上面保存的
            openFileDialog.Filter = "Text document|*.txt";
            // A null or false result means the dialog was dismissed, so the loaded data is kept.
            if (openFileDialog.ShowDialog() == false) { return; }
            //复制路径
            string url = openFileDialog.FileName;
            //复制文件
            string content = dbll.ReadFileCLM_200H(url);
            TestData = dbll.DataSplitCLM_200H(content);
            ShowDateCLM_200H(TestData);
        }
        private void ShowDateCLM_200H(string[] data)
        {
            // Clearing fires lbDate_SelectionChanged with index -1, which that handler ignores.
            lbDate.Items.Clear();
            foreach (string s in data)
            {
                string[] temp = s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Eleven values precede the date-time in each entry, so field 11 holds it; field
                // 10 is Φ.
                lbDate.Items.Add(temp[11]);
            }
        }

        private void fileExport_Click(object sender, RoutedEventArgs e)
        {
            // Without a selection there is no TestData entry and no chart path to export.
            if (lbDate.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a data");
            }
            else
            {
                string msg = "";
                FileExportCLM_200H(out msg);
                MessageBox.Show(msg);
            }
        }

        /// <summary>
        /// Gathers the report settings from appSettings and the selected reading, then hands 20
        /// values in a fixed order plus the chart path to WriteToExcelCLM_200H, which sets msg.
        /// </summary>
        private void FileExportCLM_200H(out string msg)
        {
            //获取配置文件参数
            //获取测试设备名
            string TestDevice = ConfigurationManager.AppSettings["TestDevice"];
            //获取测试人员姓名
            string TestPerson = ConfigurationManager.AppSettings["TsetPerson"];
            //获取测试单位
            string TestInstitution = ConfigurationManager.AppSettings["TestInstitution"];
            //获取测试温度
            string Temperature = ConfigurationManager.AppSettings["Temperature"];
            //获取测试湿度
            string Humidity = ConfigurationManager.AppSettings["Humidity"];
            //获取制造商
            string Manufacturer = ConfigurationManager.AppSettings["Manufacturer"];

            int index = lbDate.SelectedIndex;
            TestResults tr = dbll.DataToArrayCLM_200H(TestData[index]);
            //测试结果
            string Xvalue = tr.Xvalue;
            // Rounded to four decimals after a current-culture parse, the same text tbY shows.
            string Yvalue = Convert.ToDouble(tr.Yvalue).ToString("0.0000");
            string Zvalue = tr.Zvalue;
            string xvalue = tr.xvalue;
            string yvalue = tr.yvalue;
            string uvalue = tr.uvalue;
            string vvalue = tr.vvalue;
            string Tvalue = tr.Tvalue + "K";
            // Unlike the CLM-200E export, Φ comes straight from the log and is written without a
            // unit.
            string PHIvalue = tr.PHIvalue;
            string Pevalue = tr.Pevalue + "%";
            string Lambdavalue = tr.Lambdavalue + "nm";
            string Testdatetime = tr.Testdatetime;
            // Time of export, not the measurement time carried in Testdatetime.
            string MeasureDateTime = System.DateTime.Now.ToString();

            // Slots are positional, and the first names the model in the report.
            string[] arr = { "MITEZA-CRM 40", TestDevice, TestPerson, TestInstitution, Temperature, Humidity, Manufacturer, Xvalue, Yvalue, Zvalue, xvalue, yvalue, uvalue, vvalue, Tvalue, PHIvalue, Pevalue, Lambdavalue, Testdatetime, MeasureDateTime };

            ExcelHelper excelHelper = new ExcelHelper(filepath);
            excelHelper.WriteToExcelCLM_200H(arr, imageName, out msg);
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void lbDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = lbDate.SelectedIndex;
            // Happens while ShowDateCLM_200H clears the list for a new file.
            if (index == -1) { return; }

            // Item order and TestData order match, so the list index selects the entry.
            TestResults tr = dbll.DataToArrayCLM_200H(TestData[index]);
            imageName = ShowTestDataCLM_200H(tr);

            // The path is a fresh file from this selection's drawing, loaded by absolute URI.
            BitmapImage imageSource = new BitmapImage(new Uri(imageName, UriKind.Absolute));  //设置图片路径
            image1931.Source = imageSource;

        }

        /// <summary>
        /// Copies the reading into the text boxes, adding K, % and nm to T, Pe and Lambda and
        /// showing Φ as given, then returns the path of the newly drawn chart.
        /// </summary>
        private string ShowTestDataCLM_200H(TestResults tr)
        {
            tbX.Text = tr.Xvalue;
            tbY.Text = Convert.ToDouble(tr.Yvalue).ToString("0.0000");
            tbZ.Text = tr.Zvalue;
            tbx.Text = tr.xvalue;
            tby.Text = tr.yvalue;
            tbu.Text = tr.uvalue;
            tbv.Text = tr.vvalue;
            tbT.Text = tr.Tvalue + "K";
            tbPe.Text = tr.Pevalue + "%";
            tbLambda.Text = tr.Lambdavalue + "nm";
            tbPHI.Text = tr.PHIvalue;
            return DrawImageCLM_200H(tr);
        }
        /// <summary>
        /// Renders the background chart with a circle at the reading's x, y and an EV label, saves
        /// it as a timestamped PNG and returns that path.
        /// </summary>
        private string DrawImageCLM_200H(TestResults tr)
        {
            float dely = 40;
            float delx = 40;
            float originx = 64;
            // 40 pixels per 0.1 step on both axes, with the chart's zero point at (64, 380).
            float originy = 380;
            //image 获取图片宽高
            BitmapSource imagedSource = new BitmapImage(new Uri("Images\\Color coordinate.png", UriKind.Relative));  //设置图片路径
            // Same pixel size and DPI as the background, so its DIP-sized DrawImage covers the
            // bitmap one to one.
            RenderTargetBitmap render = new RenderTargetBitmap(imagedSource.PixelWidth, imagedSource.PixelHeight, imagedSource.DpiX, imagedSource.DpiY, PixelFormats.Default); //位图输出
            DrawingVisual drawingVisual = new DrawingVisual();  //绘图层
            DrawingContext draw = drawingVisual.RenderOpen();  //绘图内容
            draw.DrawImage(imagedSource, new Rect(0, 0, imagedSource.Width, imagedSource.Height));  //在绘图层添加图片，并指定位置

            //画小圆点
            float dotx = (float)(originx + Convert.ToDouble(tr.xvalue) / 0.1 * delx);
            // Subtracting flips the axis for screen pixels. Example: y 0.25 gives 380 -
            // 0.25/0.1*40 = 280, and x 0.25 gives 64 + 100 = 164.
            float doty = (float)(originy - Convert.ToDouble(tr.yvalue) / 0.1 * dely);
            int r = 5;
            draw.DrawEllipse(null, new Pen(Brushes.Blue, 1), new Point(dotx, doty), r, r);

            //用FormattedText的来写文字
            string text = "EV:" + Convert.ToDouble(tr.Yvalue).ToString("0.0000") + " Lux";
            FormattedText formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(SystemFonts.MessageFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), 20, Brushes.White);
            draw.DrawText(formattedText, new Point(220, 30));
            // The drawing reaches the visual only once the context is closed, which Render needs.
            draw.Close();

            render.Render(drawingVisual);//呈现绘图  没有这句效果就是白色图片
            BitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(render));
            string path = System.AppDomain.CurrentDomain.BaseDirectory;
            // Zero-padded down to the millisecond; each draw sleeps 100 ms after saving, so no two
            // draws share a name while the shown image still holds its file.
            string Time = DateTime.Now.ToString("yyyyMMddHHmmssfff");  //获取当前时间 
            // File.Create does not create the MITEZA-CRM 40_Images folder, so it has to exist
            // already.
            string imagePath = path + "MITEZA-CRM 40_Images" + "\\" + "MITEZA-CRM 40_" + Time + ".png";   //指定图片存储的路径
            //保存图片
            using (Stream stm = File.Create(imagePath)) encoder.Save(stm);
            System.Threading.Thread.Sleep(100);
            return imagePath;
        }
        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        private bool IsFileExists(string filepath)
        {
            return File.Exists(filepath);
        }
    }
}
