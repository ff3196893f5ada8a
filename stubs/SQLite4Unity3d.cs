// SQLite4Unity3d joined to the package it repackages (sqlite-net-pcl): the names the game's files use.
global using PrimaryKeyAttribute = SQLite.PrimaryKeyAttribute;
global using IgnoreAttribute = SQLite.IgnoreAttribute;

namespace SQLite4Unity3d
{
	public class SQLiteConnection : SQLite.SQLiteConnection
	{
		public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
			: base(databasePath, (SQLite.SQLiteOpenFlags)openFlags, storeDateTimeAsTicks) { }
	}

	public static class SQLite3 { }
}
