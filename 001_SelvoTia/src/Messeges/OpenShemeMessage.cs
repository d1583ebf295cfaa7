/*
 * Carries an array of Svgs strings; the array starts null until assigned.
 */
namespace SelvoTia.Messeges
{
    internal class OpenShemeMessage
    {
        public string[] Svgs { get; set; } = default!;
    }
}
