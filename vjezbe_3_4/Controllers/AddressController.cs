/*
 * Serves create, read, update and delete requests over a list of streets held in memory and seeded
 * with two entries. Every request works on the same static list, so changes last only as long as
 * the process.
 */
using Microsoft.AspNetCore.Mvc;
using vjezbe_3_4.Models;

namespace vjezbe_3_4.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AddressController : ControllerBase
    {
        // GET: api/<AddressController>
        [HttpGet]
        public ActionResult<IEnumerable<Street>> Get()
        {
            return Ok(Streets);
        }

        // GET api/<AddressController>/5
        [HttpGet("{id}")]
        public ActionResult<IEnumerable<Street>> Get(int id)
        {
            var street = Streets.FirstOrDefault(x => x.Id == id);
            if (street == null) return NotFound();
            return Ok(street);
        }

        // POST api/<AddressController>
        [HttpPost]
        public ActionResult<Street> Post([FromBody] Street street)
        {
            if (street == null) return BadRequest();
            lock (Streets)
            {
                // The new id is one above the highest existing id, or 1 when the list is empty.
                // For example, ids 1 and 2 give 3, and after deleting 2 the next post gets 2
                // again.
                street.Id = Streets.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1;
                Streets.Add(street);
            }
            // Responds 201 with a Location header built from the Get action and the new id.
            return CreatedAtAction(nameof(Get), new { id = street.Id }, street);
        }

        // PUT api/<AddressController>/5
        [HttpPut("{id}")]
        public ActionResult<Street> Put(int id, [FromBody] Street street)
        {
            var existing = Streets.FirstOrDefault(x => x.Id == id);
            if (existing == null) return NotFound();
            // Only the name is copied, so the id in the URL is kept over any id in the body.
            existing.Name = street.Name;
            return Ok(existing);
        }

        // DELETE api/<AddressController>/5
        [HttpDelete("{id}")]
        public ActionResult<Street> Delete(int id)
        {
            var existing = Streets.FirstOrDefault(x => x.Id == id);
            if (existing == null) return NotFound();
            lock (Streets)
            {
                Streets.Remove(existing);
            }
            return Ok(existing);
        }
        /// <summary>
        /// Static, so one list is shared by every request and controller instance, with the lock
        /// statements around adding and removing.
        /// </summary>
        private static List<Street> Streets = new()
        {
            new Street(){ Id = 1, Name = "Ilica"},
            new Street(){ Id = 2, Name = "Maksimirska"}
        };
    }

}
