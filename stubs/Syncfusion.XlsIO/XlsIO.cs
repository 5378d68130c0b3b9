// Stand-in for Syncfusion.XlsIO (a paid library that no registry here serves): only the members
// that ExcelController.GetSheets2 and SaveToVismaResultsModel.ExportToExcel call, handing the work
// on to EPPlus. Files are xlsx; EPPlus reads no .xls.
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;

namespace Syncfusion.XlsIO
{
    /// <summary>
    /// Maps the few Syncfusion workbook, sheet and range calls onto EPPlus. ExcelEngine's single
    /// Application keeps every ExcelPackage it creates or opens, the Workbook, Worksheet and Range
    /// wrappers read and write through those packages, and disposing the engine disposes them all.
    /// </summary>
    public enum ExcelVersion
    {
        Excel2013
    }

    public interface IApplication
    {
        ExcelVersion DefaultVersion { get; set; }
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        IWorkbook this[int index] { get; }
        IWorkbook Create(int sheets);
        IWorkbook OpenReadOnly(string path);
    }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        void SaveAs(string path);
    }

    public interface IWorksheets
    {
        int Count { get; }
        IWorksheet this[int index] { get; }
    }

    public interface IWorksheet
    {
        string Name { get; set; }
        IRange this[string address] { get; }
        RangeIndexer Range { get; }
        IRange UsedRange { get; }
    }

    public interface IRange
    {
        string Text { get; set; }
        void AutofitColumns();
    }

    public class RangeIndexer
    {
        readonly ExcelWorksheet sheet;

        internal RangeIndexer(ExcelWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public IRange this[string address] => new Range(sheet.Cells[address]);
    }

    public class ExcelEngine : IDisposable
    {
        readonly Application application = new Application();

        public IApplication Excel => application;

        public void Dispose()
        {
            foreach (var p in application.Packages)
            {
                p.Dispose();
            }
        }

        class Application : IApplication, IWorkbooks
        {
            public readonly List<ExcelPackage> Packages = new List<ExcelPackage>();

            /// <summary>
            /// DefaultVersion is only stored here and nothing reads it, whereas Syncfusion uses it
            /// as the format of new workbooks.
            /// </summary>
            public ExcelVersion DefaultVersion { get; set; }

            public IWorkbooks Workbooks => this;

            public IWorkbook this[int index] => new Workbook(Packages[index]);

            public IWorkbook Create(int sheets)
            {
                var p = new ExcelPackage();
                for (int i = 1; i <= sheets; i++)
                {
                    p.Workbook.Worksheets.Add("Blad" + i);
                }
                Packages.Add(p);
                return new Workbook(p);
            }

            public IWorkbook OpenReadOnly(string path)
            {
                var p = new ExcelPackage();
                using (var s = File.OpenRead(path))
                {
                    p.Load(s);
                }
                Packages.Add(p);
                return new Workbook(p);
            }
        }

        class Workbook : IWorkbook, IWorksheets
        {
            readonly ExcelPackage package;

            public Workbook(ExcelPackage package)
            {
                this.package = package;
            }

            public IWorksheets Worksheets => this;

            public int Count => package.Workbook.Worksheets.Count;

            public IWorksheet this[int index] => new Worksheet(package.Workbook.Worksheets[index + 1]);

            public void SaveAs(string path)
            {
                package.SaveAs(new FileInfo(path));
            }
        }

        class Worksheet : IWorksheet
        {
            readonly ExcelWorksheet sheet;

            public Worksheet(ExcelWorksheet sheet)
            {
                this.sheet = sheet;
            }

            public string Name { get => sheet.Name; set => sheet.Name = value; }

            public IRange this[string address] => new Range(sheet.Cells[address]);

            public RangeIndexer Range => new RangeIndexer(sheet);

            public IRange UsedRange => new Range(sheet.Cells[sheet.Dimension?.Address ?? "A1"]);
        }
    }

    class Range : IRange
    {
        readonly ExcelRange range;

        public Range(ExcelRange range)
        {
            this.range = range;
        }

        public string Text { get => range.Text; set => range.Value = value; }

        public void AutofitColumns()
        {
            range.AutoFitColumns();
        }
    }
}
