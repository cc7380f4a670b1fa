/*
 * Runs the built example program under mono against a fresh database from the "1" schema, then
 * reads row 1 back through Cfg2Bll to check what the program wrote. examplePath finds the program
 * by walking up to the solution folder and reusing this build's configuration. Mono must be on the
 * PATH, and the example must already be built.
 */
using System;
using System.Diagnostics;
using System.IO;
using Bll;
using Common.Data;
using Common.util;
using Dal;
using Model;
using Xunit;

namespace ShowBox.Tests
{
    public class AfterSetupTests
    {
        //仓库根目录下，与本测试同一配置（Debug/Release）构建的示例程序
        private static string examplePath()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            // A base directory ending in bin/Release/<framework>/ gives "Release", so the example
            // from the same configuration is chosen.
            string configuration = dir.Parent.Name;
            while (!File.Exists(Path.Combine(dir.FullName, "ShowBox.sln"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, "003_AfterSetupApp", "example", "bin", configuration, "net48", "AfterSetupExample.exe");
        }

        [Fact]
        public void afterInstall_under_mono_fills_cfg2()
        {
            string dbFile = TestDb.create("1");
            string targetdir = Path.GetDirectoryName(dbFile) + Path.DirectorySeparatorChar;
            File.Move(dbFile, targetdir + "1.db");
            // Both the exe path and the whole /targetdir= switch are quoted so that paths with
            // spaces stay single arguments.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + examplePath() + "\" \"/targetdir=" + targetdir + "\"");
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process process = Process.Start(start))
            {
                // The combined output becomes the assertion message, so a non-zero exit shows what
                // the program printed.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, output);
            }

            SQLiteHelper.connectionString_reg = "data source=" + targetdir + "1.db";
            Cfg2 cfg2 = new Cfg2Bll().get(1);
            // Counts whole days since the epoch date, rounded down, so midday of day 3 gives 3.
            int today = (int)Math.Floor((DateTime.Now - DateTime.Parse("1970-1-1")).TotalDays);
            Assert.Equal((today, today, Params.freeDays, 32), (cfg2.sd, cfg2.cd, cfg2.ld - cfg2.sd, cfg2.rg1.Length));
            Assert.Equal(RegCodeUtil.generateValidateCode(cfg2), cfg2.validateCode);
        }
    }
}
