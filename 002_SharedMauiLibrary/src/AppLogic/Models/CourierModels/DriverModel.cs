/*
 * Plain data holder for the driver's account: name, phone and company, vehicle details, and the
 * car carrier and trailer, each kept both as an id and as a display number or name.
 */
namespace SharedMauiLibrary.AppLogic.Models.CourierModels
{
    /// <summary>
    /// The signed-in driver's account as the server keeps it.
    /// </summary>
    public class DriverModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Company { get; set; }
        public string RoadTrain { get; set; }
        public string Vin { get; set; }
        public string CarCarrierNumber { get; set; }
        public int CarCarrierId { get; set; }
        public int TrailerId { get; set; }
        public string TrailerName { get; set; }
        public string SupportEmail { get; set; }
    }
}
