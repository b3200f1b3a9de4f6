using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Selravik.Core.EntityFrameworkCore.Entities.Users;

namespace Selravik.Core.Web.Services;

/// <summary>
/// <see cref="IUserManagerBase"/> over ASP.NET Core Identity's user manager (registered by CommonStartup
/// unless the core user module is used).
/// </summary>
public class UserManagerBase : IUserManagerBase
{
    private readonly UserManager<UserEntity> _userManager;

    public UserManagerBase(UserManager<UserEntity> userManager)
    {
        _userManager = userManager;
    }

    public Task<bool> HasAnyUsersAsync() => _userManager.Users.AnyAsync();

    public Task<bool> IsPasswordResetTokenValidAsync(UserEntity user, string token) =>
        _userManager.VerifyUserTokenAsync(user, _userManager.Options.Tokens.PasswordResetTokenProvider, UserManager<UserEntity>.ResetPasswordTokenPurpose, token);

    public Task<UserEntity> FindByNameAsync(string username) => _userManager.FindByNameAsync(username)!;
}
