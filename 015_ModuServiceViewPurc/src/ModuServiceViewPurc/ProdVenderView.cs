/*
 * Shows a dialog for entering one vendor record for a product: vendor, production date, batch
 * number, shelf-life days and a list of images. Show builds the form in InitBind, fills it in
 * InitData, then waits for OnConfirm. OnConfirm validates the values, computes ExpTime and uploads
 * the images. Until then the images live only in m_ResourList, which the image add, delete and
 * thumbnail callbacks all share. The caller reads the result through GetVenderInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ModuData;
using ModuControl;
using ModuBase;
using ModuHandleBase;
using ModuHandlePurc;
using ModuViewBind;
using ModuViewBox;
using ModuViewForm;
using ModuServiceView;
using ModuHandleNeed;
using System.Windows.Forms;

namespace ModuServiceViewPurc
{
    //厂家资料录入
    class ProdVenderView : BaseBox
    {
        /// <summary>
        /// Dialog created in Show; InitBind, the image callbacks and OnConfirm all use it, so none
        /// of them may run before Show.
        /// </summary>
        private FormSimpEdit m_ViewFrom = null;
        private ProdOpera m_ProdOpera = null;
        private PurcVenderOpera m_VenderOpera = null;
        private ResourOprea m_ResourOprea=null;

        private PurcStorVenderMeta m_VenderInfo = null;
        /// <summary>
        /// Images being edited; starts empty unless a vendor record with its own ResourList is
        /// passed in.
        /// </summary>
        private ResourList m_ResourList = new ResourList() ;
        private string m_ProdNo = "";
        public ProdVenderView(string ProdNo)
        {
            m_ProdNo = ProdNo;
        }
        /// <summary>
        /// A non-null VenderInfo makes the dialog edit that record; its image list becomes the
        /// starting list here.
        /// </summary>
        public ProdVenderView(string ProdNo,PurcStorVenderMeta VenderInfo)
        {
            m_ProdNo = ProdNo;
            m_VenderInfo = VenderInfo;
            if (m_VenderInfo != null)
                m_ResourList = m_VenderInfo.ResourList;
        }

        /// <summary>
        /// InitBind must run before InitData because it creates the form fields and m_ProdOpera,
        /// and InitData needs both.
        /// </summary>
        protected override bool Show()
        {
            m_ViewFrom = new FormSimpEdit("厂家资料录入");
            InitBind();
            InitData();
            m_ViewFrom.SetViewSize(1000, 700);
            m_ViewFrom.SetConfirmtCall(OnConfirm);
            return AddDialog(m_ViewFrom);
        }
        public PurcStorVenderMeta GetVenderInfo()
        {
            return m_VenderInfo;
        }
        private void InitBind()
        {
            m_VenderOpera = new PurcVenderOpera(m_Connect);
            m_ResourOprea = new ResourOprea(m_Connect);
            m_ProdOpera = new ProdOpera(m_Connect);

            ViewBind bind = new ViewBind();
            // The vendor choices are only the vendors linked to m_ProdNo, stored by VenderNo and
            // shown by VenderName.
            bind.AddField(new FieldComboBox("生产厂家", "VenderNo", m_VenderOpera.GetProdVenderList(m_ProdNo).Tosmap("VenderNo", "VenderName")));
            bind.AddField(new FieldDate("生产日期", "MakeTime"));
            bind.AddField(new FieldEdit("商品批号", "MakeBatch", OnMakeBatchChanged));
            bind.AddField(new FieldEdit("保质期", "ExpDay", FieldEdit.TextType.Int));
            bind.AddField(new FieldExplorerView("图片资料", "ImgList",OnImgListCreate));
            bind.AddField(new FieldButton("添加图片", "ImgAdd", OnImgAdd));

            m_ViewFrom.Init(bind);
            // When no record was passed in, a blank record is created here so that SetData and
            // OnConfirm always have one to work on.
            if (m_VenderInfo == null)
                m_VenderInfo = new PurcStorVenderMeta();
            m_ViewFrom.SetData(m_VenderInfo.GetValue());
        }
        private void OnMakeBatchChanged(FieldEvent e, string Value)
        {
            // The date is guessed only when the stored record has no MakeTime. A date that came in
            // with the record is never overwritten by typing a batch.
            if (m_VenderInfo != null && !sys.IsNullOrEmpty(m_VenderInfo.MakeTime))
                return ;
            //根据批号摸索生产日期
            string MakeTime= CalcuMakeTime(Value);
            // An empty result means the batch text did not look like a date, so the date field is
            // left unchanged.
            if (MakeTime == "")
                return ;
            e.Bind.SetFieldValue("MakeTime", MakeTime);
        }
        //图片资料加载
        private void OnImgListCreate(string kay, ExplorerViewData ExplorerView)
        {
            // Each row gets its thumbnail from OnImgShowLoad; the delete button's key goes to
            // OnImgDel.
            ExplorerView.InstColumn(new ExplorerColumn(OnImgShowLoad) { Title = "FileName" });
            ExplorerView.Context.AddButton(new ContextButtonStyle() { Icon = ContextButtonIcon.Del }, OnImgDel);
            ExplorerView.SetData(m_ResourList.ToVmap());
        }
        //图片上传
        private void OnImgAdd(string Kay)
        {
            // A null result means the file picker was cancelled.
            OpenFileView.FileMeta File = OpenFileView.Show(this, OpenFileView.FileType.Img);
            if (File == null)
                return;
            // The image is only recorded here with its name and local path; it is uploaded later,
            // in OnConfirm.
            m_ResourList.Add(new ResourMeta(File.SafeFileName,File.FileName));
            // The field source is reset from the whole list so the view matches m_ResourList after
            // the change.
            m_ViewFrom.GetLayoutBind().SetFieldSource("ImgList", m_ResourList.ToVmap());
        }
        //图片删除
        private void OnImgDel(string Kay, int Row, smap Info, ExplorerViewData ExplorerView)
        {
            // Only the delete key acts; any other context key is ignored.
            if (Kay != "Del")
                return;
            m_ResourList.RemoveResour(Info);
            m_ViewFrom.GetLayoutBind().SetFieldSource("ImgList", m_ResourList.ToVmap());
        }
        //图片加载
        private Image OnImgShowLoad(smap Info)
        {
           // Rebuilds a resource entry from the row data and fetches its thumbnail through the
           // resource operations.
           return m_ResourOprea.GetThumbnailImage(new ResourMeta(Info));
        }
        private void InitData()
        {
            smap Info = new smap();
            if (m_VenderInfo == null)//自动创建
            {
                m_VenderInfo = new PurcStorVenderMeta();

                ProdMeta ProdInfo= m_ProdOpera.FindProdInfo(m_ProdNo);
                if (ProdInfo != null)
                { 
                    //保质期
                    Info.Add("ExpDay", ProdInfo.ExpDay);
                }
            }
            else
            {
                //保质期
                if (!sys.IsNullOrEmpty(m_VenderInfo.MakeTime) && !sys.IsNullOrEmpty(m_VenderInfo.ExpTime))
                {
                    // For an existing record, shelf life is shown as the day count that
                    // sys.GetDayDiff gives for ExpTime against MakeTime.
                    Info.Add("ExpDay", sys.GetDayDiff(m_VenderInfo.ExpTime , m_VenderInfo.MakeTime));
                }
            }
            Info.AddRange(m_VenderInfo.GetValue());
            m_ViewFrom.SetData(Info);
        }

        
        /// <summary>
        /// Guesses a date from a batch number of 8 to 10 characters that starts with 202 to 205.
        /// Eight digits are split 4-2-2, so "20230515" gives "2023-05-15". Other forms must split
        /// into three parts on '-', '.', '/' or ',', so "2023/05/15" gives "2023-05-15". Any
        /// rejected case returns "".
        /// </summary>
        private string CalcuMakeTime(string MakeBatch)
        {
            //长度控制
            if (MakeBatch.Length < 8 || MakeBatch.Length > 10)
                return "";
            //开头判断
            string Flag = sys.SubString(MakeBatch, 0, 3);
            if (!sys.IsIn(Flag, "202", "203", "204", "205"))
                return "";
            //分割日期
            string Year = "", Month = "", Day = "";
            if (MakeBatch.Length == 8 && sys.IsNumberic(MakeBatch))
            {
                Year = sys.SubString(MakeBatch, 0, 4);
                Month = sys.SubString(MakeBatch, 4, 2);
                Day = sys.SubString(MakeBatch, 6, 2);
            }
            else
            {
                // All separators are turned into commas so a single split handles every form.
                MakeBatch = MakeBatch.Replace("-", ",").Replace(".", ",").Replace("/", ",");
                vstring vstr = sys.separ(MakeBatch, ',');
                if (vstr.size() != 3)
                    return "";
                Year = vstr[0];
                Month = vstr[1];
                Day = vstr[2];
            }
            //长度判断
            if (Year.Length != 4 && Month.Length != 2 && Day.Length != 2)
                return "";
            //内容判断
            if (Year.ToInt() < 2021 || Year.ToInt() > 2059)
                return "";
            if (Month.ToInt() < 0 || Month.ToInt() > 12)
                return "";
            if (Day.ToInt() < 0 || Day.ToInt() > 31)
                return "";
            // The parts are joined as they were typed, without padding.
            return Year + "-" + Month + "-" + Day;
        }
        private bool OnConfirm()
        {
            // The form values are written into the record before any check, so a rejected confirm
            // still leaves them in m_VenderInfo.
            smap Info = m_ViewFrom.GetData();
            m_VenderInfo.SetValue(Info);
            //验证
            if (m_VenderInfo.VenderNo == "")
                return ToastView.Show(m_ViewFrom, "请选择一个生产厂家!");
            if (m_VenderInfo.MakeBatch == "")
                return ToastView.Show(m_ViewFrom, "请输入商品批号!");
            if (m_VenderInfo.MakeTime == "")
                return ToastView.Show(m_ViewFrom, "请输入生产日期!");
            // ExpDay is read from the raw form data because the record stores ExpTime, not a day
            // count. After this check, ExpTime becomes MakeTime plus ExpDay days, e.g. 2023-05-15
            // with 30 gives the date 30 days later.
            if (Info["ExpDay"] == "")
                return ToastView.Show(m_ViewFrom, "请输入保质期!");
            //计算保质期
            m_VenderInfo.ExpTime = sys.AddTimeDay(m_VenderInfo.MakeTime, Info["ExpDay"].ToInt());
            // The display name is looked up from the chosen code, so it always matches VenderNo.
            m_VenderInfo.VenderName = m_VenderOpera.VenderInfo.GetName(m_VenderInfo.VenderNo);
            
            //上传图片
            if (!m_ResourOprea.UploadFile("Track", m_ResourList))
                return ToastView.Show(m_ViewFrom, "上传图片失败!");
            //设置图片
            m_VenderInfo.ResourList = m_ResourList;
            // The image list is attached only after a successful upload; a failed upload returns
            // before this point.
            return true;
        }
    }
}
