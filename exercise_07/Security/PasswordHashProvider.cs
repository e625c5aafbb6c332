/*
 * Makes a random 16-byte Base64 salt and derives a 32-byte PBKDF2-SHA256 hash over 100,000
 * iterations. A hash can only be reproduced with the same stored salt string.
 */
using System.Security.Cryptography;

namespace exercise_07.Security;

public static class PasswordHashProvider
{
    public static string GetSalt()
    {
        return Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
    }

    public static string GetHash(string password, string salt)
    {
        var hash = Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromBase64String(salt), 100000, HashAlgorithmName.SHA256, 32);
        return Convert.ToBase64String(hash);
    }
}
