/*
 * Maps field_officers rows to a Guid id, which inserts leave to the database, and an optional
 * name.
 */
using Supabase.Postgrest.Attributes;
using Supabase.Postgrest.Models;

namespace belrilor.Models;

[Table("field_officers")]
public class FieldOfficerViewModel : BaseModel
{
    [PrimaryKey("id", false)]
    public Guid Id { get; set; }

    [Column("name")]
    public string? Name { get; set; }
}
