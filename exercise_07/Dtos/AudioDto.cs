/*
 * Audio as the API sees it: Genre holds the genre's name next to GenreId, and Tags holds plain tag
 * names instead of link rows.
 */
namespace exercise_07.Dtos;

public class AudioDto
{
    public int Id { get; set; }
    public string Title { get; set; } = null!;
    public int GenreId { get; set; }
    public string? Genre { get; set; }
    public int Duration { get; set; }
    public string Url { get; set; } = null!;
    public List<string> Tags { get; set; } = new();
}
