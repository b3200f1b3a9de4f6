namespace Selravik.Core.Contracts.Authorization;

/// <summary>
/// Grants access when the user has any one of the claims: the policy name joins them with " OR ",
/// which the web part's ExtendedAuthorizationPolicyProvider splits again.
/// </summary>
public class AuthorizeAttribute(params string[] claims)
    : Microsoft.AspNetCore.Authorization.AuthorizeAttribute(string.Join(" OR ", claims));

/// <summary>
/// The marker policy stands for every human-user claim of the host.
/// </summary>
public class AuthorizeAllHumanUsersAttribute() : AuthorizeAttribute("#ALL_HUMAN_USERS_POLICY#");
