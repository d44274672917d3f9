/*
 * Entry point: it loads the database path, the user ID and the label mode from app settings into
 * GlobalObject, then runs the packing examination form.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Torvoza.Common;

namespace Torvoza.Eip
{
    public static class Program
    {
        /// <summary>启动验箱界面</summary>
        [STAThread]
        public static void Main()
        {
            ReadSettings(ConfigurationManager.AppSettings);
            Application.EnableVisualStyles();
            Application.Run(new PackingExamineGoodsForm());
        }

        /// <summary>读取配置到全局对象，数据库文件相对程序目录</summary>
        public static void ReadSettings(NameValueCollection settings)
        {
            // A missing DatabaseFile setting makes Path.Combine throw, and a missing or
            // non-boolean GoodsLabelMode makes bool.Parse throw, so either one stops startup.
            GlobalObject.DatabaseFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["DatabaseFile"]);
            GlobalObject.UserID = settings["UserID"];
            GlobalObject.GoodsLabelMode = bool.Parse(settings["GoodsLabelMode"]);
        }
    }
}
