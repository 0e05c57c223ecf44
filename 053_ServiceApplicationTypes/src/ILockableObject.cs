/*
 * Lock contract: a timed Wait tagged with an instance name, then Release.
 */
using System;

namespace ServiceApplication.Types
{
    public interface ILockableObject
    {
        bool Wait(int millisecondsTimeout, String instanceName);
        int Release();
    }
}
