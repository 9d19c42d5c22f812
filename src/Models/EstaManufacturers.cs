/*
 * Holds ESTA manufacturer entries, each pairing a code string with a name, gathered in one list.
 */
namespace WindowsFormsApp1.Models
{
    using System.Collections.Generic;

    public class EstaManufacturer
    {
        public string EstaCode { get; set; }
        public string Name { get; set; }
    }

    public class EstaManufacturers
    {
        public List<EstaManufacturer> Manufacturers { get; set; }
    }
}
