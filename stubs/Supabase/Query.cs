// Stand-in for the Supabase client's table query, run on PostgreSQL through Npgsql.
using System.Reflection;
using Npgsql;
using Supabase.Postgrest.Attributes;
using Supabase.Postgrest.Models;

namespace Supabase.Postgrest;

public static class Constants
{
    public enum Ordering { Ascending, Descending }
    /// <summary>
    /// Only Equals here; the real Operator also has comparisons such as GreaterThan and Like.
    /// </summary>
    public enum Operator { Equals }
}

public record ModeledResponse<T>(List<T> Models);

public class Query<T>(NpgsqlDataSource db) where T : BaseModel, new()
{
    static readonly string Table = typeof(T).GetCustomAttribute<TableAttribute>()!.Name;
    static readonly PropertyInfo[] Columns = typeof(T).GetProperties().Where(p => p.IsDefined(typeof(ColumnAttribute))).ToArray();
    static readonly string Names = string.Join(", ", Columns.Select(Name));
    readonly NpgsqlCommand _command = db.CreateCommand();
    string _where = "", _order = "", _limit = "";

    /// <summary>
    /// Ignores op and always tests equality on the column cast to text.
    /// </summary>
    public Query<T> Filter(string column, Constants.Operator op, string value) { _where += $" AND {column}::text = {Arg(value)}"; return this; }

    public Query<T> Order(string column, Constants.Ordering ordering) { _order = $" ORDER BY {column} {(ordering == Constants.Ordering.Descending ? "DESC" : "ASC")}"; return this; }

    public Query<T> Limit(int count) { _limit = $" LIMIT {count}"; return this; }

    public async Task<ModeledResponse<T>> Get()
    {
        var models = new List<T>();
        await using var reader = await Command($"SELECT {Names} FROM {Table} WHERE true{_where}{_order}{_limit}").ExecuteReaderAsync();
        while (await reader.ReadAsync())
        {
            var model = new T();
            for (var i = 0; i < Columns.Length; i++)
                Columns[i].SetValue(model, reader[i] is DBNull ? null : reader[i]);
            models.Add(model);
        }
        return new(models);
    }

    public async Task<T?> Single() => (await Get()).Models.FirstOrDefault();

    /// <summary>
    /// Returns nothing, unlike the real client's Update and Insert, which return a ModeledResponse
    /// of the affected models.
    /// </summary>
    public async Task Update(T model)
    {
        var key = Columns.Single(c => c.IsDefined(typeof(PrimaryKeyAttribute)));
        Filter(Name(key), Constants.Operator.Equals, key.GetValue(model)!.ToString()!);
        var sets = Columns.Where(c => c != key).Select(c => $"{Name(c)} = {Arg(c.GetValue(model))}");
        await Command($"UPDATE {Table} SET {string.Join(", ", sets)} WHERE true{_where}").ExecuteNonQueryAsync();
    }

    public async Task Insert(T model)
    {
        var values = Columns.Select(c => c.GetCustomAttribute<PrimaryKeyAttribute>() is { ShouldInsert: false } ? "DEFAULT" : Arg(c.GetValue(model)));
        await Command($"INSERT INTO {Table} ({Names}) VALUES ({string.Join(", ", values)})").ExecuteNonQueryAsync();
    }

    static string Name(PropertyInfo column) => column.GetCustomAttribute<ColumnAttribute>()!.Name;

    string Arg(object? value)
    {
        _command.Parameters.AddWithValue(value ?? DBNull.Value);
        return $"${_command.Parameters.Count}";
    }

    NpgsqlCommand Command(string sql)
    {
        _command.CommandText = sql;
        return _command;
    }
}
