/// <summary>
/// Passes when the published StorageIsUp reaches its handler within ten seconds.
/// </summary>
public class StorageIsUpTests
{
    [Fact]
    public Task PublishedStorageIsUpReachesTheWaitingWorkflow() =>
        StorageWorkflow.PublishStorageIsUp(TimeSpan.FromSeconds(10));
}
