/*
 * Imports CSV text as rows of column values and passes them to a save callback. Columns are
 * declared first with Add or AddDisplay. SetMatchField and SetNoNull only change fields that
 * already exist, so they must be called after the columns are declared. Import parses the text
 * with ReadCsv, finds each field's header cell by title or key, converts every cell through
 * ImportField.GetValue and stops at the first bad cell. Only when every row passes is the whole
 * batch handed to the callback. ShowImport wraps this with a file picker and messages.
 */
using System.Text;
using ModuBase;
using ModuViewBox;

namespace ModuBind
{
    // 表格导入：读 CSV（首行为列标题，UTF-8），按列定义转换后交给保存回调
    public class ImportBind
    {
        public delegate bool SaveCall(vmap Data, out string Err);

        private SaveCall m_Save;
        private vector<ImportField> m_FieldList = new vector<ImportField>();

        public ImportBind(SaveCall Save)
        {
            m_Save = Save;
        }

        public void Add(string Kay, string Title)
        {
            m_FieldList.Add(new ImportField() { Kay = Kay, Title = Title });
        }

        public void Add(smap Field)
        {
            foreach (var Item in Field.each()) Add(Item.Key, Item.Value);
        }

        public void AddDisplay(string Kay, string Title, smap Display)
        {
            m_FieldList.Add(new ImportField() { Kay = Kay, Title = Title, Display = Display });
        }

        public void SetMatchField(string Kays, ImportField.MatchType Type)
        {
            // Each comma-separated key is applied on its own through SetMatchValue.
            foreach (string Kay in sys.separ(Kays, ',')) SetMatchValue(Kay, Type);
        }

        public void SetMatchValue(string Kay, ImportField.MatchType Type)
        {
            foreach (ImportField Field in m_FieldList.each()) if (Field.Kay == Kay) Field.Match = Type;
        }

        public void SetNoNull(string Kays)
        {
            vstring List = sys.separ(Kays, ',');
            // Every field's NoNull is overwritten, so a second call replaces the first list rather
            // than adding to it.
            foreach (ImportField Field in m_FieldList.each()) Field.NoNull = List.find(Field.Kay);
        }

        // 选文件导入，结果以提示显示；导入成功返回 true
        public bool ShowImport(object Owner, string Title)
        {
            OpenFileView.FileMeta File = OpenFileView.Show(Owner, OpenFileView.FileType.Csv);
            // A cancelled picker returns false with no message.
            if (File == null) return false;
            string Err;
            if (!Import(OpenFileView.ReadFile(File), out Err))
            {
                MessageView.Error(Title + "失败：" + Err);
                return false;
            }
            ToastView.Show(Owner, Title + "完成！");
            return true;
        }

        public bool Import(string Text, out string Err)
        {
            Err = "";
            vmap Data = new vmap();
            vector<vstring> Lines = ReadCsv(Text);
            // A file with only a header row passes this check, and the callback is then given an
            // empty batch.
            if (Lines.size() == 0)
            {
                Err = "文件没有内容！";
                return false;
            }
            vstring Head = Lines[0];
            for (int Row = 1; Row < Lines.size(); Row++)
            {
                smap Info = new smap();
                foreach (ImportField Field in m_FieldList.each())
                {
                    // The header is searched again for every row and field. A trimmed header cell
                    // matches on either title or key, and the first match wins.
                    int Index = Head.FindIndex(s => s.Trim() == Field.Title || s.Trim() == Field.Kay);
                    // A column missing from the header, or a row that is too short, yields "".
                    // That value still goes through GetValue and the NoNull check, so a NoNull
                    // field with no header column fails on the first data row.
                    string Value = Index < 0 || Index >= Lines[Row].size() ? "" : Lines[Row][Index].Trim();
                    string Save = Field.GetValue(Value);
                    if (Save == null || (Field.NoNull && Save == ""))
                    {
                        Err = "第 " + (Row + 1) + " 行 " + Field.Title + "：" + (Save == null ? "无法识别 " + Value : "不能为空");
                        return false;
                    }
                    // Columns absent from the header are left out of the row entirely instead of
                    // being saved as "".
                    if (Index >= 0) Info.Add(Field.Kay, Save);
                }
                Data.Add(Info);
            }
            // The callback's Err replaces the empty one, and its result is the import result.
            return m_Save(Data, out Err);
        }

        // CSV：逗号分隔，双引号内可含逗号、换行，"" 为一个引号；空行跳过
        private static vector<vstring> ReadCsv(string Text)
        {
            vector<vstring> Lines = new vector<vstring>();
            vstring Line = new vstring();
            StringBuilder Cell = new StringBuilder();
            bool Quote = false;
            // CRLF is turned into LF, and a final newline is added so that the '\n' branch flushes
            // the last line. A lone '\r' stays in the cell text.
            Text = (Text ?? "").Replace("\r\n", "\n") + "\n";
            for (int i = 0; i < Text.Length; i++)
            {
                char c = Text[i];
                if (Quote)
                {
                    // Inside quotes, "" is read as both characters and yields one quote, e.g.
                    // "a""b" gives a"b. A quote in the middle of an unquoted cell also starts
                    // quoted mode, so ab"c,d" is read as one cell, abc,d.
                    if (c != '"') Cell.Append(c);
                    else if (i + 1 < Text.Length && Text[i + 1] == '"') Cell.Append(Text[++i]);
                    else Quote = false;
                }
                else if (c == '"') Quote = true;
                else if (c == ',') { Line.Add(Cell.ToString()); Cell.Clear(); }
                else if (c == '\n')
                {
                    Line.Add(Cell.ToString());
                    Cell.Clear();
                    // A line whose cells are all blank after trimming is dropped, e.g. ",,".
                    if (Line.Exists(s => s.Trim() != "")) Lines.Add(Line);
                    Line = new vstring();
                }
                else Cell.Append(c);
            }
            return Lines;
        }
    }
}
