/*
 * Returns an array of key strings for a given library Guid.
 */
using System;

namespace ServiceApplication.Types
{
    public interface ISerialKeyProvider
    {
        String[] GetKeys(Guid libraryId);
    }
}
