/*
 * Defines a file record as read-write properties, with the CreatedAt and UpdatedAt timestamps it
 * gets from IAuditable. StoredFile implements it in the example.
 */
using dalrimex.Core.Interfaces.Entity;

namespace solneVik.Storage.Core.Domain.Files;

public interface IFile : IAuditable
{
    Guid Id { get; set; }

    Guid ClientId { get; set; }

    Guid? OperationId { get; set; }

    EntityType? Module { get; set; }

    Guid? SessionId { get; set; }

    FileType Type { get; set; }

    string Name { get; set; }

    long Size { get; set; }

    bool IsPublic { get; set; }

    string? Comment { get; set; }
}
