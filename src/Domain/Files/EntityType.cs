/*
 * Entity kinds for the files domain; Session, explicitly 0, is the only member.
 */
namespace solneVik.Storage.Core.Domain.Files;

public enum EntityType
{
    Session = 0
}
