/*
 * Keeps one process-wide table of progress and message entries keyed by Guid and mirrors it onto a
 * Windows Forms StatusStrip. Guid.Empty is the shared default key; other keys are per panel. Each
 * Show, SetProgress and SetMessage overload builds a partly filled StatusData and passes it to
 * AddStatus, which merges it into the table. A timer calls Clean every second to drop expired or
 * flagged entries, and Sync copies the table to rebuild the strip items. After construction, every
 * table access runs inside a lock on mLocker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using Timer = System.Threading.Timer;

namespace ServiceApplication.Core {
    public class Statuses : IDisposable {
        #region Instance

        /// <summary>
        /// Holder whose static initializer creates the single Statuses instance; the runtime runs
        /// it once.
        /// </summary>
        private sealed class StatusesCreator {
            private static readonly Statuses mInstance = new Statuses();

            public static Statuses Instance {
                get { return mInstance; }
            }
        }

        /// <summary>
        /// Seeds a Guid.Empty entry with no fields set and starts Clean after 2000 ms, then every
        /// 1000 ms. That entry keeps the default 30-second lifetime, so Clean can drop it;
        /// AddStatus re-adds it later.
        /// </summary>
        protected Statuses() {
            mStatuses = new Dictionary<Guid, StatusData>();
            mStatuses.Add(Guid.Empty, new StatusData());
            mLocker = new object();
            mTimer = new Timer(Clean, null, 2000, 1000);
        }

        /// <summary>
        /// The -1/-1 change stops further Clean callbacks but leaves the table untouched.
        /// </summary>
        public void Dispose() {
            mTimer.Change(-1, -1);
        }

        public static Statuses Instance {
            get { return StatusesCreator.Instance; }
        }

        #endregion
        #region Fields

        private Dictionary<Guid, StatusData> mStatuses;
        private object mLocker;
        private Timer mTimer;

        #endregion
        #region Common Functions

        /// <summary>
        /// Setting Total to 100 makes progress a direct percentage.
        /// </summary>
        public void Show(int progress, string message) {
            StatusData data = new StatusData();
            data.Progress = progress;
            data.Total = 100;
            data.Message = message;
            AddStatus(Guid.Empty, data);
        }

        /// <summary>
        /// For example, step 3 of count 12 is shown as 25 percent by SetupItem.
        /// </summary>
        public void Show(int step, int count, string message) {
            StatusData data = new StatusData();
            data.Progress = step;
            data.Total = count;
            data.Message = message;
            AddStatus(Guid.Empty, data);
        }

        /// <summary>
        /// Only Progress is marked as set. For an existing entry, the stored Total stays. A new
        /// entry keeps Total unset, so its bar doesn't move until some call supplies a Total.
        /// </summary>
        public void SetProgress(int progress) {
            StatusData data = new StatusData();
            data.Progress = progress;
            AddStatus(Guid.Empty, data);
        }

        public void SetProgress(int step, int count) {
            StatusData data = new StatusData();
            data.Progress = step;
            data.Total = count;
            AddStatus(Guid.Empty, data);
        }

        /// <summary>
        /// Only the message is marked as set, so any stored progress is kept.
        /// </summary>
        public void SetMessage(string message) {
            StatusData data = new StatusData();
            data.Message = message;
            AddStatus(Guid.Empty, data);
        }

        #region Shortcut Panel Methods

        /// <summary>
        /// Uses the plugin's Guid as the panel key; a null pluginInfo throws here.
        /// </summary>
        public void Show(int step, int count, IPluginInfo pluginInfo, string message) {
            Show(step, count, message, pluginInfo.Guid);
        }

        #endregion

        #endregion
        #region Specified Panel Functions

        public void Show(int progress, string message, Guid panelId) {
            StatusData data = new StatusData();
            data.Progress = progress;
            data.Total = 100;
            data.Message = message;
            AddStatus(panelId, data);
        }

        public void Show(int step, int count, string message, Guid panelId) {
            StatusData data = new StatusData();
            data.Progress = step;
            data.Total = count;
            data.Message = message;
            AddStatus(panelId, data);
        }

        /// <summary>
        /// Unlike the default-key SetProgress(int), this overload also resets Total to 100.
        /// </summary>
        public void SetProgress(int progress, Guid panelId) {
            StatusData data = new StatusData();
            data.Progress = progress;
            data.Total = 100;
            AddStatus(panelId, data);
        }

        public void SetProgress(int step, int count, Guid panelId) {
            StatusData data = new StatusData();
            data.Progress = step;
            data.Total = count;
            AddStatus(panelId, data);
        }

        public void SetMessage(string message, Guid panelId) {
            StatusData data = new StatusData();
            data.Message = message;
            AddStatus(panelId, data);
        }

        /// <summary>
        /// Only flags the entry: the next Clean tick removes it, and the next Sync then drops its
        /// strip items. Unknown ids are ignored.
        /// </summary>
        public void Remove(Guid panelId) {
            lock (mLocker) {
                if (mStatuses.ContainsKey(panelId)) {
                    mStatuses[panelId].Obsolete = true;
                }
            }
        }

        /// <summary>
        /// For an existing key, only the fields the caller set overwrite stored ones, and Time is
        /// refreshed so the lifetime restarts. An Obsolete flag is not cleared, so an entry passed
        /// to Remove still goes. A new key stores the passed object itself with a 30-second
        /// lifetime.
        /// </summary>
        private void AddStatus(Guid panelId, StatusData data) {
            lock (mLocker) {
                if (mStatuses.ContainsKey(panelId)) {
                    if (data.ProgressValid) {
                        mStatuses[panelId].Progress = data.Progress;
                    }
                    if (data.TotalValid) {
                        mStatuses[panelId].Total = data.Total;
                    }
                    if (data.MessageValid) {
                        mStatuses[panelId].Message = data.Message;
                    }
                    mStatuses[panelId].Time = DateTime.Now;
                } else {
                    data.Time = DateTime.Now;
                    data.Lifetime = TimeSpan.FromSeconds(30);
                    mStatuses.Add(panelId, data);
                }
            }
        }

        /// <summary>
        /// Affects existing entries only. The lifetime counts from the last update, and later
        /// updates keep it.
        /// </summary>
        public void SetLifeTime(Guid id, int seconds) {
            lock (mLocker) {
                if (mStatuses.ContainsKey(id)) {
                    mStatuses[id].Lifetime = TimeSpan.FromSeconds(seconds);
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs on a thread-pool thread. Keys are copied first because removing entries while
        /// enumerating the Keys collection would throw. For example, an entry last updated 31 s ago
        /// with a 30 s lifetime is removed.
        /// </summary>
        private void Clean(object state) {
            Guid[] keys;
            StatusData value;

            lock (mLocker) {
                keys = new Guid[mStatuses.Count];
                mStatuses.Keys.CopyTo(keys, 0);
                foreach (Guid key in keys) {
                    value = mStatuses[key];

                    if (value.Time < DateTime.Now.Subtract(value.Lifetime) || value.Obsolete) {
                        mStatuses.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// Must run on the strip's UI thread. Entries are cloned under the lock, so the UI work
        /// below runs without holding it. Every strip item must carry a Guid Tag, or the unboxing
        /// cast throws. An empty table clears the strip.
        /// </summary>
        public void Sync(StatusStrip bar) {
            Dictionary<Guid, StatusData> statuses = null;

            lock (mLocker) {
                statuses = new Dictionary<Guid, StatusData>(mStatuses.Count, mStatuses.Comparer);
                foreach (KeyValuePair<Guid, StatusData> kp in mStatuses) {
                    statuses.Add(kp.Key, kp.Value.Clone() as StatusData);
                }
            }

            if (statuses != null && statuses.Count > 0) {
                // Delete obsolete items
                List<Guid> keys = new List<Guid>();
                // Walks backwards so RemoveAt doesn't shift items not yet visited.
                for (int i = bar.Items.Count - 1; i >= 0; i--) {
                    ToolStripItem item = bar.Items[i];
                    Guid key = (Guid)item.Tag;
                    if (!statuses.ContainsKey(key)) {
                        bar.Items.RemoveAt(i);
                    }
                }

                // Update existed Items
                for (int i = bar.Items.Count - 1; i >= 0; i--) {
                    // Each key has a bar and a label; keys records the keys already shown, so the
                    // add step skips them.
                    ToolStripItem item = bar.Items[i];
                    Guid key = (Guid)item.Tag;
                    StatusData data = statuses.ContainsKey(key) ? statuses[key] : null;
                    if (data != null) {
                        SetupItem(item, data);
                        if (!keys.Contains(key)) {
                            keys.Add(key);
                        }
                    }
                }

                // Add New Items
                foreach (KeyValuePair<Guid, StatusData> kp in statuses) {
                    // A new key appends a progress bar, then its label, both tagged with the key.
                    if (!keys.Contains(kp.Key)) {
                        ToolStripLabel label = new ToolStripLabel();
                        label.BackColor = Color.Transparent;
                        label.Tag = kp.Key;
                        SetupItem(label, kp.Value);
                        ToolStripProgressBar progressBar = new ToolStripProgressBar();
                        progressBar.Tag = kp.Key;
                        SetupItem(progressBar, kp.Value);
                        bar.Items.Add(progressBar);
                        bar.Items.Add(label);
                    }
                }
            } else {
                bar.Items.Clear();
            }
        }

        /// <summary>
        /// A label with no message set shows an empty text. The bar only moves when both Progress
        /// and Total were set and Total isn't zero, which avoids a division by zero.
        /// </summary>
        private void SetupItem(ToolStripItem item, StatusData data) {
            // Update the View
            if (item is ToolStripLabel) {
                ToolStripLabel Label = item as ToolStripLabel;
                if (data.MessageValid) {
                    Label.Text = data.Message;
                } else {
                    Label.Text = string.Empty;
                }
            } else if (item is ToolStripProgressBar) {
                ToolStripProgressBar progress = item as ToolStripProgressBar;
                if (data.ProgressValid && data.TotalValid && data.Total != 0) {
                    // Integer percent, clamped to 0..100: 7 of 9 gives 77, and 150 of 100 gives
                    // 100.
                    int value = data.Progress * 100 / data.Total;
                    if (value < 0)
                        value = 0;
                    if (value > 100) {
                        value = 100;
                    }
                    if (progress.Value != value)
                        progress.Value = value;
                }
            }
        }
    }

    /// <summary>
    /// Each setter also sets a matching Valid flag, so a partial instance tells AddStatus and
    /// SetupItem which fields were supplied. The constructor sets defaults and leaves every flag
    /// off.
    /// </summary>
    class StatusData : ICloneable {
        private int mProgress;
        private int mTotal;
        private string mMessage;
        private DateTime mTime;
        private TimeSpan mLifetime;
        private bool mObsolete;

        private bool mProgressValid;
        private bool mTotalValid;
        private bool mMessageValid;
        private bool mTimeValid;
        private bool mLifetimeValid;
        private bool mObsoleteValid;

        public StatusData() {
            mProgress = 0;
            mTotal = 100;
            mMessage = string.Empty;
            mTime = DateTime.Now;
            mLifetime = TimeSpan.FromSeconds(30);
            mObsolete = false;

            mProgressValid = false;
            mTotalValid = false;
            mMessageValid = false;
            mTimeValid = false;
            mLifetimeValid = false;
            mObsoleteValid = false;
        }

        public int Progress {
            get {
                return mProgress;
            }
            set {
                mProgress = value;
                mProgressValid = true;
            }
        }

        public int Total {
            get {
                return mTotal;
            }
            set {
                mTotal = value;
                mTotalValid = true;
            }
        }

        public string Message {
            get {
                return mMessage;
            }
            set {
                mMessage = value;
                mMessageValid = true;
            }
        }

        public DateTime Time {
            get {
                return mTime;
            }
            set {
                mTime = value;
                mTimeValid = true;
            }
        }

        public TimeSpan Lifetime {
            get {
                return mLifetime;
            }
            set {
                mLifetime = value;
                mLifetimeValid = true;
            }
        }

        public bool Obsolete {
            get {
                return mObsolete;
            }
            set {
                mObsolete = value;
                mObsoleteValid = true;
            }
        }

        public bool ProgressValid {
            get { return mProgressValid; }
        }

        public bool TotalValid {
            get { return mTotalValid; }
        }

        public bool MessageValid {
            get { return mMessageValid; }
        }

        public bool TimeValid {
            get { return mTimeValid; }
        }

        public bool LifetimeValid {
            get { return mLifetimeValid; }
        }

        public bool ObsoleteValid {
            get { return mObsoleteValid; }
        }

        /// <summary>
        /// Copies the values together with their Valid flags, so the snapshot in Sync behaves like
        /// the stored entry.
        /// </summary>
        public object Clone() {
            return new StatusData() {
                mProgress = mProgress,
                mTotal = mTotal,
                mMessage = mMessage,
                mTime = mTime,
                mLifetime = mLifetime,
                mObsolete = mObsolete,

                mProgressValid = mProgressValid,
                mTotalValid = mTotalValid,
                mMessageValid = mMessageValid,
                mTimeValid = mTimeValid,
                mLifetimeValid = mLifetimeValid,
                mObsoleteValid = mObsoleteValid
            };
        }
    }
}
