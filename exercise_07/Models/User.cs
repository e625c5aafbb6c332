/*
 * Stored account: the password exists only as a Base64 PBKDF2 hash plus the Base64 salt it was
 * made with, alongside optional contact fields.
 */
namespace exercise_07.Models;

public class User
{
    public int Id { get; set; }
    public string Username { get; set; } = null!;
    public string PwdHash { get; set; } = null!;
    public string PwdSalt { get; set; } = null!;
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
}
