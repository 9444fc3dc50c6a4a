/*
 * Maps rows of the jobs table, through Supabase Postgrest column attributes, to a job's submission
 * time, price, status, review notes and officer assignment fields.
 */
using Supabase.Postgrest.Attributes;
using Supabase.Postgrest.Models;

namespace belrilor.Models;

[Table("jobs")]
public class JobViewModel : BaseModel
{
    [PrimaryKey("id", false)]
    public Guid Id { get; set; }

    [Column("submitted_at")]
    public DateTime Submitted_At { get; set; }

    /// <summary>
    /// Nullable, so a row may carry no price.
    /// </summary>
    [Column("price")]
    public decimal? Price { get; set; }

    [Column("status")]
    public string? Status { get; set; }

    [Column("admin_notes")]
    public string? Admin_Notes { get; set; }

    [Column("reviewed_at")]
    public DateTime? Reviewed_At { get; set; }

    [Column("reviewed_by")]
    public string? Reviewed_By { get; set; }

    /// <summary>
    /// Nullable, unlike Id, so a job row may hold no officer id at all.
    /// </summary>
    [Column("assigned_officer_id")]
    public Guid? Assigned_Officer_Id { get; set; }

    [Column("assigned_at")]
    public DateTime? Assigned_At { get; set; }

    [Column("assigned_by")]
    public string? Assigned_By { get; set; }
}
