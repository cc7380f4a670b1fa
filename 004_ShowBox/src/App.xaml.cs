/*
 * Startup sequence for the player. It brings the current project's database up to date and loads
 * the project, then finds which configured screens belong to this machine. After that it starts
 * communication and opens one MainWindow per local screen. App also holds the process-wide window
 * list and the shared LocalStorage that the windows and pages read.
 */
using System.Collections.Generic;
using System.Windows;
using Bll;
using Common;
using Common.util;
using Model;
using ShowBox.Communication;
using ShowBox.util;

namespace ShowBox
{
    public partial class App : Application
    {
        //打开的屏幕窗口（MainWindow、PreviewWindow）
        public static List<Window> appWindowList = new List<Window>();
        /// <summary>
        /// The single LocalStorage instance shared by every window and page in this process.
        /// </summary>
        public static LocalStorage localStorage = new LocalStorage();

        public App()
        {
            // Startup is subscribed in the constructor, so this_Startup runs once when the
            // application starts running.
            Startup += this_Startup;
        }

        /// <summary>
        /// 打开当前项目（数据库同步到模版），确定本机IP，启动通讯，为本机的每个屏幕打开一个全屏窗口。
        /// 第N个屏幕（按id）显示根页面（id为1）的第N个子页面（按idx），没有时显示根页面。
        /// </summary>
        private void this_Startup(object sender, StartupEventArgs e)
        {
            // The table sync runs before initCurrentProject, so the project database has the
            // current tables before anything reads it.
            MyprojectBll myprojectBll = new MyprojectBll();
            Myproject cp = myprojectBll.getCurrent();
            if (cp != null)
            {
                // dbIsExist and tableSync append "db\\showbox.db" directly, so the path ends with a separator.
                string projectPath = FileUtil.getFullProjectPath(cp.name) + "\\";
                if (CurrentProjectUtil.dbIsExist(projectPath))
                {
                    CurrentProjectUtil.tableSync(projectPath, new TablesBll());
                }
            }
            CurrentProjectUtil.initCurrentProject(myprojectBll, new StorageFileBll(), new CfgBll());
            // Every PageTemplate builds its project path from currentProject, so the app exits
            // before any window is created when no project is loaded.
            if (localStorage.currentProject == null)
            {
                Shutdown();
                return;
            }

            List<string> localIPList = IPUtil.getLocalIPList();
            localIPList.Add("127.0.0.1");
            List<ScreenCfg> screenCfgList = new ScreenCfgBll().findAll();
            // FindAll keeps the id order of screenCfgList. A machine that has three local screens
            // therefore opens them in id order.
            List<ScreenCfg> localScreenCfgList = screenCfgList.FindAll(s => localIPList.Contains(s.ip));
            if (localScreenCfgList.Count == 0)
            {
                MessageBox.Show("设置 - 屏幕列表 - 编辑，请检查ip是否填写正确");
                Shutdown();
                return;
            }
            // The first local screen's ip becomes this machine's address for communication.
            localStorage.localIP = localScreenCfgList[0].ip;
            new CommunicationUtil().initServerClient();

            DPageBll dPageBll = new DPageBll();
            List<DPage> firstPageList = dPageBll.getNextPage(1, screenCfgList.Count, 1, 2);
            double left = 0;
            foreach (ScreenCfg screenCfg in localScreenCfgList)
            {
                // A screen's position in the full list, not in the local list, chooses its page.
                // For example, if this machine has the screens at positions 0 and 2, they show
                // firstPageList[0] and firstPageList[2]. If the list has only two pages, position
                // 2 falls back to page 1.
                int index = screenCfgList.IndexOf(screenCfg);
                DPage firstPage = index < firstPageList.Count ? firstPageList[index] : dPageBll.get(1);
                MainWindow win = new MainWindow(screenCfg, firstPage);
                // The screens of this machine stand side by side, in id order.
                win.Left = left;
                // MainWindow sets Width in its constructor, so two 1920-wide windows are placed at
                // Left 0 and Left 1920.
                left += win.Width;
                win.Show();
            }
        }
    }
}
