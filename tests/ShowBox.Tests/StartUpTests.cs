/*
 * Tests the parts of CurrentProjectUtil that need no window at startup. dbIsExist looks for
 * db\showbox.db under a project path. tableSync brings an older project database up to the
 * template placed at Resources\showbox.db. The older database lacks one table and one column, and
 * holds an event row and a file url that must be converted.
 */
using System;
using System.IO;
using Bll;
using Dal;
using ShowBox.util;
using Xunit;

namespace ShowBox.Tests
{
    //播放器启动时不需要窗口的数据部分：项目数据库存在性检查与同步到模版
    public class StartUpTests
    {
        [Fact]
        public void tableSync_adds_table_column_rows_and_folds_dControlEvent()
        {
            // The code appends "Resources\\showbox.db" and "db\\showbox.db" as Windows paths; on
            // Linux each is one file name, made here under that name.
            string template = AppContext.BaseDirectory + "Resources\\showbox.db";
            File.Delete(template);
            File.Move(TestDb.create("showbox"), template);
            string projectPath = Path.GetDirectoryName(TestDb.create("1")) + Path.DirectorySeparatorChar;
            // At this point the folder holds only 1.db, so no project database is found.
            Assert.False(CurrentProjectUtil.dbIsExist(projectPath));
            File.Move(TestDb.create("showbox", @"
                drop table cfgBigScreen;
                alter table dControlEvent drop column relatedParam;
                insert into dControlEvent(dControlId,screenCfgId,videoPositionSeconds,isMouseDown,turnPictureImagesId) values (3,1,12,1,0);
                insert into storageFile(url) values ('/myfile/upload/a.wav');"), projectPath + "db\\showbox.db");
            Assert.True(CurrentProjectUtil.dbIsExist(projectPath));
            Assert.False(CurrentProjectUtil.dbIsExist(null));

            string conn = "data source=" + projectPath + "db\\showbox.db";
            // Running it twice checks that a second pass adds no second cfgBigScreen row and
            // leaves converted values as they are.
            CurrentProjectUtil.tableSync(projectPath, new TablesBll());
            CurrentProjectUtil.tableSync(projectPath, new TablesBll());

            Assert.Equal(1L, SQLiteHelper.ExecuteScalar(conn, "select count(*) from cfgBigScreen where id=1", null));
            // The missing column is added and filled from the old row's isMouseDown 1 and
            // turnPictureImagesId 0, giving 13.
            Assert.Equal(13L, SQLiteHelper.ExecuteScalar(conn, "select relatedParam from dControlEvent", null));
            // The "/myfile" prefix is stripped from stored file urls.
            Assert.Equal("/upload/a.wav", SQLiteHelper.ExecuteScalar(conn, "select url from storageFile", null));
        }
    }
}
