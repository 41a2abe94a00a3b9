// Stand-in for the maker's ExcelHelper (PRINENOR.Utils / VA.Utils), over NPOI: sends list pages'
// tables to the browser as an Excel download, and reads an uploaded .xls/.xlsx for the import pages.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Web;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace PRINENOR.Utils
{
    public abstract class ExcelHelper
    {
        private const int XlsMaxRows = 65536;

        public static void ExportToExcel_AspNet(string fileName, List<DataTable> tables)
        {
            ExportToExcel_AspNet(fileName, tables, string.Empty);
        }

        /// <summary>
        /// Writes each table to a sheet named after it (column captions as the header row, a non-empty
        /// title above them) and ends the response with the workbook as fileName.xls (.xlsx when a table
        /// has more rows than .xls holds).
        /// </summary>
        public static void ExportToExcel_AspNet(string fileName, List<DataTable> tables, string title)
        {
            int extraRows = string.IsNullOrEmpty(title) ? 1 : 2;
            bool xlsx = tables.Exists(t => t.Rows.Count + extraRows > XlsMaxRows);
            IWorkbook workbook = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            foreach (DataTable table in tables)
            {
                FillSheet(workbook, table, title);
            }

            byte[] content;
            using (MemoryStream ms = new MemoryStream())
            {
                workbook.Write(ms, true);
                content = ms.ToArray();
            }

            string name = Uri.EscapeDataString((string.IsNullOrEmpty(fileName) ? "export" : fileName) + (xlsx ? ".xlsx" : ".xls"));
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = xlsx ? "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" : "application/vnd.ms-excel";
            response.AddHeader("Content-Disposition", "attachment; filename=\"" + name + "\"; filename*=UTF-8''" + name);
            response.BinaryWrite(content);
            response.End();
        }

        private static void FillSheet(IWorkbook workbook, DataTable table, string title)
        {
            string sheetName = WorkbookUtil.CreateSafeSheetName(string.IsNullOrEmpty(table.TableName) ? "Sheet" : table.TableName);
            string unique = sheetName;
            for (int n = 2; workbook.GetSheet(unique) != null; n++)
            {
                unique = WorkbookUtil.CreateSafeSheetName(sheetName + "(" + n + ")");
            }
            ISheet sheet = workbook.CreateSheet(unique);

            int rowIndex = 0;
            if (!string.IsNullOrEmpty(title))
            {
                sheet.CreateRow(rowIndex++).CreateCell(0).SetCellValue(title);
            }
            IRow header = sheet.CreateRow(rowIndex++);
            for (int c = 0; c < table.Columns.Count; c++)
            {
                header.CreateCell(c).SetCellValue(table.Columns[c].Caption);
            }
            foreach (DataRow dataRow in table.Rows)
            {
                IRow row = sheet.CreateRow(rowIndex++);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    SetCell(row.CreateCell(c), dataRow[c]);
                }
            }
        }

        private static void SetCell(ICell cell, object value)
        {
            if (value == null || value == DBNull.Value) { return; }
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    break;
                case TypeCode.Boolean:
                    cell.SetCellValue((bool)value);
                    break;
                case TypeCode.DateTime:
                    cell.SetCellValue(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    break;
                default:
                    cell.SetCellValue(value.ToString());
                    break;
            }
        }

        /// <summary>
        /// The first sheet of an .xls or .xlsx file as a table of text: the first row gives the column
        /// names, each later row that is not blank gives a data row.
        /// </summary>
        public static DataTable LoadExcelFileToDataTable(string filePath)
        {
            IWorkbook workbook;
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                workbook = WorkbookFactory.Create(fs);
            }
            ISheet sheet = workbook.GetSheetAt(0);
            DataTable table = new DataTable(sheet.SheetName);
            IRow header = sheet.GetRow(sheet.FirstRowNum);
            if (header == null) { return table; }

            int columnCount = header.LastCellNum;
            for (int c = 0; c < columnCount; c++)
            {
                string name = CellText(header.GetCell(c)).Trim();
                if (name.Length == 0) { name = "Column" + (c + 1); }
                string unique = name;
                for (int n = 2; table.Columns.Contains(unique); n++) { unique = name + n; }
                table.Columns.Add(unique, typeof(string));
            }

            for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null) { continue; }
                DataRow dataRow = table.NewRow();
                bool blank = true;
                for (int c = 0; c < columnCount; c++)
                {
                    string text = CellText(row.GetCell(c));
                    dataRow[c] = text;
                    if (text.Trim().Length > 0) { blank = false; }
                }
                if (!blank) { table.Rows.Add(dataRow); }
            }
            return table;
        }

        private static string CellText(ICell cell)
        {
            if (cell == null) { return string.Empty; }
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    if (DateUtil.IsCellDateFormatted(cell))
                    {
                        DateTime date = cell.DateCellValue ?? DateTime.MinValue;
                        return date.TimeOfDay == TimeSpan.Zero
                            ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                            : date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                    return cell.NumericCellValue.ToString(CultureInfo.InvariantCulture);
                case CellType.String:
                    return cell.StringCellValue ?? string.Empty;
                case CellType.Boolean:
                    return cell.BooleanCellValue ? "TRUE" : "FALSE";
                default:
                    return string.Empty;
            }
        }
    }
}
