/*
 * Loads the current project into shared application state and supplies helpers built on it.
 * initCurrentProject must run first: it stores the project and its config row in App.localStorage,
 * points the static SQLite connection string at the project's database and preloads the button and
 * fly-screen sound players that playFlyscreenSound and playButtonSoundAndScaleTo100 later play.
 * tableSync brings a project database up to the schema bundled with the executable in one SQL
 * script, then runs a separate dControlEvent conversion. The button helpers pair a press scale of
 * 0.95 with a release back to 1, and the button-audio flag gates both.
 */
using Bll;
using Model;
using Model.dto;
using System;
using System.Collections.Generic;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using static Common.util.FrameworkElementUtil;
using static Common.util.TransformGroupUtil;
using System.IO;
using Common;
using Dal;

namespace ShowBox.util
{
    public class CurrentProjectUtil
    {

        /// <summary>
        /// Reads the current project and, if there is one, its config and sound players.
        /// currentProject is stored even when it is null; in that case the method shows a message
        /// and returns without touching the connection string or cfg.
        /// </summary>
        public static void initCurrentProject(MyprojectBll myprojectBll, StorageFileBll storageFileBll, CfgBll cfgBll)
        {
            Myproject cp=myprojectBll.getCurrent();
            App.localStorage.currentProject = cp;
            if (cp == null)
            {
                System.Windows.MessageBox.Show("没有项目");
                return;
            }

            string projectPath = Common.FileUtil.getFullProjectPath(cp.name);
            // The database lives at the project folder's db\showbox.db. The connection string is
            // set before the config and storage-file lookups below, and because it is static it
            // stays in place until another project is initialised.
            SQLiteHelper.connectionString = "data source=" + projectPath + "\\db\\showbox.db";

            // The config row with id 1; the audio flags and storage-file ids below are read from
            // it.
            Cfg cfg = cfgBll.get(1);
            App.localStorage.cfg = cfg;
            if (App.localStorage.cfg.isButtonAudioEnabled)
            {                
                // Fallback sound in the executable's folder, used when no storage file id is set
                // (id 0 or below).
                string buttonAudioUrl = AppDomain.CurrentDomain.BaseDirectory + Common.Data.Params.ButtonAudioNotExists;
                if (App.localStorage.cfg.buttonAudioStorageFileId > 0)
                {
                    StorageFile sf = storageFileBll.get(App.localStorage.cfg.buttonAudioStorageFileId);                    
                    // When the lookup finds no record, sf?.url is null and the first argument is
                    // just projectPath; the fallback path is passed as the default.
                    buttonAudioUrl = Common.FileUtil.notExistsShowDefault(projectPath + sf?.url, AppDomain.CurrentDomain.BaseDirectory + Common.Data.Params.ButtonAudioNotExists);
                }
                App.localStorage.cfg.buttonAudiouUrl = buttonAudioUrl;
                SoundPlayer buttonSoundPlayer = new SoundPlayer();
                buttonSoundPlayer.SoundLocation = App.localStorage.cfg.buttonAudiouUrl;
                // LoadAsync starts loading the wave file in the background, so the first Play call
                // need not wait on the file. The player is stored only when the flag is on, which
                // is why the play helpers check the flag first.
                buttonSoundPlayer.LoadAsync();
                App.localStorage.buttonSoundPlayer = buttonSoundPlayer;
            }
            // Same steps as the button sound, for the fly-screen sound, with its own fallback and
            // storage file id.
            if (App.localStorage.cfg.isFlyScreenAudioEnabled)
            {                
                string flyScreenAudiouUrl = AppDomain.CurrentDomain.BaseDirectory+Common.Data.Params.FlyScreenAudioNotExists;
                if (App.localStorage.cfg.flyScreenAudioStorageFileId > 0)
                {
                    StorageFile sf = storageFileBll.get(App.localStorage.cfg.flyScreenAudioStorageFileId);                    
                    flyScreenAudiouUrl = Common.FileUtil.notExistsShowDefault(projectPath + sf?.url, AppDomain.CurrentDomain.BaseDirectory + Common.Data.Params.FlyScreenAudioNotExists);
                }
                App.localStorage.cfg.flyScreenAudioUrl = flyScreenAudiouUrl;
                SoundPlayer flyScreenSoundPlayer = new SoundPlayer();
                flyScreenSoundPlayer.SoundLocation = flyScreenAudiouUrl;
                flyScreenSoundPlayer.LoadAsync();
                App.localStorage.flyScreenSoundPlayer = flyScreenSoundPlayer;
            }
        }

