/*
 * Base form for the application's windows; its constructor turns on KeyPreview.
 */
namespace Torvoza.Controls
{
    /// <summary>ERP窗体基类：窗体先于控件接收按键</summary>
    public class Form : System.Windows.Forms.Form
    {
        public Form()
        {
            KeyPreview = true;
        }
    }
}
