/*
 * Fills a spreadsheet report template with test settings, measurement values and a chart image,
 * then writes the result to a file the user picks. Each WriteToExcel method checks that the
 * template path from the constructor exists and loads it into the shared hssfworkbook field. It
 * then sets fixed cells on the first sheet from a string array and anchors a PNG picture. Finally
 * it calls GetSavePath for the destination and writes the whole workbook there. The template is
 * only opened for reading here, and every call reloads it, so no edits carry over between calls.
 * Any exception inside the main step becomes a false result with the message Failed.
 */
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System;
using System.IO;
using Microsoft.Win32;

namespace CHROMAMETER
{
    /// <summary>
    /// EXCEL报表表格模板写入操作类
    /// </summary>
    public class ExcelHelper
    {

        /// <summary>
        /// Path of the template workbook, opened only for reading by both write methods.
        /// </summary>
        private string excelpath;
        /// <summary>
        /// Holds the most recently loaded template; both write methods assign it, so calls on one
        /// instance share it and the last load wins.
        /// </summary>
        HSSFWorkbook hssfworkbook = null;

        /// <summary>
        /// Only stores the path; nothing is opened or checked until a write method runs.
        /// </summary>
        public ExcelHelper(string filepath)
        {
            this.excelpath=filepath;
        }

        /// <summary>
        /// 将数据写入CLM_200H测试表格
        /// </summary>
        /// <param name="data">字符串数组</param>
        /// <param name="imageName">图片完整名称</param>
        /// <param name="message">操作提示信息</param>
        public bool WriteToExcelCLM_200H(string[] data, string imageName, out string message)
        {
            // Checked before the try block, so a missing template gets its own message instead of
            // the generic Failed.
            if (!this.IsFileExists(excelpath))
            {
                message = "File does not exist!";
                return false;
            }
            try
            {
                 // HSSFWorkbook reads the whole file in its constructor, so the stream can be
                 // closed before any cell is changed.
                 using (FileStream file=new FileStream(excelpath,FileMode.OpenOrCreate,FileAccess.Read))
                {
                    hssfworkbook = new HSSFWorkbook(file);
                }

                 // Only the first sheet is filled, and its rows and cells must already exist in
                 // the template: GetRow and GetCell return null for undefined ones, the following
                 // call then throws, and the catch reports Failed.
                 ISheet sheet1 = hssfworkbook.GetSheetAt(0);

                 // The data array needs at least 20 entries: 0 product model, 2 tester, 3
                 // institution, 4 temperature, 5 humidity, 6 manufacturer, 7 to 17 measured
                 // values, 18 measurement date and 19 processing date. A shorter array throws and
                 // the call returns Failed.
                 IRow row2 = sheet1.GetRow(2);
                 row2.GetCell(4).SetCellValue(data[1]); // test no.
                 
                 IRow row3 = sheet1.GetRow(3);
                 row3.GetCell(4).SetCellValue("Product model:" + data[0]);
                 row3.GetCell(7).SetCellValue("Humidity:" + data[5]);
                 
                 IRow row4 = sheet1.GetRow(4);
                 row4.GetCell(4).SetCellValue("Temperature:"+data[4]);
                 row4.GetCell(7).SetCellValue("Tester:"+data[2]);

                 IRow row5 = sheet1.GetRow(5);
                 row5.GetCell(4).SetCellValue("Manufacturer:"+data[6]);

                 IRow row6 = sheet1.GetRow(6);
                 row6.GetCell(4).SetCellValue("Test institution:"+data[3]);

                 IRow row7 = sheet1.GetRow(7);
                 row7.GetCell(4).SetCellValue("Measurement date:"+data[18]);
                 row7.GetCell(7).SetCellValue("Processing date:"+data[19]);

                 // Measured values are written as text into columns 5 and 8 of rows 9 to 14 in a
                 // fixed index order. For example, row 9 takes data[8] and data[14], and row 14
                 // takes only data[9].
                 IRow row9 = sheet1.GetRow(9);
                 row9.GetCell(5).SetCellValue(data[8]);
                 row9.GetCell(8).SetCellValue(data[14]);

                 IRow row10 = sheet1.GetRow(10);
                 row10.GetCell(5).SetCellValue(data[12]);
                 row10.GetCell(8).SetCellValue(data[13]);

                 IRow row11 = sheet1.GetRow(11);
                 row11.GetCell(5).SetCellValue(data[10]);
                 row11.GetCell(8).SetCellValue(data[11]);

                 IRow row12 = sheet1.GetRow(12);
                 row12.GetCell(5).SetCellValue(data[16]);
                 row12.GetCell(8).SetCellValue(data[17]);

                 IRow row13 = sheet1.GetRow(13);
                 row13.GetCell(5).SetCellValue(data[7]);
                 row13.GetCell(8).SetCellValue(data[15]);

                 IRow row14 = sheet1.GetRow(14);
                 row14.GetCell(5).SetCellValue(data[9]);

                 // The bytes are always registered as PNG, whatever the file holds; a missing file
                 // throws here and the call reports Failed without saving anything.
                 byte[] bytes = System.IO.File.ReadAllBytes(imageName); //产生异常说明：未找到文件
                 int pictureIdx = hssfworkbook.AddPicture(bytes, PictureType.PNG);
                 // The anchor runs from the top-left of column 1, row 7 to column 3, row 13, with
                 // a right offset of 410 out of 1024. It therefore covers columns 1 and 2 fully,
                 // about 40 percent of column 3, and rows 7 to 12 (zero-based), left of the
                 // column-4 text.
                 HSSFPatriarch patriarch =(HSSFPatriarch) sheet1.CreateDrawingPatriarch();
                 //create the anchor  
                 HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 410, 0, 1, 7, 3, 13);
                 patriarch.CreatePicture(anchor, pictureIdx);

                 string filename = "";
                 // The dialog appears only after the workbook is filled. If it is cancelled, the
                 // name stays empty, the FileStream constructor throws, and the call returns
                 // Failed with nothing written.
                 this.GetSavePath(out filename);

                 // FileMode.Create replaces any existing file at the chosen path.
                 using (FileStream writeFile=new FileStream(filename,FileMode.Create,FileAccess.Write))
                 {
                     hssfworkbook.Write(writeFile);
                 }

                 message = "OK";

                 return true;
            }
            catch
            {
                message = "Failed";
                return false;
            }
        }

