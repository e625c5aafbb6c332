/*
 * Integration tests for the /api/Address endpoints over Street records. IClassFixture shares one
 * AppFactory across every test in the class, so streets added by one test stay visible to the
 * others. For that reason the assertions rely on the first entries, the highest id or each test's
 * own Location header, never on an exact full list.
 */
using vjezbe_3_4.Models;

namespace BackEnd.Tests;

public class AddressTests : IClassFixture<AppFactory>
{
    private readonly HttpClient _client;

    public AddressTests(AppFactory factory)
    {
        _client = factory.CreateClient();
    }

    private async Task<HttpResponseMessage> Add(string name)
    {
        // Every post sends Id 50; the POST test shows that the server picks its own id, so this
        // value has no effect.
        return await _client.PostAsJsonAsync("/api/Address", new Street { Id = 50, Name = name });
    }

    [Fact]
    public async Task ListHoldsTheStartingStreets()
    {
        var names = (await _client.GetFromJsonAsync<List<Street>>("/api/Address"))!.Select(x => x.Name);
        // Take(2) because other tests may already have added streets after the starting ones.
        Assert.Equal(["Ilica", "Maksimirska"], names.Take(2));
    }

    [Fact]
    public async Task GetFindsOneStreetOr404()
    {
        Assert.Equal("Maksimirska", (await _client.GetFromJsonAsync<Street>("/api/Address/2"))!.Name);
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync("/api/Address/999")).StatusCode);
    }

    [Fact]
    public async Task PostGivesTheHighestIdPlusOne()
    {
        // The highest id is read just before posting: if ids 1 to 3 exist, the new street must
        // come back as 4 with a Location ending in /api/Address/4.
        var highest = (await _client.GetFromJsonAsync<List<Street>>("/api/Address"))!.Max(x => x.Id);
        var response = await Add("Vukovarska");
        Assert.Equal(HttpStatusCode.Created, response.StatusCode);
        Assert.Equal(highest + 1, (await response.Content.ReadFromJsonAsync<Street>())!.Id);
        Assert.EndsWith($"/api/Address/{highest + 1}", response.Headers.Location!.ToString());
    }

    [Fact]
    public async Task PutRenamesAndKeepsTheRouteId()
    {
        var location = (await Add("Savska")).Headers.Location;
        // The body carries Id 77, which differs from the route id; the GET on the same location
        // afterwards shows that the route id decides which street changes.
        await _client.PutAsJsonAsync(location, new Street { Id = 77, Name = "Zagrebacka" });
        Assert.Equal("Zagrebacka", (await _client.GetFromJsonAsync<Street>(location))!.Name);
        Assert.Equal(HttpStatusCode.NotFound, (await _client.PutAsJsonAsync("/api/Address/999", new Street { Name = "X" })).StatusCode);
    }

    [Fact]
    public async Task DeleteRemovesAndReturnsTheStreet()
    {
        var location = (await Add("Heinzelova")).Headers.Location;
        Assert.Equal("Heinzelova", (await (await _client.DeleteAsync(location)).Content.ReadFromJsonAsync<Street>())!.Name);
        // After deletion both a GET and a second DELETE on the same location return 404.
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync(location)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await _client.DeleteAsync(location)).StatusCode);
    }
}
