using exercise_07.Dtos;
using exercise_07.Models;

namespace exercise_07.Mapping;

public static class AudioMapping
{
    public static IEnumerable<AudioDto> MapToBL(IEnumerable<Audio> audios)
    {
        return audios.Select(x => MapToBL(x)).ToList();
    }

    public static AudioDto MapToBL(Audio audio)
    {
        return new AudioDto
        {
            Id = audio.Id,
            Title = audio.Title,
            GenreId = audio.GenreId,
            // The genre and tag names are filled only where the caller loaded them.
            Genre = audio.Genre?.Name,
            Duration = audio.Duration,
            Url = audio.Url,
            Tags = audio.AudioTags.Select(x => x.Tag.Name).ToList()
        };
    }

    /// <summary>
    /// Tags are left out; the controller links the existing ones itself.
    /// </summary>
    public static Audio MapToDAL(AudioDto audio)
    {
        return new Audio
        {
            Id = audio.Id,
            Title = audio.Title,
            GenreId = audio.GenreId,
            Duration = audio.Duration,
            Url = audio.Url
        };
    }
}
