/*
 * Holds the shared settings and device handles for one check run: who checked and approved it,
 * where, the medium, the method and the date, the ambient conditions, the hold time, and the
 * controller, measurers, contact tester and switcher to drive. Besides its plain properties it
 * guards five resources with one-slot semaphores. A caller must get true from a Wait method before
 * using a resource and must call the matching Release exactly once afterwards. Each successful
 * Wait records the caller's label, so a failed attempt can report who holds the resource.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Types;

namespace ServiceApplication.Check.Common
{
	/// <summary>
	/// Derives from MarshalByRefObject, so code in another application domain works on this one
	/// instance through a proxy rather than a copy, and the lock state and settings stay shared.
	/// </summary>
	public class CheckStateData : MarshalByRefObject
	{
		public Guid CheckerNameId { get { return mCheckerNameId; } set { mCheckerNameId = value; } }
		public string CheckerNameValue { get { return mCheckerNameValue; } set { mCheckerNameValue = value; } }
		public Guid CheckerJobId { get { return mCheckerJobId; } set { mCheckerJobId = value; } }
		public string CheckerJobValue { get { return mCheckerJobValue; } set { mCheckerJobValue = value; } }
		public Guid DirectorNameId { get { return mDirectorNameId; } set { mDirectorNameId = value; } }
		public string DirectorNameValue { get { return mDirectorNameValue; } set { mDirectorNameValue = value; } }
		public Guid DirectorJobId { get { return mDirectorJobId; } set { mDirectorJobId = value; } }
		public string DirectorJobValue { get { return mDirectorJobValue; } set { mDirectorJobValue = value; } }
		public Guid CheckSiteId { get { return mCheckSiteId; } set { mCheckSiteId = value; } }
		public string CheckSiteValue { get { return mCheckSiteValue; } set { mCheckSiteValue = value; } }
		/// <summary>
		/// Has no setter, so the list created in the constructor is the only one and is never null;
		/// callers add or remove names on it in place.
		/// </summary>
		public List<string> CheckedObjectNames { get { return mCheckedObjectNames; } }
		public int ReadyDelay { get { return mReadyDelay; } set { mReadyDelay = value; } }
		public bool Autocheck { get { return mAutocheck; } set { mAutocheck = value; } }

		/// <summary>
		/// The six device handles start as null and return null until a caller assigns them.
		/// </summary>
		public IDeviceController InputSignalController { get { return mInputSignalController; } set { mInputSignalController = value; } }
		public IDeviceMeasuring InputSignalMeasurer { get { return mInputSignalMeasurer; } set { mInputSignalMeasurer = value; } }
		public IDeviceMeasuring OutputSignalMeasurer { get { return mOutputSignalMeasurer; } set { mOutputSignalMeasurer = value; } }
		public IDeviceMeasuring AmbientConditionsMeasurer { get { return mAmbientConditionsMeasurer; } set { mAmbientConditionsMeasurer = value; } }
		public IContactTester ContactTester { get { return mContactTester; } set { mContactTester = value; } }
		public ISwitch Switcher { get { return mSwitcher; } set { mSwitcher = value; } }
		
		public double Temperature { get { return mTemperature; } set { mTemperature = value; } }
		public double AtmosphericPressure { get { return mAtmosphericPressure; } set { mAtmosphericPressure = value; } }
		public double Humidity { get { return mHumidity; } set { mHumidity = value; } }

		public Guid MediumId { get { return mMediumId; } set { mMediumId = value; } }
		public string MediumValue { get { return mMediumValue; } set { mMediumValue = value; } }
		public CheckMethod CheckMethod { get { return mCheckMethod; } set { mCheckMethod = value; } }
		public DateTime CheckDate { get { return mCheckDate; } set { mCheckDate = value; } }
		public bool UseGammaK { get { return mUseGammaK; } set { mUseGammaK = value; } }
		
		/// <summary>
		/// Gives every id and text field a non-null starting value, so the string properties can be
		/// read before any selection is made. CheckDate is read from the local clock once, here, so
		/// a reused instance keeps the construction time until it is reassigned.
		/// </summary>
		public CheckStateData()
		{
			mCheckerNameId = Guid.Empty;
			mCheckerNameValue = string.Empty;
			mCheckerJobId = Guid.Empty;
			mCheckerJobValue = string.Empty;
			mDirectorNameId = Guid.Empty;
			mDirectorNameValue = string.Empty;
			mDirectorJobId = Guid.Empty;
			mDirectorJobValue = string.Empty;
			mCheckSiteId = Guid.Empty;
			mCheckSiteValue = string.Empty;
			mCheckedObjectNames = new List<string>();

			mInputSignalController = null;
			mInputSignalMeasurer = null;
			mOutputSignalMeasurer = null;
			mAmbientConditionsMeasurer = null;
			mContactTester = null;
			mSwitcher = null;

			// Temperature, AtmosphericPressure and Humidity return these values until a caller
			// assigns them.
			mTemperature = 20.0;
			mAtmosphericPressure = 760.0;
			mHumidity = 50.0;

			mMediumId = Guid.Empty;
			mMediumValue = string.Empty;
			mCheckMethod = CheckMethod.ByStandart;
			mCheckDate = System.DateTime.Now;
			mUseGammaK = true;
			mAutocheck = false;
			mReadyDelay = 10; // default 10 sec
			mShowBlocks = false;
		}

		/// <summary>
		/// Tries to take the switch lock, waiting up to millisecondsTimeout (Timeout.Infinite waits
		/// forever, 0 only tests). On success it stores whoLock as the holder and returns true; the
		/// caller then owns the lock and must call ReleaseSwitch. On timeout it returns false
		/// without taking the lock. The other Wait methods follow the same steps for their own
		/// semaphore and label.
		/// </summary>
		public bool WaitSwitch(int millisecondsTimeout, string whoLock)
		{
			if (mLockSemSwitch.WaitOne(millisecondsTimeout, false)) {
				mLockDescriptionSwitch = whoLock;
				return true;
			}
			// MessageBox.Show blocks the calling thread until the user closes the box, so when
			// mShowBlocks is set, a failed Wait returns only after that.
			if (mShowBlocks) {
				string ss = string.Format("Внимание, блокировка не удалась в {0}\nРесурс заблокирован в {1}", whoLock, mLockDescriptionSwitch);
				MessageBox.Show(ss, "Блокировка ресурса", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			return false;
		}

		/// <summary>
		/// Frees the switch lock and resets the holder label. It returns the count before release,
		/// which is 0 for a held lock. Calling it while the lock is free would exceed the maximum
		/// count of 1, and Semaphore.Release then throws SemaphoreFullException, so each call must
		/// pair with one successful WaitSwitch.
		/// </summary>
		public int ReleaseSwitch()
		{
			int re = mLockSemSwitch.Release();
			mLockDescriptionSwitch = "nobody";
			return re;
		}

		public bool WaitController(int millisecondsTimeout, string whoLock)
		{
			if (mLockSemController.WaitOne(millisecondsTimeout, false)) {
				mLockDescriptionController = whoLock;
				return true;
			}
			if (mShowBlocks) {
				string ss = string.Format("Внимание, блокировка не удалась в {0}\nРесурс заблокирован в {1}", whoLock, mLockDescriptionController);
				MessageBox.Show(ss, "Блокировка ресурса", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			return false;
		}

		public int ReleaseController()
		{
			int re = mLockSemController.Release();
			mLockDescriptionController = "nobody";
			return re;
		}

		public bool WaitPressureMeasurer(int millisecondsTimeout, string whoLock)
		{
			if (mLockSemPressureMeasurer.WaitOne(millisecondsTimeout, false)) {
				mLockDescriptionPressureMeasurer = whoLock;
				return true;
			}
			if (mShowBlocks) {
				string ss = string.Format("Внимание, блокировка не удалась в {0}\nРесурс заблокирован в {1}", whoLock, mLockDescriptionPressureMeasurer);
				MessageBox.Show(ss, "Блокировка ресурса", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			return false;
		}

		public int ReleasePressureMeasurer()
		{
			int re = mLockSemPressureMeasurer.Release();
			mLockDescriptionPressureMeasurer = "nobody";
			return re;
		}

		public bool WaitElectricMeasurer(int millisecondsTimeout, string whoLock)
		{
			if (mLockSemElectricMeasurer.WaitOne(millisecondsTimeout, false)) {
				mLockDescriptionElectricMeasurer = whoLock;
				return true;
			}
			if (mShowBlocks) {
				string ss = string.Format("Внимание, блокировка не удалась в {0}\nРесурс заблокирован в {1}", whoLock, mLockDescriptionElectricMeasurer);
				MessageBox.Show(ss, "Блокировка ресурса", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			return false;
		}

		public int ReleaseElectricMeasurer()
		{
			int re = mLockSemElectricMeasurer.Release();
			mLockDescriptionElectricMeasurer = "nobody";
			return re;
		}

		public bool WaitContacts(int millisecondsTimeout, string whoLock)
		{
			if (mLockSemContacts.WaitOne(millisecondsTimeout, false)) {
				mLockDescriptionContacts = whoLock;
				return true;
			}
			if (mShowBlocks) {
				string ss = string.Format("Внимание, блокировка не удалась в {0}\nРесурс заблокирован в {1}", whoLock, mLockDescriptionContacts);
				MessageBox.Show(ss, "Блокировка ресурса", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			return false;
		}

		public int ReleaseContacts()
		{
			int re = mLockSemContacts.Release();
			mLockDescriptionContacts = "nobody";
			return re;
		}

		/// <summary>
		/// Each semaphore starts with one free slot and a maximum of one, so it acts as a
		/// mutual-exclusion lock. Unlike a Mutex it has no owning thread, so a lock taken on one
		/// thread may be released on another.
		/// </summary>
		private Semaphore mLockSemSwitch = new Semaphore(1, 1);
		private Semaphore mLockSemController = new Semaphore(1, 1);
		private Semaphore mLockSemPressureMeasurer = new Semaphore(1, 1);
		private Semaphore mLockSemElectricMeasurer = new Semaphore(1, 1);
		private Semaphore mLockSemContacts = new Semaphore(1, 1);

		private Guid mCheckerNameId;
		private string mCheckerNameValue;
		private Guid mCheckerJobId;
		private string mCheckerJobValue;

		private Guid mDirectorNameId;
		private string mDirectorNameValue;
		private Guid mDirectorJobId;
		private string mDirectorJobValue;
		
		private Guid mCheckSiteId; // Место поверки
		private string mCheckSiteValue;
		private List<string> mCheckedObjectNames; // Список проверяемых датчиков для соответствующего свидетельства
		
		private IDeviceController mInputSignalController;
		private IDeviceMeasuring mInputSignalMeasurer;
		private IDeviceMeasuring mOutputSignalMeasurer;
		private IDeviceMeasuring mAmbientConditionsMeasurer;
		private IContactTester mContactTester;
		private ISwitch mSwitcher;

        private double mTemperature;           // Температура окружающей среды
        private double mAtmosphericPressure;   // Атмосферное давление
        private double mHumidity;              // Влажность

		private Guid mMediumId;
		private string mMediumValue;
		private CheckMethod mCheckMethod;  // Метод поверки
		private DateTime mCheckDate;       // Дата поверки
        private bool mUseGammaK;           // Использовать поправку K=(tist-t0+20)/40 
		private int mReadyDelay;           // Время выдержки (пуск генератора -> снятие количественных данных) ( в секундах )
		private bool mAutocheck;           // Автоматическое продолжение после выдержки
        private bool mShowBlocks;

		/// <summary>
		/// Holder labels are written on a successful Wait and reset on Release. They start as null,
		/// and string.Format prints null as empty, so a failure report before the first Wait shows
		/// no holder.
		/// </summary>
		private string mLockDescriptionSwitch;
		private string mLockDescriptionController;
		private string mLockDescriptionPressureMeasurer;
		private string mLockDescriptionElectricMeasurer;
		private string mLockDescriptionContacts;
	}
}
