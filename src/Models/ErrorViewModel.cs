/*
 * Carries one optional request id string, null until it is set.
 */
namespace belrilor.Models;

public class ErrorViewModel
{
    public string? RequestId { get; set; }
}
