using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bll;
using Dal;
using Model;
using Model.dto;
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
            Assert.Equal((0, 1), (cfg.parity, cfg.stopBits));
            cfg.name = "COM3";
            cfg.baudRate = 115200;
            cfg.isEnabled = true;
            bll.update(cfg);

            CfgSerialPort read = bll.get(1);
            Assert.Equal(("COM3", 115200, 8, true, false), (read.name, read.baudRate, read.dataBit, read.isEnabled, read.isHex));
        }

        [Fact]
        public void dPage_paging_order_count_and_filter()
        {
            TestDb.useProject(@"
                insert into dPage(id,name,parentId,idx,createTime,cListKeywords,cListAllWords) values
                (10,'a',5,3,'2020-01-03','新闻',''),(11,'b',5,1,'2020-01-01','',''),
                (12,'c',5,2,'2020-01-02','','展览 新闻'),(13,'d',6,1,'2020-01-09','新闻','');");
            DPageBll bll = new DPageBll();

            Assert.Equal(new[] { "b", "c" }, bll.getNextPage(1, 2, 5, 2).Select(p => p.name));
            Assert.Equal(new[] { "a" }, bll.getNextPage(2, 2, 5, 2).Select(p => p.name));
            Assert.Empty(bll.getNextPage(3, 2, 5, 2));
            Assert.Equal(new[] { "a", "c", "b" }, bll.getNextPage(1, 10, 5, 1).Select(p => p.name));
            Assert.Equal(2, bll.getPageCount(2, 5));
            Assert.Equal(0, bll.getPageCount(2, 7));

            PageQueryString query = new PageQueryString { keywords = "新闻" };
            Assert.Equal(new[] { "c", "a" }, bll.getNextPage(1, 10, 5, 2, query).Select(p => p.name));
            Assert.Equal(1, bll.getPageCount(2, 5, query));
            Assert.Equal(2, bll.getPageCount(2, 5, new PageQueryString()));
            Assert.Equal("首页", bll.get(1).name);
        }

        [Fact]
        public void dControlEvent_lookup_insert_update()
        {
            TestDb.useProject();
            DControlEventBll bll = new DControlEventBll();
            bll.insert(new DControlEvent { dControlId = 3, screenCfgId = 1, videoPositionSeconds = 12, linkToPageId = 4, messageCode = "playVideo" });
            bll.insert(new DControlEvent { dControlId = 3, screenCfgId = 2, videoPositionSeconds = 12, linkToPageId = 8 });

            DControlEvent found = bll.getByDControlIdScreenCfgIdVideoPositionSeconds(3, 1, 12);
            Assert.Equal((4, "playVideo"), (found.linkToPageId, found.messageCode));
            Assert.Null(bll.getByDControlIdScreenCfgIdVideoPositionSeconds(3, 1, 13));

            found.isDialogLink = true;
            found.messageCodeOut = "AA";
            bll.update(found);
            DControlEvent read = bll.getByDControlIdScreenCfgIdVideoPositionSeconds(3, 1, 12);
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
            Assert.Equal(new[] { "左框", "右框" }, new DControlBll().getAllCFrame().Select(c => c.content));
            Assert.Equal((300, true), (new CListTemplateBll().get(7).templateWidth, new CListTemplateBll().get(7).isShowTitle));
            Assert.Null(new CListTemplateBll().get(1));
            ScreenCfg screen = new ScreenCfgBll().findAll().Last();
            Assert.Equal(("主屏", 1920.5), (screen.diyName, screen.wpfScreenWidth));

            SQLiteHelper.connectionString = "data source=" + TestDb.create("1");
            Assert.Equal("project1", new MyprojectBll().getCurrent().name);
            SQLiteHelper.ExecuteNonQuery("update myproject set isCurrent=0", null);
            Assert.Null(new MyprojectBll().getCurrent());
        }

        [Fact]
        public void cfg2_uses_connectionString_reg()
        {
            TestDb.useProject();
            SQLiteHelper.connectionString_reg = "data source=" + TestDb.create("1");
            Cfg2Bll bll = new Cfg2Bll();
            Cfg2 cfg2 = bll.get(1);
            cfg2.sd = 20000;
            cfg2.cd = 20000;
            cfg2.ld = 20030;
            cfg2.rg1 = "abc";
            cfg2.validateCode = "code";
            bll.update(cfg2);

            Cfg2 read = bll.get(1);
            Assert.Equal((20000, 20000, 20030, "abc", "code"), (read.sd, read.cd, read.ld, read.rg1, read.validateCode));
        }

        [Fact]
        public void tables_findAll_fields_batch_and_scalar()
        {
            string template = TestDb.create("showbox", "create index ix_dPage_parent on dPage(parentId);");
            string project = TestDb.create("showbox", "drop table storageVideo; create table cfgBigScreen2(id INTEGER);");
            string conn = "data source=" + project;
            TablesBll bll = new TablesBll();

            List<string> names = bll.findAll("data source=" + template).Select(t => t.tbl_name).ToList();
            Assert.Equal(names.Distinct().Count(), names.Count);
            Assert.DoesNotContain("sqlite_sequence", names);
            Assert.Contains("dPage", names);

            Fields id = bll.getFields("cfgUdp", conn).Single(f => f.name == "id");
            Fields port = bll.getFields("cfgUdp", conn).Single(f => f.name == "port");
            Assert.Equal((true, "INTEGER", null), (id.pk, id.type, id.dflt_value));
            Assert.Equal((false, false, "0"), (port.pk, port.notnull, port.dflt_value));

            Tables video = bll.findAll("data source=" + template).Single(t => t.tbl_name == "storageVideo");
            bll.executeSql("ATTACH DATABASE '" + template + "' as showbox_source;" + video.sql + ";" +
                "insert into storageVideo select * from showbox_source.storageVideo;DETACH DATABASE showbox_source;", conn);
            Assert.Equal(1, bll.executeScalar("select count(*) from sqlite_master where name='storageVideo'", conn));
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
            Assert.Equal((true, 1920, 0, null), (cfg.isButtonAudioEnabled, cfg.screenWidth, cfg.screenHeight, cfg.buttonAudiouUrl));
            Assert.Empty(DataToEntity<Cfg>.FillModelList(null));
        }
    }
}