        /// <summary>
        /// Tells whether a project folder holds showbox.db. The relative path is appended with no
        /// separator, so selectedPath must end with a backslash. Blank or null input returns false
        /// without touching the disk.
        /// </summary>
        public static Boolean dbIsExist(String selectedPath)
        {
            if (string.IsNullOrWhiteSpace(selectedPath))
            {
                return false;
            }
            string dbFile = selectedPath + "db\\showbox.db";
            if (File.Exists(dbFile))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Brings a project's database up to the schema of the showbox.db template in the
        /// executable's Resources folder. projectPath must end with a backslash, since it is joined
        /// without a separator. All schema and url changes are collected into one script and sent
        /// in a single executeSql call on the project connection.
        /// </summary>
        public static void tableSync(string projectPath,TablesBll tablesBll)
        {
            string exeShowboxDbUrl = AppDomain.CurrentDomain.BaseDirectory + "Resources\\showbox.db";
            string projectShowboxDbUrl = projectPath + "db\\showbox.db";
            string exeConn = "data source=" + exeShowboxDbUrl;
            string projectConn = "data source=" + projectShowboxDbUrl;

            List<Tables> list_exe_tables = tablesBll.findAll(exeConn);
            List<Tables> list_proj_tables = tablesBll.findAll(projectConn);
            // The template is attached under the alias showbox_source so the copy statements below
            // can read from it. Single quotes in the path are doubled for the SQL literal, e.g.
            // it's becomes it''s.
            string attach = "ATTACH DATABASE '" + exeShowboxDbUrl.Replace("'", "''") + "' as showbox_source;";
            string str_alterTables = "";  //增加列
            string str_createTables = "";
            foreach (Tables exetable in list_exe_tables)
            {
                Boolean exist = false;
                foreach (Tables currTable in list_proj_tables)
                {
                    // Table names are matched with case-sensitive string equality.
                    if (currTable.tbl_name == exetable.tbl_name)
                    {
                        //存在
                        exist = true;
                        //找出不同的列，增加列
                        List<Fields> list_exeFields = tablesBll.getFields(exetable.tbl_name, exeConn);
                        List<Fields> list_currFields = tablesBll.getFields(exetable.tbl_name, projectConn);
                        // Only columns missing from the project table are added. Project columns
                        // that the template lacks, or that have another type, are left as they
                        // are. Example: template columns id,name,url against project columns
                        // id,name give one ALTER TABLE ... ADD COLUMN url with url's type and
                        // flags.
                        foreach (Fields exeField in list_exeFields)
                        {
                            Boolean isExistField = false;
                            foreach (Fields currField in list_currFields)
                            {
                                if (exeField.name == currField.name)
                                {
                                    //已存在                               
                                    isExistField = true;
                                    break;
                                }
                            }
                            if (!isExistField)
                            {
                                //不存在，增加列                               
                                str_alterTables += "ALTER TABLE " + exetable.tbl_name + " ADD COLUMN ";
                                str_alterTables += exeField.name;
                                str_alterTables += " " + exeField.type;
                                if (exeField.pk)
                                {
                                    str_alterTables += " PRIMARY KEY";
                                }
                                if (exeField.notnull)
                                {
                                    str_alterTables += " NOT NULL";
                                }
                                if (!string.IsNullOrWhiteSpace(exeField.dflt_value))
                                {
                                    str_alterTables += " DEFAULT " + exeField.dflt_value;
                                }
                                str_alterTables += ";";
                            }
                        }

                        break;
                    }
                }
                // A table absent from the project is created from the template's own CREATE
                // statement. The select * copy therefore lines up column for column with the
                // source.
                if (!exist)
                {
                    //增加
                    //先创建表
                    str_createTables += exetable.sql + ";";
                    //复制数据
                    str_createTables += "insert into " + exetable.tbl_name + " select * from showbox_source." + exetable.tbl_name + ";";
                }
            }
            //具体业务：将StorageFile，StorageImage,StorageVideo中，旧url的/myfile/ 替换为新url的/

            string updateStorageFile_sql = "";
            // Every occurrence of /myfile/ in these url columns is replaced, e.g.
            // /myfile/img/a.png becomes /img/a.png. This runs on each sync.
            updateStorageFile_sql += "update storageFile set url=replace(url,'/myfile/','/');";
            updateStorageFile_sql += "update storageImage set url=replace(url,'/myfile/','/');";
            updateStorageFile_sql += "update storageVideo set url=replace(url,'/myfile/','/');";

            string detach = "DETACH DATABASE showbox_source;";
            // Order matters: ATTACH must come before the copies that read showbox_source, and
            // DETACH closes the script.
            string sql = attach + str_alterTables + str_createTables + updateStorageFile_sql + detach;
            // The full script is also written to the console output.
            System.Console.WriteLine(sql);
            tablesBll.executeSql(sql, projectConn);

            //将DcontrolEvent中的值转换一下
            string check = "select count(*) from sqlite_master where name='dControlEvent' and sql like '%relatedParam%' and sql like '%videoPositionSeconds%'";
            // Counts dControlEvent tables whose CREATE text mentions both relatedParam and
            // videoPositionSeconds, so the conversion runs only when both columns exist.
            int tableversion = tablesBll.executeScalar(check, projectConn);
            if (tableversion>0)
            {
                // Fills relatedParam with the sum of the three older columns, with nulls counting
                // as 0; e.g. turnPictureImagesId 5 with the others null gives 5. The where guard
                // lets the update apply only while no row has a positive relatedParam. Once one
                // exists, later syncs leave the values alone.
                string update_sql = "update dControlEvent set " +
                    " relatedParam=ifnull(turnPictureImagesId,0) + ifnull(isMouseDown,0)+  ifnull(videoPositionSeconds,0) " +
                    " where(select count(*) from dControlEvent where relatedParam > 0) == 0";
                tablesBll.executeSql(update_sql, projectConn);
            }
            
        }
        /// <summary>
        /// Plays the preloaded fly-screen sound. The flag is checked first because initialisation
        /// creates the player only when the flag is on.
        /// </summary>
        public static void playFlyscreenSound()
        {
            if (!App.localStorage.cfg.isFlyScreenAudioEnabled) return;            
            App.localStorage.flyScreenSoundPlayer.Play();
        }

        /// <summary>
        /// Release half of the button press effect: plays the click sound and restores scale 1.
        /// Non-Button elements are ignored, and so is everything when button audio is off, so the
        /// scale effect also depends on that flag.
        /// </summary>
        public static void playButtonSoundAndScaleTo100(FrameworkElement element)
        {
            if (!App.localStorage.cfg.isButtonAudioEnabled) return;
            if (!(element is Button)) return;
            App.localStorage.buttonSoundPlayer.Play();
            scaleTo(element, 1);
        }

        /// <summary>
        /// Press half of the effect, shrinking the button to 0.95 under the same conditions.
        /// </summary>
        public static void buttonScaleTo95(FrameworkElement element)
        {
            if (!App.localStorage.cfg.isButtonAudioEnabled) return;
            if (!(element is Button)) return;
            scaleTo(element, 0.95);
        }

        /// <summary>
        /// Sets both axes of the element's scale transform to val. The element's RenderTransform
        /// must already be a TransformGroup, otherwise the cast throws.
        /// </summary>
        private static void scaleTo(FrameworkElement imageButton, double val)
        {
            TransformGroup tg = (TransformGroup)imageButton.RenderTransform;
            ScaleTransform scaleTransform = GetScaleTransform(tg);
            scaleTransform.ScaleX = val;
            scaleTransform.ScaleY = val;
        }
    }
}
