// Stand-in for the maker's package key4.Bus, which no registry serves.
namespace key4.Bus.Saga.Contracts;

public abstract record IsUpCommand;
