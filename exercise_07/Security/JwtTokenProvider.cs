/*
 * Issues a login token that carries the subject string and one role claim, signed with a key made
 * from a configured string. No issuer or audience is set, which matches the validation in
 * Program.cs that skips both. The subject ends up as the token's sub value.
 */
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace exercise_07.Security;

public static class JwtTokenProvider
{
    /// <summary>
    /// A token signed with HMAC-SHA256 that expires after the given number of minutes.
    /// </summary>
    public static string CreateToken(string secureKey, int expiration, string subject, string role)
    {
        var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secureKey));
        // Expiry counts from UtcNow at the moment of the call; with 60 minutes the login test
        // measures exactly an hour between issue and expiry.
        return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(new[]
            {
                new Claim(JwtRegisteredClaimNames.Sub, subject),
                new Claim(ClaimTypes.Role, role)
            }),
            Expires = DateTime.UtcNow.AddMinutes(expiration),
            SigningCredentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256)
        });
    }
}
