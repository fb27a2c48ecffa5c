using System.Security.Principal;

namespace Dalraro.Live.Platform;

/// <summary>The signed-in user, as Windows knows them.</summary>
internal static class Account
{
    private static readonly SecurityIdentifier Administrators = new(WellKnownSidType.BuiltinAdministratorsSid, null);

    /// <summary>Whether the user belongs to the Administrators group, elevated now or not.</summary>
    public static bool IsAdministrator()
    {
        using var identity = WindowsIdentity.GetCurrent();
        return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator)
            || identity.Groups?.Contains(Administrators) == true;
    }

    /// <summary>The user's security identifier, such as S-1-5-21-…-1001.</summary>
    public static string UserSid()
    {
        using var identity = WindowsIdentity.GetCurrent();
        return identity.User?.Value ?? throw new InvalidOperationException("The signed-in user has no security identifier.");
    }
}
