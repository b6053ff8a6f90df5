/*
 * Form-layout field that shows a grid using an HTML-templated items view. CreateField builds the
 * grid, an HtmlListData wrapper and its template. The wrapper is stored in the grid's Tag, and the
 * set and get methods read it back from there, so they work on controls this field created.
 */
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Items;
using ModuControl;
using ModuViewBind;
using ModuBase;

namespace TorteRia
{
    public class FieldHtmlList : FieldBind
    {//带网格控件的绑定域，用于表单布局中显示带网格的字段
        //构造函数，设置字段的基本属性
        public FieldHtmlList(string name, string kay)
        {
            Name = name;
            Kay = kay;
            NoData = true;
        }

        public FieldHtmlList(string kay, DelegateCreateEvent Call)
        {
            Name = "";
            Kay = kay;
            NoData = true;
            OnCreate = Call;
        }

        public FieldHtmlList(string name, string kay, DelegateCreateEvent Call)
        {
            Name = name;
            Kay = kay;
            NoData = true;
            OnCreate = Call;
        }

        /// <summary>
        /// Receives the field key and the new list wrapper before the default template is chosen.
        /// </summary>
        public delegate void DelegateCreateEvent(string kay, HtmlListData ListView);
        DelegateCreateEvent OnCreate = null;
        public override Control CreateField(LayoutBind Bind)
        {
            GridControl Grid = new GridControl();
            Grid.UseDirectXPaint = DefaultBoolean.True;
            //网格的内置布局
            ItemsView View = new ItemsView();
            View.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            View.GridControl = Grid;

            Grid.MainView = View;
            Grid.ViewCollection.Add(View);
            HtmlListData data = new HtmlListData();
            data.init(View);
            // Registers the wrapper so it is disposed together with the field.
            AddDispose(data);
            // The callback runs before the template check, so a callback that loads an HTML
            // template keeps it and the default below is skipped.
            if (OnCreate != null) OnCreate(Kay, data);
            LayoutBind.ViewAssem Assem = Bind.GetAssem();
            if (Assem != null && !data.Template.IsHtml())
            {
                // The default template name is the last piece that sys.separ gives from the view
                // assembly's full name split on '.', followed by '.' and the field key.
                string name = sys.separ(Assem.FullName, '.', 0).GetLast() + "." + Kay;
                data.SetTemplate(Assem.Assem, name);
            }
            Grid.Tag = data;
            return Grid;
        }

        //为控件碰点赋值，
        public override void SetControlSource(LayoutBind Bind, Control control, vmap data)
        {
            // Reads the wrapper stored by CreateField and hands the rows to it.
            HtmlListData obj = control.Tag as HtmlListData;
            obj.SetData(data);
        }

        //从碰点读值并返回
        public override vmap GetControlSource(LayoutBind Bind, Control control)
        {
            HtmlListData obj = control.Tag as HtmlListData;
            return obj.GetData();
        }
    }
}
