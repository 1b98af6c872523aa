namespace GaldeDex.Model
{
    /// <summary>
    /// The roles of the user in a competition file. The file stores none: every user may run
    /// reports and holds no role.
    /// </summary>
    internal sealed class UserRoleModel
    {
        internal enum RoleType { User, Administrator }

        internal bool IsReports { get; } = true;

        internal RoleType? Role { get; }
    }
}
