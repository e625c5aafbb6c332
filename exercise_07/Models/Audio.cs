/*
 * A stored audio track: one genre by foreign key, and any number of tags linked through AudioTag
 * rows.
 */
namespace exercise_07.Models;

public class Audio
{
    public int Id { get; set; }
    public string Title { get; set; } = null!;
    public int GenreId { get; set; }
    public Genre? Genre { get; set; }
    public int Duration { get; set; }
    public string Url { get; set; } = null!;
    public ICollection<AudioTag> AudioTags { get; set; } = new List<AudioTag>();
}
