// Stand-in for SqlAppLockHelper: thrown when a lock is not acquired and the caller asked for an exception.
namespace SqlAppLockHelper.Common;

public class SqlServerAppLockException(string message) : Exception(message);
