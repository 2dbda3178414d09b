/*
 * Auditable per-client settings contract holding a maximum file size and a quota, both longs.
 */
using dalrimex.Core.Interfaces.Entity;

namespace solneVik.Storage.Core.Domain.Settings;

public interface ISettings : IAuditable
{
    Guid ClientId { get; set; }

    long MaxFileSize { get; set; }

    long Quota { get; set; }
}
