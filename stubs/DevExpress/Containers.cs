// Stand-in for the DevExpress button, label, panel and scrollable control on their Windows Forms counterparts.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        public DefaultBoolean ShowFocusRectangle { get; set; }
    }

    public class LabelControl : Label
    {
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public new BorderStyles BorderStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class XtraScrollableControl : ScrollableControl
    {
        public XtraScrollableControl() => AutoScroll = true;
    }
}
