// Stand-in for the maker's package dalrimex.Core, which no registry serves.
namespace dalrimex.Core.Interfaces.Entity;

public interface IAuditable
{
    DateTime CreatedAt { get; set; }

    DateTime? UpdatedAt { get; set; }
}
