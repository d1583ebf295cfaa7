using SharedMauiLibrary.AppLogic.Models;
using SharedMauiLibrary.DatabaseModels;
using SQLite;

namespace SharedMauiLibrary.Repositories
{
    /// <summary>
    /// The local database of the reference data the server sends (brands, modifications, countries
    /// with their limits), in the app's data folder.
    /// </summary>
    public class ReferenceRepository
    {
        public const string DB_FILE_NAME = "reference.db3";

        readonly SemaphoreSlim _openLock = new(1, 1);
        SQLiteAsyncConnection _db;

        async Task<SQLiteAsyncConnection> Db()
        {
            if (_db != null)
                return _db;
            await _openLock.WaitAsync();
            try
            {
                if (_db == null)
                {
                    var db = new SQLiteAsyncConnection(Path.Combine(FileSystem.AppDataDirectory, DB_FILE_NAME));
                    await db.CreateTablesAsync<MarkTable, ModificationTable, CountryTable>();
                    _db = db;
                }
                return _db;
            }
            finally
            {
                _openLock.Release();
            }
        }

        public Task ReplaceMarks(IEnumerable<MarkTable> marks) => ReplaceAll(marks);
        public Task ReplaceModifications(IEnumerable<ModificationTable> modifications) => ReplaceAll(modifications);
        public Task ReplaceCountries(IEnumerable<CountryTable> countries) => ReplaceAll(countries);

        /// <summary>Replaces the whole table with the rows given, in one transaction.</summary>
        async Task ReplaceAll<T>(IEnumerable<T> rows)
        {
            var db = await Db();
            await db.RunInTransactionAsync(c =>
            {
                c.DeleteAll<T>();
                c.InsertAll(rows);
            });
        }

        /// <summary>
        /// The modifications with their brand, by brand, model and name; with a search text, only
        /// those whose "brand model name" holds every word of it.
        /// </summary>
        public async Task<ModificationModel[]> GetModifications(string search = null)
        {
            var words = (search ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var sql = "SELECT m.Id, k.Name AS Mark, m.Model, m.Name, m.Years AS Data, m.Length, m.Height, m.Width, m.Weight " +
                      "FROM Modifications m JOIN Marks k ON k.Id = m.MarkId" +
                      string.Concat(words.Select((_, i) => (i == 0 ? " WHERE " : " AND ") + "(k.Name || ' ' || m.Model || ' ' || m.Name) LIKE ?")) +
                      " ORDER BY k.Name, m.Model, m.Name";
            var db = await Db();
            var rows = await db.QueryAsync<ModificationModel>(sql, words.Select(w => (object)$"%{w}%").ToArray());
            foreach (var row in rows)
                row.Data = $"{row.Data}, {row.Length} x {row.Width} x {row.Height} mm";
            return rows.ToArray();
        }

        /// <summary>The countries with their limits, by name.</summary>
        public async Task<CountryLoadingModel[]> GetCountries()
        {
            var db = await Db();
            var rows = await db.QueryAsync<CountryLoadingModel>(
                "SELECT Code, Name, MaxLength, MaxHeight, MaxOverhang, MaxTrailerAxleLoad, MaxTruckFrontAxleLoad, MaxTruckRearAxleLoad " +
                "FROM Countries ORDER BY Name");
            return rows.ToArray();
        }
    }
}
