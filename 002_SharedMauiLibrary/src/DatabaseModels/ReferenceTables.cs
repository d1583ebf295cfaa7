using SharedMauiLibrary.AppLogic.DataTransferObjects;
using SQLite;

namespace SharedMauiLibrary.DatabaseModels
{
    /// <summary>A car brand of the reference data.</summary>
    [Table("Marks")]
    public class MarkTable
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>A modification of the reference data: a brand's model in one body and years, with its size.</summary>
    [Table("Modifications")]
    public class ModificationTable
    {
        [PrimaryKey]
        public int Id { get; set; }
        [Indexed]
        public int MarkId { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }
        public string Years { get; set; }
        public int Length { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public int Weight { get; set; }
    }

    /// <summary>A country with its road limits (cm and kg).</summary>
    [Table("Countries")]
    public class CountryTable : LoadingLimits
    {
        [PrimaryKey]
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
