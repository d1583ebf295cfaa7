/*
 * Holds a selected model as a string; it starts null until set.
 */
namespace SelvoTia.Messeges
{
    public class ModelSelectMessage
    {
        public string Model { get; set; } = default!;
    }
}
