/*
 * Named tag that audios reach through AudioTag rows.
 */
namespace exercise_07.Models;

public class Tag
{
    public int Id { get; set; }
    public string Name { get; set; } = null!;
}
