/*
 * Serves the dashboard page: Index reads every job from Supabase newest first, plus all field
 * officers. Officers go to the view through ViewBag and jobs as the model, while Privacy and Error
 * render plain views.
 */
using System.Diagnostics;
using belrilor.Models;
using Microsoft.AspNetCore.Mvc;
using Supabase;

namespace belrilor.Controllers;

public class HomeController : Controller
{
    private readonly ILogger<HomeController> _logger;
    private readonly Supabase.Client _supabase;

    public HomeController(ILogger<HomeController> logger, Services.SupabaseService supabaseService)
    {
        _logger = logger;
        // Only the client is kept from the injected service, and every query in this controller
        // goes through it.
        _supabase = supabaseService.Client;
    }

    /// <summary>
    /// No row limit is applied here, so every job is loaded, unlike JobsController.Index which caps
    /// at 30.
    /// </summary>
    public async Task<IActionResult> Index()
    {
        // Fetch 
        var jobs = await _supabase
            .From<JobViewModel>()
            .Order("submitted_at", Supabase.Postgrest.Constants.Ordering.Descending)
            .Get();

        var officers = await _supabase.From<FieldOfficerViewModel>().Get();
        ViewBag.Officers = officers.Models;
        return View(jobs.Models);
    }

    public IActionResult Privacy()
    {
        return View();
    }

    [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
    public IActionResult Error()
    {
        // Uses the current Activity id when one exists, otherwise the per-request trace
        // identifier.
        return View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
    }
}
