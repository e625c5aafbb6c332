/*
 * Checks that /WeatherForecast returns five forecasts dated from tomorrow, by local time, onward,
 * each with a non-empty summary.
 */
using exercise_07;

namespace BackEnd.Tests;

public class WeatherForecastTests : IClassFixture<AppFactory>
{
    private readonly AppFactory _factory;

    public WeatherForecastTests(AppFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public async Task FiveForecastsFromTomorrow()
    {
        var forecasts = await _factory.CreateClient().GetFromJsonAsync<List<WeatherForecast>>("/WeatherForecast");
        var tomorrow = DateOnly.FromDateTime(DateTime.Now.AddDays(1));
        // AddDays over 0 to 4 builds the expected dates in order: if tomorrow is the 10th, the
        // forecasts must be dated the 10th through the 14th.
        Assert.Equal(Enumerable.Range(0, 5).Select(tomorrow.AddDays), forecasts!.Select(x => x.Date));
        Assert.All(forecasts!, x => Assert.False(string.IsNullOrEmpty(x.Summary)));
    }
}
