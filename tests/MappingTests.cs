/*
 * Integration tests that run against the PostgreSQL database StorageContext connects to and check
 * what the mappings do on insert. They cover default sizes and one row per client for Settings, a
 * database-generated Id, the file type stored as text, and names unique per session. xUnit makes a
 * new instance for each test, so the constructor ensures the schema first.
 */
using Microsoft.EntityFrameworkCore;
using solneVik.Storage.Core.Domain.Files;

// One class, so that its tests run one after another and EnsureCreated is not raced.
public class MappingTests
{
    public MappingTests()
    {
        using var db = new StorageContext();
        db.Database.EnsureCreated();
    }

    /// <summary>
    /// Each save uses its own context, so a failed insert leaves nothing pending for later saves.
    /// </summary>
    static void Save(object entity)
    {
        using var db = new StorageContext();
        db.Add(entity);
        db.SaveChanges();
    }

    [Fact]
    public void SettingsDefaultTheSizesAndAllowOneRowPerClient()
    {
        var clientId = Guid.NewGuid();
        Save(new Settings { ClientId = clientId });

        using var db = new StorageContext();
        var settings = db.Set<Settings>().Single(s => s.ClientId == clientId);
        // 20_971_520 is 20 × 1024 × 1024, and 5_368_709_120 is 5 × 1024 × 1024 × 1024.
        Assert.Equal(20_971_520, settings.MaxFileSize);
        Assert.Equal(5_368_709_120, settings.Quota);
        // A fresh context cannot see the first row, so it is the database that rejects the
        // duplicate ClientId.
        Assert.Throws<DbUpdateException>(() => Save(new Settings { ClientId = clientId }));
    }

    [Fact]
    public void FileGetsItsIdFromTheDatabaseAndANameUniquePerSession()
    {
        // Passing like copies its client and operation, so two files differ only in their session.
        StoredFile NewFile(Guid sessionId, StoredFile? like = null) => new()
        {
            ClientId = like?.ClientId ?? Guid.NewGuid(),
            OperationId = like?.OperationId ?? Guid.NewGuid(),
            Module = EntityType.Session,
            SessionId = sessionId,
            Type = FileType.ProgrammeSessionLogo,
            Name = "logo.png",
            Size = 1,
        };
        var file = NewFile(Guid.NewGuid());
        Save(file);

        // uuid_generate_v4() gives version 4; EF's own generator for a Guid key would give version 7.
        Assert.Equal(4, file.Id.Version);
        using var db = new StorageContext();
        // SqlQuery over a scalar type expects the column to be named Value, and the interpolated
        // Id is sent as a parameter.
        Assert.Equal("ProgrammeSessionLogo", db.Database
            .SqlQuery<string>($"SELECT \"Type\" AS \"Value\" FROM storage.\"File\" WHERE \"Id\" = {file.Id}").Single());
        Assert.Throws<DbUpdateException>(() => Save(NewFile(file.SessionId!.Value, file)));
        // Passing here shows that the same name is allowed in another session.
        Save(NewFile(Guid.NewGuid(), file));
    }
}
