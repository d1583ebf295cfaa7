/*
 * Plain data classes for the server exchange: loadings, fleet trailers, modification drawings,
 * favourites, feedback, model requests and sign-up details.
 */
using SharedMauiLibrary.AppLogic.DataTransferObjects;

namespace SharedMauiLibrary.AppLogic.Models.ServerModels
{
    /// <summary>The driver's loadings as the server keeps them.</summary>
    public class LoadingsAnswer
    {
        public LoadingDto Current { get; set; }
        /// <summary>
        /// History and Admin start as empty lists, so a JSON reply that omits them leaves them
        /// empty rather than null; Current has no default and stays null when it is absent.
        /// </summary>
        public List<LoadingDto> History { get; set; } = [];
        /// <summary>Ids of the dispatcher's loadings already delivered to the device.</summary>
        public List<int> Admin { get; set; } = [];
    }

    public class FleetTrailerModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Vin { get; set; }
        public string Number { get; set; }
    }

    public class ModificationSvgModel
    {
        public int ModificationId { get; set; }
        public string Svg { get; set; }
    }

    public class FavoriteLoadingModel
    {
        public int LoadingId { get; set; }
        public DateTime DateOfAdd { get; set; }
    }

    public class FeedbackModel
    {
        /// <summary>
        /// Nullable, so a piece of feedback can be sent without any loading.
        /// </summary>
        public int? LoadingId { get; set; }
        public int Rating { get; set; }
        public string Text { get; set; }
        public string FileName { get; set; }
        public string FileBase64 { get; set; }
    }

    public class SendModelRequestModel
    {
        public string Brand { get; set; }
        public string Model { get; set; }
        public int Year { get; set; }
        public string Comment { get; set; }
    }

    public class SignUpModel
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Company { get; set; }
        public string CompanyAddress { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
    }
}
