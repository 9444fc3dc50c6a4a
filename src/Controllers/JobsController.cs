/*
 * Handles the admin side of jobs stored in Supabase. Index lists the latest 30 jobs, and
 * DetailsModal builds a partial view from one job, its chat messages, all officers and the
 * assigned officer. The anti-forgery-checked POST actions first read a single job row, change some
 * fields and write the whole object back. SendMessage inserts an admin chat message, and Messages
 * returns only the chat-bubble HTML for one job.
 */
using Microsoft.AspNetCore.Mvc;
using belrilor.Services;
using Supabase;
using Supabase.Postgrest;
using Supabase.Postgrest.Models;
using belrilor.Models;

namespace belrilor.Controllers;

public class JobsController : Controller
{
    private readonly Supabase.Client _supabase;
    public JobsController(SupabaseService service)
    {
        _supabase = service.Client;
    }
    public async Task<IActionResult> Index()
    {
        // Fetch data from the "jobs" table
        var response = await _supabase
            .From<JobViewModel>()
            .Order("submitted_at", Constants.Ordering.Descending)
            .Limit(30)
            .Get();

        return View(response.Models);
    }
    /// <summary>
    /// Runs three reads in sequence (job, messages, officers); the job lookup must succeed before
    /// the other two are attempted.
    /// </summary>
    public async Task<IActionResult> DetailsModal(Guid id)
    {
        // Fetch the job
        var jobResp = await _supabase.From<JobViewModel>().Filter("id", Constants.Operator.Equals, id.ToString()).Get();
        var job = jobResp.Models.FirstOrDefault();

        // Replies with plain text and a 200 status rather than a 404, so the caller receives this
        // string in place of the modal HTML.
        if (job == null) return Content("JOB NOT FOUND");

        // Fetch chat messages
        var msgResp = await _supabase.From<MessageViewModel>()
            .Filter("submission_id", Supabase.Postgrest.Constants.Operator.Equals, id.ToString())
            .Order("created_at", Supabase.Postgrest.Constants.Ordering.Ascending)
            .Get();

        // The null fallback guarantees the view always receives a list, even an empty one.
        ViewBag.Messages = msgResp.Models ?? new List<MessageViewModel>();

        // Get all officers for the dropdown
        var officerResp = await _supabase.From<FieldOfficerViewModel>().Get();
        var officers = officerResp.Models ?? new List<FieldOfficerViewModel>();
        ViewBag.Officers = officers;

        // Find the assigned officer manually
        FieldOfficerViewModel? assigned = null;
        // The match is done in memory against the officer list already fetched, so assigned stays
        // null when the stored id is not among those rows.
        if (job.Assigned_Officer_Id.HasValue)
        {
            // This finds the specific match without needing SQL Joins
            assigned = officers.FirstOrDefault(o => o.Id == job.Assigned_Officer_Id.Value);
        }

        // Pass it to the ViewBag
        ViewBag.AssignedOfficer = assigned;

        return PartialView("_JobDetailsModal", job);
    }
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> UpdatePrice(string id, decimal price)
    {
        // Single yields one model, or null when no row matches, which the next check turns into a
        // 404.
        var job = await _supabase.From<JobViewModel>()
                                 .Filter("id", Constants.Operator.Equals, id)
                                 .Single();

        if (job == null) return NotFound();

        // Only Price changes locally, but Update sends the whole model, so every other column is
        // written back with the values just read.
        job.Price = price; // Update the value

        await _supabase.From<JobViewModel>().Update(job);
        return Ok();
    }
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> UpdateStatus(string id, string status, string adminNotes)
    {
        var job = await _supabase.From<JobViewModel>()
                                 .Filter("id", Constants.Operator.Equals, id)
                                 .Single();

        if (job == null) return NotFound();

        job.Status = status;
        job.Admin_Notes = adminNotes;
        // The review time is stored in UTC, and the reviewer is the fixed string "admin-001", as
        // in the other write actions.
        job.Reviewed_At = DateTime.UtcNow;
        job.Reviewed_By = "admin-001";

        await _supabase.From<JobViewModel>().Update(job);
        return Ok();
    }
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> AssignOfficer(string jobId, string officerId)
    {
        // Get the job first to ensure we have the full object (required for .Update)
        var job = await _supabase.From<JobViewModel>()
                                 .Filter("id", Constants.Operator.Equals, jobId)
                                 .Single();

        if (job == null) return BadRequest("Job not found");

        // Update the properties on the C# object
        job.Assigned_Officer_Id = Guid.Parse(officerId);
        job.Assigned_At = DateTime.UtcNow;
        job.Assigned_By = "admin-001"; // Admin identity

        // Push the entire object back to Supabase
        await _supabase.From<JobViewModel>()
                    .Filter("id", Constants.Operator.Equals, jobId)
                    .Update(job);

        return Ok();
    }
    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> SendMessage(Guid jobId, string content)
    {
        // Id is left unset, because the model's key is marked not to be sent on insert, leaving
        // the id to the table.
        var message = new MessageViewModel
        {
            Submission_Id = jobId,
            Content = content,
            Is_Admin_Message = true,
            Sender_Id = "admin-001",
            Created_At = DateTime.UtcNow
        };

        await _supabase.From<MessageViewModel>().Insert(message);
        return Ok();
    }

    public async Task<IActionResult> Messages(Guid jobId)
    {
        // This is the same query as the message fetch in DetailsModal: it sorts oldest first so
        // the chat reads top to bottom.
        var messages = await _supabase.From<MessageViewModel>()
            .Filter("submission_id", Supabase.Postgrest.Constants.Operator.Equals, jobId.ToString())
            .Order("created_at", Supabase.Postgrest.Constants.Ordering.Ascending)
            .Get();

        // This returns ONLY the HTML for the chat bubbles
        return PartialView("_JobChat", messages.Models);
    }


}
