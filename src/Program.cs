using NLog;
using NLog.Config;
using NLog.Targets;
using System;
using System.Windows.Forms;

namespace AgentMultitool
{
    static class Program
    {
        public static Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The main entry point for the application: it starts hidden in the tray, the hotkeys show the form and
        /// the tray menu's Exit ends it.
        /// </summary>
        [STAThread]
        static void Main()
        {
            LoggingConfiguration config = new LoggingConfiguration();
            FileTarget logFile = new FileTarget("logFile") { FileName = "${basedir}/AgentMultitool.log" };
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, logFile);
            LogManager.Configuration = config;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            new FormSpecialPaste();
            Application.Run();
        }
    }
}
