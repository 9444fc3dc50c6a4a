/*
 * Maps rows of the Supabase "messages" table. JobsController reads these rows per job through
 * submission_id and inserts admin replies with this model.
 */
using Newtonsoft.Json;
using Supabase.Postgrest.Attributes;
using Supabase.Postgrest.Models;

namespace belrilor.Models
{
    [Table("messages")]
    public class MessageViewModel : BaseModel
    {
        /// <summary>
        /// The false flag keeps Id out of insert payloads, so new rows get their id from the table.
        /// </summary>
        [PrimaryKey("id", false)]
        public Guid Id { get; set; }

        [Column("submission_id")]
        public Guid Submission_Id { get; set; }

        [Column("sender_id")]
        public string Sender_Id { get; set; }

        [Column("content")]
        public string Content { get; set; }

        [Column("is_admin_message")]
        public bool Is_Admin_Message { get; set; }

        [Column("created_at")]
        public DateTime Created_At { get; set; }
    }
}
