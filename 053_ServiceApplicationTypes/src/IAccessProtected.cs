/*
 * Contract for items checked against supplied serial keys, carrying a Guid and mask.
 */
using System;
using ServiceApplication.Core;

namespace ServiceApplication.Types
{
    public interface IAccessProtected
    {
        ExchangeResult CheckCodes(ISerialKeyProvider serials);
        Guid Guid { get; }
        string Mask { get; }
    }
}
