/*
 * Loads a text log of CLM-200E readings, lists one entry per reading by its date-time, and on
 * selection shows that reading's values and saves a chart image with its chromaticity point
 * marked. Opening a file fills TestData through DataBLL, and its entries line up index for index
 * with the lbDate items. Choosing an item parses that entry again, fills the text boxes and stores
 * the saved image path in imageName. Export reads both TestData and imageName for the current
 * selection. The parameter dialog can swap this window for the CLM_200H window.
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
    /// CLM_200E.xaml 的交互逻辑
    /// Parses the opened log into records and rebuilds the chart image for each reading chosen.
    /// </summary>
    public partial class CLM_200E : Window
    {
        /// <summary>
        /// Reads the log, cuts it into per-reading strings and parses one such string into a
        /// TestResults.
        /// </summary>
        DataBLL dbll = new DataBLL();
        /// <summary>
        /// Set only through the GetProductModel callback handed to ParameterSettings, so it stays
        /// null until the dialog calls it.
        /// </summary>
        string model;
        /// <summary>
        /// One comma-joined entry per reading, with the date-time as its last field; replaced on
        /// every file open.
        /// </summary>
        string[] TestData;
        /// <summary>
        /// Absolute path of the chart PNG drawn for the current selection, which the Excel export
        /// attaches.
        /// </summary>
        string imageName;

        string initialPath = System.AppDomain.CurrentDomain.BaseDirectory;  //保存当前目录
        /// <summary>
        /// Excel template that ExcelHelper fills for an export.
        /// </summary>
        string filepath = System.AppDomain.CurrentDomain.BaseDirectory + "Excel Template\\CLM-200E.xls";

        public CLM_200E()
        {
            InitializeComponent();
        } 

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
        private void parameter_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives GetProductModel as a callback, so model holds whatever string
            // the dialog reports.
            ParameterSettings SET = new ParameterSettings(GetProductModel);
            if (SET.ShowDialog() == true)
            {
                // Only this exact string switches windows, and the new window starts with no file
                // loaded; any other model leaves this window as it is.
                if (model == "MITEZA-CRM 40")
                {
                    CLM_200H CLM = new CLM_200H();
                    CLM.Show();
                    this.Close();
                }
            }
        }
        private void GetProductModel(string str)
        {
            model = str;
        }
        private void fileOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = initialPath; //设置打开时的路径，即上面保存的
            openFileDialog.Filter = "Text document|*.txt";
            // ShowDialog returns bool?, so a cancelled dialog returns here and the current list
            // and data stay untouched.
            if (openFileDialog.ShowDialog() == false) { return; }
            //复制路径
            string url = openFileDialog.FileName;
            //复制文件
            string content = dbll.ReadFileCLM_200E(url);
            TestData = dbll.DataSplitCLM_200E(content);
            ShowDateCLM_200E(TestData);
        }
        private void ShowDateCLM_200E(string[] data)
        {
            // Clearing the items drops the selection, which fires lbDate_SelectionChanged with
            // index -1; that handler returns early for it.
            lbDate.Items.Clear();
            foreach (string s in data)
            {
                string[] temp = s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // DataSplitCLM_200E writes ten values before the date-time, so field 10 is the
                // joined date-time string, shaped like "A/B/C D:E:F".
                lbDate.Items.Add(temp[10]);
            }
        }

        private void fileExport_Click(object sender, RoutedEventArgs e)
        {
            // Both TestData and imageName are read for the selected entry, so an export without a
            // selection has nothing to report.
            if (lbDate.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a data");
            }
            else
            {
                string msg = "";
                FileExportCLM_200E(out msg);
                MessageBox.Show(msg);
            }
        }

        /// <summary>
        /// Builds the 20 report values in a fixed order and passes them with the chart path to
        /// ExcelHelper, which sets msg to the text shown to the user. A setting missing from
        /// appSettings leaves null in its slot.
        /// </summary>
        private void FileExportCLM_200E(out string msg)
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
            TestResults tr = dbll.DataToArrayCLM_200E(TestData[index]);
            //测试结果
            string Xvalue = tr.Xvalue;
            // Y is parsed with the current culture's number format and rounded to four decimals,
            // matching the value shown in tbY.
            string Yvalue = Convert.ToDouble(tr.Yvalue).ToString("0.0000");
            string Zvalue = tr.Zvalue;
            string xvalue = tr.xvalue;
            string yvalue = tr.yvalue;
            string uvalue = tr.uvalue;
            string vvalue = tr.vvalue;
            string Tvalue = tr.Tvalue + "K";
            // A CLM-200E record has no Φ field, so the report gets the fixed text "0" in that
            // slot.
            string PHIvalue = "0";
            string Pevalue = tr.Pevalue + "%";
            string Lambdavalue = tr.Lambdavalue + "nm";
            string Testdatetime = tr.Testdatetime;
            // The export time, separate from Testdatetime, which comes from the log itself.
            string MeasureDateTime = System.DateTime.Now.ToString();

            // WriteToExcelCLM_200E receives these values only by position, so their order is what
            // it gets.
            string[] arr = { "CLM-200E", TestDevice, TestPerson, TestInstitution, Temperature, Humidity, Manufacturer, Xvalue, Yvalue, Zvalue, xvalue, yvalue, uvalue, vvalue, Tvalue, PHIvalue, Pevalue, Lambdavalue, Testdatetime, MeasureDateTime };

            ExcelHelper excelHelper = new ExcelHelper(filepath);
            excelHelper.WriteToExcelCLM_200E(arr, imageName, out msg);
        }

        private void fileExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void lbDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 occurs when ShowDateCLM_200E clears the items on a new file open.
            int index = lbDate.SelectedIndex;                                        
            if (index == -1) { return; }
            // The selected index also indexes TestData, because ShowDateCLM_200E added one item
            // per entry in the same order.
            TestResults tr = dbll.DataToArrayCLM_200E(TestData[index]);
            imageName = ShowTestDataCLM_200E(tr);

            // Every selection saves a new file under a new name, and the image is loaded from that
            // absolute path.
            BitmapImage imageSource = new BitmapImage(new Uri(imageName, UriKind.Absolute));  //设置图片路径
            image1931.Source = imageSource;

        }

        /// <summary>
        /// Fills the text boxes, with Y rounded to four decimals and T, Pe and Lambda given unit
        /// suffixes, then draws the chart and returns the saved file's path.
        /// </summary>
        private string ShowTestDataCLM_200E(TestResults tr)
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
            return DrawImageCLM_200E(tr);
        }
        /// <summary>
        /// Draws the chosen reading onto a copy of the chart background and saves the result as a
        /// new PNG, returning its full path.
        /// </summary>
        private string DrawImageCLM_200E(TestResults tr)
        {
            // Chart scale: 40 pixels per 0.1 of a coordinate, with coordinate zero at pixel (64,
            // 380).
            float dely = 40;
            float delx = 40;
            float originx = 64;
            float originy = 380;
            //image 获取图片宽高
            BitmapSource imagedSource = new BitmapImage(new Uri("Images\\Color coordinate.png", UriKind.Relative));  //设置图片路径
            // The target uses the background's pixel size and DPI, so drawing the background at
            // its DIP width and height fills the bitmap exactly.
            RenderTargetBitmap render = new RenderTargetBitmap(imagedSource.PixelWidth, imagedSource.PixelHeight, imagedSource.DpiX, imagedSource.DpiY, PixelFormats.Default); //位图输出
            DrawingVisual drawingVisual = new DrawingVisual();  //绘图层
            DrawingContext draw = drawingVisual.RenderOpen();  //绘图内容
            draw.DrawImage(imagedSource, new Rect(0, 0, imagedSource.Width, imagedSource.Height));  //在绘图层添加图片，并指定位置

            //画小圆点
            float dotx = (float)(originx + Convert.ToDouble(tr.xvalue) / 0.1 * delx);
            // Chart y grows upward but pixel y grows downward, hence the subtraction. Example: x
            // 0.3127 and y 0.3290 give 64 + 0.3127/0.1*40 = 189.08 and 380 - 0.3290/0.1*40 =
            // 248.4.
            float doty = (float)(originy - Convert.ToDouble(tr.yvalue) / 0.1 * dely);
            int r = 5;
            // Unfilled blue circle of radius 5 centred on the point.
            draw.DrawEllipse(null, new Pen(Brushes.Blue, 1), new Point(dotx, doty), r, r);

            //用FormattedText的来写文字
            string text = "EV:" + Convert.ToDouble(tr.Yvalue).ToString("0.0000") + " Lux";
            FormattedText formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(SystemFonts.MessageFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), 20, Brushes.White);
            // White text of size 20 at a fixed spot near the top of the chart.
            draw.DrawText(formattedText, new Point(220, 30));
            // Closing the context commits the drawing to the visual, so it must come before
            // Render.
            draw.Close();

            // Without this Render call the bitmap stays blank.
            render.Render(drawingVisual);//呈现绘图  没有这句效果就是白色图片
            BitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(render));
            string path = System.AppDomain.CurrentDomain.BaseDirectory;
            // Zero-padded down to the millisecond; each draw sleeps 100 ms after saving, so no two
            // draws share a name while the shown image still holds its file.
            string Time = DateTime.Now.ToString("yyyyMMddHHmmssfff");  //获取当前时间 
            // The CLM-200E_Images folder must already exist under the base directory, since
            // File.Create does not create folders.
            string imagePath = path + "CLM-200E_Images" + "\\" + "CLM-200E_" + Time + ".png";   //指定图片存储的路径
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
