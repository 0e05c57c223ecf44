/*
 * Builds the per-user roaming, per-user local and machine-wide folder paths for the product. It
 * picks one of them as the options folder, caches it and creates it. It also offers helpers to
 * open a path with the system shell, detect a Unix host and format a version string. DataDir
 * chooses the folder by checking which marker files exist. EmailsTempDir is built on DataDir, so
 * the first read of either fixes the folder for the rest of the process.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Опции приложения
    /// </summary>
    public static class AppOptions
    {
        // папка с компанией для конкретного пользователя
        public static string RoamingData
        {
            get
            {
                string result;
                // Each of the three folder properties is recomputed on every read: the special
                // folder, then Application.CompanyName, then Application.ProductName.
                result = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                result = Path.Combine(result, Application.CompanyName);
                result = Path.Combine(result, Application.ProductName);
                return result;
            }
        }

        // папка с компанией для конкретного пользователя на этом компьютере
        public static string LocalData
        {
            get
            {
                string result;
                result = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                result = Path.Combine(result, Application.CompanyName);
                result = Path.Combine(result, Application.ProductName);
                return result;
            }
        }

        // папка с компанией общая на этом компьютере (для всех пользователей)
        public static string CommonData
        {
            get
            {
                string result;
                result = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                result = Path.Combine(result, Application.CompanyName);
                result = Path.Combine(result, Application.ProductName);
                return result;
            }
        }

        public static string RoamingDataFile
        {
            get
            {
                string result;
                // All three marker files sit in CommonData. DataDir only tests whether they exist,
                // so their contents are never read here.
                result = Path.Combine(CommonData, "appdata");
                return result;
            }
        }

        public static string LocalDataFile
        {
            get
            {
                string result;
                result = Path.Combine(CommonData, "localappdata");
                return result;
            }
        }

        public static string CommonDataFile
        {
            get
            {
                string result;
                result = Path.Combine(CommonData, "commonappdata");
                return result;
            }
        }

        private static string mDataDir = string.Empty;

        /// <summary>
        /// Здесь хранятся опции приложения
        /// </summary>
        public static string DataDir
        {
            get
            {
                // The folder is computed once: after a non-empty path is stored, later reads
                // return it without checking the marker files again.
                if (string.IsNullOrEmpty(mDataDir))
                {
                    bool bLocal = File.Exists(LocalDataFile);
                    bool bRoaming = File.Exists(RoamingDataFile);
                    bool bCommon = File.Exists(CommonDataFile);
                    // On Unix the shared marker is ignored, so a lone commonappdata file counts as
                    // no marker and the local folder is used.
                    if (IsUnix) bCommon = false;
                    string path = string.Empty;
                    // With no marker, or two or more, the result falls back to LocalData. Exactly
                    // one marker selects its own folder. Example: on Windows with only
                    // commonappdata present the result is CommonData; with localappdata and
                    // appdata both present it is LocalData.
                    if ((bLocal && bRoaming) ||
                        (bLocal && bCommon) ||
                        (bRoaming && bCommon) ||
                        (!bLocal && !bCommon && !bRoaming))
                    {
                        path = LocalData;
                    }
                    else
                    {
                        if (bLocal) path = LocalData;
                        if (bRoaming) path = RoamingData;
                        if (bCommon) path = CommonData;
                    }
                    // гарантия, что папка будет
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                    mDataDir = path;
                }
                return mDataDir;
            }
        }

        /// <summary>
        /// Директория с письмами
        /// </summary>
        public static string EmailsTempDir
        {
            get
            {
                return Path.Combine(DataDir, "Emails");
            }
        }

        /// <summary>
        /// Система - UNIX - вероятно
        /// </summary>
        /// <summary>
        /// Открывает документ, папку или ссылку программой системы. Mono не передаёт такой запуск
        /// в xdg-open, поэтому на Unix он вызывается явно.
        /// </summary>
        public static System.Diagnostics.Process OpenWithShell(string path)
        {
            if (IsUnix)
            {
                // The path is wrapped in double quotes, and any quote inside it is escaped with a
                // backslash, so a path with spaces reaches xdg-open as one argument.
                return System.Diagnostics.Process.Start("xdg-open", "\"" + path.Replace("\"", "\\\"") + "\"");
            }
            return System.Diagnostics.Process.Start(path);
        }

        public static bool IsUnix
        {
            get
            {
                bool result = false;
                // True only when the lower-cased OS version string contains "unix"; any other
                // platform text gives false.
                if (Environment.OSVersion.VersionString.ToLower().Contains("unix")) result = true;
                return result;
            }
        }

        /// <summary>
        /// Получение номера версии
        /// </summary>
        /// <returns>номер версии</returns>
        public static string GetVersion()
        {
            DateTime compileTime = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Local);
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            // Build is counted as days from the base date and Revision as two-second steps.
            // Example: Build 100 and Revision 3600 give 100 days plus 7200 seconds, that is two
            // hours past midnight.
            compileTime = compileTime.AddDays(version.Build).AddSeconds(version.Revision * 2);
            // One hour is added when the current moment, not the build moment, falls in daylight
            // saving time for this year.
            if (TimeZone.IsDaylightSavingTime(DateTime.Now, TimeZone.CurrentTimeZone.GetDaylightChanges(DateTime.Now.Year)))
            {
                compileTime = compileTime.AddHours(1);
            }
            // The result has three lines: the product version, the computed date as day, month
            // name and year followed by "г.", and the current UI culture name.
            string result = string.Format("{0}\n{1:d MMMM yyyy г.}", Application.ProductVersion, compileTime);
            result += string.Format("\n{0}", Thread.CurrentThread.CurrentUICulture);
            return result;
        }
    }
}
