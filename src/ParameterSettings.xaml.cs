/*
 * Dialog that edits the stored test settings and reports the chosen product to its owner. On load
 * it fills the controls from the application configuration. Confirm writes every value back one
 * key at a time, passes the selected product name to the callback given in the constructor, and
 * closes with DialogResult true. Cancel closes without saving.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Configuration;

namespace CHROMAMETER
{
    /// <summary>
    /// ParameterSettings.xaml 的交互逻辑
    /// </summary>
    public partial class ParameterSettings : Window
    {
        public delegate void DelTest(string str);
        /// <summary>
        /// Confirm calls this directly, so the constructor must receive a non-null delegate.
        /// </summary>
        public DelTest _del = null;
        public ParameterSettings(DelTest del)
        {
            this._del = del;
            this.InitializeComponent();

            this.InitializeControl();
        }

        private void InitializeControl()
        {
            // Confirm reports the chosen entry, which the measurement windows compare with.
            string[] array = new string[] {"MITEZA-CRM 40", "CLM-200E"};
            this.cmbProduct.ItemsSource = array;
        }

        private void ReadAppSettings()
        {
            // The check looks beside the executable, where ConfigurationManager reads from; when
            // it fails, the controls stay empty and nothing is selected.
            if (!this.IsFileExists())
            {
                MessageBox.Show("Configuration file has been lost!");
                return;
            }
          
            string model = ConfigurationManager.AppSettings["ProductModel"];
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
             this.tbDevice.Text=ConfigurationManager.AppSettings["TestDevice"];
             // The key is spelled TsetPerson here and in SaveAppSettings, so reading and writing
             // use the same entry.
             this.tbPerson.Text=ConfigurationManager.AppSettings["TsetPerson"];
             this.tbInstitution.Text=ConfigurationManager.AppSettings["TestInstitution"];
             this.tbTemperature.Text=ConfigurationManager.AppSettings["Temperature"];
             this.tbHumidity.Text=ConfigurationManager.AppSettings["Humidity"];
             this.tbManufacturer.Text=ConfigurationManager.AppSettings["Manufacturer"];

        }

        private bool IsFileExists()
        {
            string path = System.AppDomain.CurrentDomain.BaseDirectory;
            string fileFullName = path + "CHROMA METER.exe.config"; 
            return File.Exists(fileFullName);
        }

        private void SaveAppSettings()
        {
            // Each key is written separately, and each call reopens, saves and refreshes the
            // configuration, so one Confirm performs seven saves.
            WriteAppSettings("ProductModel", this.cmbProduct.SelectedIndex.ToString());
            WriteAppSettings("TestDevice", this.tbDevice.Text.Trim());
            WriteAppSettings("TsetPerson", this.tbPerson.Text.Trim());
            WriteAppSettings("TestInstitution", this.tbInstitution.Text.Trim());
            WriteAppSettings("Temperature", this.tbTemperature.Text.Trim());
            WriteAppSettings("Humidity", this.tbHumidity.Text.Trim());
            WriteAppSettings("Manufacturer", this.tbManufacturer.Text.Trim());
        }

        /// <summary>
        /// Adds the key when it is absent, otherwise overwrites it. Saving with Modified writes
        /// only changed entries, and RefreshSection makes the next AppSettings read return the new
        /// value instead of the cached one.
        /// </summary>
        private void WriteAppSettings(string key, string value)
        {
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            var element = config.AppSettings.Settings[key];

            if (element == null)
            {
                config.AppSettings.Settings.Add(key,value);
            }
            else
            {
                config.AppSettings.Settings[key].Value = value;
            }
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.ReadAppSettings();
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is selected when the load step bailed out; saving then would store index -1,
            // and SelectedItem would be null.
            if (this.cmbProduct.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a product");
                return;
            }
            this.SaveAppSettings();
            this._del.Invoke(cmbProduct.SelectedItem.ToString());
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
