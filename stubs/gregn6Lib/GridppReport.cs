// Stand-in for Grid++Report 6 (gregn6Lib), a Windows COM report renderer and printer driver that
// can't be had here. It is not a renderer: LoadFromFile reads the names a template declares
// (lines "Parameter <name>", "MemoBox <name>", "Field <name>"), and Print writes what would have
// been printed (printer name, each parameter and memo box, the detail rows fetched) to a text file
// in the folder named by the appSettings key "PrintOutputFolder" (default: PrintOutput), relative to the program's folder.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;

namespace gregn6Lib
{
    /// <summary>
    /// Item stands in for every named report object, so one instance answers as parameter, memo
    /// box, control and field, each keeping its value as text. GridppReportClass likewise answers
    /// as its own printer, detail grid and recordset. During Print, the FetchRecord handler adds
    /// rows by calling Append, setting fields through FieldByName, then calling Post, which writes
    /// one tab-joined row in the template's field order. This stub ignores showPrintDialog.
    /// LoadFromFile returns true whenever the file can be read and throws, rather than returning
    /// false, when it can't.
    /// </summary>
    public delegate void _IGridppReportEvents_FetchRecordEventHandler();

    public interface GridppReport
    {
        event _IGridppReportEvents_FetchRecordEventHandler FetchRecord;
        bool LoadFromFile(string fileName);
        IGRParameter ParameterByName(string name);
        IGRControl ControlByName(string name);
        IGRField FieldByName(string name);
        IGRPrinter Printer { get; }
        IGRDetailGrid DetailGrid { get; }
        void Print(bool showPrintDialog);
    }

    public interface IGRParameter { string AsString { get; set; } }

    public interface IGRMemoBox { string Text { get; set; } }

    public interface IGRControl { IGRMemoBox AsMemoBox { get; } }

    public interface IGRField { object Value { get; set; } }

    public interface IGRPrinter { string PrinterName { get; set; } }

    public interface IGRRecordset { void Append(); void Post(); }

    public interface IGRDetailGrid { IGRRecordset Recordset { get; } }

    public class GridppReportClass : GridppReport, IGRPrinter, IGRDetailGrid, IGRRecordset
    {
        private class Item : IGRParameter, IGRMemoBox, IGRControl, IGRField
        {
            public string Text { get; set; }
            public string AsString { get { return Text; } set { Text = value; } }
            public IGRMemoBox AsMemoBox { get { return this; } }
            public object Value { get { return Text; } set { Text = Convert.ToString(value); } }
        }

        private string templateName;
        private readonly Dictionary<string, Item> parameters = new Dictionary<string, Item>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Item> memoBoxes = new Dictionary<string, Item>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Item> fields = new Dictionary<string, Item>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> fieldNames = new List<string>();
        private readonly List<string> rows = new List<string>();

        public event _IGridppReportEvents_FetchRecordEventHandler FetchRecord;

        public string PrinterName { get; set; }

        public IGRPrinter Printer { get { return this; } }

        public IGRDetailGrid DetailGrid { get { return this; } }

        public IGRRecordset Recordset { get { return this; } }

        public bool LoadFromFile(string fileName)
        {
            parameters.Clear(); memoBoxes.Clear(); fields.Clear(); fieldNames.Clear();
            templateName = Path.GetFileNameWithoutExtension(fileName);
            foreach (string line in File.ReadAllLines(fileName))
            {
                string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 2) { continue; }
                string name = parts[1].Trim();
                switch (parts[0])
                {
                    case "Parameter": parameters[name] = new Item(); break;
                    case "MemoBox": memoBoxes[name] = new Item(); break;
                    case "Field": fields[name] = new Item(); fieldNames.Add(name); break;
                }
            }
            return true;
        }

        // As the real report does, a name the template doesn't declare yields null.
        public IGRParameter ParameterByName(string name) { return Find(parameters, name); }

        public IGRControl ControlByName(string name) { return Find(memoBoxes, name); }

        public IGRField FieldByName(string name) { return Find(fields, name); }

        public void Append()
        {
            foreach (Item field in fields.Values) { field.Text = null; }
        }

        public void Post()
        {
            List<string> values = new List<string>();
            foreach (string name in fieldNames) { values.Add(name + "=" + fields[name].Text); }
            rows.Add(string.Join("\t", values));
        }

        public void Print(bool showPrintDialog)
        {
            if (templateName == null) { throw new InvalidOperationException("No report template is loaded."); }
            rows.Clear();
            if (FetchRecord != null) { FetchRecord(); }

            StringBuilder text = new StringBuilder();
            text.AppendLine("Report: " + templateName);
            text.AppendLine("Printer: " + PrinterName);
            foreach (KeyValuePair<string, Item> p in parameters) { text.AppendLine("Parameter " + p.Key + ": " + p.Value.Text); }
            foreach (KeyValuePair<string, Item> m in memoBoxes) { text.AppendLine("MemoBox " + m.Key + ": " + m.Value.Text); }
            foreach (string row in rows) { text.AppendLine("Row: " + row); }

            string folder = ConfigurationManager.AppSettings["PrintOutputFolder"];
            folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.IsNullOrEmpty(folder) ? "PrintOutput" : folder);
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + templateName + "_" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".txt");
            File.WriteAllText(file, text.ToString(), Encoding.UTF8);
        }

        private static Item Find(Dictionary<string, Item> items, string name)
        {
            Item item;
            return items.TryGetValue(name, out item) ? item : null;
        }
    }
}
