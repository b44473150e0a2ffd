/*
 * Lists roles; none comes first, so it is the default value.
 */
namespace be.cyladex.prosoft.Classes.cloud.Models
{
    public enum RoleValues
    {
        none,user,owner,si
    }

}
