/*
 * File kinds; Standard is 0, and ProgrammeSessionLogo takes the next value, 1.
 */
namespace solneVik.Storage.Core.Domain.Files;

public enum FileType
{
    Standard = 0,
    ProgrammeSessionLogo
}
