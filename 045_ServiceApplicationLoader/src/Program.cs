/*
 * Runs the application inside an AppDomain named after the product. The first pass creates that
 * domain and executes the same executable in it, and the second pass, finding itself in that
 * domain, starts the program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Core;
using System.Globalization;
using System.Runtime.Remoting;
using System.IO;

namespace ServiceApplication.Loader
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                StartProgramInDomain();
            }
            catch (Exception ex)
            {
                // Any exception from either pass ends up here, shown in a dialog and written with
                // its stack trace to the console.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }

        }

        static void StartProgramInDomain()
        {

            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.EnableVisualStyles();
            new Guid("{BBFBDE8F-532F-438a-A706-D5F2D3B040F1}");
            var installed = CultureInfo.InstalledUICulture;
            var cur = Thread.CurrentThread.CurrentCulture;
            var ui = Thread.CurrentThread.CurrentUICulture;
            // UI resources then follow the thread's formatting culture rather than its former UI
            // culture.
            Thread.CurrentThread.CurrentUICulture = cur;
            var imagePath = System.Windows.Forms.Application.ExecutablePath;
            var appPath = Path.GetDirectoryName(imagePath);

            var progName = System.Windows.Forms.Application.ProductName;
            var domainName = AppDomain.CurrentDomain.FriendlyName;
            // True only inside the domain created below, because CreateDomain is given progName as
            // its friendly name.
            if (domainName == progName)
            {
                ProgramRunner.Run();
            }
            else
            {
                AppDomainSetup setup = new AppDomainSetup();
                setup.ApplicationName = progName;
                setup.ApplicationBase = appPath;
                var subDirs = GetSubDirs(appPath);
                setup.PrivateBinPath = string.Empty;
                foreach (string sd in subDirs)
                {
                    // Substring keeps only the part below appPath, so a folder such as
                    // appPath\lib\x86 is skipped in a 64-bit process, where IntPtr.Size is 8, and
                    // x64 folders are skipped in a 32-bit one.
                    if (sd.Substring(appPath.Length).Contains("x86") && (IntPtr.Size != 4))
                        continue;
                    if (sd.Substring(appPath.Length).Contains("x64") && (IntPtr.Size != 8))
                        continue;
                    // Full paths are joined, each followed by a semicolon, so the new domain can
                    // probe these folders for assemblies.
                    setup.PrivateBinPath += sd + ";";
                }
                var ev = new System.Security.Policy.Evidence(AppDomain.CurrentDomain.Evidence);
                ev.AddAssembly("(some assembly)");
                ev.AddHost("(some host)");
                AppDomain appDomain = AppDomain.CreateDomain(progName, ev, setup);
                // Runs the executable's entry point again inside the new domain and blocks until
                // it returns.
                appDomain.ExecuteAssembly(imagePath);
            }
        }

        /// <summary>
        /// Returns every descendant folder of path, depth first: the direct children come first,
        /// then each child's own descendants; a folder with no subfolders gives an empty array.
        /// </summary>
        static string[] GetSubDirs(string path)
        {
            List<string> list = new List<string>();
            var dirs = Directory.GetDirectories(path);
            list.AddRange(dirs);
            foreach (var dir in dirs)
                list.AddRange(GetSubDirs(dir));
            return list.ToArray();
        }
    }
}
