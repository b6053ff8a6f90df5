/*
 * Tests the HTML template layer: skin colour substitution, template imports, click routing with an
 * element's slot, and a combo-box widget that writes the chosen key back into bound data. NewView
 * wraps a bare HtmlContentControl in an HtmlViewData, and the tests then drive it through element
 * clicks.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ModuBase;
using TorteRia;
using Xunit;

[Collection("TorteRia")]
public class TorteRiaTests
{
    /// <summary>
    /// Gives the template's ${Sort} placeholder a property to bind to.
    /// </summary>
    public class SortMeta : BaseMeta
    {
        public string Sort { get; set; }
    }

    private static HtmlViewData NewView(HtmlContentControl Control)
    {
        HtmlViewData View = new HtmlViewData();
        View.init(Control);
        return View;
    }

    [Fact]
    public void SkinReplacesPrimaryBackBeforePrimary()
    {
        // If @Primary were replaced first, "@PrimaryBack" would become "#ff7c00Back". Replacing
        // the longer token first yields "#fff6e6" and then "#ff7c00".
        Assert.EndsWith("a{color:#fff6e6;border-color:#ff7c00}", HtmlTemplateBase.FormatStyle("a{color:@PrimaryBack;border-color:@Primary}"));
    }

    [Fact]
    public void TemplateResolvesImport()
    {
        HtmlContentControl Control = new HtmlContentControl();
        // Loads the template named "Sample" from this test assembly. After loading, the imported
        // part's elements ("Part") must be in the same document as "Head".
        NewView(Control).SetTemplate(typeof(TorteRiaTests).Assembly, "Sample");
        Assert.DoesNotContain("import", Control.HtmlTemplate.Template);
        Assert.NotNull(Control.FindElementById("Head"));
        Assert.NotNull(Control.FindElementById("Part"));
    }

    [Fact]
    public void ClickReachesHandlerWithSlot()
    {
        HtmlContentControl Control = new HtmlContentControl();
        Control.HtmlTemplate.Template = "<div id=\"Pay\" slot=\"9805\"><span>美团</span></div>";
        string Result = null;
        // The handler receives the element id and the element's slot attribute, so the clicked
        // "Pay" element gives "Pay:9805".
        NewView(Control).Event.AddClick("Pay", (ID, Event) => Result = ID + ":" + Event.Slot);
        Control.ClickElement(Control.FindElementById("Pay"));
        Assert.Equal("Pay:9805", Result);
    }

    [Fact]
    public void ComboWritesChosenKey()
    {
        HtmlContentControl Control = new HtmlContentControl();
        Control.HtmlTemplate.Template = "<div id=\"Sort\">${Sort}</div>";
        SortMeta Meta = new SortMeta { Sort = "2" };
        HtmlViewData View = NewView(Control);
        View.BindData(Meta);
        View.Widget.SetComboBox("Sort", new smap("1", "编号", "2", "价格"));
        Control.ClickElement(Control.FindElementById("Sort"));
        // The combo list opens as a popup form, taken here as the last HtmlContentControl on any
        // open form.
        HtmlContentControl Popup = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.OfType<HtmlContentControl>()).Last();
        Popup.ClickElement(Popup.FindElementById("Item"));
        Assert.Equal("1", Meta.Sort);
        // Open popups are disposed so they cannot be found by later tests' "last open form"
        // searches.
        foreach (Form Item in Application.OpenForms.Cast<Form>().ToArray()) Item.Dispose();
    }
}
