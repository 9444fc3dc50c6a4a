/*
 * Declares an empty ApplicationDbContext class with no members or base type.
 */
namespace belrilor.Data;

public class ApplicationDbContext
{
}
