using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace BackEnd.Tests;

/// <summary>
/// The real program, each factory on its own temporary database file.
/// </summary>
public class AppFactory : WebApplicationFactory<Program>
{
    private readonly string _database = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.db");

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:Exercise7", $"Data Source={_database};Pooling=False");
    }

    /// <summary>
    /// Registers a user, logs in and returns a client that sends the token.
    /// </summary>
    public async Task<HttpClient> LoggedInClient()
    {
        var client = CreateClient();
        var user = new { username = Guid.NewGuid().ToString(), password = "secret1" };
        (await client.PostAsJsonAsync("/api/User/Register", user)).EnsureSuccessStatusCode();
        var login = await client.PostAsJsonAsync("/api/User/Login", user);
        client.DefaultRequestHeaders.Authorization = new("Bearer", await login.Content.ReadAsStringAsync());
        return client;
    }

    public override async ValueTask DisposeAsync()
    {
        await base.DisposeAsync();
        File.Delete(_database);
    }
}
