/*
 * Holds a selected mark as a string; it starts null until set.
 */
namespace SelvoTia.Messeges
{
    public class MarkSelectMessage
    {
        public string Mark { get; set; } = default!;
    }
}
