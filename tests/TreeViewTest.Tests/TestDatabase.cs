using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using TreeViewTest.Models;

namespace TreeViewTest.Tests
{
    /// <summary>
    /// Gives each test a fresh SQLite file built from the site's schema, reached through the
    /// site's own DataEntities connection string (|DataDirectory|).
    /// </summary>
    public abstract class TestDatabase : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected TestDatabase()
        {
            Directory.CreateDirectory(folder);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(folder, "Data.db")))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Category.sql"));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The children of parent as "name:index", in CategoryIndex order.
        /// </summary>
        protected static string Children(int? parent)
        {
            using (var entities = new DataEntities())
                return string.Join(" ", entities.Category.ToList()
                    .Where(c => c.ParentID == parent)
                    .OrderBy(c => c.CategoryIndex)
                    .Select(c => c.CategoryName + ":" + c.CategoryIndex));
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
    }
}
