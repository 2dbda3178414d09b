/*
 * Shared compile-time values: binary data-size units, each 1024 times the previous one, and the
 * Postgres schema name.
 */
namespace solneVik.Storage.Core.Configuration;

public static class Constants
{
    public static class DataSize
    {
        public const long KiB = 1024;

        public const long MiB = KiB * 1024;

        public const long GiB = MiB * 1024;
    }

    public static class Postgres
    {
        public const string Schema = "storage";
    }
}
