/*
 * User identity and name fields that can only be set during initialization, and all five must be
 * set.
 */
namespace Selravik.Core.Contracts.Models.User;

public class CurrentUserNameAndIdModel
{
    public required string UserId { get; init; }
    public required string UserName { get; init; }
    public required string FirstName { get; init; }
    public required string LastName { get; init; }
    public required string FullName { get; init; }
}
