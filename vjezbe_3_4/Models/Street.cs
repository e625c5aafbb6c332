/*
 * Street record with an id and a name, posted to and read from the address endpoints in the tests.
 */
namespace vjezbe_3_4.Models
{
    public class Street
    {
        public int Id { get; set; }
        public string Name { get; set; } = null!;
    }
}
