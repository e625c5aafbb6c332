/*
 * Join row that links one audio to one tag by their ids.
 */
namespace exercise_07.Models;

public class AudioTag
{
    public int Id { get; set; }
    public int AudioId { get; set; }
    public Audio Audio { get; set; } = null!;
    public int TagId { get; set; }
    public Tag Tag { get; set; } = null!;
}
