/*
 * Lists scoped-lock choices, and None is 0, so an unset value means no lock preference.
 */
namespace CSharpToCPlusConverter.Entity.Enums
{
    internal enum CPlusScopedLockPreference
    {
        None = 0,
        BoostScopedLock,
        StdLockGuard
    }
}
