namespace Torvoza.Common
{
    /// <summary>全局对象：启动时从配置读取</summary>
    public static class GlobalObject
    {
        /// <summary>当前用户（ERP登录的替身，取自配置）</summary>
        public static string UserID { get; set; }

        /// <summary>是否启用货品标签</summary>
        public static bool GoodsLabelMode { get; set; }

        /// <summary>数据库文件</summary>
        public static string DatabaseFile { get; set; }
    }
}
