/*
 * Declares a record with no members of its own, typed as IsUpCommand.
 */
using key4.Bus.Saga.Contracts;

namespace solneVik.Storage.Core;

public record StorageIsUp : IsUpCommand
{
}
