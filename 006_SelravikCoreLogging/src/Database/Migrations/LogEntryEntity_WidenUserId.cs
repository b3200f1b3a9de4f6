#nullable disable

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Selravik.Core.Logging.Database;

namespace Selravik.Core.Logging.Database.Migrations
{
    /// <summary>
    /// Widens LogEntries.UserId to the length of a user id, so entries of users with longer ids
    /// are no longer refused by the database. SQL Server widens a varchar column in place, its
    /// index included, so no target model is needed to rebuild the index.
    /// </summary>
    [DbContext(typeof(LogDbContext))]
    [Migration("20261218104842_LogEntryEntity_WidenUserId")]
    public class LogEntryEntity_WidenUserId : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<string>(
                name: "UserId",
                schema: "monitoring",
                table: "LogEntries",
                type: "varchar(450)",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "varchar(36)",
                oldNullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<string>(
                name: "UserId",
                schema: "monitoring",
                table: "LogEntries",
                type: "varchar(36)",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "varchar(450)",
                oldNullable: true);
        }
    }
}
