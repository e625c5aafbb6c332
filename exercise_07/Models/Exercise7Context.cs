/*
 * EF Core context over audios, genres, tags, their link rows and users, with fixed genre and tag
 * rows seeded into the model.
 */
using Microsoft.EntityFrameworkCore;

namespace exercise_07.Models;

public class Exercise7Context : DbContext
{
    public Exercise7Context(DbContextOptions<Exercise7Context> options) : base(options)
    {
    }

    /// <summary>
    /// Expression-bodied, so every read calls Set&lt;T&gt;() rather than keeping a field.
    /// </summary>
    public DbSet<Audio> Audios => Set<Audio>();
    public DbSet<Genre> Genres => Set<Genre>();
    public DbSet<Tag> Tags => Set<Tag>();
    public DbSet<AudioTag> AudioTags => Set<AudioTag>();
    public DbSet<User> Users => Set<User>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // No endpoint creates genres or tags, so the database starts with a few to link to.
        modelBuilder.Entity<Genre>().HasData(
            new Genre { Id = 1, Name = "Rock" },
            new Genre { Id = 2, Name = "Jazz" },
            new Genre { Id = 3, Name = "Pop" });
        // HasData rows need explicit keys. These names are the only tags a track can link to: the
        // audio tests expect any other posted name to be dropped.
        modelBuilder.Entity<Tag>().HasData(
            new Tag { Id = 1, Name = "rock" },
            new Tag { Id = 2, Name = "live" },
            new Tag { Id = 3, Name = "jazz" });
    }
}