        /// <summary>
        /// Shows a save dialog that starts in the application folder and is limited to .xls; the
        /// out value stays empty when the user cancels.
        /// </summary>
        private void GetSavePath(out string filename)
        {
            try
            {
                filename = "";
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = AppDomain.CurrentDomain.BaseDirectory;
                saveFileDialog.Filter = "Excel Document|*.xls";
                if (saveFileDialog.ShowDialog() == false)
                {
                    return ;
                }
                filename = saveFileDialog.FileName;
            }
            catch(Exception e)
            {
                // Exceptions from the dialog reach the calling write method, whose catch reports
                // Failed.
                throw e;
            }
        }

        /// <summary>
        /// Tests existence only; it does not check that the file is a readable workbook.
        /// </summary>
        private bool IsFileExists(string filepath)
        {
            return System.IO.File.Exists(filepath);
        }

        /// <summary>
        /// 将数据写入CLM_200E测试表格
        /// </summary>
        /// <param name="data">字符串数组</param>
        /// <param name="imageName">图片完整名称</param>
        /// <param name="message">操作提示信息</param>
        public bool WriteToExcelCLM_200E(string[] data, string imageName, out string message)
        {
            // Same flow as WriteToExcelCLM_200H, except for the missing-file message text and that
            // data[15] is never written, so row 13, column 8 keeps its template content.
            if (!this.IsFileExists(excelpath))
            {
                message = "File does not Exist";
                return false;
            }

            try
            {
                using (FileStream file = new FileStream(excelpath, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    hssfworkbook = new HSSFWorkbook(file);
                }

                ISheet sheet1 = hssfworkbook.GetSheetAt(0);

                IRow row2 = sheet1.GetRow(2);
                row2.GetCell(4).SetCellValue(data[1]); // test no.

                IRow row3 = sheet1.GetRow(3);
                row3.GetCell(4).SetCellValue("Product model:" + data[0]);
                row3.GetCell(7).SetCellValue("Humidity:" + data[5]);

                IRow row4 = sheet1.GetRow(4);
                row4.GetCell(4).SetCellValue("Temperature:" + data[4]);
                row4.GetCell(7).SetCellValue("Tester:" + data[2]);

                IRow row5 = sheet1.GetRow(5);
                row5.GetCell(4).SetCellValue("Manufacturer:" + data[6]);

                IRow row6 = sheet1.GetRow(6);
                row6.GetCell(4).SetCellValue("Test institution:" + data[3]);

                IRow row7 = sheet1.GetRow(7);
                row7.GetCell(4).SetCellValue("Measurement date:" + data[18]);
                row7.GetCell(7).SetCellValue("Processing date:" + data[19]);

                IRow row9 = sheet1.GetRow(9);
                row9.GetCell(5).SetCellValue(data[8]);
                row9.GetCell(8).SetCellValue(data[14]);

                IRow row10 = sheet1.GetRow(10);
                row10.GetCell(5).SetCellValue(data[12]);
                row10.GetCell(8).SetCellValue(data[13]);

                IRow row11 = sheet1.GetRow(11);
                row11.GetCell(5).SetCellValue(data[10]);
                row11.GetCell(8).SetCellValue(data[11]);

                IRow row12 = sheet1.GetRow(12);
                row12.GetCell(5).SetCellValue(data[16]);
                row12.GetCell(8).SetCellValue(data[17]);

                IRow row13 = sheet1.GetRow(13);
                row13.GetCell(5).SetCellValue(data[7]);

                IRow row14 = sheet1.GetRow(14);
                row14.GetCell(5).SetCellValue(data[9]);

                byte[] bytes = System.IO.File.ReadAllBytes(imageName); //产生异常说明：未找到文件
                int pictureIdx = hssfworkbook.AddPicture(bytes, PictureType.PNG);
                HSSFPatriarch patriarch = (HSSFPatriarch)sheet1.CreateDrawingPatriarch();
                //create the anchor  
                HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 410, 0, 1, 7, 3, 13);
                patriarch.CreatePicture(anchor, pictureIdx);

                string filename = "";
                this.GetSavePath(out filename);

                using (FileStream writeFile = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    hssfworkbook.Write(writeFile);
                }

                message = "OK";

                return true;
            }
            catch
            {
                message = "Failed";
                return false;
            }
        }

    }
}
