/*
 * Start window that shows the stored test settings, saves any edits, and opens the measurement
 * window for the selected instrument. Loading reads the configuration into the controls. Confirm
 * saves every field, opens CLM_200H for index 0 or CLM_200E for index 1, and then closes itself.
 * The settings logic and key names match ParameterSettings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Configuration;
using System.IO;

namespace CHROMAMETER
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.InitializeControl();
        }


        private void InitializeControl()
        {
            // Index 0 opens CLM_200H and index 1 opens CLM_200E.
            string[] array = new string[] {"MITEZA-CRM 40", "CLM-200E"};
            this.cmbProduct.ItemsSource = array;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.ReadAppSettings();
        }

        /// <summary>
        /// 读取配置文件数据
        /// </summary>
        private void ReadAppSettings()
        {
            // Existence is tested beside the executable under the fixed name CHROMA
            // METER.exe.config; if the file is missing, the fields stay empty and nothing is
            // selected.
            if (!this.IsExist())
            {
                MessageBox.Show("Configuration file has been lost!");
                return;
            }
            string model =ConfigurationManager.AppSettings["ProductModel"];

            // A missing or unknown ProductModel selects index 0.
            switch (model)
            {
                case "0":
                    this.cmbProduct.SelectedIndex = 0;
                    break;
                case "1":
                    this.cmbProduct.SelectedIndex = 1;
                    break;
                default:
                    this.cmbProduct.SelectedIndex = 0;
                    break;
            }
            this.tbDevice.Text = ConfigurationManager.AppSettings["TestDevice"];
            this.tbPerson.Text = ConfigurationManager.AppSettings["TsetPerson"];
            this.tbInstitution.Text = ConfigurationManager.AppSettings["TestInstitution"];
            // The temperature control is named tbTemperation, while the configuration key is
            // Temperature.
            this.tbTemperation.Text = ConfigurationManager.AppSettings["Temperature"];
            this.tbHumidity.Text = ConfigurationManager.AppSettings["Humidity"];
            this.tbManufacturer.Text = ConfigurationManager.AppSettings["Manufacturer"];

           
        }

        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        private bool IsExist()
        {
            string path = System.AppDomain.CurrentDomain.BaseDirectory;
            string fileFullName = path + "CHROMA METER.exe.config";
            return File.Exists(fileFullName);
        }

        /// <summary>
        /// 保存系统配置
        /// </summary>
        private void SaveAppSettings()
        {
            WriteAppSettings("ProductModel", this.cmbProduct.SelectedIndex.ToString());
            WriteAppSettings("TestDevice", this.tbDevice.Text.Trim());
            WriteAppSettings("TsetPerson", this.tbPerson.Text.Trim());
            WriteAppSettings("TestInstitution", this.tbInstitution.Text.Trim());
            WriteAppSettings("Temperature", this.tbTemperation.Text.Trim());
            WriteAppSettings("Humidity", this.tbHumidity.Text.Trim());
            WriteAppSettings("Manufacturer", this.tbManufacturer.Text.Trim());
          
          
        }
        /// <summary>
        /// 写入配置文件
        /// </summary>
        private void WriteAppSettings(string key, string value)
        {
            // Opens the configuration of the running executable. Saving with Modified writes only
            // changed entries, and RefreshSection drops the cached appSettings so later reads see
            // the new value.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
          
            var element = config.AppSettings.Settings[key];

            if (element == null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
            else
            {
                config.AppSettings.Settings[key].Value = value;
            }
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// 开始测量按钮
        /// </summary>
        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is selected when the load step bailed out; saving then would store index -1
            // and close this window with no other open.
            if (this.cmbProduct.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a product");
                return;
            }
            // Settings are saved first, so an exception while saving stops the handler before any
            // window opens.
            this.SaveAppSettings();
            if (this.cmbProduct.SelectedIndex == 0)
            {
                CLM_200H form2 = new CLM_200H();
                form2.Show();
            }
            else if (this.cmbProduct.SelectedIndex == 1)
            {
                CLM_200E form2 = new CLM_200E();
                form2.Show();
            }
            // The newly shown window stays open after this one closes, and the application keeps
            // running while it is open.
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
