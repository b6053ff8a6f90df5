/*
 * Opens a saved analysis design in its own window. ShowDesign stores the design and the report
 * callback, then hosts a FormAnaly, which calls back through the IDashboard members for the
 * conditions, title, layout and data. Each query builds a new DesignSource on the owner's
 * connection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ModuBase;
using ModuHandleBI;
using ModuHandleReport;
using ModuServiceView;

namespace ModuServiceBI
{
    // 报表设计器：在独立窗口中以看板打开定义及其数据（布局即数据集顺序，看板为替身，无图表设计）
    public class AnalyDesignView : Form, FormAnaly.IDashboard
    {
        private BaseView m_Owner;
        private DesignInfoMeta m_DesignInfo;
        private Func<DesignSourceMeta, smap, SourceSet> m_Report;

        public AnalyDesignView(BaseView Owner)
        {
            m_Owner = Owner;
            Size = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Info and Report must be stored before FormAnaly.Init runs, because Init at once reads
        /// the name and conditions and runs a first query through GetData.
        /// </summary>
        public void ShowDesign(DesignInfoMeta Info, Func<DesignSourceMeta, smap, SourceSet> Report)
        {
            m_DesignInfo = Info;
            m_Report = Report;
            FormAnaly Form = new FormAnaly(this) { Dock = DockStyle.Fill };
            Form.Init(m_Owner.m_Connect);
            Text = "报表设计器 - " + Info.DesignName;
            Controls.Add(Form);
            Show(m_Owner.FindForm());
        }

        AnalyTableList FormAnaly.IDashboard.GetData(smap Query)
        {
            // Passing null as Only fetches every data set of the design.
            return new DesignSource(m_Owner.m_Connect).GetSource(m_DesignInfo, Query, m_Report, null);
        }

        DesignWhereList FormAnaly.IDashboard.GetWhere()
        {
            return m_DesignInfo.WhereList;
        }

        string FormAnaly.IDashboard.GetName()
        {
            return m_DesignInfo.DesignName;
        }

        string FormAnaly.IDashboard.Load()
        {
            return m_DesignInfo.GetDashboard();
        }
    }
}
