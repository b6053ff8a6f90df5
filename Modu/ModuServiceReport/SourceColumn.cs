/*
 * Column settings read by ReportPivotBase. Title gives the row-area headers, a Format entry marks
 * a field for date output, and FooterSum lists the fields whose totals row is shown.
 */
using ModuBase;

namespace ModuServiceReport
{
    // 报表列：标题、格式、合计
    public class SourceColumn
    {
        public smap Title = new smap();
        public map<string, SourceFieldFormat> Format = new map<string, SourceFieldFormat>();
        public vstring FooterSum = new vstring();

        public void Add(string Kay, string Name)
        {
            Title.Add(Kay, Name);
        }

        public void Add(string Kay, string Name, SourceFieldFormat Type)
        {
            Add(Kay, Name);
            Format.Add(Kay, Type);
        }

        public void SetFooterSum(string Kay, SourceSumType Type)
        {
            FooterSum.Add(Kay);
        }
    }
}
