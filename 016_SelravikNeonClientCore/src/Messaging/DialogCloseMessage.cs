/*
 * Carries no data, so a receiver can act only on its type.
 */
namespace Selravik.Neon.Client.Core.Messaging;

public class DialogCloseMessage
{
}
