// Stand-in for the maker's package dalrimex.Core, which no registry serves.
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Core.Extensions.Persistence;

public static class EntityTypeBuilderExtensions
{
    public static EntityTypeBuilder<T> AddAuditableProperties<T> (this EntityTypeBuilder<T> builder)
        where T : class, IAuditable
    {
        builder.Property (t => t.CreatedAt).IsRequired ().HasDefaultValueSql ("now()");
        builder.Property (t => t.UpdatedAt);
        return builder;
    }
}
