/*
 * Each TestDb is a throwaway database with a random name, reached through Conn and dropped on
 * Dispose; the static Connect gives a connection to the server.
 */
using System;
using Jalmevik.Data;
using Jalmevik.Space;

namespace WinPuma.Tests
{
    /// <summary>
    /// A new empty database on the local MariaDB that WinPuma.ini [Main] names, dropped at the end.
    /// </summary>
    sealed class TestDb : IDisposable
    {
        public readonly SQLDbConnection Conn = new SQLDbConnection();
        public readonly string Name;

        public TestDb(string prefix)
        {
            // For example, prefix "Shop" gives t_shop_ plus the first 8 hex digits of a GUID, such
            // as t_shop_1a2b3c4d.
            Name = "t_" + prefix.ToLower() + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (SQLDbConnection admin = Connect(""))
                admin.Execute("create database " + Name);
            Conn = Connect(Name);
        }

        /// <summary>
        /// Reads the server settings from the ini, then sets the database and opens again; the
        /// tests pass an empty name and qualify every table with its schema.
        /// </summary>
        public static SQLDbConnection Connect(string database)
        {
            SQLDbConnection conn = new SQLDbConnection();
            conn.Open(AppInfo.ApplicationPath + "\\WinPuma.ini", "Main");
            conn.Database = database;
            conn.Open();
            return conn;
        }

        public void Dispose()
        {
            // The drop runs on the connection to the database being dropped.
            Conn.Execute("drop database " + Name);
            Conn.Dispose();
        }
    }
}
