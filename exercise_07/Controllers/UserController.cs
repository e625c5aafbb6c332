/*
 * Handles account creation and sign-in against the Users table. Register trims the username,
 * refuses a duplicate, stores a fresh salt with the password hash from PasswordHashProvider, and
 * returns the DTO with the database-assigned Id. Login looks up the user, recomputes the hash with
 * the stored salt and, on a match, returns a token from JwtTokenProvider built with the configured
 * JWT:SecureKey. Any exception comes back as a 500 carrying its message.
 */
using exercise_07.Dtos;
using exercise_07.Models;
using exercise_07.Security;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;

namespace exercise_07.Controllers;

[Route("api/[controller]")]
[ApiController]
public class UserController : ControllerBase
{
    private readonly IConfiguration _configuration;
    private readonly Exercise7Context _context;

    public UserController(IConfiguration configuration, Exercise7Context context)
    {
        _configuration = configuration;
        _context = context;
    }

    [HttpPost("[action]")]
    public ActionResult<UserRegisterDto> Register(UserRegisterDto registerDto)
    {
        try
        {
            var trimmedUsername = registerDto.Username.Trim();
            // The duplicate check uses the trimmed name, so " bob " collides with an existing
            // "bob".
            var usernameExists = _context.Users.Any(x => x.Username.Equals(trimmedUsername));
            if (usernameExists) return BadRequest($"Username {trimmedUsername} already exists");
            // Each user gets a new salt, which is stored so that login can reproduce the same
            // hash.
            string pwdSalt = PasswordHashProvider.GetSalt();
            string pwdHash = PasswordHashProvider.GetHash(registerDto.Password, pwdSalt);
            var user = new Models.User()
            {
                Id = registerDto.Id,
                Username = trimmedUsername,
                PwdHash = pwdHash,
                PwdSalt = pwdSalt,
                FirstName = registerDto.FirstName,
                LastName = registerDto.LastName,
                Email = registerDto.Email,
                Phone = registerDto.Phone 
            };
            _context.Add(user);
            _context.SaveChanges();
            // The Id is copied back after SaveChanges, once the database has assigned it.
            registerDto.Id = user.Id;
            return Ok(registerDto);
        }
        catch (Exception e)
        {
            return StatusCode(500, e.Message);
        }
    }

    [HttpPost("[action]")]
    public ActionResult Login(UserLoginDto loginDto)
    {
        try
        {
            // An unknown user and a wrong password return the same message, so the response does
            // not reveal which check failed.
            var incorrectCredsMsg = "Incorrect username or password";
            var user = _context.Users.FirstOrDefault(x => x.Username == loginDto.Username);
            if (user == null) return Unauthorized(incorrectCredsMsg);
            var pwdHash = PasswordHashProvider.GetHash(loginDto.Password, user.PwdSalt);
            if (pwdHash != user.PwdHash) return Unauthorized(incorrectCredsMsg);
            string key = _configuration["JWT:SecureKey"];
            var token = JwtTokenProvider.CreateToken(key, 60, loginDto.Username, "User");

            return Ok(token);
        }
        catch (Exception e)
        {
            return StatusCode(500, e.Message);
        }
    }
}
