/*
 * Creates the database schema if it is missing, saves one Settings row and one StoredFile row for
 * each command-line path under a fresh client id, then reads them back from the database and
 * prints them. It then publishes StorageIsUp on an in-memory MassTransit bus and waits up to ten
 * seconds for its handler. StorageContext builds its model from the generic Persistence
 * configurations, closed over the local StoredFile and Settings classes.
 */
using MassTransit;
using Microsoft.EntityFrameworkCore;
using solneVik.Storage.Core;
using solneVik.Storage.Core.Domain.Files;
using solneVik.Storage.Core.Domain.Settings;
using solneVik.Storage.Core.Persistence;

using var db = new StorageContext();
// EnsureCreated only creates a schema when none exists and does not update an existing one.
db.Database.EnsureCreated();

var clientId = Guid.NewGuid();
// MaxFileSize and Quota stay 0 here, and the tests expect the database to fill in its defaults on
// insert.
db.Add(new Settings { ClientId = clientId });
foreach (var path in args)
{
    // FileInfo.Length throws FileNotFoundException for a path that does not exist, so the run
    // stops before anything is saved. Id is left empty for the database to generate.
    db.Add(new StoredFile { ClientId = clientId, Name = Path.GetFileName(path), Size = new FileInfo(path).Length });
}
// A single SaveChanges runs in one transaction, so if one row fails, none of them is stored.
db.SaveChanges();
// Clearing the tracker makes the queries below build new instances from the stored rows instead of
// returning the tracked ones, so the printed values are the database's own.
db.ChangeTracker.Clear();

// Single throws unless exactly one row matches.
var settings = db.Set<Settings>().Single(s => s.ClientId == clientId);
Console.WriteLine($"Client {clientId}: MaxFileSize {settings.MaxFileSize}, Quota {settings.Quota}");
foreach (var file in db.Set<StoredFile>().Where(f => f.ClientId == clientId))
{
    Console.WriteLine($"File {file.Id}: {file.Name}, {file.Size} bytes");
}

// A TimeoutException here ends the program with an unhandled exception.
await StorageWorkflow.PublishStorageIsUp(TimeSpan.FromSeconds(10));
Console.WriteLine("StorageIsUp reached the waiting workflow; bus stopped");

public class StoredFile : IFile
{
    public Guid Id { get; set; }
    public Guid ClientId { get; set; }
    public Guid? OperationId { get; set; }
    public EntityType? Module { get; set; }
    public Guid? SessionId { get; set; }
    public FileType Type { get; set; }
    public string Name { get; set; } = "";
    public long Size { get; set; }
    public bool IsPublic { get; set; }
    public string? Comment { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
}

public class Settings : ISettings
{
    public Guid ClientId { get; set; }
    public long MaxFileSize { get; set; }
    public long Quota { get; set; }
    public DateTime CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
}

public class StoredFileConfiguration : FileConfiguration<StoredFile>
{
}

public class StorageSettingsConfiguration : SettingsConfiguration<Settings>
{
}

public class StorageContext : DbContext
{
    /// <summary>
    /// No options are passed to the constructor, so each new context reads the environment variable
    /// again and falls back to a local server otherwise.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder options) =>
        options.UseNpgsql(Environment.GetEnvironmentVariable("STORAGE_CONNECTION_STRING")
            ?? "Host=localhost;Username=postgres;Password=postgres;Database=storage");

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // The extension provides uuid_generate_v4(), which the tests expect to produce file ids.
        modelBuilder.HasPostgresExtension("uuid-ossp");
        modelBuilder.ApplyConfiguration(new StoredFileConfiguration());
        modelBuilder.ApplyConfiguration(new StorageSettingsConfiguration());
    }
}

public static class StorageWorkflow
{
    /// <summary>
    /// Publishes StorageIsUp on an in-memory bus, where a handler stands for the waiting workflow, and
    /// returns once it has arrived; throws a TimeoutException when it has not within the time-out.
    /// </summary>
    public static async Task PublishStorageIsUp(TimeSpan timeout)
    {
        var arrived = new TaskCompletionSource();
        var bus = Bus.Factory.CreateUsingInMemory(cfg => cfg.ReceiveEndpoint("storage-workflow",
            e => e.Handler<StorageIsUp>(_ =>
            {
                // TrySetResult is used so that a second delivery cannot throw on an already
                // completed task.
                arrived.TrySetResult();
                return Task.CompletedTask;
            })));
        // The bus is started before publishing so that the endpoint is bound and can receive the
        // message.
        await bus.StartAsync();
        try
        {
            await bus.Publish(new StorageIsUp());
            await arrived.Task.WaitAsync(timeout);
        }
        finally
        {
            // Stopping in finally releases the bus on a timeout as well.
            await bus.StopAsync();
        }
    }
}
