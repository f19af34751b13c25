/*
 * Holds one entry of a file list: name, last read time and size, filled from a file node's
 * attributes through the base node constructor. The file name serves both as key and as sort key,
 * so entries can only be sorted by name.
 */
using System;
using System.Xml;

namespace UniversalPosWrapper
{
    public class FileListEntry : UniversalPosReloaded.StammdatumBaseClass
    {
        private string m_FileName = "";

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        private DateTime m_LastRead;

        public DateTime LastRead
        {
            get { return m_LastRead; }
            set { m_LastRead = value; }
        }

        private long m_Size;

        public long Size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }



        public FileListEntry() : base()
        {

        }


        public FileListEntry(XmlNode Node)
            : base(Node)
        {
            /* base invokes FillFromNode() */
        }

        public FileListEntry(string filename, DateTime lastread, long size)
        {
            FileName    = filename;
            LastRead    = lastread;
            Size        = size;
        }

        public override void FillFromNode(XmlNode Node)
        {
            FileName    = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node,"name", "");
            // A missing lastread attribute leaves the default DateTime value, which is
            // DateTime.MinValue.
            LastRead    = UniversalPosReloaded.XmlHelper.GetDateTimeAttribute(Node,"lastread",new DateTime());
            // Size is read as a long, so file sizes beyond the int range keep their exact value.
            Size        = UniversalPosReloaded.XmlHelper.GetLongAttribute(Node, "size", 0);
        }

        public override void InitStringConstansts()
        {
            StringConstansts.ParentNoteTag = "files";
            StringConstansts.ChildNoteTag = "file";
            StringConstansts.GetListCommand = "getfilelist";
            StringConstansts.ChildAlternateNoteTag = ""; // z.zt.ungenutzt weil in der XML-Struktur vorgesehen
        }


        public override string GetKeyValue()
        {
            return FileName;
        }
        public override string GetKeyValueBySortCriteria()
        {
            return FileName;
        }

    }
}
