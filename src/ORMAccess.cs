using Microsoft.Data.Sqlite;

/// <summary>
/// The device's database of played user stages: the best stars of each, kept in an SQLite file.
/// </summary>
public class ORMAccess
{
	private const string DatabaseName = "stage.db";
	private readonly string connectionString;

	public ORMAccess()
	{
		connectionString = new SqliteConnectionStringBuilder { DataSource = Utility.GetDatabasesDirectory(DatabaseName) }.ToString();
		using (var connection = Open())
		using (var command = connection.CreateCommand())
		{
			command.CommandText = "CREATE TABLE IF NOT EXISTS Tbl_Stage (Stage_Id INTEGER PRIMARY KEY, Stage_Data INTEGER NOT NULL)";
			command.ExecuteNonQuery();
		}
	}

	private SqliteConnection Open()
	{
		var connection = new SqliteConnection(connectionString);
		connection.Open();
		return connection;
	}

	/// <summary>The record of a played user stage, or null when it was never cleared here.</summary>
	public Tbl_Stage LoadStageCreate(int id)
	{
		using (var connection = Open())
		using (var command = connection.CreateCommand())
		{
			command.CommandText = "SELECT Stage_Id, Stage_Data FROM Tbl_Stage WHERE Stage_Id = $id";
			command.Parameters.AddWithValue("$id", id);
			using (var reader = command.ExecuteReader())
			{
				if (!reader.Read())
				{
					return null;
				}
				return new Tbl_Stage { Stage_Id = reader.GetInt32(0), Stage_Data = reader.GetInt32(1) };
			}
		}
	}

	/// <summary>Records the stars of a cleared user stage, keeping the higher; true the first
	/// time.</summary>
	public bool UpdateStageCreate(int id, int stars)
	{
		Tbl_Stage stage = LoadStageCreate(id);
		using (var connection = Open())
		using (var command = connection.CreateCommand())
		{
			command.CommandText = stage == null
				? "INSERT INTO Tbl_Stage (Stage_Id, Stage_Data) VALUES ($id, $stars)"
				: "UPDATE Tbl_Stage SET Stage_Data = MAX(Stage_Data, $stars) WHERE Stage_Id = $id";
			command.Parameters.AddWithValue("$id", id);
			command.Parameters.AddWithValue("$stars", stars);
			command.ExecuteNonQuery();
		}
		return stage == null;
	}
}
