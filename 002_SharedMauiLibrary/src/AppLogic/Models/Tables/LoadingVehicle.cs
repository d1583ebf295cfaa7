/*
 * Links a loading to one modification, with the number of such cars in it.
 */
namespace SharedMauiLibrary.AppLogic.Models.Tables
{
    public class LoadingVehicle
    {
        public int LoadingId { get; set; }
        public int ModificationId { get; set; }
        public int Count { get; set; }
    }
}
