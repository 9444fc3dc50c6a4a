// Stand-in for the Supabase C# client package, which no registry here serves: only the members this
// project calls, handing each query on to PostgreSQL through Npgsql. The url is an Npgsql connection
// string; the key, an API key, has no use there.
using System.Reflection;
using Npgsql;
using Supabase.Postgrest.Attributes;
using Supabase.Postgrest.Models;

namespace Supabase
{
    public class Client(string url, string? key)
    {
        readonly NpgsqlDataSource _db = NpgsqlDataSource.Create(url);
        public Postgrest.Query<T> From<T>() where T : BaseModel, new() => new(_db);
    }
}

namespace Supabase.Postgrest
{
    public static class Constants
    {
        public enum Ordering { Ascending, Descending }
        public enum Operator { Equals }
    }

    public record ModeledResponse<T>(List<T> Models);

    public class Query<T>(NpgsqlDataSource db) where T : BaseModel, new()
    {
        static readonly string Table = typeof(T).GetCustomAttribute<TableAttribute>()!.Name;
        static readonly List<(PropertyInfo Property, ColumnAttribute Column)> Columns = typeof(T).GetProperties()
            .Select(p => (p, p.GetCustomAttribute<ColumnAttribute>()!)).Where(c => c.Item2 != null).ToList();
        readonly List<string> _where = new();
        readonly List<object> _args = new();
        string _order = "", _limit = "";

        public Query<T> Filter(string column, Constants.Operator op, string value)
        {
            _where.Add($"{column}::text = {Arg(value)}");
            return this;
        }

        public Query<T> Order(string column, Constants.Ordering ordering)
        {
            _order = $" ORDER BY {column} {(ordering == Constants.Ordering.Descending ? "DESC" : "ASC")}";
            return this;
        }

        public Query<T> Limit(int count)
        {
            _limit = $" LIMIT {count}";
            return this;
        }

        public async Task<ModeledResponse<T>> Get()
        {
            var models = new List<T>();
            var names = string.Join(", ", Columns.Select(c => c.Column.Name));
            await using var reader = await Command($"SELECT {names} FROM {Table}{Where}{_order}{_limit}").ExecuteReaderAsync();
            while (await reader.ReadAsync())
            {
                var model = new T();
                for (var i = 0; i < Columns.Count; i++)
                    Columns[i].Property.SetValue(model, reader.IsDBNull(i) ? null : reader.GetValue(i));
                models.Add(model);
            }
            return new(models);
        }

        public async Task<T?> Single() => (await Get()).Models.FirstOrDefault();

        public async Task Update(T model)
        {
            var key = Columns.Single(c => c.Column is PrimaryKeyAttribute);
            Filter(key.Column.Name, Constants.Operator.Equals, key.Property.GetValue(model)!.ToString()!);
            var sets = Columns.Where(c => c != key).Select(c => $"{c.Column.Name} = {Arg(c.Property.GetValue(model))}");
            await Command($"UPDATE {Table} SET {string.Join(", ", sets)}{Where}").ExecuteNonQueryAsync();
        }

        public async Task Insert(T model)
        {
            var columns = Columns.Where(c => c.Column is not PrimaryKeyAttribute { ShouldInsert: false }).ToList();
            var values = string.Join(", ", columns.Select(c => Arg(c.Property.GetValue(model))));
            var names = string.Join(", ", columns.Select(c => c.Column.Name));
            await Command($"INSERT INTO {Table} ({names}) VALUES ({values})").ExecuteNonQueryAsync();
        }

        string Where => _where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _where);

        string Arg(object? value)
        {
            _args.Add(value ?? DBNull.Value);
            return $"${_args.Count}";
        }

        NpgsqlCommand Command(string sql)
        {
            var command = db.CreateCommand(sql);
            foreach (var arg in _args) command.Parameters.AddWithValue(arg);
            return command;
        }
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
