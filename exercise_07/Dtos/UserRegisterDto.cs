/*
 * Registration input that is also echoed back; it holds the plain password, while User keeps only
 * a salt and a hash.
 */
namespace exercise_07.Dtos;

public class UserRegisterDto
{
    public int Id { get; set; }
    public string Username { get; set; } = null!;
    public string Password { get; set; } = null!;
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
}
