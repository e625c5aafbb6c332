/*
 * Integration tests for registration and login. Registration is checked both in the response and
 * directly in the database: the ids match, two users with the same password get different salt and
 * hash pairs, and no hash contains the plain password. Login must return a bare token string for
 * the username with a User role, valid for sixty minutes. Every failure must give one shared 401
 * message.
 */
using exercise_07.Dtos;
using exercise_07.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;

namespace BackEnd.Tests;

public class UserTests : IClassFixture<AppFactory>
{
    private readonly AppFactory _factory;
    private readonly HttpClient _client;

    public UserTests(AppFactory factory)
    {
        _factory = factory;
        _client = factory.CreateClient();
    }

    [Fact]
    public async Task RegisterStoresASaltedHashAndRejectsTakenOrMissingNames()
    {
        var response = await _client.PostAsJsonAsync("/api/User/Register", new { username = "ana", password = "secret1", email = "ana@example.com" });
        var echoed = await response.Content.ReadFromJsonAsync<UserRegisterDto>();
        Assert.Equal("ana@example.com", echoed!.Email);
        await _client.PostAsJsonAsync("/api/User/Register", new { username = "ivo", password = "secret1" });
        using (var scope = _factory.Services.CreateScope())
        {
            var users = scope.ServiceProvider.GetRequiredService<Exercise7Context>().Users.Where(x => x.Username == "ana" || x.Username == "ivo").ToList();
            Assert.Equal(echoed.Id, users.Single(x => x.Username == "ana").Id);
            // Both accounts use the same password, so differing pairs show that each registration
            // got its own salt.
            Assert.NotEqual((users[0].PwdSalt, users[0].PwdHash), (users[1].PwdSalt, users[1].PwdHash));
            Assert.DoesNotContain(users, x => x.PwdHash.Contains("secret1"));
        }

        // The name is padded with spaces yet still reported as taken, and the message names it
        // without the spaces, so the test expects names to be trimmed before the check.
        var taken = await _client.PostAsJsonAsync("/api/User/Register", new { username = " ana ", password = "other" });
        Assert.Equal("Username ana already exists", await taken.Content.ReadAsStringAsync());
        // A body with no username gives 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await _client.PostAsJsonAsync("/api/User/Register", new { password = "secret1" })).StatusCode);
    }

    [Fact]
    public async Task LoginGivesAnHourLongUserTokenOrOneMessage()
    {
        var user = new UserLoginDto { Username = "mia", Password = "secret1" };
        await _client.PostAsJsonAsync("/api/User/Register", user);
        // The login body is the raw token text; JsonWebToken only parses it here and does not
        // check the signature.
        var token = new JsonWebToken(await (await _client.PostAsJsonAsync("/api/User/Login", user)).Content.ReadAsStringAsync());
        Assert.Equal("mia", token.Subject);
        Assert.Contains(token.Claims, x => x.Value == "User");
        Assert.Equal(TimeSpan.FromMinutes(60), token.ValidTo - token.IssuedAt);

        // A wrong password and an unknown user must get the same status and text, so the reply
        // does not reveal whether the username exists.
        foreach (var wrong in new[] { new UserLoginDto { Username = "mia", Password = "secret2" }, new UserLoginDto { Username = "nobody", Password = "secret1" } })
        {
            var response = await _client.PostAsJsonAsync("/api/User/Login", wrong);
            Assert.Equal((HttpStatusCode.Unauthorized, "Incorrect username or password"), (response.StatusCode, await response.Content.ReadAsStringAsync()));
        }
    }
}
