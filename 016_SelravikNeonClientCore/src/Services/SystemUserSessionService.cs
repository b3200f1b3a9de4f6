/*
 * Holds a settable session status and contains no other logic.
 */
using System.Windows;

namespace Selravik.Neon.Client.Core.Services
{
    public class SystemUserSessionService : ISystemUserSessionService
    {
        public SystemUserSessionStatus Status { get; set; }
    }
}
