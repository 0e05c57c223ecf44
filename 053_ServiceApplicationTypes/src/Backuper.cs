/*
 * Makes gzip-compressed, timestamped copies of a file in a folder and deletes old ones. Process
 * first calls CleanupFiles, which deletes copies older than deleteInterval and returns the newest
 * copy's timestamp. BackupFile writes a new copy only if that timestamp plus backupInterval has
 * already passed.
 */
using System;
using System.IO;

namespace ServiceApplication.Types
{
	public class Backuper
	{
		#region Methods

		public static void Process(string filename, string outputDir, TimeSpan deleteInterval, TimeSpan backupInterval)
		{
			if(!File.Exists(filename))
				throw new FileNotFoundException("Резервируемый файл не найден", filename);

			string shortName = Path.GetFileNameWithoutExtension(filename).Trim();
			// New copies are named with this format, and old copies are parsed with it, so it must
			// match the digit layout of the regex in CleanupFiles.
			string format = "yyyy-MM-dd HH-mm-ss";
			DateTime lastBackup = CleanupFiles(outputDir, deleteInterval, shortName, format);

			// With no earlier copy, lastBackup is DateTime.MinValue, so a copy is always made.
			if (lastBackup.Add(backupInterval) < DateTime.Now)
				BackupFile(filename, outputDir, shortName, format);
		}

		private static void BackupFile(string sourceFileName, string outputDir, string shortName, string format)
		{
			using (FileStream inputFile = File.OpenRead(sourceFileName))
			using(FileStream outputFile = File.OpenWrite(Path.Combine(outputDir, string.Format("{0} {1}.gz", shortName, DateTime.Now.ToString(format)))))
				using (System.IO.Compression.GZipStream compressedFile = new System.IO.Compression.GZipStream(outputFile, System.IO.Compression.CompressionMode.Compress))
				{
					int bytesRead;
					const int size = 512 * 1024;
					byte[] data = new byte[size];
					do
					{
						// копируем файл порциями
						bytesRead = inputFile.Read(data, 0, size);
						compressedFile.Write(data, 0, bytesRead);
					} while (bytesRead == size);
				}
		}

		private static DateTime CleanupFiles(string outputDir, TimeSpan deleteInterval, string shortName, string format)
		{
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\d\d\d\d-\d\d-\d\d \d\d-\d\d-\d\d");

			DirectoryInfo outputDirectory = new DirectoryInfo(outputDir);
			if (!outputDirectory.Exists)
				outputDirectory = Directory.CreateDirectory(outputDir);

			// The prefix pattern can also pick up other files that start with shortName; only
			// names containing a stamp that parses are used.
			FileInfo[] files = outputDirectory.GetFiles(shortName + "*.*");

			DateTime lastBackup = DateTime.MinValue;
			foreach (FileInfo fi in files)
			{
				if (regex.IsMatch(Path.GetFileNameWithoutExtension(fi.FullName)))
				{
					System.Text.RegularExpressions.Match match = regex.Match(Path.GetFileNameWithoutExtension(fi.FullName));
					DateTime dt;
					if (DateTime.TryParseExact(match.Value, format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out dt))
					{
						if (dt > lastBackup)
							lastBackup = dt;
						// A copy is deleted once deleteInterval has passed since its stamp, but it
						// has already counted toward lastBackup.
						if(dt.Add(deleteInterval) < DateTime.Now)
							fi.Delete();
					}
				}
			}
			return lastBackup;
		}

		#endregion
	}
}
