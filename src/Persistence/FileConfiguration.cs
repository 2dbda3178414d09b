/*
 * Maps a file entity onto a PostgreSQL table for Entity Framework Core. Configure picks the table
 * from the nested Table constants, then calls ConfigureEntity for the key, indexes and column
 * mappings named by Columns. A subclass fixes the concrete file type and may override Configure,
 * reusing the protected ConfigureEntity after choosing its own table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using dalrimex.Core.Extensions.Persistence;

using solneVik.Storage.Core.Configuration;
using solneVik.Storage.Core.Domain.Files;

namespace solneVik.Storage.Core.Persistence;

public abstract class FileConfiguration<TFile> : IEntityTypeConfiguration<TFile> where TFile : class, IFile {
    public virtual void Configure(EntityTypeBuilder<TFile> builder) {
        builder.ToTable(Table.Name, Table.Schema);
        ConfigureEntity(builder);
    }

    protected void ConfigureEntity(EntityTypeBuilder<TFile> builder) {
        builder.HasKey(t => t.Id);
        builder.HasIndex(t => t.SessionId);
        builder.HasIndex(t => new { t.ClientId, t.OperationId });
        builder.HasIndex(t => new { t.ClientId, t.OperationId, t.Module });
        builder.HasIndex(t => new { t.ClientId, t.OperationId, t.Module, t.SessionId });
        builder.HasIndex(t => new { t.ClientId, t.Name });
        builder.HasIndex(t => new { t.ClientId, t.OperationId, t.Name });
        builder.HasIndex(t => new { t.ClientId, t.OperationId, t.Module, t.Name });
        // The unique index lets a Name repeat only across different client, operation, module or
        // session values; under PostgreSQL's default rules, rows with a null in any indexed column
        // never count as duplicates.
        builder.HasIndex(t => new { t.ClientId, t.OperationId, t.Module, t.SessionId, t.Name }).IsUnique();

        // When Id is left at its default Guid, EF omits it on insert and the database fills it
        // with uuid_generate_v4(), which needs the uuid-ossp extension.
        builder.Property(t => t.Id).HasColumnName(Columns.Id).IsRequired().HasDefaultValueSql("uuid_generate_v4()");
        builder.Property(t => t.ClientId).HasColumnName(Columns.ClientId).IsRequired();
        builder.Property(t => t.OperationId).HasColumnName(Columns.OperationId);
        // HasConversion<string> stores the value's text form, so existing rows depend on those
        // names staying unchanged; Type below works the same way.
        builder.Property(t => t.Module).HasColumnName(Columns.Module).HasConversion<string>();
        builder.Property(t => t.SessionId).HasColumnName(Columns.SessionId);
        builder.Property(t => t.Type).HasColumnName(Columns.Type).IsRequired().HasConversion<string>();
        builder.Property(t => t.Name).HasColumnName(Columns.Name).IsRequired();
        builder.Property(t => t.Size).HasColumnName(Columns.Size).IsRequired();
        builder.Property(t => t.IsPublic).HasColumnName(Columns.IsPublic).IsRequired();
        builder.Property(t => t.Comment).HasColumnName(Columns.Comment);

        builder.AddAuditableProperties();
    }

    internal struct Columns {
        public const string Id = "Id";
        public const string ClientId = "ClientId";
        public const string OperationId = "OperationId";
        public const string Module = "Module";
        public const string SessionId = "SessionId";
        public const string Type = "Type";
        public const string Name = "Name";
        public const string Size = "Size";
        public const string IsPublic = "IsPublic";
        public const string Comment = "Comment";
    }

    internal struct Table {
        public const string Schema = Constants.Postgres.Schema;
        public const string Name = "File";
    }
}
