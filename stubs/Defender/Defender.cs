// Stand-in for the licence: the hardware key (a USB dongle) and its driver cannot be had here.
// It ALWAYS refuses: TryFind finds no key, VerifyBitFlag grants no plug-in, and Status stays NoKey,
// which none of the program's checks (Green, NotActive, Licensed) accepts, so the program runs as its
// demo version. Nothing (key, setting, switch) makes it grant anything.
using System;

namespace ServiceApplication.Security
{
    public enum LicenseStatus
    {
        NoKey,
        NotActive,
        Green,
        Licensed
    }

    public sealed class Defender
    {
        private static readonly Defender instance = new Defender();
        private readonly object syncRoot = new object();

        private Defender()
        {
        }

        public static Defender Instance
        {
            get { return instance; }
        }

        public object SyncRoot
        {
            get { return syncRoot; }
        }

        public LicenseStatus Status
        {
            get { return LicenseStatus.NoKey; }
        }

        // Search for the key: there is none on this machine.
        public void TryFind()
        {
        }

        public bool VerifyBitFlag(Guid pluginGuid)
        {
            return false;
        }
    }
}
