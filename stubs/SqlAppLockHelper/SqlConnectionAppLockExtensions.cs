// Stand-in for SqlAppLockHelper: AcquireAppLockAsync on a Microsoft.Data.SqlClient connection, calling sp_getapplock with parameters.
using System.Data;
using Microsoft.Data.SqlClient;
using SqlAppLockHelper.Common;

namespace SqlAppLockHelper.MicrosoftDataNS;

public static class SqlConnectionAppLockExtensions
{
    /// <summary>Exclusive lock owned by the transaction when one is given, else by the session; the connection must be open.</summary>
    public static async Task<SqlServerAppLock> AcquireAppLockAsync(this SqlConnection connection, string lockName, int acquireTimeoutSec,
        bool throwsException, int commandTimeoutSec, SqlTransaction? transaction = null)
    {
        await using var command = new SqlCommand("sp_getapplock", connection, transaction)
        {
            CommandType = CommandType.StoredProcedure,
            CommandTimeout = commandTimeoutSec
        };
        command.Parameters.Add(new SqlParameter("@Resource", SqlDbType.NVarChar, 255) { Value = lockName });
        command.Parameters.Add(new SqlParameter("@LockMode", SqlDbType.VarChar, 32) { Value = "Exclusive" });
        command.Parameters.Add(new SqlParameter("@LockOwner", SqlDbType.VarChar, 32) { Value = transaction is null ? "Session" : "Transaction" });
        command.Parameters.Add(new SqlParameter("@LockTimeout", SqlDbType.Int) { Value = acquireTimeoutSec * 1000 });
        var returnValue = command.Parameters.Add(new SqlParameter("@Result", SqlDbType.Int) { Direction = ParameterDirection.ReturnValue });
        await command.ExecuteNonQueryAsync().ConfigureAwait(false);

        var appLock = new SqlServerAppLock(connection, transaction, lockName, (int)returnValue.Value);
        if (!appLock.IsLockAcquired && throwsException)
        {
            throw new SqlServerAppLockException($"app lock '{lockName}' not acquired (sp_getapplock returned {appLock.AcquisitionResult})");
        }
        return appLock;
    }
}
