/*
 * Exercises the Bll classes against a fresh project database from TestDb.useProject, which also
 * points SQLiteHelper.connectionString at it. Each test therefore starts from the schema's seed
 * rows plus any extra SQL it passes in. Covers get/update round trips of config rows, paging of
 * dPage, the three-key dControlEvent lookup, several single-table lookups, and DataToEntity's
 * conversion of SQLite values.
 */
using System.Data;
using System.Linq;
using Bll;
using Dal;
using Model;
using Xunit;

namespace ShowBox.Tests
{
    public class DataLayerTests
    {
        [Fact]
        public void cfgUdp_get_update_roundTrip()
        {
            TestDb.useProject();
            CfgUdpBll bll = new CfgUdpBll();
            // Row 1 comes from the schema's seed data, and an id with no row gives null.
            CfgUdp cfgUdp = bll.get(1);
            cfgUdp.ip = "127.0.0.1";
            cfgUdp.port = 7001;
            cfgUdp.isHex = true;
            cfgUdp.isEnabled = true;
            bll.update(cfgUdp);

            CfgUdp read = bll.get(1);
            Assert.Equal(("127.0.0.1", 7001, true, true), (read.ip, read.port, read.isHex, read.isEnabled));
            Assert.Null(bll.get(99));
        }

        [Fact]
        public void cfgSerialPort_get_update_roundTrip()
        {
            TestDb.useProject();
            CfgSerialPortBll bll = new CfgSerialPortBll();
            CfgSerialPort cfg = bll.get(1);
            // The seeded defaults are checked first. The later read shows that dataBit 8 and isHex
            // false survive an update that did not set them.
            Assert.Equal((0, 1), (cfg.parity, cfg.stopBits));
            cfg.name = "COM3";
            cfg.baudRate = 115200;
            cfg.isEnabled = true;
            bll.update(cfg);

            CfgSerialPort read = bll.get(1);
            Assert.Equal(("COM3", 115200, 8, true, false), (read.name, read.baudRate, read.dataBit, read.isEnabled, read.isHex));
        }

        [Fact]
        public void dPage_paging_order_and_count()
        {
            // Parent 5 gets three pages whose idx and createTime both run b, c, a. Page 13 under
            // parent 6 must never appear.
            TestDb.useProject(@"
                insert into dPage(id,name,parentId,idx,createTime) values
                (10,'a',5,3,'2020-01-03'),(11,'b',5,1,'2020-01-01'),
                (12,'c',5,2,'2020-01-02'),(13,'d',6,1,'2020-01-09');");
            DPageBll bll = new DPageBll();

            // Pages count from 1: page 1 of size 2 is b, c, page 2 is a, and page 3 is empty.
            Assert.Equal(new[] { "b", "c" }, bll.getNextPage(1, 2, 5, 2).Select(p => p.name));
            Assert.Equal(new[] { "a" }, bll.getNextPage(2, 2, 5, 2).Select(p => p.name));
            Assert.Empty(bll.getNextPage(3, 2, 5, 2));
            // The fourth argument picks the order. 2 gives b, c, a and 1 gives a, c, b; in this
            // data that matches idx and createTime alike.
            Assert.Equal(new[] { "a", "c", "b" }, bll.getNextPage(1, 10, 5, 1).Select(p => p.name));
            // Three rows at two per page round up to 2 pages, and a parent with no pages gives 0.
            Assert.Equal(2, bll.getPageCount(2, 5));
            Assert.Equal(0, bll.getPageCount(2, 7));
            Assert.Equal("首页", bll.get(1).name);
        }

        [Fact]
        public void dControlEvent_lookup_insert_update()
        {
            TestDb.useProject();
            DControlEventBll bll = new DControlEventBll();
            bll.insert(new DControlEvent { dControlId = 3, screenCfgId = 1, videoPositionSeconds = 12, linkToPageId = 4, messageCode = "playVideo" });
            // The two events differ only in screenCfgId, so the lookup must match all three keys.
            bll.insert(new DControlEvent { dControlId = 3, screenCfgId = 2, videoPositionSeconds = 12, linkToPageId = 8 });

            DControlEvent found = bll.getByDControlIdScreenCfgIdVideoPositionSeconds(3, 1, 12);
            Assert.Equal((4, "playVideo"), (found.linkToPageId, found.messageCode));
            // A second of 13 finds nothing; there is no nearest-match fallback.
            Assert.Null(bll.getByDControlIdScreenCfgIdVideoPositionSeconds(3, 1, 13));

            found.isDialogLink = true;
            found.messageCodeOut = "AA";
            bll.update(found);
            DControlEvent read = bll.getByDControlIdScreenCfgIdVideoPositionSeconds(3, 1, 12);
            // The update keeps the same id and writes the changed fields.
            Assert.Equal((found.id, true, "AA"), (read.id, read.isDialogLink, read.messageCodeOut));
            Assert.Equal(8, bll.getByDControlIdScreenCfgIdVideoPositionSeconds(3, 2, 12).linkToPageId);
        }

        [Fact]
        public void controls_templates_screens_and_current_project()
        {
            TestDb.useProject(@"
                insert into dControl(id,type,content) values (1,2,'左框'),(2,1,'按钮'),(3,2,'右框');
                insert into cListTemplate(dControlId,templateWidth,isShowTitle) values (7,300,1);
                insert into screenCfg(id,diyName,ip,port,wpfScreenWidth) values (2,'主屏','127.0.0.1',6002,1920.5);");
            // Only the two type-2 controls come back, 1 then 3; the type-1 button is left out.
            Assert.Equal(new[] { "左框", "右框" }, new DControlBll().getAllCFrame().Select(c => c.content));
            Assert.Equal((300, true), (new CListTemplateBll().get(7).templateWidth, new CListTemplateBll().get(7).isShowTitle));
            // get is keyed by dControlId, so 7 finds the row and 1 finds nothing.
            Assert.Null(new CListTemplateBll().get(1));
            ScreenCfg screen = new ScreenCfgBll().findAll().Last();
            // The screen inserted as id 2 is expected last, and the width keeps its fractional
            // part.
            Assert.Equal(("主屏", 1920.5), (screen.diyName, screen.wpfScreenWidth));

            // Switches to the "1" schema, whose seed marks project1 as current. Clearing every
            // isCurrent flag makes getCurrent return null.
            SQLiteHelper.connectionString = "data source=" + TestDb.create("1");
            Assert.Equal("project1", new MyprojectBll().getCurrent().name);
            SQLiteHelper.ExecuteNonQuery("update myproject set isCurrent=0", null);
            Assert.Null(new MyprojectBll().getCurrent());
        }

        [Fact]
        public void fillModel_converts_sqlite_values()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("isButtonAudioEnabled", typeof(long));
            dt.Columns.Add("screenWidth", typeof(long));
            dt.Columns.Add("screenHeight", typeof(object));
            dt.Columns.Add("unknownColumn", typeof(string));
            dt.Rows.Add(1L, 1920L, System.DBNull.Value, "x");

            Cfg cfg = DataToEntity<Cfg>.FillModel(dt.Rows[0]);
            // A long 1 becomes true, a long 1920 an int, DBNull the default 0, an unknown column
            // is ignored, and a property without a column stays null.
            Assert.Equal((true, 1920, 0, null), (cfg.isButtonAudioEnabled, cfg.screenWidth, cfg.screenHeight, cfg.buttonAudiouUrl));
        }
    }
}
