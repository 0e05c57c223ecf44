/*
 * Holds the SQLite plugin's settings: the database file path, the backup folder and two backup day
 * counts. The constructor sets their defaults, and each value has a plain read/write property.
 */
using System;
using System.IO;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.DB.SQLite
{
	/// <summary>
	/// Derives from MarshalByRefObject, so an instance passed across application domains is reached
	/// through a proxy.
	/// </summary>
	public class Options : MarshalByRefObject
	{
		private string mDatabaseFile, mBackupDirectory;
		private int mBackupDaysLimit, mBackupDaysInterval;
		
		public Options()
		{
			mDatabaseFile = Path.Combine(AppOptions.CommonData, "userbase.sqlite.db");
			// The backup folder starts as the database file's folder; a later change to
			// DatabaseFile does not move it.
			mBackupDirectory = Path.GetDirectoryName(mDatabaseFile);
			mBackupDaysLimit = 62;
			mBackupDaysInterval = 7;
		}

		public string DatabaseFile {
			get { return mDatabaseFile; }
			set { mDatabaseFile = value; }
		}

		public string BackupDirectory {
			get { return mBackupDirectory; }
			set { mBackupDirectory = value; }
		}

		public int BackupDaysLimit {
			get { return mBackupDaysLimit; }
			set { mBackupDaysLimit = value; }
		}
		
		public int BackupDaysInterval {
			get { return mBackupDaysInterval; }
			set { mBackupDaysInterval = value; }
		}
	}
}
