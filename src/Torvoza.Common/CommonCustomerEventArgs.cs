using System.ComponentModel;

namespace Torvoza.Common
{
    /// <summary>可取消的通用事件参数</summary>
    public class CommonCustomerEventArgs : CancelEventArgs
    {
    }
}
