// Stand-in for Microsoft.Office.Interop.Excel, which needs Excel itself (a host program) and is
// served by no registry here. It holds only the members CFG_Form.HEXToEU calls, so that the
// Configuration Tool builds; it keeps the workbook's sheets in memory and writes no file.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbooks Workbooks = new Workbooks();
        public bool DisplayAlerts;
        public bool Visible;

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        private List<Workbook> books = new List<Workbook>();

        public Workbook Add(object Template)
        {
            Workbook book = new Workbook();
            books.Add(book);
            return book;
        }

        public Workbook get_Item(object Index)
        {
            return books[(int)Index - 1];
        }
    }

    public class Workbook
    {
        public Sheets Worksheets = new Sheets();

        public Sheets Sheets
        {
            get { return Worksheets; }
        }

        public void Activate()
        {
        }

        /// <summary>
        /// SaveCopyAs writes no file here, unlike Excel, which saves a copy under the given name.
        /// </summary>
        public void SaveCopyAs(object Filename)
        {
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
        }
    }

    public class Sheets
    {
        private List<Worksheet> sheets = new List<Worksheet>() { new Worksheet() };

        public object get_Item(object Index)
        {
            return sheets[(int)Index - 1];
        }

        public object Add(object Before, object After, object Count, object Type)
        {
            Worksheet sheet = new Worksheet();
            sheets.Insert(After is Worksheet ? sheets.IndexOf((Worksheet)After) + 1 : 0, sheet);
            return sheet;
        }
    }

    public class Worksheet
    {
        public string Name;
        public Range Cells = new Range();

        public Range get_Range(object Cell1, object Cell2)
        {
            return (Range)Cell1;
        }
    }

    public class Range
    {
        public object Value2;

        public object this[object RowIndex, object ColumnIndex]
        {
            // Each index gives a new empty Range in this stub, so values written through it are
            // lost; Excel returns the cell itself.
            get { return new Range(); }
        }

        public Range EntireColumn
        {
            get { return this; }
        }

        public Range get_Resize(object RowSize, object ColumnSize)
        {
            return this;
        }

        public object AutoFit()
        {
            return null;
        }
    }
}
