// Stand-in for DevExpress.Xpf.Grid.GridControl (DevExpress WPF grid, NuGet DevExpress.Wpf.Grid.Core),
// compiled into BrineTro where the real package is not used (see README, "Stand-ins (stubs/)"). It
// is not the real control and draws nothing: it holds the one piece of state a layout carries here,
// its columns (field name and width), and writes it to a stream as XML and reads it back, which is
// what Omni_Class_Layout relies on.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace DevExpress.Xpf.Grid
{
    public class GridColumn
    {
        public string FieldName { get; set; }

        public double Width { get; set; }
    }

    public class GridControl
    {
        public List<GridColumn> Columns { get; } = new List<GridColumn>();

        /// <summary>
        /// Writes the columns, in their order, as UTF-8 XML. The stream stays open.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("GridLayout");
                foreach (GridColumn column in Columns)
                {
                    writer.WriteStartElement("Column");
                    writer.WriteAttributeString("FieldName", column.FieldName ?? "");
                    writer.WriteAttributeString("Width", column.Width.ToString("R", CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Replaces the columns with those of a layout written by SaveLayoutToStream. The stream stays
        /// open; text that is not such a layout throws.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            using (XmlReader reader = XmlReader.Create(stream))
            {
                document.Load(reader);
            }
            if (document.DocumentElement == null || document.DocumentElement.Name != "GridLayout")
            {
                throw new XmlException("The stream holds no grid layout.");
            }
            List<GridColumn> columns = new List<GridColumn>();
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Column"))
            {
                columns.Add(new GridColumn
                {
                    FieldName = element.GetAttribute("FieldName"),
                    Width = double.Parse(element.GetAttribute("Width"), CultureInfo.InvariantCulture)
                });
            }
            Columns.Clear();
            Columns.AddRange(columns);
        }
    }
}
