/*
 * Carries the source of a point selection and a reverse flag to event handlers. Both are fixed at
 * construction: the one-argument constructor leaves Reverse false, and the two-argument one chains
 * to it and then overrides the flag.
 */
using System;

namespace ServiceApplication.Types
{
    public class PointSelectedEventArgs: EventArgs
    {
        PointSelectedSource mSource;
        bool mReverse;

        public PointSelectedEventArgs(PointSelectedSource source)
        {
            mSource = source;
            mReverse = false;
        }

        public PointSelectedEventArgs(PointSelectedSource source, bool reverse)
            :this (source)
        {
            mReverse = reverse;
        }

        public PointSelectedSource Source
        {
            get
            {
                return mSource;
            }
        }

        public bool Reverse
        {
            get
            {
                return mReverse;
            }
        }
    }
}
