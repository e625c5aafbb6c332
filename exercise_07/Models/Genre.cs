/*
 * Named music genre that Audio points to by GenreId.
 */
namespace exercise_07.Models;

public class Genre
{
    public int Id { get; set; }
    public string Name { get; set; } = null!;
}
