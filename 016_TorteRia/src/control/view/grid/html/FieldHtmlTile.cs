/*
 * Form-layout field that shows a grid in tile mode with an HTML template. CreateField pairs a
 * TileView with an HtmlTileData wrapper, stores the wrapper in the grid's Tag and returns the
 * grid. The set and get methods read that Tag back to move row data.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Tile;
using ModuControl;
using ModuViewBind;
using ModuBase;

//带网格的绑定字段

namespace TorteRia
{
    public class FieldHtmlTile : FieldBind
    {//带网格控件的绑定域，用于表单布局中显示带网格的字段
        //构造函数，设置字段的基本属性
        public FieldHtmlTile(string name, string kay)
        {
            Name = name;
            Kay = kay;
            NoData = true;
        }

        public FieldHtmlTile(string kay, DelegateCreateEvent Call)
        {
            Name = "";
            Kay = kay;
            NoData = true;
            OnCreate = Call;
        }

        public FieldHtmlTile(string name, string kay, DelegateCreateEvent Call)
        {
            Name = name;
            Kay = kay;
            NoData = true;
            OnCreate = Call;
        }

        /// <summary>
        /// Called with the field key and the new tile wrapper, before the default template is
        /// picked.
        /// </summary>
        public delegate void DelegateCreateEvent(string kay, HtmlTileData TileView);
        DelegateCreateEvent OnCreate = null;
        public override Control CreateField(LayoutBind Bind)
        {
            GridControl Grid = new GridControl();
            //网格的内置布局
            TileView View = new TileView();
            Grid.MainView = View;
            View.GridControl = Grid;
            HtmlTileData data = new HtmlTileData();
            data.init(View);
            AddDispose(data);
            // Runs before the template check, so an HTML template set by the callback is kept.
            if (OnCreate != null) OnCreate(Kay, data);
            LayoutBind.ViewAssem Assem = Bind.GetAssem();
            if (Assem != null && !data.Template.IsHtml())
            {
                // The template name is the last '.'-separated piece of the view assembly's full
                // name, followed by '.' and the key.
                string name = sys.separ(Assem.FullName, '.', 0).GetLast() + "." + Kay;
                data.SetTemplate(Assem.Assem, name);
            }
            Grid.Tag = data;
            return Grid;
        }

        //为控件碰点赋值，
        public override void SetControlSource(LayoutBind Bind, Control control, vmap data)
        {
            // The wrapper placed in Tag by CreateField receives the data.
            HtmlTileData obj = control.Tag as HtmlTileData;
            obj.SetData(data);
        }

        //从碰点读值并返回
        public override vmap GetControlSource(LayoutBind Bind, Control control)
        {
            HtmlTileData obj = control.Tag as HtmlTileData;
            return obj.GetData();
        }
    }
}
