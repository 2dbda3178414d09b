/*
 * Maps an ISettings entity to the Settings table in the storage schema through Entity Framework
 * Core. Configure sets the table and then calls ConfigureEntity. ConfigureEntity keys rows by
 * ClientId, so there is one row per client, makes all three columns required, and gives
 * MaxFileSize and Quota database defaults. The class is abstract, so a subclass is needed; it may
 * override Configure and still reuse ConfigureEntity.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using dalrimex.Core.Extensions.Persistence;
using solneVik.Storage.Core.Domain.Settings;
using solneVik.Storage.Core.Configuration;

namespace solneVik.Storage.Core.Persistence;

public abstract class SettingsConfiguration<TSettings> : IEntityTypeConfiguration<TSettings>
    where TSettings : class, ISettings
{
    /// <summary>
    /// 20 × 1,048,576 = 20,971,520 bytes.
    /// </summary>
    public const long MaxFileSizeDefault = Constants.DataSize.MiB * 20;
    /// <summary>
    /// 5 × 1,073,741,824 = 5,368,709,120 bytes, which exceeds int range, so it must be a long.
    /// </summary>
    public const long QuotaDefault = Constants.DataSize.GiB * 5;

    public virtual void Configure (EntityTypeBuilder<TSettings> builder)
    {
        builder.ToTable (Table.Name, Table.Schema);
        ConfigureEntity (builder);
    }

    protected void ConfigureEntity (EntityTypeBuilder<TSettings> builder)
    {
        builder.HasKey (t => t.ClientId);

        builder
            .Property (t => t.ClientId)
            .IsRequired ()
            .HasColumnName (Columns.ClientId);

        builder
            .Property (t => t.MaxFileSize)
            .IsRequired ()
            .HasDefaultValue (MaxFileSizeDefault)
            .HasColumnName (Columns.MaxFileSize);

        builder
            .Property (t => t.Quota)
            .IsRequired ()
            .HasDefaultValue (QuotaDefault)
            .HasColumnName (Columns.Quota);

        builder.AddAuditableProperties ();
    }

    internal struct Table
    {
        public const string Schema = Constants.Postgres.Schema;
        public const string Name = "Settings";
    }

    internal struct Columns
    {
        /// <summary>
        /// nameof yields each constant's own name, so column names match the property names.
        /// </summary>
        public const string ClientId = nameof (ClientId);
        public const string MaxFileSize = nameof (MaxFileSize);
        public const string Quota = nameof (Quota);
    }
}
