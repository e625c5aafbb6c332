/*
 * Integration tests for /api/Audio, whose routes reject a client without a token. Each track is
 * posted with genre 2 and a list of tag names. The checks then look at the genre and tag names
 * that the API resolves from the seeded rows. Because the fixture is shared across the class, each
 * test finds its own track by the id returned from its POST instead of trusting the whole list.
 */
using exercise_07.Dtos;
using exercise_07.Models;
using Microsoft.Extensions.DependencyInjection;

namespace BackEnd.Tests;

public class AudioTests : IClassFixture<AppFactory>
{
    private readonly AppFactory _factory;

    public AudioTests(AppFactory factory)
    {
        _factory = factory;
    }

    /// <summary>
    /// Genre 2 is the seeded Jazz row, which is why the assertions expect Jazz.
    /// </summary>
    private static AudioDto Audio(string title, params string[] tags)
    {
        return new AudioDto { Title = title, GenreId = 2, Duration = 180, Url = "http://127.0.0.1/a.mp3", Tags = tags.ToList() };
    }

    private static async Task<AudioDto> Post(HttpClient client, string title, params string[] tags)
    {
        // The POST response body carries the created track, and its Id is used later to find the
        // same row.
        return (await (await client.PostAsJsonAsync("/api/Audio", Audio(title, tags))).Content.ReadFromJsonAsync<AudioDto>())!;
    }

    private static async Task<AudioDto> Stored(HttpClient client, int id)
    {
        // Fetches the whole list and picks one track by id; Single throws if that id is absent or
        // appears twice.
        return (await client.GetFromJsonAsync<List<AudioDto>>("/api/Audio/GetAll"))!.Single(x => x.Id == id);
    }

    [Fact]
    public async Task GetAllNeedsATokenAndNamesGenreAndTags()
    {
        // The plain factory client carries no token and gets 401, while the client from
        // LoggedInClient passes.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _factory.CreateClient().GetAsync("/api/Audio/GetAll")).StatusCode);
        var client = await _factory.LoggedInClient();
        var audio = await Stored(client, (await Post(client, "Take Five", "live")).Id);
        Assert.Equal(("Jazz", "live"), (audio.Genre, audio.Tags.Single()));
    }

    [Fact]
    public async Task SearchFindsTextAnywhereInTheTitle()
    {
        var client = await _factory.LoggedInClient();
        var posted = await Post(client, "Blue in Green", "jazz");
        // in%20Gre is the URL-encoded form of "in Gre", text from the middle of the title, so the
        // search must match anywhere and not only at the start.
        var found = (await client.GetFromJsonAsync<List<AudioDto>>("/api/Audio/Search?searchPart=in%20Gre"))!.Single(x => x.Id == posted.Id);
        Assert.Equal(("Jazz", "jazz"), (found.Genre, found.Tags.Single()));
        // Leaving out searchPart gives 400, so the parameter is required.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("/api/Audio/Search")).StatusCode);
    }

    [Fact]
    public async Task GetFindsOneAudioOr404()
    {
        var client = await _factory.LoggedInClient();
        var posted = await Post(client, "So What", "live");
        var audio = (await client.GetFromJsonAsync<AudioDto>($"/api/Audio/{posted.Id}"))!;
        Assert.Equal(("So What", "Jazz", "live"), (audio.Title, audio.Genre, audio.Tags.Single()));
        var missing = await client.GetAsync("/api/Audio/9999");
        Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
        // The 404 body is plain text that names the requested id.
        Assert.Equal("Could not find audio with id 9999", await missing.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task PostLinksEachKnownTagOnce()
    {
        // Posting rock, live, nope, rock leaves only live and rock: the unknown name is dropped
        // and the repeated one is linked once.
        var posted = await Post(await _factory.LoggedInClient(), "Paranoid", "rock", "live", "nope", "rock");
        Assert.True(posted.Id > 0);
        Assert.Equal(["live", "rock"], posted.Tags.Order());
    }

    [Fact]
    public async Task PutReplacesFieldsAndTagLinks()
    {
        var client = await _factory.LoggedInClient();
        var posted = await Post(client, "Song", "rock", "live");
        // The change posts rock, jazz, jazz on genre 1. Afterwards the track shows Rock with
        // exactly jazz and rock, so the old live link was removed and the duplicate collapsed into
        // one.
        var change = Audio("Song, live", "rock", "jazz", "jazz");
        change.GenreId = 1;
        await client.PutAsJsonAsync($"/api/Audio/{posted.Id}", change);

        var audio = await Stored(client, posted.Id);
        Assert.Equal(("Song, live", "Rock"), (audio.Title, audio.Genre));
        Assert.Equal(["jazz", "rock"], audio.Tags.Order());
        // The same body sent to an unknown id gives 404.
        Assert.Equal(HttpStatusCode.NotFound, (await client.PutAsJsonAsync("/api/Audio/9999", change)).StatusCode);
    }

    [Fact]
    public async Task DeleteRemovesTheAudioAndItsLinks()
    {
        var client = await _factory.LoggedInClient();
        var posted = await Post(client, "Gone", "rock", "jazz");
        var deleted = (await (await client.DeleteAsync($"/api/Audio/{posted.Id}")).Content.ReadFromJsonAsync<AudioDto>())!;
        // DELETE returns the removed track with its genre name and both tag names.
        Assert.Equal(("Gone", "Jazz", 2), (deleted.Title, deleted.Genre, deleted.Tags.Count));
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"/api/Audio/{posted.Id}")).StatusCode);
        // A new scope gives a fresh context, so this query reads the database instead of tracked
        // entities and confirms that the link rows are gone too.
        using var scope = _factory.Services.CreateScope();
        Assert.False(scope.ServiceProvider.GetRequiredService<Exercise7Context>().AudioTags.Any(x => x.AudioId == posted.Id));
    }
}
