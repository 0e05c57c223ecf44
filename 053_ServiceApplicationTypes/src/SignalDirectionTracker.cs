/*
 * Tracks an Up/Down direction and keeps reporting the last non-None direction for HoldTimeSpan
 * (two seconds by default) after the signal drops to None.
 */
using System;
namespace ServiceApplication.Types
{
    public class SignalDirectionTracker
    {
        public enum Direction
        {
            None,
            Up,
            Down
        }

        private DateTime mLastChange;
        private Direction mDirReal;
        private Direction mDirPrevious;
        private TimeSpan mHoldTimeSpan;

        public SignalDirectionTracker()
        {
            mHoldTimeSpan = TimeSpan.FromSeconds(2.0);
            mDirPrevious = Direction.None;
            mDirReal = Direction.None;
        }

        public Direction Dir
        {
            get
            {
                // Once the hold window has passed, the raw value is returned, even if it is None;
                // within the window, a raw None yields mDirPrevious.
                if (DateTime.Now.Subtract(mHoldTimeSpan) > mLastChange)
                    return mDirReal;

                else if (mDirReal != Direction.None)
                    return mDirReal;

                else
                    return mDirPrevious;
            }
            set
            {
                mDirReal = value;
                // Setting None leaves the timestamp unchanged, so the hold window runs from the
                // last real direction.
                if (value != Direction.None)
                {
                    mDirPrevious = value;
                    mLastChange = DateTime.Now;
                }
            }
        }

        public TimeSpan HoldTimeSpan
        {
            get { return mHoldTimeSpan; }
            set { mHoldTimeSpan = value; }
        }
    }
}
