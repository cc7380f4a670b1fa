using System;
using System.Collections;
using System.Configuration.Install;
using System.Reflection;

namespace AfterSetupExample
{
    /// <summary>
    /// Does the part of the installer host (the Windows Installer) and no more: it creates
    /// Installer1 with the command line as its Context (/targetdir=&lt;install folder&gt;/) and
    /// raises the install steps in the host's order. Mono's InstallContext keeps the "/" in the
    /// names it parses, so the /name=value arguments are put into Parameters here. Mono's Installer.Install is empty, so the
    /// After* steps come from the protected On* methods, as Mono's installutil calls them.
    /// Usage: mono AfterSetupExample.exe /targetdir=&lt;folder&gt;/
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            AfterSetupApp.Installer1 installer = new AfterSetupApp.Installer1();
            installer.Context = new InstallContext(null, new string[0]);
            foreach (string arg in args)
            {
                string[] pair = arg.TrimStart('/', '-').Split(new[] { '=' }, 2);
                installer.Context.Parameters[pair[0]] = pair.Length > 1 ? pair[1] : "true";
            }
            IDictionary savedState = new Hashtable();

            raise(installer, "OnBeforeInstall", savedState);
            installer.Install(savedState);
            raise(installer, "OnAfterInstall", savedState);
            Console.WriteLine("AfterInstall done: " + installer.Context.Parameters["targetdir"] + "1.db");
            return 0;
        }

        private static void raise(Installer installer, string step, IDictionary savedState)
        {
            MethodInfo method = typeof(Installer).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic);
            method.Invoke(installer, new object[] { savedState });
        }
    }
}
