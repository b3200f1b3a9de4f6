// Stand-in for SqlAppLockHelper: a held SQL Server application lock; disposing releases a session lock (transaction locks end with their transaction).
using System.Data;
using Microsoft.Data.SqlClient;

namespace SqlAppLockHelper;

public sealed class SqlServerAppLock : IDisposable, IAsyncDisposable
{
    private readonly SqlConnection _connection;
    private readonly SqlTransaction? _transaction;

    internal SqlServerAppLock(SqlConnection connection, SqlTransaction? transaction, string lockName, int result)
    {
        _connection = connection;
        _transaction = transaction;
        LockName = lockName;
        AcquisitionResult = result;
    }

    public string LockName { get; }
    /// <summary>sp_getapplock return code: 0 or 1 granted, -1 timeout, -2 cancelled, -3 deadlock victim, -999 error.</summary>
    public int AcquisitionResult { get; }
    public bool IsLockAcquired => AcquisitionResult >= 0 && !_released;
    private bool _released;

    public void Dispose() => DisposeAsync().AsTask().GetAwaiter().GetResult();

    public async ValueTask DisposeAsync()
    {
        if (!IsLockAcquired || _transaction is not null || _connection.State != ConnectionState.Open)
        {
            _released = true;
            return;
        }
        _released = true;
        await using var command = new SqlCommand("sp_releaseapplock", _connection) { CommandType = CommandType.StoredProcedure };
        command.Parameters.Add(new SqlParameter("@Resource", SqlDbType.NVarChar, 255) { Value = LockName });
        command.Parameters.Add(new SqlParameter("@LockOwner", SqlDbType.VarChar, 32) { Value = "Session" });
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
    }
}
