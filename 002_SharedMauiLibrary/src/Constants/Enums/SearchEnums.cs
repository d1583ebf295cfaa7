/*
 * Two small enums: one picks Name or Code, the other Vehicle or Trailer.
 */
namespace SharedMauiLibrary.Constants.Enums
{
    public enum SearchTypeEnum { Name, Code }

    public enum TypeEnum { Vehicle, Trailer }
}
