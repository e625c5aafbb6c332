/*
 * Exposes create, read, update, delete and search endpoints for audio records over Entity
 * Framework Core, converting between entities and DTOs through AudioMapping. Each read loads the
 * audio's genre and its AudioTags with their Tag, so the mapper has names to copy. Writes match
 * tag names against the existing Tags table and build AudioTag join rows, and names with no
 * matching tag are dropped. Every action wraps its work in a try block and turns any exception
 * into a 500 with one fixed message. Listing all audio and every write need an authenticated
 * caller, while search and lookup by id do not.
 */
using exercise_07.Mapping;
using exercise_07.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace exercise_07.Controllers;

[Route("api/[controller]")]
[ApiController]
public class AudioController : ControllerBase
{
    private readonly Exercise7Context _dbContext;

    public AudioController(Exercise7Context dbContext)
    {
        _dbContext = dbContext;
    }

    /// <summary>
    /// Gets entire collection of audio with related genres and tags
    /// </summary>
    [HttpGet("[action]")]
    [Authorize]
    public ActionResult<IEnumerable<Dtos.AudioDto>> GetAll()
    {
        try
        {
            // Include and ThenInclude load the genre and the tags through the join rows in the
            // same query, so the mapped DTOs can carry their names.
            var audios = _dbContext.Audios.Include(x => x.Genre).Include(x => x.AudioTags).ThenInclude(x => x.Tag);
            var audiosDto = AudioMapping.MapToBL(audios);
            return Ok(audiosDto);
        }
        catch (Exception e)
        {
            return StatusCode(500, "There has been a problem while fetching the data you requested");
        }
    }

    /// <summary>
    /// Search audio based on title name
    /// </summary>
    [HttpGet("[action]")]
    public ActionResult<IEnumerable<Dtos.AudioDto>> Search(string searchPart)
    {
        try
        {
            // Contains becomes a substring match run by the database, so only titles holding
            // searchPart are returned, with their genre and tags loaded as in GetAll.
            var result = _dbContext.Audios.Include(x => x.Genre).Include(x => x.AudioTags).ThenInclude(x => x.Tag).Where(x => x.Title.Contains(searchPart));
            var resultDto = AudioMapping.MapToBL(result);
            return Ok(resultDto);
        }
        catch (Exception e)
        {
            return StatusCode(500, "There has been a problem while fetching the data you requested");
        }
    }

    [HttpGet("{id}")]
    public ActionResult<Dtos.AudioDto> Get(int id)
    {
        try
        {
            // FirstOrDefault yields null for an unknown id, which the next line turns into a 404
            // whose message names that id.
            var audio = _dbContext.Audios.Include(x => x.Genre).Include(x => x.AudioTags).ThenInclude(x => x.Tag).FirstOrDefault(x => x.Id == id);
            if (audio == null) return NotFound($"Could not find audio with id {id}");

            var result = AudioMapping.MapToBL(audio);
            return Ok(result);
        }
        catch (Exception e)
        {
            return StatusCode(500, "There has been a problem while fetching the data you requested");
        }
    }

    [HttpPost]
    [Authorize]
    public ActionResult<Dtos.AudioDto> Post(Dtos.AudioDto audio)
    {
        try
        {
            if (!ModelState.IsValid) return BadRequest(ModelState);
            var audioDal = AudioMapping.MapToDAL(audio);
            // Only tags whose Name appears in the DTO's Tags list are linked; for example, Tags
            // ["rock", "x"] with only "rock" stored gives one AudioTag.
            var tags = _dbContext.Tags.Where(x => audio.Tags.Contains(x.Name));
            audioDal.AudioTags = tags.Select(x => new AudioTag { Tag = x }).ToList();

            // One SaveChanges inserts the audio and its AudioTag rows together, and the entity is
            // mapped back afterwards so the response carries the stored values.
            _dbContext.Audios.Add(audioDal);
            _dbContext.SaveChanges();

            audio = AudioMapping.MapToBL(audioDal);
            return Ok(audio);
        }
        catch (Exception e)
        {
            return StatusCode(500, "There has been a problem while fetching the data you requested");
        }
    }

    [HttpPut("{id}")]
    [Authorize]
    public ActionResult<Dtos.AudioDto> Put(int id, Dtos.AudioDto audio)
    {
        try
        {
            if (!ModelState.IsValid) return BadRequest(ModelState);
            // Tag links are loaded with their Tag so stored names can be compared with the
            // requested ones; the genre is not needed because only GenreId is overwritten.
            var audioDal = _dbContext.Audios.Include(x => x.AudioTags).ThenInclude(x => x.Tag).FirstOrDefault(x => x.Id == id);
            if (audioDal == null) return NotFound($"Could not find audio with id {id}");
            audioDal.Title = audio.Title;
            audioDal.GenreId = audio.GenreId;
            audioDal.Duration = audio.Duration;
            audioDal.Url = audio.Url;
            // Links whose tag name is absent from the request are marked for deletion.
            var discardedAudioTags = audioDal.AudioTags.Where(x => !audio.Tags.Contains(x.Tag.Name));
            foreach (var audioTag in discardedAudioTags)
            {
                _dbContext.AudioTags.Remove(audioTag);
            }

            var audioTagsNames = audioDal.AudioTags.Select(x => x.Tag.Name);
            // Except yields requested names not already linked; for example, stored [a, b] and
            // requested [b, c] add only c, while a was marked for removal above.
            var newAudioTags = audio.Tags.Except(audioTagsNames);
            foreach (var newTagName in newAudioTags)
            {
                var tag = _dbContext.Tags.FirstOrDefault(x => newTagName == x.Name);
                // A name with no row in Tags is skipped rather than created.
                if (tag == null) continue;
                audioDal.AudioTags.Add(new AudioTag { Audio = audioDal, Tag = tag });
            }

            // A single SaveChanges applies the field updates, the removed links and the added
            // links together.
            _dbContext.SaveChanges();

            audio = AudioMapping.MapToBL(audioDal);
            return Ok(audio);
        }
        catch (Exception e)
        {
            return StatusCode(500, "There has been a problem while fetching the data you requested");
        }
    }

    [HttpDelete("{id}")]
    [Authorize]
    public ActionResult<Dtos.AudioDto> Delete(int id)
    {
        try
        {
            var audio = _dbContext.Audios.Include(x => x.Genre).Include(x => x.AudioTags).ThenInclude(x => x.Tag).FirstOrDefault(x => x.Id == id);
            if (audio == null) return NotFound($"Could not find audio with id {id}");
            // The DTO is built from the loaded entity before SaveChanges commits the delete, and
            // that DTO is what the caller receives.
            _dbContext.Audios.Remove(audio);
            var result = AudioMapping.MapToBL(audio);
            _dbContext.SaveChanges();

            return Ok(result);
        }
        catch (Exception e)
        {
            return StatusCode(500, "There has been a problem while fetching the data you requested");
        }
    }
}
