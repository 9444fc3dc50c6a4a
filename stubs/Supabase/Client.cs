// Stand-in for the Supabase C# client, which no registry here serves: the called members, run on
// PostgreSQL through Npgsql. url is an Npgsql connection string.
using Npgsql;
using Supabase.Postgrest.Models;

namespace Supabase
{
    public class Client(string url, string? key)
    {
        readonly NpgsqlDataSource _db = NpgsqlDataSource.Create(url);
        public Postgrest.Query<T> From<T>() where T : BaseModel, new() => new(_db);
    }
}

namespace Supabase.Postgrest.Attributes
{
    public class TableAttribute(string name) : Attribute { public string Name => name; }

    public class ColumnAttribute(string name) : Attribute { public string Name => name; }

    public class PrimaryKeyAttribute(string name, bool shouldInsert) : ColumnAttribute(name)
    {
        public bool ShouldInsert => shouldInsert;
    }
}

namespace Supabase.Postgrest.Models
{
    public abstract class BaseModel { }
}
