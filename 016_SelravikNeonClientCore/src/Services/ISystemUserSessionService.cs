namespace Selravik.Neon.Client.Core.Services
{
    /// <summary>
    /// Unknown is explicitly 0, so an unset status reads as Unknown rather than Locked or UnLocked.
    /// </summary>
    public enum SystemUserSessionStatus
    {
        Unknown = 0,
        Locked = 1,
        UnLocked = 2
    }

    /// <summary>
    /// Provides information about the status of the current windows session. Is the session locked or unlocked.
    /// </summary>
    public interface ISystemUserSessionService
    {
        SystemUserSessionStatus Status { get; set; }
    }
}
