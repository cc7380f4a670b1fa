/*
 * On startup the app looks up the current project. If there is none, it reports this and shuts
 * down. Otherwise it points the static SQLite connection string at the project's database and
 * shows the main window with the project name in its title.
 */
using System.Windows;
using Bll;
using Dal;
using Model;

namespace ShowBoxDesigner
{
    public partial class App : Application
    {
        public App()
        {
            Startup += this_Startup;
        }

        /// <summary>
        /// 打开当前项目的数据库（与播放器相同：&lt;程序目录&gt;\&lt;项目名&gt;\db\showbox.db），再打开主窗口
        /// </summary>
        private void this_Startup(object sender, StartupEventArgs e)
        {
            Myproject cp = new MyprojectBll().getCurrent();
            if (cp == null)
            {
                MessageBox.Show("没有项目");
                // Shutdown does not stop this method, so the return is needed to avoid opening the
                // window.
                Shutdown();
                return;
            }
            // The connection string is set before the window is created, so anything the window
            // constructs already uses this project's database.
            SQLiteHelper.connectionString = "data source=" + Common.FileUtil.getFullProjectPath(cp.name) + "\\db\\showbox.db";
            MainWindow win = new MainWindow();
            win.Title += " - " + cp.name;
            win.Show();
        }
    }
}
