/// <summary>
/// Numeric values are explicit, so persisted values keep their meaning if members are reordered.
/// </summary>
public enum CloudRoles
{
    NoAccess = 0,
    Owner = 1,
    User = 2,
    Si = 3
}
