/*
 * Four reactions to a lost connection; an unassigned value defaults to None.
 */
using System.Security.Cryptography;
using ServiceApplication.Core;

namespace ServiceApplication.Types
{
    public enum ConnectionLostAction 
    { 
        None = 0, 
        Retry = 1, 
        Abort = 2, 
        Ignore = 3 
    }
}
