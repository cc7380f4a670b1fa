/*
 * After installation, points the SQLite helper at the database in the install directory and loads
 * configuration record 1. It stamps that record with today's day number, an end day, a fresh
 * random id and a validation code derived from these, then saves it.
 */
using System;
using System.Configuration.Install;
using System.ComponentModel;

namespace AfterSetupApp
{
    [RunInstaller(true)]
    public class Installer1 : Installer
    {
        Bll.Cfg2Bll cfg2Bll = new Bll.Cfg2Bll();
        private System.ComponentModel.IContainer components = null;
        public Installer1()
        {
            InitializeComponent();

            this.AfterInstall += new System.Configuration.Install.InstallEventHandler(this_AfterInstall);

        }
        private void this_AfterInstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {
            String targetdir = this.Context.Parameters["targetdir"].ToString();
            // This must run before get(1) so the read hits the installed database; targetdir must
            // end with a path separator.
            Dal.SQLiteHelper.connectionString_reg = "data source=" + targetdir + "1.db";
            Model.Cfg2 cfg2 = this.cfg2Bll.get(1);

            TimeSpan ts = DateTime.Now - DateTime.Parse("1970-1-1");
            // Whole days since 1970-01-01 by local clock, rounded down.
            int intToday = (int)Math.Floor(ts.TotalDays);
            cfg2.sd = intToday;
            cfg2.cd = cfg2.sd;
            // End day is today plus freeDays.
            cfg2.ld = intToday + Common.Data.Params.freeDays;
            cfg2.rg1 = Guid.NewGuid().ToString("N");
            // Generated last, after every field it may read is set.
            String validateCode = Common.util.RegCodeUtil.generateValidateCode(cfg2);
            cfg2.validateCode = validateCode;
            cfg2 = this.cfg2Bll.update(cfg2);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
