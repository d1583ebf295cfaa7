/*
 * Holds a selected modification as a string; it starts null until assigned.
 */
namespace SelvoTia.Messeges
{
    public class ModificationSelectMessage
    {
        public string Modification { get; set; } = default!;
    }
}
