/*
 * Creates folders and writes a run's data rows to an .xlsx file through MiniExcel.
 */
using Obremex.CommonLib.App;
using Obremex.Download.Core;
using MiniExcelLibs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obremex.CommonLib.IO
{
    public static class Path
    {
        public static void createFolder(string folder)
        {
            // Null or empty does nothing. CreateDirectory also makes missing parent folders and
            // does nothing when the folder exists.
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }
    }

    public class ExcelIOHelper
    {
        public static readonly ExcelIOHelper Instance = new ExcelIOHelper();

        /// <summary>
        /// Writes an Excel 2007 (.xlsx) file: a header row of the column names, then the data rows.
        /// </summary>
        public bool Save07File(string path, DataPackage dataPackage, string sheetName)
        {
            try
            {
                // The columns are every key of every row, in first-seen order. For example, rows
                // {a,b} and {b,c} give columns a, b, c, and the first row gets null under c.
                List<string> columns = dataPackage.Cells.Values.SelectMany(q => q.Keys).Distinct().ToList();
                var rows = dataPackage.Cells.OrderBy(q => q.Key).Select(q => columns.ToDictionary(
                    c => c, c => (object)(q.Value.ContainsKey(c) ? q.Value[c] : null))).ToList();
                MiniExcel.SaveAs(path, rows, sheetName: sheetName);
                return true;
            }
            catch (Exception ex)
            {
                Global.logs.AddDebug(ex.Message, false);
                return false;
            }
        }
    }
}
