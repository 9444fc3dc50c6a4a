/*
 * Builds one Supabase client from the Supabase:Url and Supabase:Key configuration values.
 */
namespace belrilor.Services;

public class SupabaseService(IConfiguration configuration)
{
    public Supabase.Client Client { get; } = new(configuration["Supabase:Url"]!, configuration["Supabase:Key"]);
}
