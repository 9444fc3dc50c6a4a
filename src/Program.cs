// Hosts an MVC app with default controller routing, /Home/Error exception handling and one shared
// Supabase service.
var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews();
builder.Services.AddSingleton<belrilor.Services.SupabaseService>();

var app = builder.Build();
app.UseExceptionHandler("/Home/Error");
app.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");
app.Run();
