/*
 * Entity Framework Core schema migration for SQL Server. Up creates the metrics schema and its Api
 * table with a unique Path/Date index. It then replaces the Application column of
 * monitoring.LogEntries with two Timestamp indexes. Down undoes these steps in reverse order.
 * BuildTargetModel describes both entity types as they stand once Up has run. The timestamp in the
 * Migration attribute id places this migration in the chain.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Selravik.Core.Logging.Database;

namespace Selravik.Core.Logging.Database.Migrations
{
    /// <summary>
    /// Brings a database created by Initial to the model that LogEntryEntity_AddCallsiteIndex and
    /// ApiEntity_AddOrganizationId build on: the metrics.Api table with its path/date index, LogEntries
    /// without the Application column, and the Timestamp indexes. Written by hand because it was
    /// missing from the chain; Initial's target model also lists a Component column that Initial never
    /// created, so nothing is dropped for it.
    /// </summary>
    [DbContext(typeof(LogDbContext))]
    [Migration("20241120090000_ApiEntity_AddApiMetrics")]
    public class ApiEntity_AddApiMetrics : Migration
    {
        /// <summary>
        /// Order matters here. The schema must exist before the table is created in it. The
        /// Application index must go before its column, since SQL Server will not drop a column
        /// that an index still uses.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Creates the metrics schema only when it does not exist yet, so running Up on a
            // database that already has it does not fail.
            migrationBuilder.EnsureSchema(
                name: "metrics");

            // AverageDurationInMilliSeconds is computed by SQL Server with integer division, since
            // both operands are integers, and is 0 when CallCount is 0. For example, a total of
            // 1000 ms over 3 calls gives 333.
            migrationBuilder.CreateTable(
                name: "Api",
                schema: "metrics",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Date = table.Column<DateOnly>(type: "date", nullable: false),
                    CallCount = table.Column<int>(type: "int", nullable: false),
                    TotalDurationInMilliSeconds = table.Column<long>(type: "bigint", nullable: false),
                    MaximumDurationInMilliSeconds = table.Column<long>(type: "bigint", nullable: false),
                    MinimumDurationInMilliSeconds = table.Column<long>(type: "bigint", nullable: false),
                    AverageDurationInMilliSeconds = table.Column<long>(type: "bigint", nullable: false, computedColumnSql: "IIF([CallCount] = 0, 0, [TotalDurationInMilliSeconds] / [CallCount])"),
                    Path = table.Column<string>(type: "varchar(256)", nullable: false)
                },
                constraints: table =>
                {
                    // A clustered primary key on the identity Id, so rows are stored in Id order.
                    table.PrimaryKey("PK_Api", x => x.Id)
                        .Annotation("SqlServer:Clustered", true);
                });

            // Unique over Path and Date together, so inserting a second row for the same path and
            // day fails. Writers have to update the existing row instead.
            migrationBuilder.CreateIndex(
                name: "IX_Unique_Api_Path_Date",
                schema: "metrics",
                table: "Api",
                columns: ["Path", "Date"],
                unique: true);

            // Dropped before the column, because SQL Server refuses to drop a column that an index
            // still covers.
            migrationBuilder.DropIndex(
                name: "IX_LogEntry_Application",
                schema: "monitoring",
                table: "LogEntries");

            // Removes the column together with every value it held, so Down can only bring it back
            // without its old data.
            migrationBuilder.DropColumn(
                name: "Application",
                schema: "monitoring",
                table: "LogEntries");

            // A non-unique index, so many entries may share a timestamp.
            migrationBuilder.CreateIndex(
                name: "IX_LogEntry_Timestamp",
                schema: "monitoring",
                table: "LogEntries",
                column: "Timestamp");

            // Level comes first in this index, so it can serve queries that filter by Level and
            // then by Timestamp. Queries on Timestamp alone use the index above.
            migrationBuilder.CreateIndex(
                name: "IX_LogEntry_Level_Timestamp",
                schema: "monitoring",
                table: "LogEntries",
                columns: ["Level", "Timestamp"]);
        }

        /// <summary>
        /// Reverses Up in the opposite order. The Timestamp indexes go first, then the Application
        /// column and its index return, and the Api table is dropped last. The metrics schema stays
        /// in place.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both Timestamp indexes are independent of each other and can be dropped in either
            // order.
            migrationBuilder.DropIndex(
                name: "IX_LogEntry_Level_Timestamp",
                schema: "monitoring",
                table: "LogEntries");

            migrationBuilder.DropIndex(
                name: "IX_LogEntry_Timestamp",
                schema: "monitoring",
                table: "LogEntries");

            // Restored as non-null varchar(100), so the empty-string default has to fill every
            // existing row. The dropped values cannot be recovered.
            migrationBuilder.AddColumn<string>(
                name: "Application",
                schema: "monitoring",
                table: "LogEntries",
                type: "varchar(100)",
                nullable: false,
                defaultValue: "");

            // Created after AddColumn, because the column must exist before it can be indexed.
            migrationBuilder.CreateIndex(
                name: "IX_LogEntry_Application",
                schema: "monitoring",
                table: "LogEntries",
                column: "Application");

            // Dropping the table deletes every metrics row it holds.
            migrationBuilder.DropTable(
                name: "Api",
                schema: "metrics");
        }

        /// <summary>
        /// Entity types are named by string, so this model does not depend on the current entity
        /// classes.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The 128 is SQL Server's limit on identifier length, which EF Core uses when it
            // generates names.
            _ = modelBuilder
                .HasAnnotation("ProductVersion", "8.0.7")
                .HasAnnotation("Relational:MaxIdentifierLength", 128);

            // Integer keys default to SQL Server identity columns in this model.
            SqlServerModelBuilderExtensions.UseIdentityColumns(modelBuilder);

            modelBuilder.Entity("Selravik.Core.Logging.Entities.ApiMetricsEntity", b =>
                {
                    _ = b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("int");

                    // Uses the default seed and increment of 1, which matches the "1, 1" identity
                    // annotation in Up.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<int>("Id"));

                    // Generated by the database on every insert and update, so EF Core never
                    // writes this column and reads its value back after saving.
                    _ = b.Property<long>("AverageDurationInMilliSeconds")
                        .ValueGeneratedOnAddOrUpdate()
                        .HasComputedColumnSql("IIF([CallCount] = 0, 0, [TotalDurationInMilliSeconds] / [CallCount])")
                        .HasColumnType("bigint");

                    _ = b.Property<int>("CallCount")
                        .HasColumnType("int");

                    _ = b.Property<DateOnly>("Date")
                        .HasColumnType("date");

                    _ = b.Property<long>("MaximumDurationInMilliSeconds")
                        .HasColumnType("bigint");

                    _ = b.Property<long>("MinimumDurationInMilliSeconds")
                        .HasColumnType("bigint");

                    // Required, and together with Date it forms the unique index below.
                    _ = b.Property<string>("Path")
                        .IsRequired()
                        .HasColumnType("varchar(256)");

                    _ = b.Property<long>("TotalDurationInMilliSeconds")
                        .HasColumnType("bigint");

                    _ = b.HasKey("Id");

                    // Clustered, as the primary key in Up is.
                    SqlServerKeyBuilderExtensions.IsClustered(b.HasKey("Id"));

                    _ = b.HasIndex("Path", "Date")
                        .IsUnique()
                        .HasDatabaseName("IX_Unique_Api_Path_Date");

                    // Maps to the Api table in the metrics schema that Up creates.
                    _ = b.ToTable("Api", "metrics");
                });

            // LogEntries as it stands after Up: there is no Application property, and the indexes
            // include the two Timestamp indexes that Up adds.
            modelBuilder.Entity("Selravik.Core.Logging.Entities.LogEntryEntity", b =>
                {
                    _ = b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("bigint");

                    // A bigint identity, so ids are numbered by the database on insert.
                    SqlServerPropertyBuilderExtensions.UseIdentityColumn(b.Property<long>("Id"));

                    _ = b.Property<string>("Callsite")
                        .IsRequired()
                        .HasColumnType("varchar(500)");

                    _ = b.Property<string>("EncryptedMessage")
                        .HasColumnType("nvarchar(max)");

                    _ = b.Property<string>("Exception")
                        .HasColumnType("nvarchar(max)");

                    _ = b.Property<string>("Instance")
                        .IsRequired()
                        .HasColumnType("varchar(100)");

                    _ = b.Property<string>("Level")
                        .IsRequired()
                        .HasColumnType("varchar(16)");

                    _ = b.Property<int>("LevelId")
                        .HasColumnType("int");

                    _ = b.Property<string>("Logger")
                        .IsRequired()
                        .HasColumnType("varchar(500)");

                    _ = b.Property<string>("Message")
                        .IsRequired()
                        .HasColumnType("nvarchar(max)");

                    _ = b.Property<int?>("OrganizationId")
                        .HasColumnType("int");

                    _ = b.Property<string>("ProcessType")
                        .HasColumnType("varchar(100)");

                    _ = b.Property<string>("Scope")
                        .HasColumnType("nvarchar(max)");

                    _ = b.Property<DateTime>("Timestamp")
                        .HasColumnType("datetime2");

                    _ = b.Property<Guid?>("TransactionId")
                        .HasColumnType("uniqueidentifier");

                    _ = b.Property<string>("UserId")
                        .HasColumnType("varchar(36)");

                    _ = b.HasKey("Id");

                    SqlServerKeyBuilderExtensions.IsClustered(b.HasKey("Id"));

                    _ = b.HasIndex("Instance")
                        .HasDatabaseName("IX_LogEntry_Instance");

                    _ = b.HasIndex("Level")
                        .HasDatabaseName("IX_LogEntry_Level");

                    _ = b.HasIndex("LevelId")
                        .HasDatabaseName("IX_LogEntry_LevelId");

                    _ = b.HasIndex("OrganizationId")
                        .HasDatabaseName("IX_LogEntry_Organization");

                    // The index names here must match the ones Up creates, or a later model
                    // comparison would see different indexes.
                    _ = b.HasIndex("Timestamp")
                        .HasDatabaseName("IX_LogEntry_Timestamp");

                    _ = b.HasIndex("TransactionId")
                        .HasDatabaseName("IX_LogEntry_TransactionId");

                    _ = b.HasIndex("UserId")
                        .HasDatabaseName("IX_LogEntry_User");

                    _ = b.HasIndex("Level", "Timestamp")
                        .HasDatabaseName("IX_LogEntry_Level_Timestamp");

                    // The monitoring schema here is the same one that Up and Down address.
                    _ = b.ToTable("LogEntries", "monitoring");
                });
        }
    }
}
