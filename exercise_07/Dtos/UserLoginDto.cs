/*
 * Username and password that a client posts to log in.
 */
namespace exercise_07.Dtos;

public class UserLoginDto
{
    public string Username { get; set; } = null!;
    public string Password { get; set; } = null!;
}
